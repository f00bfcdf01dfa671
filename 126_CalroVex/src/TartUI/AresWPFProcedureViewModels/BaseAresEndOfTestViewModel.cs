/*
 * Builds two text summaries of an end-of-test procedure step: a multi-line description from
 * ToString and a compact one-line summary from ThumbnailString. Both read the base view model's
 * keyed collections: boolean toggles, validatable integer selections, and value-with-units strings
 * from PropValueUnits. A sub-setting is included only when its enabling toggle is true or its mode
 * selection matches. Both cast RampType to EndOfTestType, accept only EOFType, and throw
 * InvalidOperationException for any other value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    public class BaseAresEndOfTestViewModel : BaseAresProcedureViewModel
    {
        /// <summary>
        /// Passes every argument unchanged to the base and adds no state, so all property
        /// collections used below come from the base.
        /// </summary>
        public BaseAresEndOfTestViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument) :
            base(doc, scalars, limits, instrument)
        {
        }

        /// <summary>
        /// Get the property wrapper to the flow termination variables on the view.
        /// </summary>
        public IScalarScalarListProperty TerminationVariables
        {
            get { return ScalarListScalars["TartProcFlowTermVars"]; }
        }

        /// <summary>
        /// Get the property wrapper to the flow equilibrium variables on the view.
        /// </summary>
        public IScalarScalarListProperty EquilibriumVariables
        {
            get { return ScalarListScalars["TartProcFlowEquilVars"]; }
        }

        /// <summary>
        /// The caller-info attributes are filled from the call site, so a RampType of 5 thrown from
        /// ToString yields "Unhandled: 5 at line N in ToString". The exception is returned, not
        /// thrown, so callers write "throw CreateUnhandledSwitchException(...)" and the switch
        /// default still ends in a throw.
        /// </summary>
        private static Exception CreateUnhandledSwitchException(int number, [CallerLineNumber]int lineNumber = 0, [CallerMemberName]string caller = null)
        {
            string message = $"Unhandled: {number} at line {lineNumber} in {caller}";
            return new InvalidOperationException(message);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // The cast does not validate the integer; any value that is not EOFType falls to the
            // default branch.
            EndOfTestType eofType = (EndOfTestType)RampType;

            switch (eofType)
            {
                // Sections are appended in this fixed order, each line ending in
                // Environment.NewLine, so the output reads environmental, then axial force, then
                // transducer.
                case EndOfTestType.EOFType:
                    BuildStringForEndOfTestEnvironmentalControlSection(sb);
                    BuildStringForEndOfTestAxialForceSection(sb);
                    BuildStringForEndOfTestTransducerSection(sb);
                    break;
                // Throwing here means no partial text is returned for an unknown ramp type.
                default: throw CreateUnhandledSwitchException(RampType);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Builds the End of Test Temperature Control Section for the ToString override.
        /// </summary>
        private void BuildStringForEndOfTestEnvironmentalControlSection(StringBuilder sb)
        {
            // This toggle line is always written, with the bool shown as "True" or "False"; the
            // detail lines below appear only when it is true.
            sb.AppendFormat("{0} {1}{2}",
                RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningCreepPreTest_EnvironmentalControl_9,
                BooleanProperties["ProcedureManageEOTTemp"].Value.ToString(),
                Environment.NewLine);

            if (BooleanProperties["ProcedureManageEOTTemp"].Value)
            {
                sb.AppendFormat("{0} {1}{2}",
                    RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningEndOfTest_TemperatureControl_1,
                    PropValueUnits("ProcedureEOTTempActionCmd"),
                    Environment.NewLine);

                // Only action value 1 adds the temperature setpoint line; values 0 and 2 skip it.
                if ((ValidatableProperties["ProcedureEOTTempActionCmd"].ValueAsInt == 1))
                {
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.Properties.RheologyWpfControls.AR_ARConditioningEndOfTest_Temperature_1,
                        PropValueUnits("ProcedureTemperature"),
                        Environment.NewLine);
                }

                // Any non-zero action adds the line labelled as gas source, whose value comes from
                // ProcedureEndOfTestActionSelection.
                if ((ValidatableProperties["ProcedureEOTTempActionCmd"].ValueAsInt != 0))
                {
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningEndOfTest_FCOGasSource_2,
                        PropValueUnits("ProcedureEndOfTestActionSelection"),
                        Environment.NewLine);
                }

                // This test is independent of the action check above. With action 0 the selection
                // line is not written, but the LN2 line still appears when the selection is 0, 2
                // or 3.
                if (ValidatableProperties["ProcedureEndOfTestActionSelection"].ValueAsInt == 0
                    || ValidatableProperties["ProcedureEndOfTestActionSelection"].ValueAsInt == 2
                    || ValidatableProperties["ProcedureEndOfTestActionSelection"].ValueAsInt == 3)
                {
                    // Four placeholders give two space-separated labels, then the bool, then the
                    // newline.
                    sb.AppendFormat("{0} {1} {2}{3}",
                        Misc.CustomControls.XAMLDialogTreeControl.Properties.XAMLDialogTreeControl.MaintainLN2Fill,
                        Misc.CustomControls.XAMLDialogTreeControl.Properties.XAMLDialogTreeControl.Enabled,
                        BooleanProperties["ProcedureLN2Fill"].Value.ToString(),
                        Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// Builds the End of Test Axial Force Section for the ToString override.
        /// </summary>
        private void BuildStringForEndOfTestAxialForceSection(StringBuilder sb)
        {
            // The axial force toggle line is always written; mode details follow only when it is
            // true.
            sb.AppendFormat("{0} {1}{2}",
                RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningEndOfTest_AxialForceAdjustment_12,
                BooleanProperties["ProcedureAutoTensionAdjustment"].Value.ToString(),
                Environment.NewLine);
            
            if (BooleanProperties["ProcedureAutoTensionAdjustment"].Value)
            {
                sb.AppendFormat("{0} {1} {2}{3}",
                    RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningEndOfTest_Override_9,
                    RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningEndOfTest_Mode_4,
                    PropValueUnits("ProcedureEOTAutoTensionMode"),
                    Environment.NewLine);

                // Mode 1 adds two lines, motor direction then commanded force; other modes add
                // only the mode line above.
                if (ValidatableProperties["ProcedureEOTAutoTensionMode"].ValueAsInt == 1)
                {
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.Properties.RheologyWpfControls.Ares_OtherAxial_Motordirection_1,
                        PropValueUnits("ProcedureAutoTensionStateType"),
                        Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.Properties.RheologyWpfControls.AR_ARConditioningOptions_Axialforce_2,
                        PropValueUnits("ProcedureAutoTensionCommandedForce"),
                        Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// Builds the End of Test Transducer - Motor Section for the ToString override.
        /// </summary>
        private void BuildStringForEndOfTestTransducerSection(StringBuilder sb)
        {
            // The transducer toggle line is always written; range, mode and motor lock follow only
            // when it is true.
            sb.AppendFormat("{0} {1}{2}",
            RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningEndOfTest_TransducerMotor_13,
            BooleanProperties["ProcedureManageXducerRange"].Value.ToString(),
            Environment.NewLine);
            
            if (BooleanProperties["ProcedureManageXducerRange"].Value)
            {
                sb.AppendFormat("{0} {1}{2}",
                    RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningEndOfTest_TransducerRange_6,
                    PropValueUnits("ProcedureEOTTransducerRange"),
                    Environment.NewLine);

                sb.AppendFormat("{0} {1}{2}",
                    RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningEndOfTest_NormalTransducerMode_7,
                    PropValueUnits("ProcedureTweakEOTXducerMode"),
                    Environment.NewLine);

                sb.AppendFormat("{0} {1}{2}",
                    RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningEndOfTest_Motorlock_8,
                    PropValueUnits("ProcedureEOTMotorLockState"),
                    Environment.NewLine);
            }

        }

        /// <summary>
        /// The thumbnail is rebuilt from current property values on every get and is not cached.
        /// </summary>
        public override string ThumbnailString
        {
            get { return BuildThumbnailStringForEndOfTestRampTypes(); }
        }

        private string BuildThumbnailStringForEndOfTestRampTypes()
        {
            // This separator is used between list items and also inside the combined transducer
            // entry built below.
            string list_format = Resources.ToStringListFormat_1;

            string temperature_control;
            string tempact_xname;
            // When temperature management is off, both temperature pieces are empty strings rather
            // than null.
            if (BooleanProperties["ProcedureManageEOTTemp"].Value)
            {
                temperature_control = PropValueUnits("ProcedureEOTTempActionCmd");
                if (ValidatableProperties["ProcedureEOTTempActionCmd"].ValueAsInt == 1)
                    tempact_xname = PropValueUnits("ProcedureTemperature");
                else
                    tempact_xname = "";
            }
            else
            {
                temperature_control = "";
                tempact_xname = "";
            }

            // Unlike ToString, the thumbnail omits motor direction (ProcedureAutoTensionStateType)
            // and uses only the mode and, for mode 1, the commanded force.
            string typeandmode, modexname;
            if (BooleanProperties["ProcedureAutoTensionAdjustment"].Value)
            {
                typeandmode = PropValueUnits("ProcedureEOTAutoTensionMode");
                if (ValidatableProperties["ProcedureEOTAutoTensionMode"].ValueAsInt == 1)
                    modexname = PropValueUnits("ProcedureAutoTensionCommandedForce");
                else
                    modexname = "";
            }
            else
            {
                typeandmode = "";
                modexname = "";
            }

            // All strings above are evaluated before this switch, so an unknown RampType still
            // reads every property before the throw.
            EndOfTestType eofType = (EndOfTestType)RampType;
            switch (eofType)
            {
                // The three transducer values are pre-joined with list_format into one array
                // element, or string.Empty when the toggle is off. For example, temperature off
                // and tension on with mode 0 give { "", "", mode, "", transducer-text }.
                case EndOfTestType.EOFType: return DelimitNonEmptyStrings(list_format, new string[] { temperature_control, tempact_xname, typeandmode, modexname, BooleanProperties["ProcedureManageXducerRange"].Value ? PropValueUnits("ProcedureEOTTransducerRange") + list_format + PropValueUnits("ProcedureTweakEOTXducerMode") + list_format + PropValueUnits("ProcedureEOTMotorLockState") : string.Empty });
                default: throw CreateUnhandledSwitchException(RampType);
            }
        }
    }
}
