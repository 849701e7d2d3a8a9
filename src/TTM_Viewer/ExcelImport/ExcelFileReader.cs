/*
 * Opens an Excel workbook read-only through Office interop, keeps its active sheet, and reads
 * single cells by numeric column and row as strings or doubles. Column numbers are turned into
 * letters to build an A1-style address. Numbers are formatted and parsed with the culture passed
 * to the constructor. Dispose closes the workbook without saving and quits Excel once, and the
 * finalizer does the same if Dispose is never called.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Globalization;

namespace TTM_Viewer.ExcelImport
{
    internal class ExcelFileReader
    {
        private readonly CultureInfo defaultCultureInfo;
        private readonly Application excel;
        private readonly Workbook workbook;
        private readonly Worksheet worksheet;

        /// <summary>
        /// Guards Dispose so that closing and quitting happen only once.
        /// </summary>
        private bool disposed;

        public ExcelFileReader(string excelFilePath, CultureInfo defaultCultureInfo)
        {
            this.defaultCultureInfo = defaultCultureInfo;
            try
            {
                excel = new Application();

                workbook = excel.Workbooks.Open(excelFilePath, ReadOnly: true);
                worksheet = workbook.ActiveSheet;
            }
            catch (Exception ex)
            {
                // Wraps any failure from starting Excel, opening the file or taking the active
                // sheet, adding the file path to the message.
                throw new Exception($"Excel file {excelFilePath} could not be opened.", ex);
            }
        }

        #region Excel file reader methods

        /// <summary>
        /// Converts a 1-based column number to letters in bijective base 26. For 28: modulo 1 gives
        /// "B" and the dividend becomes 1, then modulo 0 gives "A", so the result is "AB". Zero or
        /// negative input yields an empty string.
        /// </summary>
        private string GetExcelColumnName(int columnNumber)
        {
            int dividend = columnNumber;
            string columnName = string.Empty;

            while (dividend > 0)
            {
                var modulo = (dividend - 1) % 26;
                columnName = Convert.ToChar('A' + modulo) + columnName;
                dividend = (dividend - modulo) / 26;
            }

            return columnName;
        }

        public string GetString(int column, int row)
        {
            var cellName = GetExcelColumnName(column) + row;
            try
            {
                // Value2 returns the raw cell content. Numbers arrive as double and are formatted
                // with the configured culture, so under a comma-decimal culture 1.5 becomes "1,5".
                var retVal = worksheet.Range[cellName].Value2;

                if (retVal == null)
                    return null;

                if (retVal is double number)
                    return number.ToString(defaultCultureInfo);

                return retVal.ToString();
            }
            catch
            {
                throw new Exception($"Value {worksheet.Range[cellName].Value2} in cell {cellName} could not be converted to a Double.");
            }
        }

        public double GetDouble(int column, int row)
        {
            var cellName = GetExcelColumnName(column) + row;
            try
            {
                var retVal = worksheet.Range[cellName].Value2;

                // Text cells are parsed with the configured culture. Anything else is unboxed
                // directly, so an empty cell or a non-numeric type ends in the catch.
                if (retVal is string str)
                {
                    return double.Parse(str, NumberStyles.Number, defaultCultureInfo);
                }

                return (double)retVal;
            }
            catch
            {
                throw new Exception($"Value {worksheet.Range[cellName].Value2} in cell {cellName} could not be converted to a Double.");
            }
        }

        #endregion Excel file reader methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            // The null checks matter when the finalizer runs on an object whose constructor failed
            // before these fields were set.
            workbook?.Close(false);
            excel?.Quit();

            disposed = true;
        }

        ~ExcelFileReader()
        {
            Dispose(false);
        }
    }
}
