/*
 * Code-behind for the curve selection view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace TTM_Viewer.Views
{
    public partial class CurveSelectionUserControl : UserControl
    {
        public CurveSelectionUserControl()
        {
            InitializeComponent();


        }
    }
}
