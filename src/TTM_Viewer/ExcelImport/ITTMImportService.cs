/*
 * Imports a result file into a TTMImportContainer with scenario name and results.
 */
namespace TTM_Viewer.ExcelImport
{
    public interface ITTMImportService
    {
        TTMImportContainer Import(string filePath);
    }
}
