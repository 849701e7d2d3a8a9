/*
 * Code-behind that only loads this user control's XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace TTM_Viewer
{
    public partial class MainUserControl : UserControl
    {
        public MainUserControl()
        {
            InitializeComponent();
        }
    }
}
