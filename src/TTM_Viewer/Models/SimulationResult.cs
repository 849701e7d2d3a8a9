/*
 * Serializable model for one simulated curve: its name, unit, product, channel, sampled values and
 * compound string, stored under protobuf member tags.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace TTM_Viewer.Models
{
    [ProtoContract]
    [Serializable]
    public class SimulationResult
    {
        /// <summary>
        /// Used by deserialization; it leaves every property, including Values, null.
        /// </summary>
        public SimulationResult() { }

        public SimulationResult(string name, string unit, string productName, string channelName, string compoundString)
        {
            Name = name;
            Unit = unit;
            // Values starts as an empty list so callers can append samples without a null check.
            Values = new List<double>();
            ProductName = productName;
            ChannelName = channelName;
            CompoundString = compoundString;
        }

        /// <summary>
        /// Tags 1 to 6 identify the fields in stored files, so renumbering them stops existing
        /// files from reading back correctly.
        /// </summary>
        [ProtoMember(1)]
        public string Name { get; set; }
        [ProtoMember(2)]
        public string Unit { get; set; }
        [ProtoMember(3)]
        public List<double> Values { get; set; }
        [ProtoMember(4)]
        public string ProductName { get; set; }
        [ProtoMember(5)]
        public string ChannelName { get; set; }
        [ProtoMember(6)]
        public string CompoundString { get; set; }
    }
}
