/*
 * Reads a simulation workbook into a nested dictionary, keyed by product, that holds the chip,
 * margin, ZTH, power, Rdson and drop result lists, plus one shared "Time" entry. Import chooses an
 * importer through TTMImporterFactory, then passes the results to PrepareDataModel and wraps the
 * result together with the scenario name.
 */
using System;
using TTM_Viewer.DTOs;
using System.Collections.Generic;
using System.Linq;

namespace TTM_Viewer.ExcelImport
{
    public class TTMImportService : ITTMImportService
    {
        public TTMImportContainer Import(string filePath)
        {
            SimulationResultOverviewDTO simulationResultOverviewDTO;
            try 
            {
                // If the normal importer throws any exception, the inverted importer is tried on
                // the same file. An exception thrown by that second attempt propagates to the
                // caller.
                simulationResultOverviewDTO = TTMImporterFactory.GetImporter(filePath).Import(filePath);
            } catch(Exception)
            {
              simulationResultOverviewDTO = TTMImporterFactory.GetImporterInverted(filePath).Import(filePath);
            }


            return new TTMImportContainer(PrepareDataModel(simulationResultOverviewDTO.SimulationResults), simulationResultOverviewDTO.ScenarioName);
        }


        /* Data Structure:
         * 
         * Dictionary<string, Object> "scenarioSimulationData":
         * -> 
         * "Time": SimulationResultDTO
         * "<ScenarioName>": Dictionary<string, Object>
         *  -->
         * "<JunctionTemperatureDataName />": List<SimulationResultDTO>
         * "<JunctionMarginDataName />": List<SimulationResultDTO>
         * "<PowerDatasName />": List<SimulationResultDTO>
         * "<Rdson_mrName />": List<SimulationResultDTO>
         * "<Voltage_DropName />": List<SimulationResultDTO>
         * "<ZTHName />": List<SimulationResultDTO>
         *  
         */
        private Dictionary<string, Object> PrepareDataModel(List<SimulationResultDTO> simulationResults)
        {
            // The top level is keyed by product name, plus one "Time" key that is added only once.
            var scenarioSimulationData = new Dictionary<string, Object>();

            // just get relevant for our application..
            foreach (IGrouping<string,SimulationResultDTO> resultGroup in simulationResults.GroupBy(r => r.Product))
            {
                // Results with an empty Product string land in a group whose key is "", so that
                // whole group is skipped.
                if (!resultGroup.Any(r => r.Product.Equals("")))
                {
                    var scenarioName = resultGroup.Key;
                    var neededSimulationResultData = new Dictionary<string, Object>();
                    scenarioSimulationData.Add(scenarioName, neededSimulationResultData);
                    if (!scenarioSimulationData.ContainsKey("Time")) { 
                        // The first result of the whole list, not of this group, is stored as the
                        // time entry.
                        scenarioSimulationData.Add("Time", simulationResults.First()); // just add on time
                    }

                    // Results are grouped by the first seven characters of their Name. A name
                    // shorter than seven characters makes Substring throw
                    // ArgumentOutOfRangeException.
                    var results = resultGroup.GroupBy(r => r.Name.Substring(0, 7));

                    // Each category keeps only the first seven-character group whose key starts
                    // with the given prefix. If no group matches, First throws
                    // InvalidOperationException, and later matching groups are dropped.
                    var junctionTemperatureData = results.Where(r => r.Key.StartsWith("Chip")).Select(g => g.ToList()).First();
                    var junctionMarginData = results.Where(r => r.Key.StartsWith("IT")).Select(g => g.ToList()).First();
                    var ZTHData = results.Where(r => r.Key.StartsWith("ZTH")).Select(g => g.ToList()).First();
                    var PowerData = results.Where(r => r.Key.StartsWith("Power")).Select(g => g.ToList()).First();
                    var Rdson_mrData = results.Where(r => r.Key.StartsWith("Rdson")).Select(g => g.ToList()).First();
                    var Voltage_DropData = results.Where(r => r.Key.StartsWith("Drop")).Select(g => g.ToList()).First();

                    // shorten names after comparison
                    var indexTillPartName = 3;

                    // The inner key is the first three characters of the group's first name, e.g.
                    // "Chip_T1x" gives "Chi". Two categories that share a three-character key
                    // would make Add throw.
                    neededSimulationResultData.Add(junctionTemperatureData[0].Name.Substring(0, indexTillPartName),
                        junctionTemperatureData);
                    neededSimulationResultData.Add(junctionMarginData[0].Name.Substring(0, indexTillPartName),
                        junctionMarginData);
                    neededSimulationResultData.Add(ZTHData[0].Name.Substring(0, indexTillPartName),
                        ZTHData);
                    neededSimulationResultData.Add(PowerData[0].Name.Substring(0, indexTillPartName),
                        PowerData);
                    neededSimulationResultData.Add(Rdson_mrData[0].Name.Substring(0, indexTillPartName),
                        Rdson_mrData);
                    neededSimulationResultData.Add(Voltage_DropData[0].Name.Substring(0, indexTillPartName),
                        Voltage_DropData);

                }
            }


            // Products whose categories all resolved appear here, each mapped to its six lists.
            return scenarioSimulationData;
        }
    }
}
