/*
 * Runs a bound command when a row of an Infragistics grid is double-clicked. Setting the attached
 * property subscribes one static preview handler on the grid. That handler reads whatever command
 * is stored on the grid at click time and runs it with the grid's CommandParameter.
 */
using System.Windows;
using System.Windows.Input;
using TTM.Base.Views;

namespace TTM.Base.Extensions
{
    public static class MouseDoubleClickExtension
    {

        /// <summary>
        /// Any change of value, including a change to null, calls
        /// AttachOrRemoveMouseDoubleClickEvent.
        /// </summary>
        public static readonly DependencyProperty MouseDoubleClickCommandProperty = DependencyProperty.RegisterAttached("MouseDoubleClickCommand", typeof(ICommand), typeof(MouseDoubleClickExtension), new PropertyMetadata(AttachOrRemoveMouseDoubleClickEvent));

        public static ICommand GetMouseDoubleClickCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(MouseDoubleClickCommandProperty);
        }

        public static void SetMouseDoubleClickCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(MouseDoubleClickCommandProperty, value);
        }

        /// <summary>
        /// Attaches the handler once per grid; it reads the current command on each double click.
        /// </summary>
        public static void AttachOrRemoveMouseDoubleClickEvent(DependencyObject obj,DependencyPropertyChangedEventArgs args)
        {
            if (obj is Infragistics.Controls.Grids.XamGrid control)
            {
                // Removing before adding leaves at most one subscription after repeated changes,
                // so one double click executes the command once.
                control.PreviewMouseDoubleClick -= xamGrid_PreviewMouseDoubleClick;
                control.PreviewMouseDoubleClick += xamGrid_PreviewMouseDoubleClick;
            }
        }


        private static void xamGrid_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The double click is marked handled before any check, so it stops here even when no
            // row is under the mouse or no command runs.
            e.Handled = true;
            // Only XamGridBase has RowUnderMouse and CommandParameter. On a plain XamGrid this
            // cast gives null and nothing executes.
            var grid = sender as XamGridBase;
            if (grid?.RowUnderMouse is Infragistics.Controls.Grids.Row)
            {

                var command = GetMouseDoubleClickCommand(grid);

                // The parameter comes from the grid, not from the clicked row, and the same value
                // goes to CanExecute and Execute.
                if (command != null && command.CanExecute(grid.CommandParameter))
                {
                    command.Execute(grid.CommandParameter);
                }
            }
        }
    }

}
