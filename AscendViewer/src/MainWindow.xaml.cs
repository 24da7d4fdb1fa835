using System.Windows;
using Ascend;

namespace AscendViewer {
    public partial class MainWindow {
        private ContentExplorerViewModel _explorer;

        /// <summary>
        /// The overlay scenes look through the main scene's camera, so they move with it.
        /// </summary>
        public MainWindow() {
            InitializeComponent();

            AxisScene.Camera = MainScene.Camera;
            BoneScene.Camera = MainScene.Camera;

            _explorer = new ContentExplorerViewModel(this);
            DataContext = _explorer;
        }

        /// <summary>
        /// The file is loaded three times: the model for the main scene, and an alias for each
        /// overlay scene that carries the axes and the bones. A failed load leaves the scenes as
        /// they were.
        /// </summary>
        private void OnOpenClick(object sender, RoutedEventArgs e) {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = "Model files (*.xml)|*.xml|All files (*.*)|*.*";

            if(dialog.ShowDialog(this) != true) { return; }

            ModelSceneNode model = ModelLoader.Load(dialog.FileName);
            ModelSceneNode axisSceneAlias = ModelLoader.Load(dialog.FileName);
            ModelSceneNode boneSceneAlias = ModelLoader.Load(dialog.FileName);

            MainScene.Clear();
            MainScene.Add(model);
            AxisScene.Clear();
            AxisScene.Add(axisSceneAlias);
            BoneScene.Clear();
            BoneScene.Add(boneSceneAlias);

            _explorer.Load(model, axisSceneAlias, boneSceneAlias);
        }

        private void OnHelpClick(object sender, RoutedEventArgs e) {
            HelpWindow help = new HelpWindow();
            help.Owner = this;
            help.ShowDialog();
        }
    }
}
