/*
 * Splits every zone of a combined multi-sample DSC results file by sample location and merges the
 * pieces, so each enabled sample gets one new zone holding the data of all original zones in
 * order. CanTransform accepts only files whose sensor location scalar equals
 * CombinedFileSensorLocation and that have no deletable zones. Transform refuses to run if any
 * file's zones already carry a sample location tag. The new zones are appended to each file in
 * place and marked deletable and merged-generated. A copy of the file's last results view, showing
 * the new zones side by side, is stored so the base class can publish it through DefaultViews.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample.MultiSampleTransforms
{
    /// <summary>
    /// Split multi sample zone so that it appears in individual zones - such that zone1's TSeg corresponds to zone2's TSeg and zone3's TSeg.
    /// Also create side by side graph with the new zones.
    /// </summary>
    public class MultiSampleZoneSplitterTransformation : BaseMultiSampleSplitterTransform
    {
        /// <summary>
        /// The value MultiSampleFileSensorLocation must hold for a file to be split; any other
        /// value rejects the file.
        /// </summary>
        private const int CombinedFileSensorLocation = 4;

        public override string FileNameModifier => ThermalResources.Properties.Resources.FileNameModifierTempCalSet;

        /// <summary>
        /// Marks the type string as an identifier that is not to be translated.
        /// </summary>
        [Localizable(false)]
        public override string Type => "DscMultiSampleZoneSplitterTransformation";

        public override string TransformationName => ThermalResources.Properties.Resources.TransformationNameTempCalSet;

        public override bool CanTransform(List<IResultsFile> results)
        {
            // Every file in the list must pass; an empty list yields true.
            foreach (var result in results)
            {
                if (result.ScalarPool.MainBucket[ThermalScalarIds.MultiSampleFileSensorLocation].GetInt() !=
                    CombinedFileSensorLocation)
                {
                    MainAppNotify.NotifyNoDialogDebug(
                        "Split X3 Steps not available, file is a split-out file.", null);
                    return false;
                }


                // Transform flags the zones it generates with CanDelete, so any such zone means
                // the file was split before.
                var canDelete = false;
                foreach (var zoneId in result.ZoneIds)
                {
                    if (((IResultsZoneEx)result.GetZone(zoneId)).CanDelete)
                    {
                        canDelete = true;
                    }
                }

                if (canDelete)
                {
                    MainAppNotify.NotifyNoDialogDebug(
                        "Split X3 Steps not available, file has already been split internally.", null);
                    // Do not split generated zones
                    return false;
                }
            }

            return true;
        }

        private bool IsFileAlreadyTransformed(IResultsFile file)
        {
            // Checks the location tag that CreateModifiedZone writes; a zone without that scalar,
            // or with it at zero, does not count.
            foreach (var zone in file)
            {
                if (zone.ScalarPool.MainBucket.Contains(ThermalScalarIds.MultiSampleLocationEnum) &&
                    zone.ScalarPool.MainBucket.Get(ThermalScalarIds.MultiSampleLocationEnum, CreateScalarIfNotPresent.No).GetInt() != 0)
                    return true;
            }

            return false;
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            baseFileIndex = 0;
            // All files are checked before any is changed, so one already-split file stops the
            // whole run with an alert and no edits.
            foreach (var result in results)
            {
                if (IsFileAlreadyTransformed(result))
                {
                    MainAppNotify.NotifyDialog(NotificationLevel.Alert,
                        (ushort)2532,
                        string.Format(ThermalResources.Properties.Resources.FileAlreadyTransformed,
                            result.Name));
                    return null;
                }
            }

            foreach (var result in results)
            {
                using (var _ = Transaction.On(result))
                {
                    // The procedure is read from a clone of the file's test object, and only its
                    // three sample-enable flags are used.
                    var proc = (DscProcedure)((DscTest)((ICloneable)((ResultsFileMercuryDscMultiSample)result).TestObject).Clone()).Procedure;
                    var newZones = new List<IResultsZone>();
                    // loopStart is true only for the first original zone: its pieces start the new
                    // zones, and pieces of later zones are merged into the zone at the same
                    // position.
                    var loopStart = true;
                    foreach (var zone in result)
                    {
                        // sampleIndex counts only enabled samples, which keeps positions aligned
                        // across zones. Example: with A off and B and C on, B pieces go to index 0
                        // and C pieces to index 1, so a file with three zones gives two new zones,
                        // each merging three pieces.
                        var sampleIndex = 0;
                        if (proc.UseSampleA)
                        {
                            var newZone = CreateModifiedZone(zone, SampleLocationEnum.SampleA,
                                ((ResultsFileMercuryDscMultiSample)result).SignalsService, true);
                            if (loopStart)
                            {
                                newZones.Add(newZone);
                            }
                            else
                            {
                                newZones[sampleIndex].Merge(newZone);
                            }
                            sampleIndex++;
                        }

                        if (proc.UseSampleB)
                        {
                            var newZone = CreateModifiedZone(zone, SampleLocationEnum.SampleB,
                                ((ResultsFileMercuryDscMultiSample)result).SignalsService, true);
                            if (loopStart)
                            {
                                newZones.Add(newZone);
                            }
                            else
                            {
                                newZones[sampleIndex].Merge(newZone);
                            }
                            sampleIndex++;
                        }

                        if (proc.UseSampleC)
                        {
                            var newZone = CreateModifiedZone(zone, SampleLocationEnum.SampleC,
                                ((ResultsFileMercuryDscMultiSample)result).SignalsService, true);
                            if (loopStart)
                            {
                                newZones.Add(newZone);
                            }
                            else
                            {
                                newZones[sampleIndex].Merge(newZone);
                            }
                        }

                        loopStart = false;
                    }

                    foreach (var newZone in newZones)
                    {
                        ((IResultsZoneEx)newZone).CanDelete = true;
                        newZone.ScalarPool.MainBucket.Add(ThermalScalarIds.MergedGeneratedZone);
                        newZone.ScalarPool.MainBucket[ThermalScalarIds.MergedGeneratedZone].SetValue(true);
                        // Each zone is placed at the end of the file, after the original zones,
                        // and then gets the calculated variables that were switched off while it
                        // was built.
                        result.InsertZone(result.Count, newZone, FromExperiment.Yes);
                        newZone.Matrix.AddAvailableCalculatedVariables();
                    }

                    // The side-by-side graph copies the file's last results view, if that view
                    // shows zones, and uses the variables of the first new zone.
                    var existingTransforms = result.Doc.GetViewsOfType((int)ResultsDocDefaultViewType.ResultsAndPossibleAnalysis);
                    if (existingTransforms.Count > 0)
                    {
                        var lastTransform = existingTransforms[existingTransforms.Count - 1];
                        if (((IAppViewZoneSettings)(lastTransform.DataSettings as IAppViewMultiZoneSettings)).ZoneIds.Count > 0)
                        {
                            var newZoneIds = newZones.Select(zone => zone.Id).ToList();
                            var oldZoneVariables = result.GetZone(newZoneIds[0])
                                .Matrix.GetVariables();

                            var sideBySideGraph =
                                DuplicateGraphNoAnalysesAndChangedZonesAndVariables(lastTransform, newZoneIds, oldZoneVariables);
                            AdditionalViewSettings[result] = sideBySideGraph;
                        }
                    }
                }
            }

            // Null is returned whether or not files were changed, because the new zones are
            // inserted into the input files.
            return null;
        }

        protected override bool DisplayExperimentTab => false;

        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                var result = base.DefaultViews;
                // The base views are kept, and this flag is set because Transform produces no new
                // document.
                result.AddViewsForTransformationsWithNoNewDocument = true;
                return result;
            }
        }
    }
}
