using System;
using System.Text;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Orthogonal
{
    /// <summary>
    /// Controlled position via strain for 2D orthogonal.
    /// </summary>
    class StrainContinuous2D : StrainContinuous, IOrthogonal2D
    {
        #region Constructors

        /// <summary>
        /// Constructor for Non-User Scalars Giver
        /// </summary>
        /// <param name="step">Reference to the oscillation step.</param>
        public StrainContinuous2D(OscillationStep step):base(step)
        {
        }
        #endregion

        #region Scalars
        /// <summary>
        /// Gets the procedure scalar for hold displacement position at which to hold the actuator for "(Arrived)" displacement variables
        /// </summary>
        public override Guid DisplacementId
        {
            get { return OrthogonalStepScalars.Osp2DShearDisplacementId; }
        }

        /// <summary>
        /// Gets the procedure scalar for step end displacement to which to move for "(Final)" displacement variables
        /// </summary>
        public override Guid EndDisplacementId
        {
            get { return OrthogonalStepScalars.EndOsp2DShearDisplacementId; }
        }

        /// <summary>
        /// Gets the procedure scalar for increment displacement at which to move the actuator for "(Incremental)" displacement variables
        /// </summary>
        public override Guid DisplacementIncrementId
        {
            get { return OrthogonalStepScalars.Osp2DShearDisplacementIncrementId; }
        }

        /// <summary>
        /// Gets the scalar for controlled discrete displacements.
        /// </summary>
        public override Guid DiscreteDisplacementsId
        {
            get { return OrthogonalStepScalars.Osp2DDiscreteShearDisplacementsId; }
        }

        /// <summary>
        /// Gets the procedure scalar for hold strain position at which to hold the actuator for "(Arrived)" strain variables
        /// </summary>
        public override Guid StrainId
        {
            get { return OrthogonalStepScalars.Osp2DShearStrainId; }
        }

        /// <summary>
        /// Gets the procedure scalar for step end displacement to which to move for "(Final)" strain variables
        /// </summary>
        public override Guid EndStrainId
        {
            get { return OrthogonalStepScalars.EndOsp2DShearStrainId; }
        }

        /// <summary>
        /// Gets the procedure scalar for increment displacement at which to move the actuator for "(Incremental)" strain variables
        /// </summary>
        public override Guid StrainIncrementId
        {
            get { return OrthogonalStepScalars.Osp2DShearStrainIncrementId; }
        }

        /// <summary>
        /// Gets the scalar for controlled discrete strains.
        /// </summary>
        public override Guid DiscreteStrainsId
        {
            get { return OrthogonalStepScalars.Osp2DDiscreteShearStrainsId; }
        }

        /// <summary>
        /// Gets the procedure scalar for hold strain position at which to hold the actuator for "(Arrived)" strain percent variables
        /// </summary>
        public override Guid StrainPercentId
        {
            get { return OrthogonalStepScalars.Osp2DShearStrainPercentId; }
        }

        /// <summary>
        /// Gets the procedure scalar for step end strain to which to move for "(Final)" strain percent variables
        /// </summary>
        public override Guid EndStrainPercentId
        {
            get { return OrthogonalStepScalars.EndOsp2DShearStrainPercentId; }
        }

        /// <summary>
        /// Gets the procedure scalar for increment strain at which to move the actuator for "(Incremental)" strain percent variables
        /// </summary>
        public override Guid StrainPercentIncrementId
        {
            get { return OrthogonalStepScalars.Osp2DShearStrainPercentIncrementId; }
        }

        /// <summary>
        /// Gets the scalar for controlled discrete percent strains.
        /// </summary>
        public override Guid DiscreteStrainPercentsId
        {
            get { return OrthogonalStepScalars.Osp2DDiscreteShearStrainPercentsId; }
        }

        /// <summary>
        /// Gets the oscillation type.
        /// </summary>
        /// <value>The oscillation type.</value>
        public override OscillationStep.OscillationType OscillationType
        {
            get { return OscillationStep.OscillationType.OspStrain; }
        }
        #endregion // Scalars

        #region Functions

        /// <summary>
        /// we need to override this so the percentage can be used the angle
        /// for the orthogonal step axial
        /// </summary>
        protected override ActualCommsError SendStandardValues()
        {
            // The base call sends the shear values, and the axial OSP2D command is sent only when
            // that call succeeds and a step exists.
            ActualCommsError error = base.SendStandardValues();

            if (error.IsNoError && Step != null)
            {
                // Ramp type 3 uses the first discrete axial amplitude, at index 0. Every other
                // ramp type uses the single axial amplitude.
                var axialStrain = Step.RampType == 3 ?
                        Get2DAxialDiscreteAmplitudeInstrumentUnits(0) : Get2DAxialAmplitudeInstrumentUnits();
                double phaseOffset = OrthogonalStepHandler.GetPhaseOffset(Step);
                error = OrthogonalStepHandler.SetOsp2DAxialPosition(Step, axialStrain, phaseOffset);
            }

            return error;
        }

        /// <summary>
        /// we need to override this to handle a case which does not
        /// map perfectly to the base procedure
        /// </summary>
        public override double GetAmplitudeEnteredUnits()
        {
            double value;
            // In fixed-resultant mode the shear amplitude is derived from the resultant and the
            // strain ratio rather than read from the shear scalars. The same split is used by
            // every amplitude getter below.
            if (OrthogonalStepHandler.Is2DOscFixedResultantStrain(Step))
            {
                value = GetAmplitudeShearComponent(GetStrainFactor(), false);
            }
            else
            {
                value = base.GetAmplitudeEnteredUnits();
            }
            return value;
        }

        /// <summary>
        /// we need to override this to handle a case which does not
        /// map perfectly to the base procedure
        /// </summary>
        public override double GetEndAmplitudeEnteredUnits()
        {
            double value;
            if (OrthogonalStepHandler.Is2DOscFixedResultantStrain(Step))
            {
                value = GetAmplitudeShearComponent(GetEndStrainFactor(), false);
            }
            else
            {
                value = base.GetEndAmplitudeEnteredUnits();
            }
            return value;
        }

        /// <summary>
        /// Gets the procedure Ip amplitude increment in entered units
        /// </summary>
        /// <returns>The amplitude Ip.</returns>
        public override double GetAmplitudeIncrementEnteredUnits()
        {
            double value;
            if (OrthogonalStepHandler.Is2DOscFixedResultantStrain(Step))
            {
                // In fixed-resultant mode the increment returned is the strain-ratio increment,
                // not an amplitude increment. Callers get a ratio step here.
                value = GetStrainFactorIncrement();
            }
            else
            {
                value = base.GetAmplitudeIncrementEnteredUnits();
            }
            return value;
        }

        /// <summary>
        /// Gets the procedure Ip amplitude at the specified index.
        /// </summary>
        /// <param name="index">Index in the range [0, Points - 1]</param>
        /// <returns>The Ip amplitude in entered units.</returns>
        public override double GetDiscreteAmplitude(int index)
        {
            double value;
            if (OrthogonalStepHandler.Is2DOscFixedResultantStrain(Step))
            {
                value = GetAmplitudeShearComponent(GetDiscreteStrainFactor(index), false);
            }
            else
            {
                value = base.GetDiscreteAmplitude(index);
            }
            return value;
        }

        /// <summary>
        /// we need to override this to handle a case which does not
        /// map perfectly to the base procedure
        /// </summary>
        public override double GetAmplitudeInstrumentUnits()
        {
            double value;
            if (OrthogonalStepHandler.Is2DOscFixedResultantStrain(Step))
            {
                value =  GetAmplitudeShearComponent(GetStrainFactor(), true);
            }
            else
            {
                value = base.GetAmplitudeInstrumentUnits();
            }
            return value;
        }

        /// <summary>
        /// we need to override this to handle a case which does not
        /// map perfectly to the base procedure
        /// </summary>
        public override double GetEndAmplitudeInstrumentUnits()
        {
            double value;
            if (OrthogonalStepHandler.Is2DOscFixedResultantStrain(Step))
            {
                value = GetAmplitudeShearComponent(GetEndStrainFactor(), true);
            }
            else
            {
                value = base.GetEndAmplitudeInstrumentUnits();
            }
            return value;
        }

        /// <summary>
        /// we need to override this to handle a case which does not
        /// map perfectly to the base procedure
        /// </summary>
        public override double GetDiscreteAmplitudeInstrumentUnits(int index)
        {
            double value;
            if (OrthogonalStepHandler.Is2DOscFixedResultantStrain(Step))
            {
                value = GetAmplitudeShearComponent(GetDiscreteStrainFactor(index), true);
            }
            else
            {
                value = base.GetDiscreteAmplitudeInstrumentUnits(index);
            }
            return value;
        }

        /// <summary>
        /// Gets the axial amplitude in entered units
        /// </summary>
        /// <returns>The amplitude value.</returns>
        public double Get2DAxialAmplitudeEnteredUnits()
        {
            double value;
            if (OrthogonalStepHandler.Is2DOscFixedResultantStrain(Step))
            {
                value = GetAmplitudeAxialComponent(GetStrainFactor(), false);
            }
            else
            {
                value = GetAmplitudeEnteredUnits(
                    OrthogonalStepScalars.Osp2DAxialDisplacementId,
                    OrthogonalStepScalars.Osp2DAxialStrainId,
                    OrthogonalStepScalars.Osp2DAxialStrainPercentId);
            }
            return value;
        }

        /// <summary>
        /// Gets the step end axial strain amplitude in entered units
        /// </summary>
        /// <returns>The amplitude value.</returns>
        public double Get2DAxialEndAmplitudeEnteredUnits()
        {
            double value;
            if (OrthogonalStepHandler.Is2DOscFixedResultantStrain(Step))
            {
                value = GetAmplitudeAxialComponent(GetEndStrainFactor(), false);
            }
            else
            {
                value = GetAmplitudeEnteredUnits(
                OrthogonalStepScalars.EndOsp2DAxialDisplacementId,
                OrthogonalStepScalars.EndOsp2DAxialStrainId,
                OrthogonalStepScalars.EndOsp2DAxialStrainPercentId);
            }

            return value;
        }

        /// <summary>
        /// Gets the axial increment strain amplitude in entered units
        /// </summary>
        /// <returns>The amplitude value.</returns>
        public double Get2DAxialAmplitudeIncrementEnteredUnits()
        {
            double value;
            if (OrthogonalStepHandler.Is2DOscFixedResultantStrain(Step))
            {
                // Like the shear increment, in fixed-resultant mode this returns the strain-ratio
                // increment, not an axial amplitude step.
                value = GetStrainFactorIncrement();
            }
            else
            {
                value = GetAmplitudeEnteredUnits(
                    OrthogonalStepScalars.Osp2DAxialDisplacementIncrementId,
                    OrthogonalStepScalars.Osp2DAxialStrainIncrementId,
                    OrthogonalStepScalars.Osp2DAxialStrainPercentIncrementId);
            }
            return value;
        }

        /// <summary>
        /// Gets the axial discrete amplitude in entered units
        /// </summary>
        /// <param name="index">Index in the range [0, Points - 1]</param>
        /// <returns>The Ip amplitude in entered units.</returns>
        public double Get2DAxialDiscreteAmplitudeEnteredUnit(int index)
        {
            double value;
            if (OrthogonalStepHandler.Is2DOscFixedResultantStrain(Step))
            {
                double strainFactor = GetDiscreteStrainFactor(index);
                value = GetAmplitudeAxialComponent(strainFactor, false);
            }
            else
            {
                // A controlled variable not listed in this switch leaves the result as NaN.
                ControlledOscillationVariable var = Step.Controlling;
                double newValue = double.NaN;

                switch (var)
                {
                    case ControlledOscillationVariable.Displacement:
                        newValue =
                            Step.GetParameter(OrthogonalStepScalars.Osp2DDiscreteAxialDisplacementsId, index);
                        break;
                    case ControlledOscillationVariable.Strain:
                        newValue =
                            Step.GetParameter(OrthogonalStepScalars.Osp2DDiscreteAxialStrainsId, index);
                        break;
                    case ControlledOscillationVariable.PercentStrain:
                        newValue =
                            Step.GetParameter(OrthogonalStepScalars.Osp2DDiscreteAxialStrainPercentsId, index);
                        break;
                }
                value = newValue;
            }
            return value;
        }

        /// <summary>
        /// Gets the axial disp or strain amplitude in instrument units
        /// </summary>
        /// <returns>The amplitude value.</returns>
        public double Get2DAxialAmplitudeInstrumentUnits()
        {
            double value;
            if (OrthogonalStepHandler.Is2DOscFixedResultantStrain(Step))
            {
                value = GetAmplitudeAxialComponent(GetStrainFactor(), true);
            }
            else
            {
                value = Get2DAxialAmplitudeInstrumentUnits(
                    OrthogonalStepScalars.Osp2DAxialDisplacementId,
                    OrthogonalStepScalars.Osp2DAxialStrainId,
                    OrthogonalStepScalars.Osp2DAxialStrainPercentId);
            }

            return value;
        }

        /// <summary>
        /// Gets the axial end displacement or strain amplitude in instrument units.
        /// </summary>
        /// <returns>The amplitude value.</returns>
        public double GetEnd2DAxialAmplitudeInstrumentUnits()
        {
            double value;
            if (OrthogonalStepHandler.Is2DOscFixedResultantStrain(Step))
            {
                value = GetAmplitudeAxialComponent(GetEndStrainFactor(), true);
            }
            else
            {
                value = Get2DAxialAmplitudeInstrumentUnits(
                    OrthogonalStepScalars.EndOsp2DAxialDisplacementId,
                    OrthogonalStepScalars.EndOsp2DAxialStrainId,
                    OrthogonalStepScalars.EndOsp2DAxialStrainPercentId);
            }
            return value;
        }

        /// <summary>
        /// Gets the axial discrete amplitude in instrument units
        /// </summary>
        /// <param name="index">Index in the range [0, Points - 1]</param>
        /// <returns>The Ip amplitude in instrument units.</returns>
        public double Get2DAxialDiscreteAmplitudeInstrumentUnits(int index)
        {
            double value;
            if (OrthogonalStepHandler.Is2DOscFixedResultantStrain(Step))
            {
                double strainFactor = GetDiscreteStrainFactor(index);
                value = GetAmplitudeAxialComponent(strainFactor, true);
            }
            else
            {
                ControlledOscillationVariable var = Step.Controlling;
                double newValue = double.NaN;

                switch (var)
                {
                    case ControlledOscillationVariable.Displacement:
                        newValue =
                            Step.GetParameter(OrthogonalStepScalars.Osp2DDiscreteAxialDisplacementsId, index);
                        break;
                    case ControlledOscillationVariable.Strain:
                        // In this method, strain and percent strain are converted to displacement;
                        // discrete displacements are used as entered.
                        newValue =
                            ArInstrumentConversion.AxialStrainToDisplacement(
                                Step.GetParameter(OrthogonalStepScalars.Osp2DDiscreteAxialStrainsId, index), Step.Instrument);
                        break;
                    case ControlledOscillationVariable.PercentStrain:
                        newValue =
                            ArInstrumentConversion.AxialPercentStrainToDisplacement(
                                Step.GetParameter(OrthogonalStepScalars.Osp2DDiscreteAxialStrainPercentsId, index), Step.Instrument);
                        break;
                }
                value = newValue;
            }

            return value;
        }

        /// <summary>
        /// Sets the OSP2D position.
        /// </summary>
        /// <param name="amplitude">Amplitude in entered units.</param>
        /// <param name="phaseOffset">Phase offset.</param>
        /// <returns>No error if successful. Otherwise the actual error.</returns>
        public ActualCommsError SetOsp2DAxialPositionEnteredUnits(double amplitude, double phaseOffset)
        {
            ControlledOscillationVariable variable = Step.Controlling;
            double newValue = double.NaN;
            ActualCommsError error = ActualCommsError.NoError;

            switch (variable)
            {
                case ControlledOscillationVariable.Displacement:
                    newValue = amplitude;
                    break;
                case ControlledOscillationVariable.Strain:
                case ControlledOscillationVariable.PercentStrain:
                    {
                        // Strain conversions need the current gap, so it is read from the
                        // instrument first. If that read fails, the error is returned and no
                        // position is sent.
                        CommsReply<GapValue> reply = Step.ReadGap();
                        error = reply.CommsError;

                        if (error.IsNoError)
                        {
                            // The switch case admits Strain or PercentStrain. Strain takes the
                            // plain strain conversion and PercentStrain the percent-strain
                            // conversion below.
                            if (Step.Controlling == ControlledOscillationVariable.Strain)
                            {
                                newValue = ArInstrumentConversion.AxialStrainToDisplacement(amplitude, reply.Value, Step.Instrument);
                            }
                            else
                            {
                                newValue = ArInstrumentConversion.AxialPercentStrainToDisplacement(amplitude, reply.Value, Step.Instrument);
                            }
                        }
                    }
                    break;
            }

            // For a controlled variable not listed in the switch, NaN is sent as the position.
            return error.IsNoError ? SetOsp2DAxialPosition(newValue, phaseOffset) : error;
        }

        /// <summary>
        /// Sets the OSP2D position.
        /// </summary>
        /// <param name="axialDisplacementInstrumentUnits">Axial dispplacement instrument units.</param>
        /// <param name="phaseOffset">Phase offset.</param>
        /// <returns>The OSP2D position.</returns>
        public ActualCommsError SetOsp2DAxialPosition(double axialDisplacementInstrumentUnits, double phaseOffset)
        {
            // The command text is "OSP2D" followed by the axial displacement and then the phase
            // offset, each added by AppendValueForComms. The instrument may answer with an error
            // without this call throwing, because of AcceptError.
            StringBuilder str = new StringBuilder("OSP2D");
            str.Append(" ");
            CommsRequest.AppendValueForComms(axialDisplacementInstrumentUnits, ' ', str);
            CommsRequest.AppendValueForComms(phaseOffset, ' ', str);

            return Step.Instrument.SendCommsRequest(str.ToString(), CommsRequestFlags.AcceptError);
        }

        /// <summary>
        /// Gets the value for the axial position.
        /// </summary>
        /// <param name="idDisplacement">The displacement identifier.</param>
        /// <param name="idStrain">The strain identifier.</param>
        /// <param name="idPercentStrain">The percent strain identifier.</param>
        /// <returns>The value for axial position.</returns>
        private double Get2DAxialAmplitudeInstrumentUnits(Guid idDisplacement, Guid idStrain, Guid idPercentStrain)
        {
            // Unlike the gap-based conversion above, these conversions take only the instrument.
            // An unlisted controlled variable yields NaN.
            ControlledOscillationVariable variable = Step.Controlling;
            double value = double.NaN;
            switch (variable)
            {
                case ControlledOscillationVariable.Displacement:
                    value = Step.GetParameter(idDisplacement);
                    break;
                case ControlledOscillationVariable.Strain:
                    value = Step.GetParameter(idStrain);
                    value = ArInstrumentConversion.AxialStrainToDisplacement(value, Step.Instrument);
                    break;
                case ControlledOscillationVariable.PercentStrain:
                    value = Step.GetParameter(idPercentStrain);
                    value = ArInstrumentConversion.AxialPercentStrainToDisplacement(value, Step.Instrument);
                    break;
            }
            return value;
        }
        /// <summary>
        /// Gets the procedure strain ratio.
        /// </summary>
        /// <returns>The strain factor.</returns>
        public double GetStrainFactor()
        {
            // The ratio is the axial share of the resultant. The shear share uses 1 minus this
            // ratio.
            return Step.GetScalar(RheologyScalarIds.ProcedureOrthoStrainRatio).GetDouble();
        }
        /// <summary>
        /// Gets the procedure final strain ratio
        /// </summary>
        /// <returns>The procedure end strain ratio.</returns>
        public double GetEndStrainFactor()
        {
            return Step.GetScalar(RheologyScalarIds.ProcedureOrthoStrainRatioFinal).GetDouble();
        }

        /// <summary>
        /// Gets the procedure increment strain ratio.
        /// </summary>
        /// <returns>The increment strain factor.</returns>
        public double GetStrainFactorIncrement()
        {
            return Step.GetScalar(RheologyScalarIds.ProcedureOrthoStrainRatioIncr).GetDouble();
        }

        /// <summary>
        /// Gets the resultant strain in entered units
        /// </summary>
        /// <returns>The resultant strain.</returns>
        public double GetResultantStrainEnteredUnits()
        {
            ControlledOscillationVariable variable = Step.Controlling;
            double value = double.NaN;
            switch (variable)
            {
                case ControlledOscillationVariable.Displacement:
                    value = Step.GetParameter(RheologyScalarIds.ProcedureResultantDisplacement);
                    break;
                case ControlledOscillationVariable.Strain:
                    value = Step.GetParameter(RheologyScalarIds.ProcedureResultantStrain);
                    break;
                case ControlledOscillationVariable.PercentStrain:
                    value = Step.GetParameter(RheologyScalarIds.ProcedureResultantStrainPercent);
                    break;
            }
            return value;
        }

        /// <summary>
        /// Gets the discrete strain factor.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>The discrete strain factor.</returns>
        public double GetDiscreteStrainFactor(int index)
        {
            return Step.GetParameter(RheologyScalarIds.ProcedureOrthoDiscreteStrainRatio, index);
        }

        /// <summary>
        /// Gets the amplitude shear component.
        /// </summary>
        /// <returns>The amplitude shear component.</returns>
        /// <param name="strainFactor">Strain factor.</param>
        /// <param name="toInstUnits">If set to <c>true</c> to inst units.</param>
        private double GetAmplitudeShearComponent(double strainFactor, bool toInstUnits)
        {
            ControlledOscillationVariable variable = Step.Controlling;
            double resultant;
            double value = double.NaN;
            // this strain factor is for axial, 1 - factor for orthogonal component
            strainFactor = 1 - strainFactor;
            switch (variable)
            {
                case ControlledOscillationVariable.Displacement:
                    resultant = Step.GetParameter(RheologyScalarIds.ProcedureResultantDisplacement);
                    value = OrthogonalStepHandler.GetComponent(resultant, strainFactor);
                    // Displacement is converted to shear displacement even when toInstUnits is
                    // false, unlike the strain cases.
                    value = ArInstrumentConversion.DistanceToShearDisplacement(value, Step.Instrument);
                    break;
                case ControlledOscillationVariable.Strain:
                    resultant = Step.GetParameter(RheologyScalarIds.ProcedureResultantStrain);
                    value = OrthogonalStepHandler.GetComponent(resultant, strainFactor);
                    if (toInstUnits)
                    {
                        value = ArInstrumentConversion.StrainToDisplacement(value, Step.Instrument);
                    }
                    break;
                case ControlledOscillationVariable.PercentStrain:
                    resultant = Step.GetParameter(RheologyScalarIds.ProcedureResultantStrainPercent);
                    value = OrthogonalStepHandler.GetComponent(resultant, strainFactor);
                    if (toInstUnits)
                    {
                        value = ArInstrumentConversion.PercentStrainToDisplacement(value, Step.Instrument);
                    }
                    break;
            }
            return value;
        }

        /// <summary>
        /// This is the axial counterpart of the shear component and uses the ratio as given.
        /// Displacement stays as read, and strain is converted only when instrument units are
        /// requested.
        /// </summary>
        private double GetAmplitudeAxialComponent(double strainFactor, bool toInstUnits)
        {
            ControlledOscillationVariable variable = Step.Controlling;
            double resultant;
            double value = double.NaN;
            switch (variable)
            {
                case ControlledOscillationVariable.Displacement:
                    resultant = Step.GetParameter(RheologyScalarIds.ProcedureResultantDisplacement);
                    value = OrthogonalStepHandler.GetComponent(resultant, strainFactor);
                    break;
                case ControlledOscillationVariable.Strain:
                    resultant = Step.GetParameter(RheologyScalarIds.ProcedureResultantStrain);
                    value = OrthogonalStepHandler.GetComponent(resultant, strainFactor);
                    if (toInstUnits)
                    {
                        value = ArInstrumentConversion.AxialStrainToDisplacement(value, Step.Instrument);
                    }
                    break;
                case ControlledOscillationVariable.PercentStrain:
                    resultant = Step.GetParameter(RheologyScalarIds.ProcedureResultantStrainPercent);
                    value = OrthogonalStepHandler.GetComponent(resultant, strainFactor);
                    if (toInstUnits)
                    {
                        value = ArInstrumentConversion.AxialPercentStrainToDisplacement(value, Step.Instrument);
                    }
                    break;
            }
            return value;
        }

        #endregion
    }
}
