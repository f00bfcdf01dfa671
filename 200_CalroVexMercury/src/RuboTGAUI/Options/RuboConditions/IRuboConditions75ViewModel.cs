/*
 * Defines a smaller conditions contract than the 750 variant, with one flow value instead of
 * three, plus read-only enable, validity and modification flags.
 */
using System;
using System.Collections.Generic;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;
using GartanorGasTypeRecord = CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX.GartanorGasTypeRecord;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.Mercury.RuboTGAUI.Options.RuboConditions
    {
    public interface IRuboConditions75ViewModel : IDisposable
        {
        IValidatableVariableProperty Temperature { get; }
        IValidatableVariableProperty Pressure { get; }
        IValidatableVariableProperty Flow { get; }
        bool HeaterEnabled { get; }
        bool PControlEnabled { get; }
        bool FlowEnabled { get; }
        bool IsModified { get; }
        bool IsValid { get; }
        /// <summary>
        /// A single integer GasLine goes with the single Flow and FlowEnabled pair.
        /// </summary>
        int GasLine { get; }
        void UpdateGasConfiguration(Dictionary<int, GartanorGasTypeRecord> dict);
        }
    }
