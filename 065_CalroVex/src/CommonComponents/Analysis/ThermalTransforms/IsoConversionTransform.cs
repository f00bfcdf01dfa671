/*
 * Adds conversion zones for iso-rate DSC kinetics results. For each zone it works on, it gets
 * analysis models from FetchModelList using the four kinetics model ids in ModelList. Each model's
 * iso-kinetics wizard step then rebuilds a kinetics matrix, and that matrix adds a conversion zone
 * to the output file. The step-index overloads write the new zones back into the same file inside
 * a transaction. The list overload gathers the zones from every zone of every input into one new
 * results file.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CalroVex.Utils;

using CalroVex.CommonComponents.Analysis.Models.Kinetics;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    public class IsoConversionTransform : ThermalTransformBase
    {
        [System.ComponentModel.Localizable(false)]
        public override string Type
        {
            get { return "KineticsIsoConversionTransformation"; }
        }
        public override string FileNameModifier
        {
            get { return CalroVex.CommonComponents.Analysis.Properties.Resources.FileNameModifierKineticsIsoConversion; }
        }
        public override string TransformationName
        {
            get { return CalroVex.CommonComponents.Analysis.Properties.Resources.TransformationNameKineticsIsoConversion; }
        }

        protected override bool HasForm
        {
            get { return false; }
        }
        protected override ProcedureType SourceProcType
        {
            get { return ProcedureType.DSCKinetics; }
        }
        protected override int SourceRampType
        {
            get { return (int)KineticsType.IsoRate; }
        }
        /// <summary>
        /// The four model ids this transform works with; doConversion passes them to FetchModelList
        /// for each step.
        /// </summary>
        private readonly List<Guid> conversionModelSource = new List<Guid>
        {
            AnalysisModels.AvramiKinetics,
            AnalysisModels.KamalKinetics,
            AnalysisModels.MalkinKinetics,
            AnalysisModels.IsoKinetics
        };
        protected override List<Guid> ModelList
        {
            get { return conversionModelSource; }
        }

        /// <summary>
        /// Writes the conversion zones into rf itself, so source and output are the same file; the
        /// returned list stays empty.
        /// </summary>
        protected override List<IResultsFile> Transform(IResultsFile rf, List<int> stepIndices)
        {
            List<IResultsFile> retRF = new List<IResultsFile>();

            // All steps run inside one Transaction on rf, which is disposed when the loop ends,
            // even if a step throws.
            using (Transaction t = Transaction.On(rf))
            {
                foreach (int stepIndex in stepIndices)
                    doConversion(rf, rf, stepIndex);
            }
            return retRF;
        }
        /// <summary>
        /// Converts every zone of every input file, not only selected steps, into a single new
        /// results file; baseFileIndex is 0, the only entry in the returned list.
        /// </summary>
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            baseFileIndex = 0;
            List<IResultsFile> retRF = new List<IResultsFile>();

            IResultsFile rfOut = new ResultsFile(true, true);
            retRF.Add(rfOut);

            foreach (IResultsFile rf in results)
            {
                // Count is read once, and each index from 0 to Count-1 is treated as a step index.
                int count = rf.Count;
                for (int i = 0; i < count; i++)
                    doConversion(rf, rfOut, i);
            }

            return retRF;
        }

        /// <summary>
        /// Delegates to the in-place overload; baseFileIndex is always 0.
        /// </summary>
        public override List<IResultsFile> Transform(IResultsFile rf, List<int> stepIndices, out int baseFileIndex)
        {
            baseFileIndex = 0;
            return Transform(rf, stepIndices);
        }

        /// <summary>
        /// Runs one conversion of the zone's matrix per model that FetchModelList returns for this
        /// step.
        /// </summary>
        private void doConversion(IResultsFile rfSrc, IResultsFile rfOut, int stepIndex)
        {
            List<AnalysisModel> modelList = FetchModelList(rfSrc, ModelList, stepIndex);
            IResultsZone rz = rfSrc[stepIndex];
            foreach (AnalysisModel m in modelList)
                doConversion(rz.Matrix, rfOut, m);
        }
        /// <summary>
        /// Kamal is tested before Iso, so a step of both types takes the Kamal branch. Both of
        /// these rebuild from rmSrc, while any other IsoKineticsWizardStep rebuilds without it. A
        /// step of another type, or a null matrix, adds nothing to rfOut.
        /// </summary>
        private void doConversion(ResultsMatrix rmSrc, IResultsFile rfOut, AnalysisModel m)
        {
            KineticsMatrix km = null;
            IsoKineticsWizardStep iwstep = m.Step as IsoKineticsWizardStep;
            if (iwstep is KamalKineticsStep)
                km = (iwstep as KamalKineticsStep).RebuildKineticsMatrix(rmSrc);
            else if (iwstep is IsoKineticsStep)
                km = (iwstep as IsoKineticsStep).RebuildKineticsMatrix(rmSrc);
            else if (iwstep != null)
                km = iwstep.RebuildKineticsMatrix();

            if (km != null)
                km.AddConversionZone(rfOut, m);
        }
    }
}
