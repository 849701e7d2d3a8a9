/*
 * Loads the main window's XAML and centers it. It maximizes the window once the native window
 * exists, in SourceInitialized.
 */
using System.Windows;

namespace TTM_Viewer
{
    public partial class MainWindow
    {
        public MainWindow()
        {
            InitializeComponent();

            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            SourceInitialized += (s, a) => WindowState = WindowState.Maximized;
        }
    }
}
