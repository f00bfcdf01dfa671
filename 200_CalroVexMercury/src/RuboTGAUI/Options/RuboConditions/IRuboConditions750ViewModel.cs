/*
 * Defines the view-model contract for a conditions form with temperature, pressure and three
 * numbered gas flows (2 to 4). Each flow has its own enable property and a validatable value.
 * IsValid and IsModified give the form's overall state, and the gas configuration can be pushed in
 * after construction.
 */
using System;
using System.Collections.Generic;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;
using GartanorGasTypeRecord = CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX.GartanorGasTypeRecord;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.Mercury.RuboTGAUI.Options.RuboConditions
    {
    public interface IRuboConditions750ViewModel : IDisposable
        {
        bool IsValid { get; }
        bool IsModified { get; }
        bool HeaterEnabled { get; }
        bool PControlEnabled { get; }
        bool ShowTPCheckBoxes { get; }
        /// <summary>
        /// Flow enables are validatable properties rather than plain booleans, unlike HeaterEnabled
        /// and PControlEnabled.
        /// </summary>
        IHPTGAGasEnableValidatableProperty Flow2Enabled { get; }
        IHPTGAGasEnableValidatableProperty Flow3Enabled { get; }
        IHPTGAGasEnableValidatableProperty Flow4Enabled { get; }
        IValidatableVariableProperty Temperature { get; }
        IValidatableVariableProperty Pressure { get; }
        IHPTGAFlowValidatableVariableProperty Flow2 { get; }
        IHPTGAFlowValidatableVariableProperty Flow3 { get; }
        IHPTGAFlowValidatableVariableProperty Flow4 { get; }
        /// <summary>
        /// Receives gas type records keyed by an integer, replacing the view model's current gas
        /// configuration.
        /// </summary>
        void UpdateGasConfiguration(Dictionary<int, GartanorGasTypeRecord> gasConfiguration);
        }
    }
