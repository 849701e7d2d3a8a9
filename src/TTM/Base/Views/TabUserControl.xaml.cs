/*
 * Code-behind that only loads this user control's XAML markup.
 */
using System.Windows.Controls;

namespace TTM.Base.Views
{
    public partial class TabUserControl : UserControl
    {
        public TabUserControl()
        {
            InitializeComponent();
        }
    }
}
