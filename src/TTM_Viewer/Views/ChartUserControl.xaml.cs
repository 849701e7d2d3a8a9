using System.Windows.Controls;

namespace TTM_Viewer.Views
{
    /// <summary>
    /// Interaction logic for ChartUserControl.xaml
    /// </summary>
    public partial class ChartUserControl : UserControl
    {
        public ChartUserControl()
        {
            // InitializeComponent loads the XAML; xamDataChart and xmLegend are null before this
            // call.
            InitializeComponent();

        }
    }
}
