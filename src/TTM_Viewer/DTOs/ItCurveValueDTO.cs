/*
 * Holds one point of a curve: an ampere value, an absolute time in milliseconds and an order
 * index, plus an optional delta time. The delta exists only when the four-argument constructor was
 * used, and reading it otherwise throws.
 */
using System;

namespace TTM_Viewer.DTOs
{
    [Serializable]
    public class ItCurveValueDTO
    {
        /// <summary>
        /// Stays null unless the four-argument constructor sets it.
        /// </summary>
        private double? deltaMilliSeconds;

        /// <summary>
        /// Chains to the three-argument constructor, so the delta is left unset.
        /// </summary>
        public ItCurveValueDTO() : this(0.0, 0.0, 0)
        {
        }

        public ItCurveValueDTO(double ampere, double absoluteMilliSeconds, int orderIndex)
        {
            Ampere = ampere;
            AbsoluteMilliSeconds = absoluteMilliSeconds;
            OrderIndex = orderIndex;
        }

        public ItCurveValueDTO(double ampere, double absoluteMilliSeconds, int orderIndex, double deltaMilliSeconds)
        {
            Ampere = ampere;
            AbsoluteMilliSeconds = absoluteMilliSeconds;
            OrderIndex = orderIndex;
            this.deltaMilliSeconds = deltaMilliSeconds;
        }

        public string Id { get; set; }

        public double Ampere { get; set; }

        public double AbsoluteMilliSeconds { get; set; }

        public int OrderIndex { get; set; }

        /// <summary>
        /// Throws InvalidOperationException rather than returning a default, so callers must know
        /// the object came from the four-argument constructor.
        /// </summary>
        public double DeltaMilliSeconds => deltaMilliSeconds ?? throw new InvalidOperationException("DeltaMilliSeconds was not set. Cannot return a value.");
    }
}
