/*
 * Names the sizes a dialog can open at, chosen through IDialogUtility.Show.
 */
namespace TTM.Base.Dialogs
{
    public enum DialogSizeEnum
    {
        Small,
        Medium,
        Large,
        LargeMaximum,
        Maximum
    }
}
