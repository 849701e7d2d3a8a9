/*
 * Window code-behind that coordinates closing between the user, the window and the dialog view
 * model. Two flags track the state: a close requested by the view model is accepted at once. A
 * close started by the user (for example with the title-bar X) is forwarded to the child's
 * CloseCommand and cancelled unless that command leads back to a close request. If the dialog
 * closes with no result, a default is set from the button set. The window also takes the entry
 * assembly's icon and forwards its activation to the view model.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TTM.Base.ViewModels;
using Icon = System.Drawing.Icon;

namespace TTM.Base.Dialogs
{
    public partial class DialogWindow
    {
        /// <summary>
        /// True only after the view model has asked to close. It is cleared at the end of every
        /// Closing pass.
        /// </summary>
        private bool _acceptClosing;
        /// <summary>
        /// True while the Closing handler runs, so a close request raised from inside it does not
        /// call Close again.
        /// </summary>
        private bool _isClosing;

        #region constructor and members

        public DialogWindow()
        {
            InitializeComponent();

            // The view model's close request is hooked whenever a new DataContext is set,
            // including the one DialogUtility assigns.
            DataContextChanged += OnDataContextChanged;

            // Icon extraction or conversion errors are swallowed, and the window keeps its default
            // icon.
            try
            {
                using (var icon = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetEntryAssembly().Location))
                {
                    Icon = ToImageSource(icon);
                }
            }
            catch (Exception)
            {
            }

            Activated += DialogWindow_Activated;
        }

        /// <summary>
        /// tries to convert icon
        /// </summary>
        /// <param name="icon"></param>
        /// <returns></returns>
        public static ImageSource ToImageSource(Icon icon)
        {
            // Int32Rect.Empty converts the whole icon, not a sub-region.
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        #endregion

        #region methods

        /// <summary>
        /// Only a WorkspaceViewModel DataContext is activated; any other DataContext is ignored.
        /// </summary>
        private void DialogWindow_Activated(object sender, EventArgs e)
        {
            (DataContext as WorkspaceViewModel)?.Activate();
        }

        protected void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = e.NewValue as WorkspaceViewModel;
            if (viewModel != null)
            {
                viewModel.RequestViewClose += CloseDialog;
            }
        }

        private void CloseDialog(object s, EventArgs args)
        {
            // Accept closing by ViewModel on user request
            // Always from inside closing procedures
            _acceptClosing = true;

            // Inside a running Closing pass, only the flag is set. The Closing handler sees it and
            // lets the close go ahead.
            if (!_isClosing)
            {
                Close();
            }
        }

        /// <summary>
        /// Check for accepting closing or return new DialogResult
        /// </summary>
        private void DialogWindow_OnClosing(object sender, CancelEventArgs e)
        {
            _isClosing = true;

            try
            {
                var viewModel = DataContext as DefaultDialogViewModel;

                // If direct closing by user (without DialogResult)
                // accept was not set. Forward to VM.CloseCommand
                // and wait for user input (close resp. cancel)
                if (!_acceptClosing)
                {
                    // If the child's CloseCommand synchronously raises the view model's close
                    // request, CloseDialog sets the accept flag and the window closes. Otherwise
                    // the close is cancelled; for example, the user presses X and the child view
                    // declines to close.
                    ExecuteCloseCommandFromChildViewModel(viewModel);
                    e.Cancel = !_acceptClosing;
                }

                if (e.Cancel)
                {
                    return;
                }

                // The default applies only when no button or child view has chosen a result.
                if (viewModel?.DialogResult == DialogResultEnum.Undefined)
                {
                    SetDefaultDialogResult(viewModel);
                }
            }
            finally
            {
                // Both flags reset even after a cancel or an exception, so the next close attempt
                // starts from a clean state.
                _acceptClosing = false;
                _isClosing = false;
            }

        }

        private static void ExecuteCloseCommandFromChildViewModel(DefaultDialogViewModel dialogViewModel)
        {
            var vm = dialogViewModel?.ChildViewModel;
            if (vm == null)
            {
                return;
            }

            vm.CloseCommand.Execute(null);
        }

        /// <summary>
        /// Sets a new default value of DialogResult when the child view model's CloseCommand was ignored
        /// </summary>
        /// <param name="dialogViewModel"></param>
        private static void SetDefaultDialogResult(DefaultDialogViewModel dialogViewModel)
        {
            // OK maps to Ok, YesNo maps to No, and each set that contains Cancel maps to Cancel. A
            // null view model matches no case, so nothing changes.
            switch (dialogViewModel?.DialogButtons)
            {
                case DialogButtonsEnum.OK:
                    dialogViewModel.DialogResult = DialogResultEnum.Ok;
                    break;
                case DialogButtonsEnum.YesNo:
                    dialogViewModel.DialogResult = DialogResultEnum.No;
                    break;
                case DialogButtonsEnum.Cancel:
                case DialogButtonsEnum.OKCancel:
                case DialogButtonsEnum.YesNoCancel:
                    dialogViewModel.DialogResult = DialogResultEnum.Cancel;
                    break;
            }
        }

        /// <summary>
        /// Lets the user drag the borderless dialog by its border. Marking the event handled stops
        /// it from being processed further.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
            e.Handled = true;
        }

        #endregion
    }
}
