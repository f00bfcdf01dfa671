/*
 * Turns time-domain oscillation steps into frequency-domain results. For each chosen step it takes
 * a discrete Fourier transform of shear stress and strain and derives the storage and loss moduli
 * for each harmonic. It writes them, with temperature and angular frequency, into a new zone.
 * Transform clones the input, picks eligible steps through CanTransform when none are given, and
 * appends one zone per step. It then deletes the zones that existed before. The harmonic count
 * comes from data built by CreateDataForTransformFromForm or the no-dialog provider, and is 10
 * when no data arrives.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Common.Analysis;
using CalroVex.Common.Analysis.Transformations;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.Common.General.ModalDialogSentinel;


#nullable enable

namespace CalroVex.CommonComponents.Analysis.Transformations
{
    public class ToOscillationDFTTransformation : ResultsTransformation
    {
        #region ResultsTransformation Implementation

        /// <summary>
        /// The type key is a fixed identifier and is excluded from localization, unlike the
        /// resource-backed display names below.
        /// </summary>
        [System.ComponentModel.Localizable( false )]
        public override string Type
        {
            get
            {
                return "ToOscillationDFTTransformation";
            }
        }

        public override string FileNameModifier
        {
            // Also appended to the name of every zone this transformation creates.
            get { return Resources.FileNameModifierOscillation; }
        }

        public override string TransformationName
        {
            get { return Resources.TransformationNameToOscillationDFT; }
        }

        /// <summary>
        /// True, so the base class uses CreateForm to collect options before transforming.
        /// </summary>
        protected override bool HasForm { get { return true; } }

        protected override Form? CreateForm()
        {
            return new TransformToOscillationDFTForm();
        }

        /// <param name="index">The index of the step.</param>
        protected override bool CanTransform( IResultsFile results, int index )
        {
            bool canTransform = false;

            ProcedureType type = ((IResultsFileMain)results)[index].ProcedureType;
            // Only oscillation steps with a temperature-ramp or time ramp type qualify; any other
            // step returns false without checking variables.
            if ( (type == ProcedureType.Oscillation && ((IResultsFileMain)results)[index].RampType == (int)OscillationRampType.TemperatureRamp) ||
                  (type == ProcedureType.Oscillation && ((IResultsFileMain)results)[index].RampType == (int)OscillationRampType.Time) )
            {
                canTransform = true;

                //check if the existing variables conatin stress and strain equivalents
                List<Guid> nonLinearList = new List<Guid>
                {
                    VariableConstants.ShearStress,
                    VariableConstants.Strain,
                    VariableConstants.ZoneTimeSeconds
                };

                // The same three variables, but with the linear equivalents of shear stress and
                // strain, so steps stored in either form can qualify.
                List<Guid> linearList = new List<Guid>
                {
                    VariablesManager.Instance.GetEquivalent ( VariableConstants.ShearStress, true ),
                    VariablesManager.Instance.GetEquivalent ( VariableConstants.Strain, true), 
                    VariableConstants.ZoneTimeSeconds
                };

                // A step is rejected only when it contains neither the non-linear nor the linear
                // set.
                if ( !((IResultsFileMain)results)[index].Matrix.ContainsVariables ( nonLinearList ) &&
                      !((IResultsFileMain)results)[index].Matrix.ContainsVariables ( linearList ) )
                {
                    canTransform = false;
                }
            }
            return canTransform;
        }

        protected override List<IResultsFile> Transform(
            IResultsFile results,
            List<int>? stepIndices,
            TransformationDataBase transformationData)
        {
            CalroVex.CommonComponents.General.CheckParameter.ForNull ( results );
            //Be careful about using the transformationData, it might be null
            List<IResultsFile> list = new List<IResultsFile>();

            ToOscillationDFTTransformationData? data = (ToOscillationDFTTransformationData?)transformationData;
            // With no transformation data, 10 harmonics are computed.
            int numberOfPoints = (data != null) ? data.NumberOfPoints : 10;

            // All changes are made on the clone, which is the only entry in the returned list.
            IResultsFile newResults = results.Clone() as IResultsFile;
            list.Add( newResults );

            // A null index list means every eligible step in the clone is transformed.
            if ( stepIndices == null )
            {
                stepIndices = new List<int>();
                for ( int i = 0; i < ((IResultsFileMain)newResults).Count; i++ )
                {
                    if ( CanTransform ( newResults, i ) )
                    {
                        stepIndices.Add ( i );
                    }
                }
            }

            // Counted before new zones are added, so the source zones are exactly indices 0 to
            // initialZones-1 and only those are deleted at the end.
            int initialZones = ((IResultsFileMain)newResults).Count;
            foreach ( int stepIndex in stepIndices )
            {
                IResultsZone curveStep = ((IResultsFileMain)newResults)[stepIndex];

                // Limits are applied to the source step before its data is transformed.
                if ( LimitsActive )
                {
                    ApplyLimits ( curveStep );
                }

                bool linear;
                // A stored IsLinear scalar wins; otherwise linearity is inferred from which shear
                // stress equivalent the step's matrix holds.
                if ( curveStep.ScalarPool.MainBucket.Contains ( ScalarIds.IsLinear ) )
                {
                    linear = curveStep.ScalarPool[ScalarIds.IsLinear].GetBool();
                } else
                {
                    Guid gPrime = VariablesManager.Instance.GetEquivalent ( VariableConstants.ShearStress, curveStep.Matrix.GetVariables() );
                    linear = VariablesManager.Instance.IsEquivalentLinear ( gPrime );
                }

                // The new zone is named after its source, the source name followed by
                // FileNameModifier, and gets G' and G'' variables in the same linearity as the
                // source.
                IResultsZone resultsZone = ((IResultsFileMain)newResults).AddZone ( ProcedureType.Oscillation,
                                      ResultsFile.AddDefaultVariables.No,
                                      false, false, false, false );
                ((IResultsZoneMain)resultsZone).RampType = 1;
                ((IResultsZoneMain)resultsZone).Name = String.Format ( "{0} {1}", ((IResultsZoneMain)curveStep).Name, FileNameModifier );
                ((IResultsZoneEx)resultsZone).UseGenericCalculator = true;
                ((IResultsZoneMain)resultsZone).Matrix.AddVariable ( VariableConstants.Temperature );
                ((IResultsZoneMain)resultsZone).Matrix.AddVariable ( VariableConstants.AngularFrequency );
                ((IResultsZoneMain)resultsZone).Matrix.AddVariable ( VariableConstants.TimeSeconds );
                Guid gPrime2 = VariablesManager.Instance.GetEquivalent ( VariableConstants.GPrime, linear );
                ((IResultsZoneMain)resultsZone).Matrix.AddVariable ( gPrime2 );
                Guid gPrimePrime = VariablesManager.Instance.GetEquivalent ( VariableConstants.GDoublePrime, linear );
                ((IResultsZoneMain)resultsZone).Matrix.AddVariable ( gPrimePrime );
                ((IResultsZoneMain)resultsZone).Matrix.AddAvailableCalculatedVariables();

                // Stress and strain are transformed over the full point range, 0 to PointCount-1,
                // each giving numberOfPoints complex components that are paired by index below.
                DFT dft = new DFT();
                Complex[] G = dft.Transform ( ((IResultsZoneMain)curveStep).Matrix,
                                              VariablesManager.Instance.GetEquivalent ( VariableConstants.ShearStress, linear ),
                                              0, ((IResultsZoneMain)curveStep).Matrix.PointCount - 1,
                                              numberOfPoints, 1, true );
                Complex[] const_gamma = dft.Transform ( ((IResultsZoneMain)curveStep).Matrix,
                                              VariablesManager.Instance.GetEquivalent ( VariableConstants.Strain ,linear),
                                              0, ((IResultsZoneMain)curveStep).Matrix.PointCount - 1,
                                              numberOfPoints, 1, true );

                // Fundamental angular frequency is 2π divided by the step duration, taken from the
                // first and last ZoneTimeSeconds values; a 10 s step gives about 0.628 rad/s.
                var startAngfreq = 2.0 * Math.PI / (((IResultsZoneMain)curveStep).Matrix.GetDouble ( VariableConstants.ZoneTimeSeconds, ((IResultsZoneMain)curveStep).Matrix.PointCount - 1 )
                                 - ((IResultsZoneMain)curveStep).Matrix.GetDouble ( VariableConstants.ZoneTimeSeconds, 0 ));

                double temp;
                // A stored temperature scalar is used; otherwise the mean of the Temperature
                // column, e.g. points at 20, 22 and 24 give 22.
                if ( curveStep.ScalarPool.MainBucket.Contains ( ScalarIds.Temperature ) )
                {
                    temp = curveStep.ScalarPool[ScalarIds.Temperature].GetDouble();
                } else
                {
                    temp = 0.0;

                    for ( int i = 0; i < ((IResultsZoneMain)curveStep).Matrix.PointCount; i++ )
                    {
                        temp += ((IResultsZoneMain)curveStep).Matrix.GetDouble ( VariableConstants.Temperature, i );
                    }

                    temp /= ((IResultsZoneMain)curveStep).Matrix.PointCount;
                }

                // One output row per harmonic; row i has frequency (i+1) times the fundamental, so
                // row 2 is three times it.
                for ( int i = 0; i < numberOfPoints; i++ )
                {
                    ((IResultsZoneMain)resultsZone).Matrix.AddPoint();
                    double angfreq = startAngfreq * (i + 1);

                    // G' is the stress-to-strain amplitude ratio times the cosine of their phase
                    // difference, and G'' uses the sine; a ratio of 1000 with a 30° lag gives G' ≈
                    // 866 and G'' = 500.
                    double GP = G[i].Modulus / const_gamma[i].Modulus * Math.Cos ( G[i].Argument - const_gamma[i].Argument );
                    double GPP = G[i].Modulus / const_gamma[i].Modulus * Math.Sin ( G[i].Argument - const_gamma[i].Argument );

                    ((IResultsZoneMain)resultsZone).Matrix.SetValue ( gPrimePrime, i, GPP );
                    ((IResultsZoneMain)resultsZone).Matrix.SetValue ( gPrime2, i, GP );
                    ((IResultsZoneMain)resultsZone).Matrix.SetValue ( VariableConstants.Temperature, i, temp );
                    ((IResultsZoneMain)resultsZone).Matrix.SetValue ( VariableConstants.AngularFrequency, i, angfreq );
                }
            }

            // Deleting from the highest index down keeps the lower indices still to be removed
            // from shifting.
            for ( int i = initialZones - 1; i >= 0; i-- )
            {
                ((IResultsFileMain)newResults).RemoveZone ( i );
            }
            return list;
        }

        /// <summary>
        /// Packs the form's results-log text and chosen harmonic count into the data object
        /// Transform reads.
        /// </summary>
        protected override TransformationDataBase? CreateDataForTransformFromForm( Form form )
        {
            TransformToOscillationDFTForm osculationDFTForm = (TransformToOscillationDFTForm)form;
            return new ToOscillationDFTTransformationData ( osculationDFTForm.AdditionalTextForResultsLog, osculationDFTForm.NumberOfPoints );
        }

        /// <summary>
        /// Used when no dialog is shown: the dialog result and transformation data come from the
        /// registered default result provider instead of the form.
        /// </summary>
        protected override (DialogResult, TransformationDataBase?) CreateNoShowDialogDataForTransform()
        {
            var r = ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_Analysis_ModalDialogDefaultResultProvider>().Analysis_CommonComponents_Analysis_Transformations_ToOscillationDFTTransformation_CreateNoShowDialogDataForTransform();
            return (r.Item1, r.Item2);
        }

        #endregion ResultsTransformation Implementation
    }
}
