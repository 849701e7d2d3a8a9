/*
 * Extends the Infragistics XamGrid with bindable selection, a selection-changed command, default
 * row expansion, a Contains default filter, Ctrl+C copying of the active cell and Ctrl+E export to
 * an Excel file. Grid selection events fill a private list, and only a left mouse release or a
 * navigation key copies that list into SelectedRowItem and SelectedRowItems. Setting
 * SelectedRowItem from outside selects the matching row. The _isUpdatingRows flag is set while the
 * grid pushes its own selection out, so the property callback and the selection handler ignore the
 * changes that push causes.
 */
using Infragistics.Controls.Grids;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace TTM.Base.Views
{
    public class XamGridBase : XamGrid
    {
        /// <summary>
        /// True only inside UpdateSelectedItems. It stops the SelectedRowItem callback from
        /// re-selecting rows and stops the selection handler from replacing the private list while
        /// values are written back.
        /// </summary>
        private bool _isUpdatingRows = false;

        /// <summary>
        /// Binds two way by default, so a plain binding writes the grid's choice back to the
        /// source. OnSelectedRowItemChanged moves the grid selection when the value is set from
        /// outside.
        /// </summary>
        public static readonly DependencyProperty SelectedRowItemProperty = DependencyProperty.Register("SelectedRowItem", typeof(object), typeof(XamGridBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedRowItemChanged));
        /// <summary>
        /// Has no change callback. The grid refills a bound list in place, but assigning a list
        /// does not change which rows are selected. Only a list that implements IList receives
        /// items.
        /// </summary>
        public static readonly DependencyProperty SelectedRowItemsProperty = DependencyProperty.Register("SelectedRowItems", typeof(IEnumerable), typeof(XamGridBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// Read as each row is initialized, so a later change does not expand or collapse rows
        /// already created.
        /// </summary>
        public static readonly DependencyProperty ExpandRowsProperty = DependencyProperty.Register("ExpandRows", typeof(bool), typeof(XamGridBase));
        /// <summary>
        /// The callback subscribes one handler when the first command is set; it reads the current
        /// command on each selection change.
        /// </summary>
        public static readonly DependencyProperty SelectedRowsChangedCommandProperty = DependencyProperty.Register("SelectedRowsChangedCommand", typeof(ICommand), typeof(XamGridBase), new UIPropertyMetadata
        {
            PropertyChangedCallback = (obj, e) =>
            {
            // Checks for XamGrid, not XamGridBase, so this command also works on a plain XamGrid.
            var grid = obj as XamGrid;
            if (grid == null)
            {
                throw new InvalidOperationException("Can only use XamGridBase.SelectedRowsChangedCommand on a XamGrid control");
            }

            // Subscribes only when the old value is null. A later replacement changes the command
            // the handler reads instead of adding another handler.
            if (e.OldValue != null) return;

            grid.SelectedRowsCollectionChanged += (sender, e2) =>
            {
                var command = (ICommand)obj.GetValue(SelectedRowsChangedCommandProperty);

                // CanExecute receives the grid, while Execute receives the selection-change event
                // arguments.
                if (command != null && command.CanExecute(obj))
                {
                    command.Execute(e2);
                }
            };
        }
        });

        public XamGridBase()
        {
            // Starts empty so the update methods can read it before any selection happens.
            SelectedItemsInternal = new List<object>();
            AutoGenerateColumns = false;

            SelectionSettings.CellClickAction = CellSelectionAction.SelectCell;
            // Single row selection is what lets UpdateSelectedItems treat the last item of the
            // private list as the selected row.
            SelectionSettings.RowSelection = SelectionType.Single;
            SelectionSettings.CellSelection = SelectionType.Single;
            SelectedRowsCollectionChanged += XamGridBase_SelectedRowsCollectionChanged;

            // Selection reaches the bound properties when the mouse button is released, not when
            // the grid's selection event fires.
            PreviewMouseLeftButtonUp += XamGridBase_PreviewMouseLeftButtonUp;

            InitializeRow += XamGridBase_InitializeRow;
            Loaded += XamGridBase_Loaded;

            KeyUp += XamGridBase_KeyUp;
        }

        /// <summary>
        /// Applied on every Loaded event; columns added after that keep their own operand.
        /// </summary>
        private void XamGridBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Use Contains as the default filter operand of every column
            ChangeFilterOperands(Infragistics.ComparisonOperator.Contains);
        }

        private void XamGridBase_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Each row's expansion follows ExpandRows as the row is created.
            e.Row.IsExpanded = ExpandRows;
        }

        private void XamGridBase_KeyUp(object sender, KeyEventArgs e)
        {
            // Any key pressed with Ctrl takes this branch, so Ctrl with an arrow key does not
            // publish the selection.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (e.Key == Key.C)
                {
                    // Copies only when the grid itself is the original source of the key event;
                    // keys from an element inside it are left alone.
                    if (Equals(e.OriginalSource, this))
                    {
                        if (ActiveCell?.Value != null)
                        {
                            // The value is copied as its ToString text, and a null value copies
                            // nothing.
                            Clipboard.SetData(DataFormats.Text, ActiveCell.Value.ToString());
                        }
                    }
                }

                // Ctrl+E asks for a file name and writes the grid through PrepareWorkbook;
                // cancelling the dialog writes nothing.
                if (e.Key == Key.E)
                {
                    var saveFileDialog = new Microsoft.Win32.SaveFileDialog
                    {
                        Filter = "Excel files|*.xls",
                        DefaultExt = "xls",

                    };

                    if (saveFileDialog.ShowDialog() == true)
                    {
                        var stream = saveFileDialog.OpenFile();
                        // The stream is closed in finally, so a failure in PrepareWorkbook or Save
                        // still releases the file.
                        try
                        {
                            var wb = PrepareWorkbook();
                            wb.Save(stream);
                        }
                        finally
                        {
                            stream.Close();
                        }
                    }
                }
            }
            else if (new List<Key> {Key.Up, Key.Down, Key.Prior, Key.Next, Key.End}.Contains(e.Key))
            {
                // Keyboard navigation publishes the selection the same way a mouse release does;
                // other keys, Home among them, do not.
                UpdateSelectedItems();
            }
            else if(e.Key == Key.Escape)
            {
                // Escape drops the selection from the bound properties and the private list.
                ResetSelectedItems();
            }
        }

        private void XamGridBase_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            UpdateSelectedItems();
        }

        /// <summary>
        /// Latest grid selection, kept apart from the bound properties until a mouse release or
        /// navigation key publishes it.
        /// </summary>
        private List<object> SelectedItemsInternal { get; set; }

        private void XamGridBase_SelectedRowsCollectionChanged(object sender, SelectionCollectionChangedEventArgs<SelectedRowsCollection> e)
        {
            if (_isUpdatingRows)
            {
                return;
            }

            // Replaced by a new list of the rows' data items on each grid selection change, rather
            // than changed in place.
            SelectedItemsInternal = new List<object>(e.NewSelectedItems.Select(x => x.Data));
        }

        private void ChangeFilterOperands(Infragistics.ComparisonOperator defaultComparisonOperator)
        {
            // Runs on the root columns and then on each column layout's columns, so child bands
            // get the same default.
            ChangeFilterOperands(Columns, defaultComparisonOperator);

            foreach (ColumnLayout columnLayout in ColumnLayouts)
            {
                ChangeFilterOperands(columnLayout.Columns, defaultComparisonOperator);
            }
        }

        private void ChangeFilterOperands(ColumnBaseCollection columns, Infragistics.ComparisonOperator comparisonOperator)
        {
            foreach (Infragistics.Controls.Grids.Column column in columns.DataColumns)
            {
                foreach (FilterOperand columnFilterOperand in column.FilterColumnSettings.RowFilterOperands)
                {
                    // The first operand whose operator matches becomes the column's operand. A
                    // column that offers no such operand keeps its current one.
                    if (columnFilterOperand.ComparisonOperatorValue == comparisonOperator)
                    {
                        column.FilterColumnSettings.FilteringOperand = columnFilterOperand;
                        break;
                    }
                }
            }
        }

        #region Lock while setting selected items
        private void UpdateSelectedItems()
        {
            try
            {
                // Set inside try so finally always clears it, even if a bound collection throws
                // while being refilled.
                _isUpdatingRows = true;

                // Set SelectedRowItem to last of return value (only single item mode on xamgrid)
                SelectedRowItem = SelectedItemsInternal.LastOrDefault();

                // Only an IList can be refilled, and any other IEnumerable is left as bound. The
                // list is cleared and refilled in place, so a bound collection gets a clear
                // followed by one add per item.
                if (SelectedRowItems is IList selectedItems)
                {
                    selectedItems.Clear();
                    foreach (var obj in SelectedItemsInternal)
                    {
                        selectedItems.Add(obj);
                    }
                }
            }
            finally
            {
                _isUpdatingRows = false;
            }
        }

        private void ResetSelectedItems()
        {
            // This setter is not guarded by _isUpdatingRows. OnSelectedRowItemChanged therefore
            // runs and clears the grid's selected rows whenever the value was not already null.
            SelectedRowItem = null;
            (SelectedRowItems as IList)?.Clear();
            // Cleared last, after the grid selection change above may already have replaced the
            // list.
            SelectedItemsInternal.Clear();
        }
        #endregion

        #region Export
        /// <summary>
        /// Prepares the workbook, based on the grid.
        /// </summary>
        Infragistics.Documents.Excel.Workbook PrepareWorkbook()
        {
            // Create new Excel workbook and a new worksheet into which we will export the data.
            var workbook = new Infragistics.Documents.Excel.Workbook();
            // One sheet only: sheet row 0 holds headers, and grid row n goes to sheet row n + 1,
            // so grid row 0 lands in sheet row 1.
            var worksheet = workbook.Worksheets.Add("Worksheet1");

            // We need to define one or more cell formats that we will use.
            var grayBrush = new Infragistics.Documents.Excel.WorkbookColorInfo(System.Drawing.Color.LightGray);
            // A mid gray (178, 178, 178) for the header borders.
            var borderBrush = new Infragistics.Documents.Excel.WorkbookColorInfo(System.Drawing.Color.FromArgb(178, 178, 178));
            // One fill pattern object is shared by every header cell.
            var headerCellPattern = new Infragistics.Documents.Excel.CellFillPattern(grayBrush, null, Infragistics.Documents.Excel.FillPatternStyle.Solid);

            // Only the top-level Rows are exported; child bands are not walked.
            foreach (Infragistics.Controls.Grids.Row row in Rows)
            {
                // Fill out cells content.
                Infragistics.Documents.Excel.WorksheetRow workbookRow = worksheet.Rows[row.Index + 1];
                // Cells are matched to data columns by position: cell i of a grid row goes to
                // sheet column i.
                for (int i = 0; i < Columns.DataColumns.Count; i++)
                {
                    workbookRow.Cells[i].Value = row.Cells[i].Value;

                    // Fill out column header formatting and content.
                    if (row.Index == 0)
                    {
                        // Headers are written while grid row 0 is handled, so an empty grid
                        // exports no header row.
                        var workbookCell = worksheet.Rows[0].Cells[i];

                        var gridColumn = Columns.DataColumns[i];
                        if (gridColumn != null)
                        {
                            // Set cell format and value.
                            worksheet.Columns[i].Width = (int)gridColumn.ActualWidth;
                            workbookCell.CellFormat.Fill = headerCellPattern;
                            workbookCell.CellFormat.LeftBorderColorInfo = borderBrush;
                            workbookCell.CellFormat.RightBorderColorInfo = borderBrush;
                            // The header text is the column Key.
                            workbookCell.Value = gridColumn.Key;
                        }
                    }
                }
            }

            return workbook;
        }
        #endregion

        #region SelectedRowItem/SelectedRowItems

        private static Row FindRowByItem(RowCollection rows, object item)
        {
            foreach (Row row in rows)
            {
                // Compares with object ==, which is reference equality, so an equal but distinct
                // object selects no row.
                if (row.Data == item)
                {
                    return row;
                }

                // Searches depth first: each row is tested before its child bands, and the first
                // match wins.
                foreach (var band in row.ChildBands)
                {
                    var childRow = FindRowByItem(band.Rows, item);
                    if (childRow != null)
                    {
                        return childRow;
                    }
                }
            }

            return null;
        }

        private static void OnSelectedRowItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = d as XamGridBase;
            if (grid == null)
            {
                throw new InvalidOperationException("Can only use XamGridBase");
            }

            // Ignores the values the grid itself writes in UpdateSelectedItems.
            if (grid._isUpdatingRows)
            {
                return;
            }

            // The old selection is cleared first, so a value with no matching row, null included,
            // leaves nothing selected.
            grid.SelectionSettings.SelectedRows.Clear();

            var row = FindRowByItem(grid.Rows, e.NewValue);
            if (row != null)
            {
                row.IsSelected = true;
            }
        }

        /// <summary>
        /// Easy accessible property to get or set the selected items (only possible for one selected item)
        /// </summary>
        public object SelectedRowItem
        {
            get { return GetValue(SelectedRowItemProperty); }
            set { SetValue(SelectedRowItemProperty, value); }
        }

        /// <summary>
        /// Easy accessible property to get or set the selected items
        /// </summary>
        public IEnumerable SelectedRowItems
        {
            get { return (IEnumerable)GetValue(SelectedRowItemsProperty); }
            set { SetValue(SelectedRowItemsProperty, value); }
        }
        #endregion

        #region ExpandRows
        /// <summary>
        /// Indicated if the rows should expanded on default
        /// </summary>
        public bool ExpandRows
        {
            get { return (bool)GetValue(ExpandRowsProperty); }
            set { SetValue(ExpandRowsProperty, value); }
        }
        #endregion

        #region RowUnderMouse
        /// <summary>
        /// Easy accessibly property, to find out if the mouse is over a row.
        /// </summary>
        public RowBase RowUnderMouse
        {
            // Only data cells count. Group-by cells and places outside any cell give null, which
            // makes MouseDoubleClickExtension ignore the double click.
            get
            {
                // Are we hovering over any cell at all, and if so, is it a GroupByCell? 
                if (MouseOverCell is Cell && !(MouseOverCell is Infragistics.Controls.Grids.Primitives.GroupByCell))
                {
                    // This will return the Row belonging to the Cell our mouse is over.
                    return MouseOverCell.Row;
                }

                // If not, just return null so any command binding will have no effect.
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Parameter, that should be given to the mouse double click command
        /// </summary>
        public object CommandParameter { get; set; }

        /// <summary>
        /// Command, that will be invoked, if the rows have been changed
        /// </summary>
        public ICommand SelectedRowsChangedCommand
        {
            get { return (ICommand)GetValue(SelectedRowsChangedCommandProperty); }
            set { SetValue(SelectedRowsChangedCommandProperty, value); }
        }
    }
}
