// Replacement for Infragistics.Documents.Excel, which no package serves. It keeps the members that
// ExcelImportInfragistics and XamGridBase call and hands the real work to NPOI: Load reads .xls and
// .xlsx, Save writes the workbook (.xls for a new one).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Infragistics.Documents.Excel
{
    public class WorkbookLoadOptions
    {
    }

    public class Workbook
    {
        private readonly IWorkbook _workbook;

        public Workbook() : this(new HSSFWorkbook())
        {
        }

        private Workbook(IWorkbook workbook)
        {
            _workbook = workbook;
            Worksheets = new WorksheetCollection(workbook);
        }

        /// <summary>
        /// loadOptions is ignored in this stub, unlike Infragistics, which applies the given
        /// options while loading.
        /// </summary>
        public static Workbook Load(string fileName, WorkbookLoadOptions loadOptions)
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                return new Workbook(WorkbookFactory.Create(stream));
            }
        }

        public WorksheetCollection Worksheets { get; }

        public Worksheet ActiveWorksheet => new Worksheet(_workbook.GetSheetAt(_workbook.ActiveSheetIndex));

        public void Save(Stream stream)
        {
            _workbook.Write(stream, true);
        }
    }

    public class WorksheetCollection
    {
        private readonly IWorkbook _workbook;

        internal WorksheetCollection(IWorkbook workbook)
        {
            _workbook = workbook;
        }

        public Worksheet Add(string name)
        {
            return new Worksheet(_workbook.CreateSheet(name));
        }
    }

    public class Worksheet
    {
        private readonly ISheet _sheet;

        internal Worksheet(ISheet sheet)
        {
            _sheet = sheet;
            Rows = new WorksheetRowCollection(sheet);
        }

        public WorksheetRowCollection Rows { get; }

        public WorksheetColumnCollection Columns => new WorksheetColumnCollection(_sheet);
    }

    /// <summary>
    /// Enumerates rows 0 to the last row the sheet holds, empty ones included; an index past the
    /// end gives an empty row that is created once a cell is written.
    /// </summary>
    public class WorksheetRowCollection : IEnumerable<WorksheetRow>
    {
        private readonly ISheet _sheet;

        internal WorksheetRowCollection(ISheet sheet)
        {
            _sheet = sheet;
        }

        public WorksheetRow this[int index] => new WorksheetRow(_sheet, index);

        public IEnumerator<WorksheetRow> GetEnumerator()
        {
            var count = _sheet.PhysicalNumberOfRows == 0 ? 0 : _sheet.LastRowNum + 1;
            return Enumerable.Range(0, count).Select(i => this[i]).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class WorksheetRow
    {
        internal WorksheetRow(ISheet sheet, int index)
        {
            Cells = new WorksheetCellCollection(sheet, index);
        }

        public WorksheetCellCollection Cells { get; }
    }

    /// <summary>
    /// Enumerates cells 0 to the last cell the row holds, empty ones included.
    /// </summary>
    public class WorksheetCellCollection : IEnumerable<WorksheetCell>
    {
        private readonly ISheet _sheet;
        private readonly int _rowIndex;

        internal WorksheetCellCollection(ISheet sheet, int rowIndex)
        {
            _sheet = sheet;
            _rowIndex = rowIndex;
        }

        public WorksheetCell this[int index] => new WorksheetCell(_sheet, _rowIndex, index);

        public IEnumerator<WorksheetCell> GetEnumerator()
        {
            var count = Math.Max(0, (int)(_sheet.GetRow(_rowIndex)?.LastCellNum ?? 0));
            return Enumerable.Range(0, count).Select(i => this[i]).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class WorksheetCell
    {
        private readonly ISheet _sheet;
        private readonly int _rowIndex;
        private readonly int _columnIndex;

        internal WorksheetCell(ISheet sheet, int rowIndex, int columnIndex)
        {
            _sheet = sheet;
            _rowIndex = rowIndex;
            _columnIndex = columnIndex;
        }

        /// <summary>
        /// A double, string or bool, or null for an empty cell; a formula gives its cached result.
        /// </summary>
        public object Value
        {
            get
            {
                var cell = _sheet.GetRow(_rowIndex)?.GetCell(_columnIndex);
                return cell == null ? null : Read(cell, cell.CellType);
            }
            set
            {
                var cell = GetOrCreateCell();
                switch (value)
                {
                    case null:
                        cell.SetBlank();
                        break;
                    case string text:
                        cell.SetCellValue(text);
                        break;
                    case bool flag:
                        cell.SetCellValue(flag);
                        break;
                    case DateTime date:
                        cell.SetCellValue(date);
                        break;
                    case IConvertible number when !(value is char):
                        cell.SetCellValue(number.ToDouble(null));
                        break;
                    default:
                        cell.SetCellValue(value.ToString());
                        break;
                }
            }
        }

        public WorksheetCellFormat CellFormat => new WorksheetCellFormat(this);

        private static object Read(ICell cell, CellType type)
        {
            switch (type)
            {
                case CellType.Numeric:
                    return cell.NumericCellValue;
                case CellType.String:
                    return cell.StringCellValue;
                case CellType.Boolean:
                    return cell.BooleanCellValue;
                case CellType.Formula:
                    return Read(cell, cell.CachedFormulaResultType);
                default:
                    return null;
            }
        }

        internal ICell GetOrCreateCell()
        {
            var row = _sheet.GetRow(_rowIndex) ?? _sheet.CreateRow(_rowIndex);
            return row.GetCell(_columnIndex) ?? row.CreateCell(_columnIndex);
        }

        /// <summary>
        /// The cell's own style, made on first use so formats never spread to other cells.
        /// </summary>
        internal ICellStyle GetOrCreateStyle()
        {
            var cell = GetOrCreateCell();
            if (cell.CellStyle.Index == 0)
            {
                cell.CellStyle = _sheet.Workbook.CreateCellStyle();
            }

            return cell.CellStyle;
        }

        internal short ColorIndex(WorkbookColorInfo colorInfo)
        {
            var color = colorInfo.Color;
            return ((HSSFWorkbook)_sheet.Workbook).GetCustomPalette().FindSimilarColor(color.R, color.G, color.B).Indexed;
        }
    }

    public class WorksheetCellFormat
    {
        private readonly WorksheetCell _cell;

        internal WorksheetCellFormat(WorksheetCell cell)
        {
            _cell = cell;
        }

        public CellFillPattern Fill
        {
            set
            {
                var style = _cell.GetOrCreateStyle();
                style.FillPattern = FillPattern.SolidForeground;
                style.FillForegroundColor = _cell.ColorIndex(value.BackgroundColorInfo);
            }
        }

        public WorkbookColorInfo LeftBorderColorInfo
        {
            set { _cell.GetOrCreateStyle().LeftBorderColor = _cell.ColorIndex(value); }
        }

        public WorkbookColorInfo RightBorderColorInfo
        {
            set { _cell.GetOrCreateStyle().RightBorderColor = _cell.ColorIndex(value); }
        }
    }

    public class WorkbookColorInfo
    {
        public WorkbookColorInfo(System.Drawing.Color color)
        {
            Color = color;
        }

        public System.Drawing.Color Color { get; }
    }

    public enum FillPatternStyle
    {
        Solid
    }

    /// <summary>
    /// Only the solid pattern exists here, which shows the background colour over the whole cell.
    /// </summary>
    public class CellFillPattern
    {
        public CellFillPattern(WorkbookColorInfo backgroundColorInfo, WorkbookColorInfo patternColorInfo, FillPatternStyle patternStyle)
        {
            BackgroundColorInfo = backgroundColorInfo;
        }

        public WorkbookColorInfo BackgroundColorInfo { get; }
    }

    public class WorksheetColumnCollection
    {
        private readonly ISheet _sheet;

        internal WorksheetColumnCollection(ISheet sheet)
        {
            _sheet = sheet;
        }

        public WorksheetColumn this[int index] => new WorksheetColumn(_sheet, index);
    }

    public class WorksheetColumn
    {
        private readonly ISheet _sheet;
        private readonly int _index;

        internal WorksheetColumn(ISheet sheet, int index)
        {
            _sheet = sheet;
            _index = index;
        }

        /// <summary>
        /// In 1/256 of a character's width, as the file stores it.
        /// </summary>
        public int Width
        {
            // Write-only in this stub; the Infragistics property can be read as well.
            set { _sheet.SetColumnWidth(_index, value); }
        }
    }
}
