using System.Windows;
using System.Windows.Threading;

namespace AscendViewer {
    public partial class App {

        protected override void OnStartup(StartupEventArgs e) {
            base.OnStartup(e);

            new MainWindow().Show();
        }

        /// <summary>
        /// A failed load or a rejected frame rate ends up here: the user is told, and the program
        /// goes on.
        /// </summary>
        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e) {
            MessageBox.Show(e.Exception.Message, "AscendViewer", MessageBoxButton.OK, MessageBoxImage.Error);
            e.Handled = true;
        }
    }
}
