// Stand-in for the Infragistics XamGrid (InfragisticsWPF Controls.Grids), which no package serves.
// It holds only the members that TTM.Base.Views.XamGridBase, MouseDoubleClickExtension and the
// XAML use; it keeps columns, rows and selection as plain collections and draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics
{
    public enum ComparisonOperator
    {
        Contains
    }
}

namespace Infragistics.Controls.Grids
{
    public enum CellSelectionAction
    {
        SelectCell
    }

    public enum SelectionType
    {
        Single
    }

    public class XamGrid : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(XamGrid));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public bool AutoGenerateColumns { get; set; }
        public SelectionSettings SelectionSettings { get; } = new SelectionSettings();
        public ColumnBaseCollection Columns { get; } = new ColumnBaseCollection();
        public Collection<ColumnLayout> ColumnLayouts { get; } = new Collection<ColumnLayout>();
        /// <summary>
        /// Stays empty here whatever ItemsSource holds, unlike the real XamGrid, which creates a
        /// row for each data item.
        /// </summary>
        public RowCollection Rows { get; } = new RowCollection();
        public CellBase ActiveCell { get; set; }
        public CellBase MouseOverCell { get; set; }

        /// <summary>
        /// Neither event is ever raised in this stub; the real XamGrid raises them when the row
        /// selection changes and when a row is initialized.
        /// </summary>
        public event EventHandler<SelectionCollectionChangedEventArgs<SelectedRowsCollection>> SelectedRowsCollectionChanged;
        public event EventHandler<InitializeRowEventArgs> InitializeRow;
    }

    public class SelectionSettings
    {
        public CellSelectionAction CellClickAction { get; set; }
        public SelectionType RowSelection { get; set; }
        public SelectionType CellSelection { get; set; }
        public SelectedRowsCollection SelectedRows { get; } = new SelectedRowsCollection();
    }

    public class SelectedRowsCollection : Collection<Row>
    {
    }

    public class SelectionCollectionChangedEventArgs<T> : EventArgs
    {
        public T NewSelectedItems { get; set; }
    }

    public class InitializeRowEventArgs : EventArgs
    {
        public Row Row { get; set; }
    }

    public class ColumnBase : DependencyObject
    {
        public string Key { get; set; }
    }

    public class Column : ColumnBase
    {
        public FilterColumnSettings FilterColumnSettings { get; } = new FilterColumnSettings();
        public double ActualWidth { get; set; }
    }

    public class TextColumn : Column
    {
    }

    public class ColumnBaseCollection : Collection<ColumnBase>
    {
        public IList<Column> DataColumns => this.OfType<Column>().ToList();
    }

    public class ColumnLayout
    {
        public ColumnBaseCollection Columns { get; } = new ColumnBaseCollection();
    }

    public class FilterColumnSettings
    {
        public Collection<FilterOperand> RowFilterOperands { get; } = new Collection<FilterOperand>();
        public FilterOperand FilteringOperand { get; set; }
    }

    public class FilterOperand
    {
        public ComparisonOperator ComparisonOperatorValue { get; set; }
    }

    public class RowBase
    {
        public object Data { get; set; }
    }

    public class Row : RowBase
    {
        public int Index { get; set; }
        public bool IsSelected { get; set; }
        public bool IsExpanded { get; set; }
        public List<Cell> Cells { get; } = new List<Cell>();
        public List<ChildBand> ChildBands { get; } = new List<ChildBand>();
    }

    public class ChildBand
    {
        public RowCollection Rows { get; } = new RowCollection();
    }

    public class RowCollection : Collection<Row>
    {
    }

    public class CellBase
    {
        public object Value { get; set; }
        public RowBase Row { get; set; }
    }

    public class Cell : CellBase
    {
    }
}

namespace Infragistics.Controls.Grids.Primitives
{
    public class GroupByCell : CellBase
    {
    }
}
