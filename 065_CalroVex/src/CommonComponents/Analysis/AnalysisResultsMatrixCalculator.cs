/*
 * Supplies the analysis-specific variable sets for a results matrix: which variable ids are
 * registered as standard, which are listed in the default spreadsheet, and which are plotted by
 * default on graphs. Every choice depends on two inherited values, ProcedureType and RampType.
 * RampType is read as AnalysisRampType or AnalysisThermalRampType depending on the procedure. The
 * default-graph and default-spreadsheet methods build their result locally and return the base
 * class defaults when the ramp type has no case. InitializeStandardVariables lets the base
 * register its variables first and then adds more. The fundamental-variable hooks return empty
 * lists and calculation initialization does nothing, so the overrides shown select variables but
 * compute no values.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using VariableConstants = CalroVex.CommonComponents.Variables.VariableConstants;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Chooses variable ids for a results matrix from the inherited ProcedureType and RampType. It
    /// declares no fields. Every value it reads and every helper it calls, such as
    /// AddStandardVariable and CheckProcedureAndRampTypeInitialized, comes from
    /// ResultsMatrixCalculator, so all state lives in the base.
    /// </summary>
    public class AnalysisResultsMatrixCalculator : ResultsMatrixCalculator
    {
        /// <summary>
        /// Passes the matrix to the base constructor unchanged and adds no state of its own.
        /// </summary>
        public AnalysisResultsMatrixCalculator(ResultsMatrix matrix) : base(matrix) { }

        /// <summary>
        /// Left empty, so this calculator adds no analysis-specific setup when calculations are
        /// initialized.
        /// </summary>
        protected override void DoInitializeCalculations()
        { }

        /// <summary>
        /// Reports no standard fundamental variables for any procedure or ramp type. The
        /// storage-type list comes back empty alongside the empty id list, so code that pairs the
        /// two lists by index finds both of length zero rather than a mismatch.
        /// </summary>
        protected override List<Guid> GetStandardFundamentalVariables
            (out List<ValueStorageType> storageTypes)
        {
            // Called before the lists are built even though the result does not depend on
            // ProcedureType or RampType. This keeps the same first step as the methods below,
            // which do read those values.
            CheckProcedureAndRampTypeInitialized();

            var variables = new List<Guid> ();
            // C# requires the out parameter to be assigned before the method returns. It gets a
            // fresh empty list rather than null, so callers can enumerate it without a null test.
            storageTypes = new List<ValueStorageType>();

            return variables;
        }

        /// <summary>
        /// Same shape as the standard version. For every procedure and ramp type it returns no
        /// extended fundamental variables and an empty storage-type list of matching length zero.
        /// </summary>
        protected override List<Guid> GetExtendedFundamentalVariables
            (out List<ValueStorageType> storageTypes)
        {
            CheckProcedureAndRampTypeInitialized();

            var variables = new List<Guid> { };
            storageTypes = new List<ValueStorageType>();

            return variables;
        }


        /// <summary>
        /// Builds the default graph variables for the current procedure and ramp type. Each
        /// AddVariable call pairs a position with a variable id. This method uses position 0 for
        /// the first entry and positions 2 to 4 for results, and never passes 1. If the ramp type
        /// has no case, the locally built collection is dropped and the base class defaults are
        /// returned instead.
        /// </summary>
        protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            CheckProcedureAndRampTypeInitialized();

            // Stays true unless an inner switch reaches its default. Example: with procedure
            // Analysis and ramp type Smoothing, an empty case is hit, valid stays true, and the
            // caller gets a collection holding only RowNumber. A ramp value with no case sets
            // valid to false, and the base defaults replace everything added so far.
            var valid = true;
            var variables = new GraphAxisDefaultsCollection();

            // The outer switch has no default. A ProcedureType other than Analysis or
            // AnalysisThermal therefore leaves valid true and returns the new, empty collection
            // rather than the base defaults.
            switch (ProcedureType)
            {
                case ProcedureType.Analysis:
                    // RowNumber is placed at position 0 before the ramp type is inspected, so
                    // every accepted Analysis result has it. When the ramp reaches default, the
                    // collection holding it is discarded anyway.
                    variables.AddVariable(0,
                       VariableConstants.RowNumber);
                    // RampType is read as an AnalysisRampType here and as an
                    // AnalysisThermalRampType in the other procedure branch. The same stored value
                    // therefore selects different ramps depending on ProcedureType. The cast
                    // itself does no range check.
                    switch ((AnalysisRampType)RampType)
                    {
                        // Polynomial plots only the fit's StandardError. Its coefficient terms
                        // appear in the spreadsheet defaults but not on the graph.
                        case AnalysisRampType.Polynomial:
                            variables.AddVariable(2, AnalysisVariableConstants.StandardError);
                            break;
                        // B goes to position 2 and A to position 3. This is the reverse of the
                        // A-then-B order used by the spreadsheet defaults and the
                        // standard-variable list for StraightLine.
                        case AnalysisRampType.StraightLine:
                            variables.AddVariable(2, AnalysisVariableConstants.StraightLineB);
                            variables.AddVariable(3, AnalysisVariableConstants.StraightLineA);
                            break;
                        // Like Polynomial, Exponential plots only StandardError. Its coefficients
                        // A, B and C are left to the spreadsheet.
                        case AnalysisRampType.Exponential:
                            variables.AddVariable(2, AnalysisVariableConstants.StandardError);
                            
                            break;
                        // Onset plots OnsetX at position 2. The Onset spreadsheet case adds no
                        // ramp-specific ids and InitializeStandardVariables registers none for it,
                        // so this is the only place Onset names a result variable in this class.
                        case AnalysisRampType.Onset:
                            variables.AddVariable(2, AnalysisVariableConstants.OnsetX);
                            break;
                        // NewtonianFlow, Bingham, HerschelBulkley and Casson all plot
                        // CalculateViscosity at position 2. Bingham, HerschelBulkley and Casson
                        // also register a yield value, but it appears only in the spreadsheet.
                        case AnalysisRampType.NewtonianFlow:
                            variables.AddVariable(2, AnalysisVariableConstants.CalculateViscosity);
                            break;
                        case AnalysisRampType.Bingham:
                            variables.AddVariable(2, AnalysisVariableConstants.CalculateViscosity);
                            break;
                        case AnalysisRampType.HerschelBulkley:
                            variables.AddVariable(2, AnalysisVariableConstants.CalculateViscosity);
                            break;
                        // PowerLawFlow plots CalculatePowerLawStressConsistency. Neither the
                        // spreadsheet defaults nor the standard-variable list for this ramp type
                        // include that id; both use CalculateViscosity and CalculateRateIndex
                        // instead.
                        case AnalysisRampType.PowerLawFlow:
                            variables.AddVariable(2, AnalysisVariableConstants.CalculatePowerLawStressConsistency);
                            break;
                        case AnalysisRampType.Casson:
                            variables.AddVariable(2, AnalysisVariableConstants.CalculateViscosity);
                            break;
                        // Sisko plots its infinite-rate viscosity, while Williamson below plots
                        // its zero-rate viscosity. Each of these models graphs the single
                        // viscosity limit it registers.
                        case AnalysisRampType.Sisko:
                            variables.AddVariable(2, AnalysisVariableConstants.CalculateInfiniteRateViscosity);
                            break;
                        case AnalysisRampType.Williamson:
                            variables.AddVariable(2, AnalysisVariableConstants.CalculateZeroRateViscosity);
                            break;
                        // Cross, Carreau and CarreauYasuda share one layout: zero-rate viscosity
                        // at position 2 and infinite-rate viscosity at 3. This matches the order
                        // of those ids in their spreadsheet and standard-variable cases.
                        case AnalysisRampType.Cross:
                            variables.AddVariable(2, AnalysisVariableConstants.CalculateZeroRateViscosity);
                            variables.AddVariable(3, AnalysisVariableConstants.CalculateInfiniteRateViscosity);
                            break;
                        // Ellis uses the same two-position layout with its stress-based limits:
                        // zero-stress viscosity at 2 and infinite-stress viscosity at 3.
                        case AnalysisRampType.Ellis:
                            variables.AddVariable(2, AnalysisVariableConstants.CalculateZeroStressViscosity);
                            variables.AddVariable(3, AnalysisVariableConstants.CalculateInfiniteStressViscosity);
                            break;
                        case AnalysisRampType.Carreau:
                            variables.AddVariable(2, AnalysisVariableConstants.CalculateZeroRateViscosity);
                            variables.AddVariable(3, AnalysisVariableConstants.CalculateInfiniteRateViscosity);
                            break;
                        case AnalysisRampType.CarreauYasuda:
                            variables.AddVariable(2, AnalysisVariableConstants.CalculateZeroRateViscosity);
                            variables.AddVariable(3, AnalysisVariableConstants.CalculateInfiniteRateViscosity);
                            break;
                        // ArrheniusFlow plots only the viscosity coefficient. The temperature
                        // coefficient that goes with it is listed in the spreadsheet defaults.
                        case AnalysisRampType.ArrheniusFlow:
                            variables.AddVariable(2, AnalysisVariableConstants.CalculateArrheniusViscosityCoefficient);
                            break;
                        // NewtonianOscillation reuses CalculateViscosity, the same id as the
                        // steady-flow Newtonian case, so both ramp types default to that one graph
                        // variable.
                        case AnalysisRampType.NewtonianOscillation:
                            variables.AddVariable(2, AnalysisVariableConstants.CalculateViscosity);
                            break;
                        // PowerLawOscillation plots its consistency. The frequency index that
                        // pairs with it appears only in the spreadsheet.
                        case AnalysisRampType.PowerLawOscillation:
                            variables.AddVariable(2, AnalysisVariableConstants.CalculateOscillationConsistency);
                            break;
                        // GCrossover plots the crossover value itself. CrossoverXValue, the
                        // position where the crossover occurs, appears only in the spreadsheet.
                        case AnalysisRampType.GCrossover:
                            variables.AddVariable(2, AnalysisVariableConstants.GCrossover);
                            break;
                        // WilliamsonOscillation mirrors Williamson by plotting the zero-rate
                        // viscosity.
                        case AnalysisRampType.WilliamsonOscillation:
                            variables.AddVariable(2, AnalysisVariableConstants.CalculateZeroRateViscosity);
                            break;
                        // ArrheniusTTS and WLFTTS take their ids from VariableConstants through
                        // the fully qualified name. Both also register TTSReferenceTemperature,
                        // but the graph shows only activation energy, or C1 and C2.
                        case AnalysisRampType.ArrheniusTTS:
                            variables.AddVariable(2, CommonComponents.Variables.VariableConstants.ActivationEnergy);
                            break;
                        case AnalysisRampType.WLFTTS:
                            variables.AddVariable(2, CommonComponents.Variables.VariableConstants.C1);
                            variables.AddVariable(3, CommonComponents.Variables.VariableConstants.C2);
                            break;
                        // DriftSubtraction plots recoverable strain at 2 and non-recoverable
                        // strain at 3. It skips the ShearRate that sits between them in the
                        // spreadsheet list.
                        case AnalysisRampType.DriftSubtraction:
                            variables.AddVariable(2, VariableConstants.RecoverableStrain);
                            variables.AddVariable(3, VariableConstants.NonRecoverableStrain);
                            break;
                        // All eight spectrum conversions plot StandardError and nothing else.
                        // These cover discrete or continuous spectra from creep, creep recovery,
                        // stress relaxation or oscillation data. Each has its own case, so none
                        // reaches default.
                        case AnalysisRampType.CreepToDiscreteRetardationSpectrum:
                            variables.AddVariable(2, AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.CreepRecoveryToDiscreteRetardationSpectrum:
                            variables.AddVariable(2, AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.StressRelaxationToDiscreteRelaxationSpectrum:
                            variables.AddVariable(2, AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.OscToDiscreteRelaxationSpectrum:
                            variables.AddVariable(2, AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.CreepToContinuousRetardationSpectrum:
                            variables.AddVariable(2, AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.CreepRecoveryToContinuousRetardationSpectrum:
                            variables.AddVariable(2, AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.StressRelaxationToContinuousRelaxationSpectrum:
                            variables.AddVariable(2, AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.OscToContinuousRelaxationSpectrum:
                            variables.AddVariable(2, AnalysisVariableConstants.StandardError);
                            break;
                        // Smoothing, PeaksAndValleys, Derivative and Integral add nothing. Their
                        // explicit empty cases keep valid true, so the result is the collection
                        // with only RowNumber at position 0. Deleting one of these cases would
                        // send that ramp type to default and return the base defaults instead.
                        case AnalysisRampType.Smoothing:
                            break;
                        case AnalysisRampType.PeaksAndValleys:
                            break;
                        case AnalysisRampType.Derivative:
                            break;
                        case AnalysisRampType.Integral:
                            break;
                        // MWD is the only case in this method that uses position 4. It places MN,
                        // MolecularWeight and MZ at 2, 3 and 4 in that order.
                        case AnalysisRampType.MWD:
                            variables.AddVariable(2, VariableConstants.MN);
                            variables.AddVariable(3, VariableConstants.MolecularWeight);
                            variables.AddVariable(4, VariableConstants.MZ);
                            break;
                        // PeakIntegration plots the normalized unsigned enthalpy, one of the
                        // several enthalpy forms it registers as standard variables.
                        case AnalysisRampType.PeakIntegration:
                            variables.AddVariable(2, CommonComponents.Variables.VariableConstants.EnthalpyNormalizedUnsigned);
                            break;
                        // GlassTransition plots the midpoint at 2 and the normalized unsigned
                        // change at 3. StepTransition below plots only that change, with no
                        // midpoint.
                        case AnalysisRampType.GlassTransition:
                            variables.AddVariable(2, AnalysisVariableConstants.Midpoint);
                            variables.AddVariable(3, AnalysisVariableConstants.ChangeUnsignedNormalized);
                            break;
                        case AnalysisRampType.StepTransition:
                            variables.AddVariable(2, AnalysisVariableConstants.ChangeUnsignedNormalized);
                            break;
                        // Onset2 and Endset2 each plot the X coordinate of their point. The
                        // matching Y values are registered as standard variables but not graphed.
                        case AnalysisRampType.Onset2:
                            variables.AddVariable(2, AnalysisVariableConstants.OnsetX);
                            break;
                        case AnalysisRampType.Endset2:
                            variables.AddVariable(2, AnalysisVariableConstants.EndsetX);
                            break;
                        // SignalMax and SignalMin each plot the Y extreme. The X where it occurs
                        // appears only in the spreadsheet.
                        case AnalysisRampType.SignalMax:
                            variables.AddVariable(2, AnalysisVariableConstants.SignalMaxY);
                            break;
                        // The three TMA alpha ramp types all plot TMAAlphaSlope. Like Statistics
                        // further down, they have cases only in this switch. The spreadsheet
                        // method sends them to its default and returns the base defaults, and
                        // InitializeStandardVariables registers only its common set for them.
                        case AnalysisRampType.TMAAlphaX1:
                            variables.AddVariable(2, AnalysisVariableConstants.TMAAlphaSlope);
                            break;
                        case AnalysisRampType.TMAAlphaX1ToX2:
                            variables.AddVariable(2, AnalysisVariableConstants.TMAAlphaSlope);
                            break;
                        case AnalysisRampType.TMAAlphaFitX1ToX2:
                            variables.AddVariable(2, AnalysisVariableConstants.TMAAlphaSlope);
                            break;
                        case AnalysisRampType.SignalMin:
                            variables.AddVariable(2, AnalysisVariableConstants.SignalMinY);
                            break;
                        // PeakMax plots PeakHeight rather than PeakMaxX or PeakMaxY; the
                        // spreadsheet lists those two after the height.
                        case AnalysisRampType.PeakMax:
                            variables.AddVariable(2, AnalysisVariableConstants.PeakHeight);
                            break;
                        // SignalChange plots the unsigned change, not the normalized unsigned form
                        // that GlassTransition and StepTransition graph.
                        case AnalysisRampType.SignalChange:
                            variables.AddVariable(2, AnalysisVariableConstants.ChangeUnsigned);
                            break;
                        // These six ramp types add nothing here, and their cases in the other two
                        // methods add nothing either. The empty cases still keep valid true, so
                        // their graph default is RowNumber alone.
                        case AnalysisRampType.OxidationTemperature:
                            break;
                        case AnalysisRampType.OxidationTime:
                            break;
                        case AnalysisRampType.Conversion:
                            break;
                        case AnalysisRampType.Purity:
                            break;
                        case AnalysisRampType.IsoKinetics:
                            break;
                        case AnalysisRampType.ASTMKinetics:
                            break;
                        // CurveYAtX plots the Y value read from the curve. The X it was read at
                        // appears only in the spreadsheet.
                        case AnalysisRampType.CurveYAtX:
                            variables.AddVariable(2, AnalysisVariableConstants.CurveY);
                            break;
                        // GeneralPeakIntegration and AreaUnderCurve both plot the signed Area. The
                        // GeneralPeakIntegration spreadsheet case lists AreaUnsigned instead.
                        case AnalysisRampType.GeneralPeakIntegration:
                            variables.AddVariable(2, VariableConstants.Area);
                            break;
                        // Thixotropy plots both its raw and normalized values, at positions 2 and
                        // 3.
                        case AnalysisRampType.Thixotropy:
                            variables.AddVariable(2, VariableConstants.Thixotropy);
                            variables.AddVariable(3, VariableConstants.NormalizedThixotropy);
                            break;
                        case AnalysisRampType.AreaUnderCurve:
                            variables.AddVariable(2, VariableConstants.Area);
                            break;
                        // TGAWeightLoss and TGASignalChange both plot WtChng_WeightPercentChange,
                        // so the two ramp types share one default graph. SAWeightChangeGain,
                        // TGAWeight and TGAResidue each plot their own percent variable.
                        case AnalysisRampType.TGAWeightLoss:
                            variables.AddVariable(2, AnalysisVariableConstants.WtChng_WeightPercentChange);
                            break;
                        case AnalysisRampType.SAWeightChangeGain:
                            variables.AddVariable(2, AnalysisVariableConstants.WtChng_WeightPercentGain);
                            break;
                        case AnalysisRampType.TGAWeight:
                            variables.AddVariable(2, AnalysisVariableConstants.WtChng_WeightPercentCurr);
                            break;
                        case AnalysisRampType.TGASignalChange:
                            variables.AddVariable(2, AnalysisVariableConstants.WtChng_WeightPercentChange);
                            break;
                        case AnalysisRampType.TGAResidue:
                            variables.AddVariable(2, AnalysisVariableConstants.WtChng_ResiduePercent);
                            break;
                        // Statistics plots the mean Y at 2 and the standard deviation at 3. The
                        // spreadsheet switch has no Statistics case, so that method falls back to
                        // the base defaults for it.
                        case AnalysisRampType.Statistics:
                            variables.AddVariable(2, AnalysisVariableConstants.SignalMeanY);
                            variables.AddVariable(3, AnalysisVariableConstants.StandardDeviation);
                            break;
                        // DSCAuto puts the first normalized enthalpy at 2 and the first Tg
                        // midpoint at 3. The spreadsheet list orders them the other way round and
                        // adds the second enthalpy.
                        case AnalysisRampType.DSCAuto:
                            variables.AddVariable(2, AnalysisVariableConstants.DSCAutoEnthalpyNormalized1);
                            variables.AddVariable(3, AnalysisVariableConstants.DSCAutoTgMidPoint1);
                            break;
                        // TGAAuto plots the first weight-loss percent and the residue percent. The
                        // second and third weight-loss percents appear only in the spreadsheet.
                        case AnalysisRampType.TGAAuto:
                            variables.AddVariable(2, AnalysisVariableConstants.TGAAutoWeightLossPercent1);
                            variables.AddVariable(3, AnalysisVariableConstants.TGAAutoResidueWeightPercent);
                            break;
                        // Any value that matches no case, including one outside the named members
                        // of AnalysisRampType, marks the result invalid so the base defaults are
                        // used.
                        default:
                            valid = false;
                            break;
                    }
                    break;

                // The thermal procedure does not add RowNumber. Position 0 holds the thermal
                // ramp's own variable instead.
                case ProcedureType.AnalysisThermal:
                    switch ((AnalysisThermalRampType)RampType)
                    {
                        // FlynnWallKinetics sets position 0 to one over the conversion temperature
                        // and position 2 to the log heating rate. Any other thermal ramp value
                        // sets valid to false.
                        case AnalysisThermalRampType.FlynnWallKinetics:
                            variables.AddVariable(0,
                                AnalysisThermalVariableConstants.OneOverConversionTemp);
                            variables.AddVariable(2,
                                AnalysisThermalVariableConstants.LogHeatingRate);
                            break;
                        default:
                            valid = false;
                            break;
                    }
                    break;
            }

            // Falls back to the base collection only when a ramp type was rejected. In that case
            // the local collection, including any RowNumber entry already added, is discarded.
            if (!valid)
                return base.GetDefaultGraphVariables();
            else
                return variables;
        }

        /// <summary>
        /// Returns the default spreadsheet ids for the current procedure and ramp type. Both
        /// procedures start with the same four context ids: file name, step name, Name and run
        /// date-time. The ramp's result ids follow in list order. A ramp type with no case yields
        /// the base defaults instead.
        /// </summary>
        protected override List<Guid> GetDefaultSpreadsheetVariables()
        {
            CheckProcedureAndRampTypeInitialized();
            // Works as in the graph method: true unless an inner default is reached. A
            // ProcedureType with no case leaves it true and returns an empty list.
            var valid = true;

            var ids = new List<Guid> ();

            switch (ProcedureType)
            {
                case ProcedureType.Analysis:
                    // These four context ids are added before the ramp type is checked. Ramp types
                    // with empty cases, such as Onset or Smoothing, therefore yield exactly these
                    // four ids.
                    ids.Add(VariableConstants.AnalyzedFileName);
                    ids.Add(VariableConstants.AnalyzedStepName);
                    ids.Add(VariableConstants.Name);
                    ids.Add(VariableConstants.RunDateTime);

                    // Same reinterpretation of RampType as in the graph method.
                    switch ((AnalysisRampType)RampType)
                    {
                        // Polynomial lists its four coefficients, term 0 through term 3, before
                        // StandardError. The fitted models below follow the same rule: parameters
                        // first, StandardError last.
                        case AnalysisRampType.Polynomial:
                            ids.Add(AnalysisVariableConstants.PolynomialTerm0);
                            ids.Add(AnalysisVariableConstants.PolynomialTerm1);
                            ids.Add(AnalysisVariableConstants.PolynomialTerm2);
                            ids.Add(AnalysisVariableConstants.PolynomialTerm3);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        // StraightLine lists A then B, while the graph method places B first.
                        case AnalysisRampType.StraightLine:
                            ids.Add(AnalysisVariableConstants.StraightLineA);
                            ids.Add(AnalysisVariableConstants.StraightLineB);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.Exponential:
                            ids.Add(AnalysisVariableConstants.ExponentialA);
                            ids.Add(AnalysisVariableConstants.ExponentialB);
                            ids.Add(AnalysisVariableConstants.ExponentialC);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        // Onset contributes no result ids, so its spreadsheet default is just the
                        // four context ids.
                        case AnalysisRampType.Onset:
                            break;
                        // For the flow models the order is yield, then viscosity, then index, for
                        // whichever of these the model has. Example: HerschelBulkley gives the
                        // context ids plus CalculateYield, CalculateViscosity, CalculateRateIndex
                        // and StandardError, eight ids in all.
                        case AnalysisRampType.NewtonianFlow:
                            ids.Add(AnalysisVariableConstants.CalculateViscosity);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.Bingham:
                            ids.Add(AnalysisVariableConstants.CalculateYield);
                            ids.Add(AnalysisVariableConstants.CalculateViscosity);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.HerschelBulkley:
                            ids.Add(AnalysisVariableConstants.CalculateYield);
                            ids.Add(AnalysisVariableConstants.CalculateViscosity);
                            ids.Add(AnalysisVariableConstants.CalculateRateIndex);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.PowerLawFlow:
                            ids.Add(AnalysisVariableConstants.CalculateViscosity);
                            ids.Add(AnalysisVariableConstants.CalculateRateIndex);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.Casson:
                            ids.Add(AnalysisVariableConstants.CalculateYield);
                            ids.Add(AnalysisVariableConstants.CalculateViscosity);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        // Sisko and Williamson each pair one viscosity limit with consistency and
                        // rate index. Sisko uses the infinite-rate limit and Williamson the
                        // zero-rate one.
                        case AnalysisRampType.Sisko:
                            ids.Add(AnalysisVariableConstants.CalculateInfiniteRateViscosity);
                            ids.Add(AnalysisVariableConstants.CalculateConsistency);
                            ids.Add(AnalysisVariableConstants.CalculateRateIndex);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.Williamson:
                            ids.Add(AnalysisVariableConstants.CalculateZeroRateViscosity);
                            ids.Add(AnalysisVariableConstants.CalculateConsistency);
                            ids.Add(AnalysisVariableConstants.CalculateRateIndex);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        // Cross and Carreau list the same ids in the same order: both viscosity
                        // limits, consistency, rate index, then StandardError.
                        case AnalysisRampType.Cross:
                            ids.Add(AnalysisVariableConstants.CalculateZeroRateViscosity);
                            ids.Add(AnalysisVariableConstants.CalculateInfiniteRateViscosity);
                            ids.Add(AnalysisVariableConstants.CalculateConsistency);
                            ids.Add(AnalysisVariableConstants.CalculateRateIndex);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        // Ellis uses stress-based counterparts throughout. It has its own
                        // consistency id, CalculateEllisConsistency, and a stress index in place
                        // of a rate index.
                        case AnalysisRampType.Ellis:
                            ids.Add(AnalysisVariableConstants.CalculateZeroStressViscosity);
                            ids.Add(AnalysisVariableConstants.CalculateInfiniteStressViscosity);
                            ids.Add(AnalysisVariableConstants.CalculateEllisConsistency);
                            ids.Add(AnalysisVariableConstants.CalculateStressIndex);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.Carreau:
                            ids.Add(AnalysisVariableConstants.CalculateZeroRateViscosity);
                            ids.Add(AnalysisVariableConstants.CalculateInfiniteRateViscosity);
                            ids.Add(AnalysisVariableConstants.CalculateConsistency);
                            ids.Add(AnalysisVariableConstants.CalculateRateIndex);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        // CarreauYasuda adds CalculateTransitionIndex after the Carreau ids. That
                        // gives five parameters plus StandardError, the longest fitted-model list
                        // here, and ten ids with the context block.
                        case AnalysisRampType.CarreauYasuda:
                            ids.Add(AnalysisVariableConstants.CalculateZeroRateViscosity);
                            ids.Add(AnalysisVariableConstants.CalculateInfiniteRateViscosity);
                            ids.Add(AnalysisVariableConstants.CalculateConsistency);
                            ids.Add(AnalysisVariableConstants.CalculateRateIndex);
                            ids.Add(AnalysisVariableConstants.CalculateTransitionIndex);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        // ArrheniusFlow lists the viscosity and temperature coefficients ahead of
                        // StandardError.
                        case AnalysisRampType.ArrheniusFlow:
                            ids.Add(AnalysisVariableConstants.CalculateArrheniusViscosityCoefficient);
                            ids.Add(AnalysisVariableConstants.CalculateArrheniusTemperatureCoefficient);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.NewtonianOscillation:
                            ids.Add(AnalysisVariableConstants.CalculateViscosity);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        // PowerLawOscillation lists the oscillation consistency and the frequency
                        // index, the oscillation counterparts of flow consistency and rate index.
                        case AnalysisRampType.PowerLawOscillation:
                            ids.Add(AnalysisVariableConstants.CalculateOscillationConsistency);
                            ids.Add(AnalysisVariableConstants.CalculateFrequencyIndex);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        // GCrossover lists the crossover value and its X position, with no
                        // StandardError.
                        case AnalysisRampType.GCrossover:
                            ids.Add(AnalysisVariableConstants.GCrossover);
                            ids.Add(AnalysisVariableConstants.CrossoverXValue);
                            break;
                        case AnalysisRampType.WilliamsonOscillation:
                            ids.Add(AnalysisVariableConstants.CalculateZeroRateViscosity);
                            ids.Add(AnalysisVariableConstants.CalculateConsistency);
                            ids.Add(AnalysisVariableConstants.CalculateRateIndex);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        // Both TTS ramp types list TTSReferenceTemperature after their fitted
                        // constants. ArrheniusTTS has activation energy; WLFTTS has C1 and C2.
                        case AnalysisRampType.ArrheniusTTS:
                            ids.Add(CommonComponents.Variables.VariableConstants.ActivationEnergy);
                            ids.Add(CommonComponents.Variables.VariableConstants.TTSReferenceTemperature);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.WLFTTS:
                            ids.Add(CommonComponents.Variables.VariableConstants.C1);
                            ids.Add(CommonComponents.Variables.VariableConstants.C2);
                            ids.Add(CommonComponents.Variables.VariableConstants.TTSReferenceTemperature);
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        // DriftSubtraction lists five ids with no StandardError: recoverable
                        // strain, shear rate, non-recoverable strain, Je and the recovery time
                        // offset.
                        case AnalysisRampType.DriftSubtraction:
                            ids.Add(VariableConstants.RecoverableStrain);
                            ids.Add(VariableConstants.ShearRate);
                            ids.Add(VariableConstants.NonRecoverableStrain);
                            ids.Add(VariableConstants.Je);
                            ids.Add(VariableConstants.RecoveryTimeOffset);
                            break;
                        // Each of the eight spectrum conversions lists StandardError alone after
                        // the context ids.
                        case AnalysisRampType.CreepToDiscreteRetardationSpectrum:
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.CreepRecoveryToDiscreteRetardationSpectrum:
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.StressRelaxationToDiscreteRelaxationSpectrum:
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.OscToDiscreteRelaxationSpectrum:
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.CreepToContinuousRetardationSpectrum:
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.CreepRecoveryToContinuousRetardationSpectrum:
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.StressRelaxationToContinuousRelaxationSpectrum:
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.OscToContinuousRelaxationSpectrum:
                            ids.Add(AnalysisVariableConstants.StandardError);
                            break;
                        // The empty cases keep valid true, so these four ramp types get only the
                        // context ids rather than the base defaults.
                        case AnalysisRampType.Smoothing:
                            break;
                        case AnalysisRampType.PeaksAndValleys:
                            break;
                        case AnalysisRampType.Derivative:
                            break;
                        case AnalysisRampType.Integral:
                            break;
                        // MWD lists MN, MolecularWeight and MZ in the same order as its graph
                        // positions 2 to 4.
                        case AnalysisRampType.MWD:
                            ids.Add(VariableConstants.MN);
                            ids.Add(VariableConstants.MolecularWeight);
                            ids.Add(VariableConstants.MZ);
                            break;
                        // PeakIntegration lists the normalized unsigned enthalpy, then the onset
                        // temperature and the peak-maximum temperature.
                        case AnalysisRampType.PeakIntegration:
                            ids.Add(VariableConstants.EnthalpyNormalizedUnsigned);
                            ids.Add(VariableConstants.OnsetTemperature);
                            ids.Add(AnalysisVariableConstants.PeakMaxTemperature);
                            break;
                        // GlassTransition and StepTransition list the same four ids in the same
                        // order: midpoint, unsigned change, normalized unsigned change, OnsetX.
                        case AnalysisRampType.GlassTransition:
                            ids.Add(AnalysisVariableConstants.Midpoint);
                            ids.Add(AnalysisVariableConstants.ChangeUnsigned);
                            ids.Add(AnalysisVariableConstants.ChangeUnsignedNormalized);
                            ids.Add(AnalysisVariableConstants.OnsetX);
                            break;
                        case AnalysisRampType.StepTransition:
                            ids.Add(AnalysisVariableConstants.Midpoint);
                            ids.Add(AnalysisVariableConstants.ChangeUnsigned);
                            ids.Add(AnalysisVariableConstants.ChangeUnsignedNormalized);
                            ids.Add(AnalysisVariableConstants.OnsetX);
                            break;
                        case AnalysisRampType.Onset2:
                            ids.Add(AnalysisVariableConstants.OnsetX);
                            break;
                        case AnalysisRampType.Endset2:
                            ids.Add(AnalysisVariableConstants.EndsetX);
                            break;
                        // SignalMax and SignalMin each list the Y extreme before the X where it
                        // occurs.
                        case AnalysisRampType.SignalMax:
                            ids.Add(AnalysisVariableConstants.SignalMaxY);
                            ids.Add(AnalysisVariableConstants.SignalMaxX);
                            break;
                        case AnalysisRampType.SignalMin:
                            ids.Add(AnalysisVariableConstants.SignalMinY);
                            ids.Add(AnalysisVariableConstants.SignalMinX);
                            break;
                        // PeakMax lists the height, followed by the peak's X and Y coordinates.
                        case AnalysisRampType.PeakMax:
                            ids.Add(AnalysisVariableConstants.PeakHeight);
                            ids.Add(AnalysisVariableConstants.PeakMaxX);
                            ids.Add(AnalysisVariableConstants.PeakMaxY);
                            break;
                        // SignalChange lists the unsigned change and the normalized unsigned
                        // change, then SignalChangeX.
                        case AnalysisRampType.SignalChange:
                            ids.Add(AnalysisVariableConstants.ChangeUnsigned);
                            ids.Add(AnalysisVariableConstants.ChangeUnsignedNormalized);
                            ids.Add(AnalysisVariableConstants.SignalChangeX);
                            break;
                        // These six ramp types have empty cases and get only the context ids.
                        case AnalysisRampType.OxidationTemperature:
                            break;
                        case AnalysisRampType.OxidationTime:
                            break;
                        case AnalysisRampType.Conversion:
                            break;
                        case AnalysisRampType.Purity:
                            break;
                        case AnalysisRampType.IsoKinetics:
                            break;
                        case AnalysisRampType.ASTMKinetics:
                            break;
                        // CurveYAtX lists Y before X, the same order as its standard variables.
                        case AnalysisRampType.CurveYAtX:
                            ids.Add(AnalysisVariableConstants.CurveY);
                            ids.Add(AnalysisVariableConstants.CurveX);
                            break;
                        // GeneralPeakIntegration lists AreaUnsigned and the onset temperature,
                        // then the peak-maximum temperature and time.
                        case AnalysisRampType.GeneralPeakIntegration:
                            ids.Add(VariableConstants.AreaUnsigned);
                            ids.Add(VariableConstants.OnsetTemperature);
                            ids.Add(AnalysisVariableConstants.PeakMaxTemperature);
                            ids.Add(AnalysisVariableConstants.PeakMaxTime);
                            break;
                        case AnalysisRampType.Thixotropy:
                            ids.Add(VariableConstants.Thixotropy);
                            ids.Add(VariableConstants.NormalizedThixotropy);
                            break;
                        case AnalysisRampType.AreaUnderCurve:
                            ids.Add(VariableConstants.Area);
                            break;
                        // Each weight-change ramp lists its percent value before the absolute one,
                        // for example WtChng_WeightPercentChange then WtChng_WeightChange.
                        // TGAWeightLoss and TGASignalChange produce identical lists.
                        case AnalysisRampType.TGAWeightLoss:
                            ids.Add(AnalysisVariableConstants.WtChng_WeightPercentChange);
                            ids.Add(AnalysisVariableConstants.WtChng_WeightChange);
                            break;
                        case AnalysisRampType.SAWeightChangeGain:
                            ids.Add(AnalysisVariableConstants.WtChng_WeightPercentGain);
                            ids.Add(AnalysisVariableConstants.WtChng_WeightGain);
                            break;
                        case AnalysisRampType.TGAWeight:
                            ids.Add(AnalysisVariableConstants.WtChng_WeightPercentCurr);
                            ids.Add(AnalysisVariableConstants.WtChng_WeightCurr);
                            break;
                        case AnalysisRampType.TGASignalChange:
                            ids.Add(AnalysisVariableConstants.WtChng_WeightPercentChange);
                            ids.Add(AnalysisVariableConstants.WtChng_WeightChange);
                            break;
                        case AnalysisRampType.TGAResidue:
                            ids.Add(AnalysisVariableConstants.WtChng_ResiduePercent);
                            ids.Add(AnalysisVariableConstants.WtChng_Residue);
                            break;
                        // DSCAuto lists the first Tg midpoint, then two normalized enthalpies.
                        // Only the first enthalpy and the midpoint are graphed.
                        case AnalysisRampType.DSCAuto:
                            ids.Add(AnalysisVariableConstants.DSCAutoTgMidPoint1);
                            ids.Add(AnalysisVariableConstants.DSCAutoEnthalpyNormalized1);
                            ids.Add(AnalysisVariableConstants.DSCAutoEnthalpyNormalized2);
                            break;
                        // TGAAuto lists three weight-loss percents and then the residue percent,
                        // eight ids with the context block.
                        case AnalysisRampType.TGAAuto:
                            ids.Add(AnalysisVariableConstants.TGAAutoWeightLossPercent1);
                            ids.Add(AnalysisVariableConstants.TGAAutoWeightLossPercent2);
                            ids.Add(AnalysisVariableConstants.TGAAutoWeightLossPercent3);
                            ids.Add(AnalysisVariableConstants.TGAAutoResidueWeightPercent);

                            break;
                        // Ramp types without a case here, including the TMA alpha types and
                        // Statistics, set valid to false and get the base defaults.
                        default:
                            valid = false;
                            break;
                    }
                    break;
                // The thermal procedure repeats the same four context ids, in the same order,
                // before its ramp-specific ids.
                case ProcedureType.AnalysisThermal:

                    ids.Add(VariableConstants.AnalyzedFileName);
                    ids.Add(VariableConstants.AnalyzedStepName);
                    ids.Add(VariableConstants.Name);
                    ids.Add(VariableConstants.RunDateTime);

                    switch ((AnalysisThermalRampType)RampType)
                    {
                        // FlynnWallKinetics lists five ids. OneOverConversionTemp and
                        // LogHeatingRate are the two that are also placed on the graph.
                        case AnalysisThermalRampType.FlynnWallKinetics:
                            ids.Add(AnalysisThermalVariableConstants.OneOverConversionTemp);
                            ids.Add(AnalysisThermalVariableConstants.ConversionHeatingRate);
                            ids.Add(AnalysisThermalVariableConstants.LogHeatingRate);
                            ids.Add(AnalysisThermalVariableConstants.ConversionTime);
                            ids.Add(AnalysisThermalVariableConstants.ConversionTemperature);
                            break;
                        default:
                            valid = false;
                            break;
                    }
                    break;
            }
            // The base list is returned only for rejected ramp types. The four context ids already
            // added are discarded along with the local list.
            if (!valid)
                return base.GetDefaultSpreadsheetVariables();
            else
                return ids;
        }

        /// <summary>
        /// Registers the standard variables for the current procedure and ramp type by calling
        /// AddStandardVariable once per id. Unlike the two default methods, it does not call
        /// CheckProcedureAndRampTypeInitialized and never falls back to the base. A ramp type with
        /// no case simply adds no ramp-specific variables.
        /// </summary>
        protected override void InitializeStandardVariables()
        {
            // The base registrations run first, so every AddStandardVariable call below happens
            // after the base has added its own variables.
            base.InitializeStandardVariables();

            // Only the Analysis procedure adds anything here. For AnalysisThermal or any other
            // procedure, the registered set is whatever the base added.
            switch (ProcedureType)
            {
                case ProcedureType.Analysis:
                    // Thirteen ids are registered for every Analysis ramp type before the ramp
                    // switch. Eight are context values, including RowNumber, which the graph
                    // method places at position 0. The other five are pass/fail entries.
                    AddStandardVariable (VariableConstants.AnalyzedFileName);
                    AddStandardVariable (VariableConstants.AnalyzedStepName);
                    AddStandardVariable (VariableConstants.RunDateTime);
                    AddStandardVariable (VariableConstants.Name);
                    AddStandardVariable(VariableConstants.AnalyzedDateTime);
                    AddStandardVariable(VariableConstants.HeatingRate);
                    AddStandardVariable(VariableConstants.ThermalSampleSize);
                    AddStandardVariable(VariableConstants.RowNumber);
                    // All the pass/fail entries carry the suffix 1: result, minimum, maximum,
                    // parameter and a boolean result. They are registered as one set for any
                    // Analysis ramp.
                    AddStandardVariable(AnalysisVariableConstants.PassFailResult1);
                    AddStandardVariable(AnalysisVariableConstants.PassFailMinimum1);
                    AddStandardVariable(AnalysisVariableConstants.PassFailMaximum1);
                    AddStandardVariable(AnalysisVariableConstants.PassFailParameter1);
                    AddStandardVariable(AnalysisVariableConstants.PassFailResultBool1);

                    // This inner switch has no default. A ramp type with no case, such as DSCAuto,
                    // TGAAuto, Statistics or a TMA alpha type, ends up with only the thirteen
                    // common ids and no error.
                    switch ((AnalysisRampType)RampType)
                    {
                        // From Polynomial through the spectrum conversions, each case registers
                        // exactly the ids its spreadsheet case lists, in the same order, with
                        // parameters first and StandardError last.
                        case AnalysisRampType.Polynomial:
                            AddStandardVariable(AnalysisVariableConstants.PolynomialTerm0);
                            AddStandardVariable(AnalysisVariableConstants.PolynomialTerm1);
                            AddStandardVariable(AnalysisVariableConstants.PolynomialTerm2);
                            AddStandardVariable(AnalysisVariableConstants.PolynomialTerm3);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.StraightLine:
                            AddStandardVariable(AnalysisVariableConstants.StraightLineA);
                            AddStandardVariable(AnalysisVariableConstants.StraightLineB);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.Exponential:
                            AddStandardVariable(AnalysisVariableConstants.ExponentialA);
                            AddStandardVariable(AnalysisVariableConstants.ExponentialB);
                            AddStandardVariable(AnalysisVariableConstants.ExponentialC);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        // Onset registers no ramp-specific variables.
                        case AnalysisRampType.Onset:
                            break;
                        case AnalysisRampType.NewtonianFlow:
                            AddStandardVariable(AnalysisVariableConstants.CalculateViscosity);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.Bingham:
                            AddStandardVariable(AnalysisVariableConstants.CalculateYield);
                            AddStandardVariable(AnalysisVariableConstants.CalculateViscosity);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.HerschelBulkley:
                            AddStandardVariable(AnalysisVariableConstants.CalculateYield);
                            AddStandardVariable(AnalysisVariableConstants.CalculateViscosity);
                            AddStandardVariable(AnalysisVariableConstants.CalculateRateIndex);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.PowerLawFlow:
                            AddStandardVariable(AnalysisVariableConstants.CalculateViscosity);
                            AddStandardVariable(AnalysisVariableConstants.CalculateRateIndex);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.Casson:
                            AddStandardVariable(AnalysisVariableConstants.CalculateYield);
                            AddStandardVariable(AnalysisVariableConstants.CalculateViscosity);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.Sisko:
                            AddStandardVariable(AnalysisVariableConstants.CalculateInfiniteRateViscosity);
                            AddStandardVariable(AnalysisVariableConstants.CalculateConsistency);
                            AddStandardVariable(AnalysisVariableConstants.CalculateRateIndex);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.Williamson:
                            AddStandardVariable(AnalysisVariableConstants.CalculateZeroRateViscosity);
                            AddStandardVariable(AnalysisVariableConstants.CalculateConsistency);
                            AddStandardVariable(AnalysisVariableConstants.CalculateRateIndex);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.Cross:
                            AddStandardVariable(AnalysisVariableConstants.CalculateZeroRateViscosity);
                            AddStandardVariable(AnalysisVariableConstants.CalculateInfiniteRateViscosity);
                            AddStandardVariable(AnalysisVariableConstants.CalculateConsistency);
                            AddStandardVariable(AnalysisVariableConstants.CalculateRateIndex);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.Ellis:
                            AddStandardVariable(AnalysisVariableConstants.CalculateZeroStressViscosity);
                            AddStandardVariable(AnalysisVariableConstants.CalculateInfiniteStressViscosity);
                            AddStandardVariable(AnalysisVariableConstants.CalculateEllisConsistency);
                            AddStandardVariable(AnalysisVariableConstants.CalculateStressIndex);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.Carreau:
                            AddStandardVariable(AnalysisVariableConstants.CalculateZeroRateViscosity);
                            AddStandardVariable(AnalysisVariableConstants.CalculateInfiniteRateViscosity);
                            AddStandardVariable(AnalysisVariableConstants.CalculateConsistency);
                            AddStandardVariable(AnalysisVariableConstants.CalculateRateIndex);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.CarreauYasuda:
                            AddStandardVariable(AnalysisVariableConstants.CalculateZeroRateViscosity);
                            AddStandardVariable(AnalysisVariableConstants.CalculateInfiniteRateViscosity);
                            AddStandardVariable(AnalysisVariableConstants.CalculateConsistency);
                            AddStandardVariable(AnalysisVariableConstants.CalculateRateIndex);
                            AddStandardVariable(AnalysisVariableConstants.CalculateTransitionIndex);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        // ArrheniusFlow registers both Arrhenius coefficients, but only the
                        // viscosity coefficient is graphed by default.
                        case AnalysisRampType.ArrheniusFlow:
                            AddStandardVariable(AnalysisVariableConstants.CalculateArrheniusViscosityCoefficient);
                            AddStandardVariable(AnalysisVariableConstants.CalculateArrheniusTemperatureCoefficient);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.NewtonianOscillation:
                            AddStandardVariable(AnalysisVariableConstants.CalculateViscosity);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.PowerLawOscillation:
                            AddStandardVariable(AnalysisVariableConstants.CalculateOscillationConsistency);
                            AddStandardVariable(AnalysisVariableConstants.CalculateFrequencyIndex);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.GCrossover:
                            AddStandardVariable(AnalysisVariableConstants.GCrossover);
                            AddStandardVariable(AnalysisVariableConstants.CrossoverXValue);
                            break;
                        case AnalysisRampType.WilliamsonOscillation:
                            AddStandardVariable(AnalysisVariableConstants.CalculateZeroRateViscosity);
                            AddStandardVariable(AnalysisVariableConstants.CalculateConsistency);
                            AddStandardVariable(AnalysisVariableConstants.CalculateRateIndex);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        // The TTS cases use the fully qualified VariableConstants path, which
                        // names the same class as the alias.
                        case AnalysisRampType.ArrheniusTTS:

                            AddStandardVariable(CommonComponents.Variables.VariableConstants.ActivationEnergy);
                            AddStandardVariable(CommonComponents.Variables.VariableConstants.TTSReferenceTemperature);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.WLFTTS:
                            AddStandardVariable(CommonComponents.Variables.VariableConstants.C1);
                            AddStandardVariable(CommonComponents.Variables.VariableConstants.C2);
                            AddStandardVariable(CommonComponents.Variables.VariableConstants.TTSReferenceTemperature);
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        // DriftSubtraction registers ShearRate and Je alongside the two strains
                        // and the recovery offset, matching its spreadsheet list exactly.
                        case AnalysisRampType.DriftSubtraction:
                            AddStandardVariable(VariableConstants.RecoverableStrain);
                            AddStandardVariable(VariableConstants.ShearRate);
                            AddStandardVariable(VariableConstants.NonRecoverableStrain);
                            AddStandardVariable(VariableConstants.Je);
                            AddStandardVariable(VariableConstants.RecoveryTimeOffset);
                            break;
                        // Each spectrum conversion registers StandardError only.
                        case AnalysisRampType.CreepToDiscreteRetardationSpectrum:
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.CreepRecoveryToDiscreteRetardationSpectrum:
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.StressRelaxationToDiscreteRelaxationSpectrum:
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.OscToDiscreteRelaxationSpectrum:
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.CreepToContinuousRetardationSpectrum:
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.CreepRecoveryToContinuousRetardationSpectrum:
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.StressRelaxationToContinuousRelaxationSpectrum:
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        case AnalysisRampType.OscToContinuousRelaxationSpectrum:
                            AddStandardVariable(AnalysisVariableConstants.StandardError);
                            break;
                        // Smoothing through Integral register nothing beyond the common thirteen
                        // ids. Unlike in the two default methods, an empty case and an absent case
                        // behave the same here.
                        case AnalysisRampType.Smoothing:
                            break;
                        case AnalysisRampType.PeaksAndValleys:
                            break;
                        case AnalysisRampType.Derivative:
                            break;
                        case AnalysisRampType.Integral:
                            break;
                        // MWD registers Material and Temperature in addition to the three
                        // molecular-weight averages shown on the graph and in the spreadsheet.
                        case AnalysisRampType.MWD:
                            AddStandardVariable(VariableConstants.MN);
                            AddStandardVariable(VariableConstants.MolecularWeight);
                            AddStandardVariable(VariableConstants.MZ);
                            AddStandardVariable(VariableConstants.Material);
                            AddStandardVariable(VariableConstants.Temperature);
                            break;
                        // PeakIntegration registers twelve ids. They cover signed and unsigned,
                        // raw and normalized enthalpy, plus baseline and onset slopes, onset
                        // temperature and time, and the peak's height, maximum temperature,
                        // maximum time and width at half height. The spreadsheet shows three of
                        // them.
                        case AnalysisRampType.PeakIntegration:
                            AddStandardVariable(AnalysisVariableConstants.BaselineSlope);
                            AddStandardVariable(VariableConstants.Enthalpy);
                            AddStandardVariable(VariableConstants.EnthalpyNormalized);
                            AddStandardVariable(VariableConstants.EnthalpyNormalizedUnsigned);
                            AddStandardVariable(VariableConstants.EnthalpyUnsigned);
                            AddStandardVariable(AnalysisVariableConstants.OnsetSlope);
                            AddStandardVariable(VariableConstants.OnsetTemperature);
                            AddStandardVariable(AnalysisVariableConstants.OnsetTime);
                            AddStandardVariable(AnalysisVariableConstants.PeakHeight);
                            AddStandardVariable(AnalysisVariableConstants.PeakMaxTemperature);
                            AddStandardVariable(AnalysisVariableConstants.PeakMaxTime);
                            AddStandardVariable(AnalysisVariableConstants.PeakWidthAtHalfHeight);
                            break;
                        // GlassTransition registers nine ids: the signed and unsigned change in
                        // raw and normalized form, onset X and Y, the midpoint, and end X and Y.
                        case AnalysisRampType.GlassTransition:
                            AddStandardVariable(AnalysisVariableConstants.ChangeUnsigned);
                            AddStandardVariable(AnalysisVariableConstants.ChangeUnsignedNormalized);
                            AddStandardVariable(AnalysisVariableConstants.Change);
                            AddStandardVariable(AnalysisVariableConstants.ChangeNormalized);
                            AddStandardVariable(AnalysisVariableConstants.OnsetX);
                            AddStandardVariable(AnalysisVariableConstants.OnsetY);
                            AddStandardVariable(AnalysisVariableConstants.Midpoint);
                            AddStandardVariable(AnalysisVariableConstants.EndX);
                            AddStandardVariable(AnalysisVariableConstants.EndY);
                            break;
                        // StepTransition registers only the four ids its spreadsheet lists. That
                        // is fewer than GlassTransition, although both share the same spreadsheet
                        // defaults.
                        case AnalysisRampType.StepTransition:
                            AddStandardVariable(AnalysisVariableConstants.Midpoint);
                            AddStandardVariable(AnalysisVariableConstants.ChangeUnsigned);
                            AddStandardVariable(AnalysisVariableConstants.ChangeUnsignedNormalized);
                            AddStandardVariable(AnalysisVariableConstants.OnsetX);

                            break;
                        // Onset2 and Endset2 register both coordinates of their point, while their
                        // spreadsheet lists carry only X.
                        case AnalysisRampType.Onset2:
                            AddStandardVariable(AnalysisVariableConstants.OnsetX);
                            AddStandardVariable(AnalysisVariableConstants.OnsetY);
                            break;
                        case AnalysisRampType.Endset2:
                            AddStandardVariable(AnalysisVariableConstants.EndsetX);
                            AddStandardVariable(AnalysisVariableConstants.EndsetY);
                            break;
                        // SignalMax and SignalMin register the same Y and X pairs that their
                        // spreadsheet cases list.
                        case AnalysisRampType.SignalMax:
                            AddStandardVariable(AnalysisVariableConstants.SignalMaxY);
                            AddStandardVariable(AnalysisVariableConstants.SignalMaxX);
                            break;
                        case AnalysisRampType.SignalMin:
                            AddStandardVariable(AnalysisVariableConstants.SignalMinY);
                            AddStandardVariable(AnalysisVariableConstants.SignalMinX);
                            break;
                        // PeakMax registers the height and both peak coordinates, matching its
                        // spreadsheet list.
                        case AnalysisRampType.PeakMax:
                            AddStandardVariable(AnalysisVariableConstants.PeakHeight);
                            AddStandardVariable(AnalysisVariableConstants.PeakMaxX);
                            AddStandardVariable(AnalysisVariableConstants.PeakMaxY);
                            break;
                        // SignalChange adds the signed change and the signed normalized change to
                        // the three ids its spreadsheet lists, five in all.
                        case AnalysisRampType.SignalChange:
                            AddStandardVariable(AnalysisVariableConstants.ChangeUnsigned);
                            AddStandardVariable(AnalysisVariableConstants.ChangeUnsignedNormalized);
                            AddStandardVariable(AnalysisVariableConstants.Change);
                            AddStandardVariable(AnalysisVariableConstants.ChangeNormalized);
                            AddStandardVariable(AnalysisVariableConstants.SignalChangeX);
                            break;
                        // These six ramp types register nothing beyond the common ids.
                        case AnalysisRampType.OxidationTemperature:
                            break;
                        case AnalysisRampType.OxidationTime:
                            break;
                        case AnalysisRampType.Conversion:
                            break;
                        case AnalysisRampType.Purity:
                            break;
                        case AnalysisRampType.IsoKinetics:
                            break;
                        case AnalysisRampType.ASTMKinetics:
                            break;
                        // CurveYAtX also registers the temperature and time at the chosen point,
                        // besides the Y and X shown in the spreadsheet.
                        case AnalysisRampType.CurveYAtX:
                            AddStandardVariable(AnalysisVariableConstants.CurveY);
                            AddStandardVariable(AnalysisVariableConstants.CurveX);
                            AddStandardVariable(AnalysisVariableConstants.CurveTemperature);
                            AddStandardVariable(AnalysisVariableConstants.CurveTime);
                            
                            break;
                        // GeneralPeakIntegration registers twelve ids. It has signed and unsigned
                        // area in place of PeakIntegration's enthalpy forms, the same slope, onset
                        // and peak-timing ids, plus PeakMaxX and PeakMaxY.
                        case AnalysisRampType.GeneralPeakIntegration:
                            AddStandardVariable(AnalysisVariableConstants.BaselineSlope);
                            AddStandardVariable(VariableConstants.Area);
                            AddStandardVariable(VariableConstants.AreaUnsigned);
                            AddStandardVariable(AnalysisVariableConstants.OnsetSlope);
                            AddStandardVariable(VariableConstants.OnsetTemperature);
                            AddStandardVariable(AnalysisVariableConstants.OnsetTime);
                            AddStandardVariable(AnalysisVariableConstants.PeakHeight);
                            AddStandardVariable(AnalysisVariableConstants.PeakMaxTemperature);
                            AddStandardVariable(AnalysisVariableConstants.PeakMaxTime);
                            AddStandardVariable(AnalysisVariableConstants.PeakWidthAtHalfHeight);
                            AddStandardVariable(AnalysisVariableConstants.PeakMaxX);
                            AddStandardVariable(AnalysisVariableConstants.PeakMaxY);
                            break;
                        // Thixotropy registers the raw and normalized values that also appear in
                        // its spreadsheet and graph defaults.
                        case AnalysisRampType.Thixotropy:
                            AddStandardVariable(VariableConstants.Thixotropy);
                            AddStandardVariable(VariableConstants.NormalizedThixotropy);
                            break;
                        // AreaUnderCurve registers AreaUnsigned as well as the signed Area shown
                        // on its graph and in its spreadsheet.
                        case AnalysisRampType.AreaUnderCurve:
                            AddStandardVariable(VariableConstants.Area);
                            AddStandardVariable(VariableConstants.AreaUnsigned);
                            break;
                        // Each weight-change ramp registers a percent value and an absolute value,
                        // the same two ids its spreadsheet case lists. TGAWeightLoss and
                        // TGASignalChange register identical pairs.
                        case AnalysisRampType.TGAWeightLoss:
                            AddStandardVariable(AnalysisVariableConstants.WtChng_WeightPercentChange);
                            AddStandardVariable(AnalysisVariableConstants.WtChng_WeightChange);
                            break;
                        case AnalysisRampType.SAWeightChangeGain:
                            AddStandardVariable(AnalysisVariableConstants.WtChng_WeightPercentGain);
                            AddStandardVariable(AnalysisVariableConstants.WtChng_WeightGain);
                            break;
                        case AnalysisRampType.TGAWeight:
                            AddStandardVariable(AnalysisVariableConstants.WtChng_WeightPercentCurr);
                            AddStandardVariable(AnalysisVariableConstants.WtChng_WeightCurr);
                            break;
                        case AnalysisRampType.TGASignalChange:
                            AddStandardVariable(AnalysisVariableConstants.WtChng_WeightPercentChange);
                            AddStandardVariable(AnalysisVariableConstants.WtChng_WeightChange);
                            break;
                        // TGAResidue registers the residue percent and the absolute residue, the
                        // same pair its spreadsheet case lists.
                        case AnalysisRampType.TGAResidue:
                            AddStandardVariable(AnalysisVariableConstants.WtChng_ResiduePercent);
                            AddStandardVariable(AnalysisVariableConstants.WtChng_Residue);
                            break;
                    }
                    break;
            }
        }
    }
}
