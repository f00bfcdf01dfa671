/*
 * Declares the contract for a TMA Mercury instrument. It adds to IMercuryInstrument and
 * INotifyPropertyChanged a list of sample shapes paired with strings, access to its TmaFEP node,
 * two int-returning getters and an EM-mode flag.
 */
#region Using Statements

using System.ComponentModel;
using System.Collections.Generic;

using CalroVex.InstrumentMercuryTypesTma;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCal;

using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PhaseCal;
using CalroVex.InstrumentMercuryTypesTma.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.OscillatoryComplianceCal;
using CalroVex.InstrumentMercuryTypesTma.Actions;

#endregion // Using Statements

namespace CalroVex.InstrumentMercuryTma
{
    #region IMercuryTmaInstrument

    public interface IMercuryTmaInstrument : 
        IMercuryInstrument,
        INotifyPropertyChanged
    {
        List<KeyValuePair<SampleShapesEnum, string>> SampleShapePairs { get; }
        Nodes.TMAFEPNode TmaFEP { get; }
        /// <summary>
        /// Returns an int rather than an enum type, so callers must map the value themselves.
        /// </summary>
        int GetForceEnum();
        int GetDimensionEnum();
        bool IsEMMode { get; }        
    }
    #endregion // IMercuryTmaInstrument
}
