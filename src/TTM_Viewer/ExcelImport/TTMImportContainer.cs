/*
 * Pairs an imported results dictionary with its scenario name; both are set once in the
 * constructor and exposed read-only.
 */
using System.Collections.Generic;

namespace TTM_Viewer.ExcelImport
{
    public class TTMImportContainer
    {
        public TTMImportContainer(Dictionary<string, object> results, string scenarioName)
        {
            Results = results;
            ScenarioName = scenarioName;
        }

        public Dictionary<string, object> Results { get; }
        public string ScenarioName { get; }
    }
}
