/*
 * Represents a rheology sample for ElectroForce data, created either empty or from parsed
 * instrument metadata, and supports binary serialization and cloning. The metadata constructor
 * copies known keys into sample properties and records each key its lookups found. It then joins
 * the file path and name into a user scalar registered with ScalarManager2 and VariablesManager.
 * Read, Write, Clone and CopyFrom all lock on Key. Each passes the stored content to
 * RheologySample and adds this type's id and version around it.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
using Immutable2;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    public class ElectroForceSample : RheologySample, ICloneable
    {
        /// <summary>
        /// Used both as the metadata key for FileName and as the display name of the raw-file
        /// scalar.
        /// </summary>
        private const string FileNameKey = "File Name";

        /// <summary>
        /// Filled by TryGetMetaValue with each metadata name that was present.
        /// </summary>
        private readonly List<string> foundList = new List<string>();

        public ElectroForceSample()
        {
            // Sample density is hidden and merge zones are hidden, while Poisson's ratio is shown
            // by default.
            ShowSampleDensity = false;
            ShowPoissonsRatio = true;
            ScalarPool[ScalarIds.HideSampleMergeZones].SetValue(true);
        }

        public ElectroForceSample(ElectroForceMetaHelper metaHelp) 
        {
            // Writes every metadata pair to the trace output before any value is read.
            metaHelp.Dump();
            
            // String meta values

            string s;

            // Keys are looked up ignoring case, and a missing key leaves the property at its
            // default.
            if (TryGetMetaValue(metaHelp, "Operator", out s))
            {
                Operator = s;
            }

           if (TryGetMetaValue(metaHelp, "Sample name", out s))
            {
                Name = s;
            }

            if (TryGetMetaValue(metaHelp, "Project", out s))
            {
                Project = s;
            }

            if (TryGetMetaValue(metaHelp, "Notes", out s))
            {
                Notes = s;
            }

            if (TryGetMetaValue(metaHelp, FileNameKey, out s))
            {
                FileName = s;
            }

            // A ratio that is present but does not parse is stored as 0, since double.TryParse
            // sets its output to 0 on failure. A missing ratio hides the field instead.
            if (TryGetMetaValue(metaHelp, "Poisson's Ratio", out s))
            {
                ShowPoissonsRatio = true;
                double value;
                double.TryParse(s, out value);
                PoissonsRatio = value;
            }    
            else
            {
                ShowPoissonsRatio = false;
            }

            ShowSampleDensity = false;
            ScalarPool[ScalarIds.HideSampleMergeZones].SetValue(true);

            // Runs last and adds a scalar only when both File Path and File Name exist.
            AddRawFileNameScalar(metaHelp);
        }

        /// <summary>
        /// Wraps the helper lookup so that each name found is added to foundList.
        /// </summary>
        private bool TryGetMetaValue(ElectroForceMetaHelper metaHelp, string metaName, out string metaStr)
        {
            if (metaHelp.TryGetMetaValue(metaName, out metaStr))
            {
                foundList.Add(metaName);
                return true;
            }
            return false;
        }

        private void AddRawFileNameScalar(ElectroForceMetaHelper metaHelp)
        {
            string path;
            string fileName;

            if (metaHelp.TryGetMetaValue("File Path", out path) && metaHelp.TryGetMetaValue(FileNameKey, out fileName))
            {
                // Path.Combine inserts a separator between the two parts. If fileName is itself
                // rooted, Path.Combine returns fileName alone.
                string fullPath = Path.Combine(path, fileName);
                AddValueAsScalar(ElectroForceScalarIds.RawFileName, FileNameKey, fullPath);
            }
        }

        private void AddValueAsScalar(Guid scalarId, string name, string value)
        {
            Guid scalarIdToUse;
            string metaTypeStr;
            // FindOrAppendDisplayable yields the id actually used, which may differ from scalarId.
            // Nothing is added when it returns false.
            if (ScalarManager2.Instance.FindOrAppendDisplayable(name, "", ValueStorageType.String, scalarId, out scalarIdToUse, out metaTypeStr))
            {
                Scalar s = ScalarManager2.Instance.Create(scalarIdToUse);
                s.SetValue(value);

                // FindOrAppend* adds them to ScalarManager, but it doesn't add them to VariablesManager. So do that unless already added from a previous run
                if (VariablesManager.Instance.FindVariable(scalarIdToUse) == null)
                {
                    VariablesManager.Instance.AddVariableFromScalar(scalarIdToUse);
                }

                // The value is copied into this sample's user scalars under the resolved id, not
                // the requested one.
                UserScalars[scalarIdToUse].CopyFrom(s);
            }
        }

        // ================================================================================
        // IFastSerializer methods
        // ================================================================================

        public override bool Read(System.IO.BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
        {
            // The content is read, and PostRead runs, only after a successful PreRead. The result
            // is false when either PreRead or the content read fails.
            lock (Key)
            {
                var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte thisVersion;
                int thisByteCount;
                var ok = helper.PreRead(out thisVersion, out thisByteCount);
                if (ok)
                {
                    ok = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    helper.PostRead();
                }
                return ok;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (Key)
            {
                // WriteObject adds this type's id and version around the content written by
                // FastWriteContent.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // All stored state belongs to the base sample. FastReadContentComplete runs afterwards
            // whatever base.Read returned.
            var notfound = base.Read(reader, log, o);

            FastReadContentComplete(); 

            return notfound;
        }

        // ----------------------------------------------------------------------

        private void FastWriteContent(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId, null);
        }

        // ----------------------------------------------------------------------

        private short ObjectTypeId
        {
            // Passed both to the read helper and to WriteObject, so reads and writes use the same
            // id and version.
            get { return 11395; }
        }

        private byte Version
        {
            get { return 1; }
        }

        // ----------------------------------------------------------------------

        #region ICloneable Members

        public override object Clone()
        {
            lock (Key)
            {
                // A new default instance receives this sample's state through CopyFrom, under the
                // same lock.
                ElectroForceSample ret = new ElectroForceSample();
                ret.CopyFrom(this);
                return ret;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                // o is validated with CheckParameter before the cast result is used. The copy
                // itself is done by RheologySample.
                CheckParameter.ForNull(o);
                ElectroForceSample s = o as ElectroForceSample;
                CheckParameter.ForAsFailure(s);

                base.CopyFrom(s);
            }
        }

        #endregion  // ICloneable Members
    }
}
