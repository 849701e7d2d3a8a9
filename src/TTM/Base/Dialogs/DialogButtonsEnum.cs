/*
 * Names the button sets a dialog can show, chosen through IDialogUtility.Show.
 */
namespace TTM.Base.Dialogs
{
    public enum DialogButtonsEnum
    {
        OK,
        Cancel,
        OKCancel,
        YesNo,
        YesNoCancel
    }
}
