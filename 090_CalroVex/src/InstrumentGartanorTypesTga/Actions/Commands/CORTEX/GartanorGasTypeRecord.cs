/*
 * Plain data for one entry of the gas-type table that GetGasTypeTableResponse decodes: id, name,
 * temperature, pressure and flow limits, four per-line support flags and a behaviour code.
 */
using System;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX
{
    public class GartanorGasTypeRecord
    {
        public int Id { get; set; }
        public double TempMin { get; set; }
        public double TempMax { get; set; }
        /// <summary>
        /// Holds the value after the reader's ×100000 scaling, not the raw table value.
        /// </summary>
        public double PressureMin { get; set; }
        public double PressureMax { get; set; }
        public double FlowMin { get; set; }
        public double FlowMax { get; set; }
        public String Name { get; set; }
        public Boolean IsGasLine1Supported { get; set; }
        public Boolean IsGasLine2Supported { get; set; }
        public Boolean IsGasLine3Supported { get; set; }
        public Boolean IsGasLine4Supported { get; set; }

        public int ChemicalBehavior { get; set; }

        /// <summary>
        /// Prints every field space-separated in declaration order, without labels.
        /// </summary>
        public override string ToString()
        {
            return $"{Id} {TempMin} {TempMax} {PressureMin} {PressureMax} {FlowMin} {FlowMax} {Name} {IsGasLine1Supported} {IsGasLine2Supported} {IsGasLine3Supported} {IsGasLine4Supported} {ChemicalBehavior}";
        }
    }
}
