using TTM_Viewer.DTOs;

namespace TTM_Viewer.ExcelImport
{
    /// <summary>
    /// Reads one file format into the DTOs; TTMImporterFactory picks the implementation by extension.
    /// </summary>
    public interface ITTMImporter
    {
        SimulationResultOverviewDTO Import(string filePath);
    }
}
