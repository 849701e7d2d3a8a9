// Stand-in for Microsoft.Office.Interop.Excel, the automation interface of an installed Excel
// program, which can't be had here. It holds only the members that ExcelFileReader calls; there is
// no Excel to open a workbook in, so Open refuses.
using System;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();

        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        public Workbook Open(string Filename, bool ReadOnly = false)
        {
            throw new NotSupportedException("No Excel program is installed to open " + Filename + ".");
        }
    }

    public class Workbook
    {
        public Worksheet ActiveSheet { get; }

        public void Close(bool SaveChanges)
        {
        }
    }

    public class Worksheet
    {
        public Range Range { get; }
    }

    public class Range
    {
        public Range this[string cell] => this;

        public object Value2 { get; }
    }
}
