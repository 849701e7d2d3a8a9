/*
 * Converts protobuf model objects into DTOs: the overview map calls the per-result map for each
 * entry and keeps the scenario name.
 */
using System.Collections.Generic;
using System.Linq;
using TTM_Viewer.DTOs;
using TTM_Viewer.Models;

namespace TTM_Viewer.Extensions
{
    static class MapExtensions
    {
        public static SimulationResultOverviewDTO Map(this SimulationResultOverview source)
        {
            // The DTO list keeps the order of SimulationResults; a null list makes Select throw
            // ArgumentNullException.
            List<SimulationResultDTO> dtos = source.SimulationResults.Select(x => x.Map()).ToList();

            return new SimulationResultOverviewDTO(source.ScenarioName, dtos);
        }

        public static SimulationResultDTO Map(this SimulationResult source)
        {
            SimulationResultDTO dto = new SimulationResultDTO(source.Name, source.Unit, source.ProductName, source.ChannelName, source.Values);
            // Compound properties are applied from CompoundString only after the constructor has
            // set the base fields.
            dto.extractCompoundProperties(source.CompoundString);

            return dto;
        }
    }
}
