/*
 * Code-behind that only loads this control's XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace TTM.Base.Dialogs
{
    public partial class MessageDialogUserControl : UserControl
    {
        #region constructor and members

        public MessageDialogUserControl()
        {
            InitializeComponent();
        }

        #endregion
    }
}
