/*
 * Pairs a scenario name with its list of simulation results. Both are set once in the constructor
 * and the list reference is stored as given.
 */
using System.Collections.Generic;

namespace TTM_Viewer.DTOs
{
    public class SimulationResultOverviewDTO
    {
        public SimulationResultOverviewDTO(string scenarioName, List<SimulationResultDTO> simulationResults)
        {
            ScenarioName = scenarioName;
            SimulationResults = simulationResults;
        }

        public string ScenarioName { get; }

        public List<SimulationResultDTO> SimulationResults { get; }
    }
}
