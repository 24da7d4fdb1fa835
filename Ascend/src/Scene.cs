using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Ascend
{
    /// <summary>
    /// The control that shows scene nodes, lit, through a perspective camera.
    /// </summary>
    public class Scene : Viewport3D
    {
        #region Private Variables

        private ModelVisual3D _content;

        #endregion

        #region Constructor

        /// <summary>
        /// The camera stands at (0, 0, 10) looking at the origin.
        /// </summary>
        public Scene()
        {
            Camera = new PerspectiveCamera(new Point3D(0, 0, 10), new Vector3D(0, 0, -10), new Vector3D(0, 1, 0), 45);

            var lights = new Model3DGroup();
            lights.Children.Add(new AmbientLight(Color.FromRgb(64, 64, 64)));
            lights.Children.Add(new DirectionalLight(Colors.White, new Vector3D(-1, -1, -1)));
            Children.Add(new ModelVisual3D { Content = lights });

            _content = new ModelVisual3D();
            Children.Add(_content);
        }

        #endregion

        #region Public Interface

        public void Add(ModelSceneNode node)
        {
            _content.Children.Add(node.Visual);
        }

        public void Clear()
        {
            _content.Children.Clear();
        }

        /// <summary>
        /// Turns the camera, where it stands, towards the object's origin. The object must be in
        /// this scene.
        /// </summary>
        public void LookAt(TransformableObject target)
        {
            var camera = (ProjectionCamera)Camera;
            Point3D origin = target.Visual.TransformToAncestor(_content).Transform(new Point3D());

            camera.LookDirection = origin - camera.Position;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// A left double click raises MouseDoubleClick on the node whose model was hit.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            if (e.ClickCount != 2)
            {
                return;
            }

            var hit = VisualTreeHelper.HitTest(this, e.GetPosition(this)) as RayHitTestResult;
            var visual = hit == null ? null : hit.VisualHit as TransformableObject.SceneVisual;
            var node = visual == null ? null : visual.Owner as ModelSceneNode;

            if (node != null)
            {
                node.RaiseMouseDoubleClick(e);
            }
        }

        #endregion
    }
}
