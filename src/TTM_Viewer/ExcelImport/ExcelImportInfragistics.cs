/*
 * Loads a workbook with the Infragistics library and turns kept columns of its active sheet into
 * SimulationResultDTOs. Row 0 holds products, row 1 monitoring channels, row 2 a
 * semicolon-separated property string, row 3 the header that decides whether a column is kept, and
 * rows from 4 on hold numeric values. A product or channel read from a kept column carries over to
 * later kept columns whose cells in those rows are empty. The row count and the first row's cell
 * count are stored on the instance on each import.
 */
using Infragistics.Documents.Excel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using TTM_Viewer.DTOs;

namespace TTM_Viewer.ExcelImport
{
    public class ExcelImportInfragistics : ITTMImporter
    {
        public int CellCount { get; set; }
        public int RowCount { get; set; }

        /// <summary>
        /// Uses the invariant culture, so the decimal separator is a dot. An empty string, which
        /// comes from an empty cell, throws FormatException.
        /// </summary>
        private double getDouble(string valueAsString)
        {
            return double.Parse(valueAsString, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Keeps a header with exactly one number, or whose first two numbers are equal: "E 3-3"
        /// passes and "E 3-4" fails. With no digits, count is 0 and both channels stay 0, so it
        /// also passes. Any third number is ignored.
        /// </summary>
        private bool checkChannelsEqual(string text)
        {
            var regex = new Regex(@"\d+", RegexOptions.IgnoreCase);
            var match = regex.Match(text);

            var count = 0;
            var channels = new[] { 0, 0 };
            while (match.Success && count < 2)
            {
                int.TryParse(match.Value, out channels[count]);
                match = match.NextMatch();
                count++;
            }

            if (count == 1)
            {
                return true; //default
            }

            if (channels[0] == channels[1])
            {
                return true; //FieldStrength monitoring Channel
            }

            return false;
        }

        public SimulationResultOverviewDTO Import(string filePath)
        {
            var workbook = Workbook.Load(filePath, new WorkbookLoadOptions());

            int rowCount = workbook.ActiveWorksheet.Rows.Count();
            // Columns are counted from row 0 only, so cells beyond that row's length are never
            // read.
            int cellCount = workbook.ActiveWorksheet.Rows[0].Cells.Count();
            CellCount = cellCount;
            RowCount = rowCount;

            List<SimulationResultDTO> simulationResults = new List<SimulationResultDTO>();
            //ScenarioName
            string productName = workbook.ActiveWorksheet.Rows[0].Cells[1].Value?.ToString();
            // Cell (0,0) is the scenario name, while cell (0,1) seeds the product used by kept
            // columns whose row-0 cell is empty.
            string scenarioName = workbook.ActiveWorksheet.Rows[0].Cells[0].Value?.ToString();
            string monitoringChannel = workbook.ActiveWorksheet.Rows[1].Cells[1].Value?.ToString();

            for (int j = 0; j < cellCount; j++)
            {
                // Row 3 must exist and each header cell must be non-null, or Value.ToString
                // throws.
                var header = workbook.ActiveWorksheet.Rows[3].Cells[j].Value.ToString();

                if (checkChannelsEqual(header))
                {
                    // Unit starts as the literal "unit" and is replaced only when row 2 supplies a
                    // compound string.
                    var simulationResult = new SimulationResultDTO(header, "unit", productName, monitoringChannel);
                    simulationResults.Add(simulationResult);

                    for (int i = 0; i < rowCount; i++)
                    {
                        if (i == 0)
                        {
                            var productColumn = j;
                            // Column 0 takes its product from column 1, because cell (0,0) holds
                            // the scenario name.
                            if (j == 0)
                            {
                                productColumn = 1;
                            }
                            if (workbook.ActiveWorksheet.Rows[i].Cells[productColumn].Value != null)
                            {
                                // Updating the shared productName lets later kept columns with an
                                // empty row-0 cell inherit it.
                                productName = workbook.ActiveWorksheet.Rows[i].Cells[productColumn].Value.ToString();
                                simulationResult.Product = productName;
                            }
                        }
                        if (i == 1)
                        {
                            if (workbook.ActiveWorksheet.Rows[i].Cells[j].Value != null)
                            {
                                // Like the product, a channel found here carries over to later
                                // kept columns.
                                monitoringChannel = workbook.ActiveWorksheet.Rows[i].Cells[j].Value.ToString();
                                simulationResult.MonitoringChannel = monitoringChannel;
                            }
                        }
                        if (i == 2)
                        {
                            if (workbook.ActiveWorksheet.Rows[i].Cells[j].Value != null)
                            {
                                var compoundString = workbook.ActiveWorksheet.Rows[i].Cells[j].Value.ToString();

                                // Can overwrite Unit and the node fields, and an ill-formed string
                                // throws out of Import.
                                simulationResult.extractCompoundProperties(compoundString);
                            }
                        }
                        // Rows 0 to 3 are metadata, and every later counted row must hold a number
                        // for this column.
                        if (i >= 4)
                        {
                            var valueAsString = System.Convert.ToString(workbook.ActiveWorksheet.Rows[i].Cells[j].Value, CultureInfo.InvariantCulture);

                            simulationResult.Values.Add(getDouble(valueAsString));
                        }
                    }
                }
            }
            return new SimulationResultOverviewDTO(scenarioName, simulationResults);
        }
    }
}
