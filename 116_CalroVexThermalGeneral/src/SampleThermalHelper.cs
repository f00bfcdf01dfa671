/*
 * Copies sample and test metadata between a data-file info object of unknown type and a
 * SampleThermal. It finds the SampleInfo and TestInfo members by reflection, so any data-file type
 * that exposes them works. The read direction pulls strings, pan numbers and scaled masses into
 * the sample, then sets the exotherm direction from the instrument and lets QS file parameters
 * override it. The write direction pushes the name, masses, operator, project and notes back into
 * named fields by setting each field's value property. Both directions leave masses and sizes
 * alone for QS-series TMA files.
 */
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using CalroVex.CommonComponents.General;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Legacy;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Helper utilities for sample info
    /// </summary>
    public class SampleThermalHelper
    {
        /// <summary>
        /// copy sampleINfo from datafileinfo to SampleThermal
        /// </summary>
        /// <param name="dataFileInfo"></param>
        /// <param name="sampleThermal"></param>
        public static void CopyFromDataFileInfoToSample(object dataFileInfo, SampleThermal sampleThermal)
        {
            // Either lookup yields null when the data-file type lacks the property, and a null
            // result skips the matching block below; dataFileInfo itself must not be null.
            var sampleInfo = GetSampleInfo(dataFileInfo);
            var testInfo = GetTestInfo(dataFileInfo);
            var i = iiAccessor.GetInstAccessor();
            // For QS-series TMA files the mass and size block below is bypassed, so the sample
            // keeps its current values for those four quantities.
            var isQSTmaFile = dataFileInfo is QSDataFileInfo m && m.IsQSeriesTmaFile;

            if (sampleInfo != null)
            {
                sampleThermal.Name = GetSampleValue("_Name", sampleInfo) as string;
                sampleThermal.Notes = GetSampleValue("_Comments", sampleInfo) as string;
                sampleThermal.Operator = GetSampleValue("_Operator", sampleInfo) as string;
                sampleThermal.SamplePath = GetSampleValue("_FilePath", sampleInfo) as string;
                sampleThermal.Project = GetSampleValue("_Project", sampleInfo) as string;
                sampleThermal.PanTypeId = GetSampleValue("_PanTypeId", sampleInfo) as string;
                // PanType is the instrument-translated text for the id just read, so it must
                // follow the PanTypeId assignment.
                sampleThermal.PanType = iiAccessor.GetInstString(sampleThermal.PanTypeId);

                if (sampleInfo.GetType().GetProperty("_SamplePanNumber") != null)
                {
                    sampleThermal.SamplePanNumber = (int)GetSampleValue("_SamplePanNumber", sampleInfo);
                }

                if (!isQSTmaFile)
                {
                    if (sampleInfo.GetType().GetField(nameof(sampleThermal.ReferencePanMass)) != null)
                    {
                        // value in ngInfo (microgram)
                        var v = (double)GetSampleValue("_ReferencePanMass", sampleInfo) * 0.000001;
                        // The change is recorded as old minus new before the assignment. For
                        // example, a stored 25 becomes 0.000025, and if the previous value was
                        // 0.00003 the recorded change is 0.000005. Swapping the two lines would
                        // always record zero.
                        sampleThermal.UpdateLastChange(ScalarIds.ThermalReferencePanMass, sampleThermal.ReferencePanMass - v);
                        sampleThermal.ReferencePanMass = v;
                    }

                    if (sampleInfo.GetType().GetProperty("_ReferencePanNumber") != null)
                    {
                        sampleThermal.ReferencePanNumber = (int)GetSampleValue("_ReferencePanNumber", sampleInfo);
                        var v = (double)GetSampleValue("_ReferenceSize", sampleInfo) * 0.000001;
                        sampleThermal.UpdateLastChange(ScalarIds.ThermalReferenceSize, sampleThermal.ReferenceSize - v);
                        sampleThermal.ReferenceSize = v;
                    }

                    if (sampleInfo.GetType().GetProperty("_SamplePanMass") != null)
                    {
                        var v = (double)GetSampleValue("_SamplePanMass", sampleInfo) * 0.000001;
                        sampleThermal.UpdateLastChange(ScalarIds.ThermalSamplePanMass, sampleThermal.SamplePanMass - v);
                        sampleThermal.SamplePanMass = v;
                    }

                    if (sampleInfo.GetType().GetField(nameof(sampleThermal.SampleSize)) != null)
                    {
                        var v = (double)GetSampleValue("_SampleSize", sampleInfo) * 0.000001;
                        sampleThermal.UpdateLastChange(ScalarIds.ThermalSampleSize, sampleThermal.SampleSize - v);
                        sampleThermal.SampleSize = (double)GetSampleValue("_SampleSize", sampleInfo) * 0.000001;
                    }
                }
            }

            if (testInfo != null)
            {
                sampleThermal.SampleTemplate = GetSampleValue("_TestType", testInfo) as string;
                sampleThermal.InstrumentMode = GetSampleValue("_InstrumentMode", testInfo) as string;
            }

            // The exotherm direction comes from the instrument only when an accessor exists, the
            // instrument is online and its preferences have an ExothermDown field; otherwise the
            // sample keeps its current value.
            if (i != null && !i.Startup.InstOffline && i.InstrumentPreferences != null && i.InstrumentPreferences.GetType().GetField("ExothermDown") != null)
            {
                sampleThermal.IsExothermDown = iiAccessor.IsExothermDown();
            }

            if (dataFileInfo is QSDataFileInfo info)
            {
                // Every QS parameter is added to the sample. An Exotherm parameter overrides the
                // instrument setting, and only the exact text DOWN counts as down; any other value
                // sets it to false.
                foreach (var p in info.Parameters)
                {
                    sampleThermal.AddQSParameter(p.Key, p.Value);

                    if (p.Key == "Exotherm")
                    {
                        sampleThermal.IsExothermDown = p.Value == "DOWN";
                    }
                }
            }
        }

        /// <summary>
        /// via reflection
        /// </summary>
        /// <param name="dataFileInfo"></param>
        /// <param name="sampleThermal"></param>
        public static void CopyFromSampleIntoDataFileInfo(object dataFileInfo, SampleThermal sampleThermal)
        {
            // A null sample makes this a no-op. Unlike the read direction, pan type, path,
            // template and pan numbers are not written back.
            if (sampleThermal != null)
            {
                var sampleInfo = GetSampleInfo(dataFileInfo);
                var isQSTmaFile = dataFileInfo is QSDataFileInfo m && m.IsQSeriesTmaFile;

                if (sampleInfo != null)
                {
                    SetSampleValue("Name", sampleInfo, sampleThermal.Name);

                    if (!isQSTmaFile)
                    {
                        if (sampleInfo.GetType().GetField(nameof(sampleThermal.ReferencePanMass)) != null)
                        {
                            // Multiplying by 1e6 reverses the read-side scaling, so 0.000025 is
                            // written back as 25.
                            SetSampleValue(nameof(sampleThermal.ReferencePanMass), sampleInfo, sampleThermal.ReferencePanMass * 1e6);
                        }

                        if (sampleInfo.GetType().GetField(nameof(sampleThermal.ReferenceSize)) != null)
                        {
                            SetSampleValue(nameof(sampleThermal.ReferenceSize), sampleInfo, sampleThermal.ReferenceSize * 1e6);
                        }

                        if (sampleInfo.GetType().GetField(nameof(sampleThermal.SamplePanMass)) != null)
                        {
                            SetSampleValue(nameof(sampleThermal.SamplePanMass), sampleInfo, sampleThermal.SamplePanMass * 1e6);
                        }

                        if (sampleInfo.GetType().GetField(nameof(sampleThermal.SampleSize)) != null)
                        {
                            SetSampleValue(nameof(sampleThermal.SampleSize), sampleInfo, sampleThermal.SampleSize * 1e6);
                        }
                    }

                    SetSampleValue(nameof(sampleThermal.Operator), sampleInfo, sampleThermal.Operator);
                    SetSampleValue(nameof(sampleThermal.Project), sampleInfo, sampleThermal.Project);
                    // Notes map to the Comments field, mirroring the _Comments property read in
                    // the other direction.
                    SetSampleValue("Comments", sampleInfo, sampleThermal.Notes);
                }
            }
        }

        private static void SetSampleValue([Localizable(false)] string infoName, object sampleInfo, object newValue)
        {
            // Fields not found on the info object are skipped silently, so one missing field never
            // stops the remaining writes.
            var p = iiAccessor.GetObjectField(infoName, sampleInfo);

            if (p == null)
            {
                return;
            }

            // The new value goes into the value property of the field object, not into the info
            // object directly.
            iiAccessor.SetObjectProperty("value", p, newValue);
        }

        private static object GetSampleValue([Localizable(false)] string infoName, object sampleInfo)
        {
            // Assumes the named property exists on the info object. The result comes back as
            // object, so callers cast it or use as string.
            var p = sampleInfo.GetType().GetProperty(infoName);
            return p.GetValue(sampleInfo, null);
        }

        private static object GetTestInfo(object ngDataFileInfo)
        {
            // Returns null rather than throwing when the type has no TestInfo property, so the
            // template and mode copy is skipped.
            var p = ngDataFileInfo.GetType().GetProperty("TestInfo");
            return p != null ? p.GetValue(ngDataFileInfo, null) : null;
        }

        private static object GetSampleInfo(object datafileInfo)
        {
            // Returns null rather than throwing when the type has no SampleInfo property, which
            // callers treat as nothing to copy.
            var p = datafileInfo.GetType().GetProperty("SampleInfo");
            return p != null ? p.GetValue(datafileInfo, null) : null;
        }
    }
}
