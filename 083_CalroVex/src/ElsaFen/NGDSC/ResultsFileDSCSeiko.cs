using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.ThermalGeneral;
using CalroVex.Common.RenmeDor;
using Keyword = Immutable2.Keyword;

namespace CalroVex.ElsaFen.NGDSC
{
    /// <summary>
    /// Seiko DSC results file
    /// </summary>
    public class ResultsFileDSCSeiko : ResultsFile
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public ResultsFileDSCSeiko() : base(false, false)
        {
            // no point to continue if there is no thermal
            ThermalVariablesLoader.Instance.EnsureLoaded();

            // The constructor always sets the instrument type, so every new instance, including
            // clone targets, starts as NGDSC before any content is copied or read.
            CreateDefault();
        }

        #endregion Constructor

        #region Public interface

        /// <summary>
        /// The instrument's max range. We won't ever need this.
        /// </summary>
        public override InstrumentRange InstrumentRange
        {
            get { return InstrumentRange.Thermal; }
        }

        /// <summary>
        /// Set the instrument type to NGDSC
        /// </summary>
        public void CreateDefault()
        {
            lock (Key) 
            {
                InstrumentType = InstrumentType.NGDSC;
            }
        }

        /// <summary>
        /// Create a DSCSample
        /// </summary>
        public override void CreateDefaultSample()
        {
            lock (Key) 
            {
                Sample = GetDefaultSample();
            }
        }

        /// <summary>
        /// Create a Sample
        /// </summary>
        /// <returns></returns>
        public override Sample GetDefaultSample()
        {
            return new SampleThermal();
        }

        /// <summary>
        /// Set the defaults
        /// </summary>
        public override void SetDefaults()
        {
            lock (Key)
            {
                base.SetDefaults();
                // The base defaults reset the instrument type, so it is set again afterwards to
                // keep it NGDSC.
                CreateDefault();
            }
        }

        /// <summary>
        /// Should the specified view be added to this results file?
        /// </summary>
        /// <param name="zone">the new view</param>
        /// <returns>true if the view should be added</returns>
        public override bool ShouldAddView(IResultsZone zone)
        {
            lock (Key)
            {
                CheckParameter.ForNull(zone, null);
                return true;
            }
        }

        /// <summary>
        /// Get a list of additional non variable parameters NGDSC supports.
        /// </summary>
        /// <param name="doc">Document</param>
        /// <param name="exportModes">Whether we will export the values using the external variable information or not. If there is an error found when generating the report, then we reset it to zero.</param>
        /// <param name="excludedSections">Set of ResultsParameterSection objects specifying sections of QS parameters we want to exclude. For now, we only look at the Calibration section.</param>
        /// <returns>List of all key value pairs</returns>
        public override IParameterInformationList GetListOfParameters(Utils.IAppDoc doc, ParameterInformationExportMode exportModes, HashSet<ResultsParameterSection> excludedSections = null)
        {
            SampleThermal sample = Sample as SampleThermal;
            // Returns null rather than throwing when the sample is not a SampleThermal; the export
            // mode and excluded sections are not used here.
            return sample == null ? null : sample.GetQSParametersAsPairs(exportModes);
        }

        /// <summary>
        /// Create a DSC calculator
        /// </summary>
        /// <param name="matrix">results matrix</param>
        /// <returns>the calculator</returns>
        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            lock (Key) 
            {
                CheckParameter.ForNull(matrix, null);
                return new ResultsMatrixCalculatorThermal(matrix);
            }
        }

        #endregion

        #region Reading and Writing

        /// <summary>
        /// Read results file
        /// </summary>
        /// <param name="reader">binary stream</param>
        /// <param name="log">fast serialization logger</param>
        /// <param name="o">context object</param>
        /// <returns>true on success</returns>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte thisVersion;
                int thisByteCount;
                // PreRead checks the stored type id and version and reports the byte count;
                // content is read only when that succeeds.
                bool thisSuccess = helper.PreRead(out thisVersion, out thisByteCount);
                if (thisSuccess)
                {
                    thisSuccess = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    // PostRead runs only after a successful PreRead, so a failed header leaves the
                    // stream where PreRead left it.
                    helper.PostRead();
                }
                return thisSuccess;
            }
        }

        /// <summary>
        /// Write results file
        /// </summary>
        /// <param name="writer">stram to write to</param>
        /// <param name="context">context</param>
        /// <param name="entityIdToUse">id of the object, if null then a new one is created</param>
        /// <param name="elementKeyword">keyword corresponding to element</param>
        /// <returns>id of entity written, or no value if write fails</returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The type id and version written here must match what Read expects, or files saved by
            // this class will not load back.
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        private Boolean FastReadContent(BinaryReader reader, IFastSerializationLog log, Byte thisVersion, Int32 thisByteCount, Object o)
        {
            // All content belongs to the base class; this class adds only its own type id and
            // version wrapper around it.
            return base.Read(reader, log, o);
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, Object context)
        {
            base.Write(writer, context, entityId, null);
        }

        private Int16 ObjectTypeId
        {
            // This id tags the serialized object as this results file type; changing it makes
            // previously saved files unreadable by Read.
            get { return 12552; }
        }

        private Byte Version
        {
            // Bump this only together with a matching change in FastReadContent, which currently
            // ignores the version it is given.
            get { return 1; }
        }

        #endregion

        #region Protected Routines
        /// <summary>
        /// Loads a sample
        /// </summary>
        /// <param name="objectTypeId">The object type Id</param>
        /// <param name="reader">The binary reader</param>
        /// <param name="log">For logging if needed</param>
        /// <param name="o">context</param>
        /// <returns>The sample which was loaded</returns>
        protected override Sample LoadSample(Int16 objectTypeId, BinaryReader reader, IFastSerializationLog log, Object o)
        {
            // Only sample type 12368 is accepted; any other sample id stored in the file makes
            // loading throw.
            if (objectTypeId != 12368)
            {
                throw new ArgumentOutOfRangeException("objectTypeId", objectTypeId, "Invalid Sample ID");
            }

            // The sample is always created through GetDefaultSample, so a loaded sample is a
            // SampleThermal like a freshly created one.
            Sample thisSample = GetDefaultSample();
            thisSample.Read(reader, log, o);
            return thisSample;

        }
        #endregion Protected Routines

        #region ICloneable Members

        /// <summary>
        /// Clone the object.
        /// </summary>
        public override object Clone()
        {
            lock (Key)
            {
                // The clone is built by the constructor first, so it has the NGDSC instrument type
                // and a thermal sample before CopyFrom overwrites its state.
                IResultsFile clone = new ResultsFileDSCSeiko();
                ((IDeepCopyableFrom)clone).CopyFrom(this);
                return clone;
            }
        }

        /// <summary>
        /// Clone the results file keeping only the selected results zones.
        /// </summary>
        /// <param name="zoneIndices">list of the results zone indices</param>
        /// <returns>the cloned results file</returns>
        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                ResultsFileDSCSeiko clone = new ResultsFileDSCSeiko();
                clone.CopyFromSelectedZones(this, zoneIndices);
                return clone;
            } 
        }
	        #endregion
    }
}
