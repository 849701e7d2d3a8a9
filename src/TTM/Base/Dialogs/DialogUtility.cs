/*
 * Builds and shows dialog windows through one shared instance. The main Show wraps any
 * WorkspaceViewModel in a TabViewModel and a DefaultDialogViewModel, sets the header and size on a
 * new DialogWindow, shows it, and returns the wrapper's DialogResult. The shorter overloads fill
 * in fixed options: message dialogs get a small size, the big header and modal display, and custom
 * views get the small header and modal display.
 */
using System;
using System.Windows;
using TTM.Base.ViewModels;


namespace TTM.Base.Dialogs
{
    public class DialogUtility : IDialogUtility
    {
        private static DialogUtility _instance;

        #region methods

        /// <summary>
        /// Created on first access and reused for every later call.
        /// </summary>
        public static DialogUtility Instance => _instance ?? (_instance = new DialogUtility());

        /// <summary>
        /// Shows a dialog with a custom view and view model. Note that the view is the data context of the dialog window.
        /// </summary>
        public DialogResultEnum Show(WorkspaceViewModel viewModel, string headerText, string headerImageSource,
                                     DialogSizeEnum dialogSize,
                                     DialogButtonsEnum buttons, bool showBigHeader,
                                     bool isResizeable,
                                     bool showModalDialog,
                                     EventHandler closedEventHandler)
        {

            // A null or empty image path falls back to the small banner resource. Exactly one of
            // the big and small headers is visible.
            var vmWithHeader = new DefaultDialogViewModel(new TabViewModel(viewModel), buttons)
            {
                HeaderImageSource = string.IsNullOrEmpty(headerImageSource)
                    ? "/Resources/Banner_small.png"
                    : headerImageSource,
                HeaderText = headerText,
                HeaderVisibility = showBigHeader ? Visibility.Visible : Visibility.Collapsed,
                SmallHeaderVisibility = !showBigHeader ? Visibility.Visible : Visibility.Collapsed
            };

            var dialogWindow = new DialogWindow
            {
                DataContext = vmWithHeader
            };

            // Sizes are in device-independent units; for example, Medium gives 900 by 600. Any
            // value without a case lets the window size itself to its content.
            switch (dialogSize)
            {
                case DialogSizeEnum.Small:
                    dialogWindow.Width = 500;
                    dialogWindow.Height = 300;
                    break;
                case DialogSizeEnum.Medium:
                    dialogWindow.Width = 900;
                    dialogWindow.Height = 600;
                    break;
                case DialogSizeEnum.Large:
                    dialogWindow.Width = 1300;
                    dialogWindow.Height = 900;
                    break;
                case DialogSizeEnum.LargeMaximum:
                    dialogWindow.Width = 1400;
                    dialogWindow.Height = 900;
                    break;
                case DialogSizeEnum.Maximum:
                    dialogWindow.Height = SystemParameters.WorkArea.Height;
                    dialogWindow.Width = SystemParameters.WorkArea.Width;
                    break;
                default:
                    dialogWindow.SizeToContent = SizeToContent.WidthAndHeight;
                    break;
            }


            // Caps the window at the work area, so a Large 1300 by 900 dialog on a smaller work
            // area is limited to that area.
            dialogWindow.MaxHeight = SystemParameters.WorkArea.Height;
            dialogWindow.MaxWidth = SystemParameters.WorkArea.Width;

            if (!isResizeable)
            {
                dialogWindow.ResizeMode = ResizeMode.NoResize;
            }

            if (closedEventHandler != null)
            {
                dialogWindow.Closed += closedEventHandler;
            }

            // ShowDialog blocks until the window closes, so the returned result reflects the
            // user's choice. Show returns at once, so the result read for a non-modal dialog is
            // whatever it is at that moment; closedEventHandler is the way to learn the final
            // outcome.
            if (showModalDialog)
            {
                dialogWindow.ShowDialog();
            }
            else
            {
                dialogWindow.Show();
                dialogWindow.Activate();
            }

            return vmWithHeader.DialogResult;
        }

        public DialogResultEnum Show(string message, string caption)
        {
            return Show(message, caption, DialogButtonsEnum.OK);
        }

        public DialogResultEnum Show(string message, string caption, DialogButtonsEnum buttons)
        {
            var viewModel = new MessageDialogViewModel(message);

            // Message dialogs are small, resizable and modal, with the big header, the default
            // banner and no closed handler.
            return Show(viewModel, caption, "", DialogSizeEnum.Small, buttons, true, true, true, null);
        }

        public DialogResultEnum Show(WorkspaceViewModel viewModel, string headerText, string headerImageSource, DialogSizeEnum dialogSize, DialogButtonsEnum buttons)
        {
            // Custom views shown this way are resizable and modal, with the small header and no
            // closed handler.
            return Show(viewModel, headerText, headerImageSource, dialogSize, buttons, false, true, true, null);
        }

        #endregion
    }
}
