/*
 * Reads a microscope metadata text file of name=value lines and answers queries about it. The
 * constructor loads the file once into Items, a list of trimmed nonblank lines. FindItem scans
 * those lines for a key, and the RecordingType, FrameRate and ObjectiveCalibrationValue properties
 * parse the text it finds. MakeText builds display text by passing each line through
 * LocalizeMetadata. LocalizeMetadata looks the key up in the static Definitions table, swaps in
 * its localized name and, for numeric entries tied to a scalar, reformats the value with that
 * scalar's variable and current units.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    public class MicroscopeMetadataFile : IMicroscopeTextMetadataFile
    {
        /// <summary>
        /// Decides how LocalizeMetadata treats a value: only Double entries with a scalar id are
        /// parsed and reformatted, and String entries are always copied as written.
        /// </summary>
        private enum MetadataType
        {
            Double = 0,
            String = 1
        }

        /// <summary>
        /// Maps each key that may appear in the file to its localized label, value kind and scalar
        /// id. FindDefinition matches keys ignoring case and takes the first match. Guid.Empty
        /// marks an entry with no scalar, so its value is shown unformatted even when it is
        /// numeric, as for Polarization and Filter.
        /// </summary>
        private readonly static List<MetadataDefinition> Definitions = new List<MetadataDefinition>
        {
            new MetadataDefinition("ObjectiveCalibrationValue", Properties.Resources.MicroscopeObjectiveCalibrationValue, MetadataType.Double, ARScalarIds.ArMicroscopeObjectiveCalibration),
            new MetadataDefinition("ObjectivePosition", Properties.Resources.MicroscopeObjectivePosition, MetadataType.Double, ARScalarIds.ArMicroscopeObjectiveRadialPosition),
            new MetadataDefinition("FocusCorrectionFactor", Properties.Resources.MicroscopeFocusCorrectionFactor, MetadataType.Double, ARScalarIds.ArMicroscopeFocusCorrectionFactor),
            new MetadataDefinition("InitialPiezoOffset", Properties.Resources.MicroscopeInitialPiezoOffset, MetadataType.Double, ARScalarIds.ArMicroscopeInitialLocationOffset),       
            new MetadataDefinition("Polarization", Properties.Resources.MicroscopePolarization, MetadataType.Double, Guid.Empty),       
            new MetadataDefinition("Filter", Properties.Resources.MicroscopeFilter, MetadataType.Double, Guid.Empty),
            new MetadataDefinition("LightSourceIntensity", Properties.Resources.MicroscopeLightSourceIntensity, MetadataType.Double, ARScalarIds.ArMicroscopeIllumination),
            new MetadataDefinition("Geometry", Properties.Resources.MicroscopeGeometry, MetadataType.String, Guid.Empty),
            new MetadataDefinition("Diameter", Properties.Resources.MicroscopeGeometryDiameter, MetadataType.Double, ConeAndPlate.DiameterDimension.ScalarId),
            new MetadataDefinition("ConeAngle", Properties.Resources.MicroscopeGeometryAngle, MetadataType.Double, ConeAndPlate.AngleDimension.ScalarId),
            new MetadataDefinition("Gap", Properties.Resources.MicroscopeGeometryGap, MetadataType.Double, ConeAndPlate.GapDimension.ScalarId),
            new MetadataDefinition("FrameRate", Properties.Resources.MicroscopeFrameRate, MetadataType.Double, ARScalarIds.ArProcedureMicroscopeFrameRate),
            new MetadataDefinition("ExposureTime", Properties.Resources.MicroscopeExposureTime, MetadataType.Double, ARScalarIds.ArProcedureMicroscopeExposureTime),
            new MetadataDefinition("DelayTime", Properties.Resources.MicroscopeDelayTime, MetadataType.Double, ARScalarIds.ArMicroscopeRecordingDelayTime),
            new MetadataDefinition("RecordingMode", Properties.Resources.MicroscopeRecordingMode, MetadataType.String, ARScalarIds.ArMicroscopeRecordingType),
            new MetadataDefinition("RecordingLength", Properties.Resources.MicroscopeRecordingLength, MetadataType.Double, ARScalarIds.ArMicroscopeRecordingLength),
            new MetadataDefinition("TimeLapse", Properties.Resources.MicroscopeTimeLapse, MetadataType.Double, ARScalarIds.ArMicroscopeRecordingTimeLapse),
            new MetadataDefinition("InitialStackPosition", Properties.Resources.MicroscopeInitialStackPosition, MetadataType.Double, ARScalarIds.ArMicroscope3dStackInitialLocation),
            new MetadataDefinition("FinalStackPosition", Properties.Resources.MicroscopeFinalStackPosition, MetadataType.Double, ARScalarIds.ArMicroscope3dStackFinalLocation),
            new MetadataDefinition("StackStepSize", Properties.Resources.MicroscopeStackStepSize, MetadataType.Double, ARScalarIds.ArMicroscope3dStackStepSize)
        };
        /// <summary>
        /// Holds the trimmed, nonblank lines of the loaded file, in file order. Load replaces the
        /// list, so it is never null after construction, and it is empty when the file did not
        /// exist.
        /// </summary>
        private List<string> Items { get; set; }

        /// <summary>
        /// Loads at once. A missing file is not an error: it leaves Items empty, so the readers
        /// below return an empty string, SingleVideo or NaN.
        /// </summary>
        public MicroscopeMetadataFile(string fileName)
        {
            Load(fileName);
        }

        public MicroscopeVideoRecordingType RecordingType
        {
            get
            {
                // The three names are compared ignoring case. A missing key, an empty value or any
                // other text all fall through to SingleVideo.
                var value = FindItem("RecordingMode");
                if (!string.IsNullOrEmpty(value))
                {
                    if (String.Compare(value, "Single video", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return MicroscopeVideoRecordingType.SingleVideo;
                    }

                    if (String.Compare(value, "Time lapse video", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return MicroscopeVideoRecordingType.TimeLapseVideo;
                    }

                    if (String.Compare(value, "3D stack video", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return MicroscopeVideoRecordingType.ThreeDStack;
                    }
                }
                return MicroscopeVideoRecordingType.SingleVideo;
            }
        }

        public double FrameRate
        {
            get
            {
                double returnValue = Double.NaN;
                var valueString = FindItem("FrameRate");
                if (!string.IsNullOrEmpty(valueString))
                {
                    var parsedValue = ReadValue(valueString, ARScalarIds.ArMicroscopeFrameRate);
                    // The int cast cuts a parsed rate to a whole number, toward zero, so 29.97
                    // becomes 29. NaN skips the cast, so a missing or unparsable rate stays NaN.
                    returnValue = Double.IsNaN(parsedValue) ? parsedValue : (int) parsedValue;
                }
                return returnValue;
            }
        }

        public double ObjectiveCalibrationValue
        {
            get
            {
                double returnValue = Double.NaN;
                var valueString = FindItem("ObjectiveCalibrationValue");
                if (!string.IsNullOrEmpty(valueString))
                {
                    returnValue = ReadValue(valueString, ARScalarIds.ArMicroscopeObjectiveCalibration);
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Each line in Items is localized, and the lines are joined with a single \n and no
        /// trailing separator.
        /// </summary>
        public string MakeText()
        {
            StringBuilder returnValue = new StringBuilder();

            foreach (string item in Items)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    if (returnValue.Length > 0)
                    {
                        returnValue.Append("\n");
                    }
                }
                returnValue.Append(LocalizeMetadata(item));
            }

            return returnValue.ToString();
        }

        public static string MakeText(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                var returnValue = new StringBuilder();
                // An empty item adds no separator and localizes to an empty string, so blank lines
                // vanish: "A=1\n\nB=2" comes out as two lines. Splitting on '\n' alone leaves any
                // '\r' on the item.
                var items = text.Split('\n');
                foreach (string item in items)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        if (returnValue.Length > 0)
                        {
                            returnValue.Append("\n");
                        }
                    }
                    returnValue.Append(LocalizeMetadata(item));
                }
                return returnValue.ToString();
            }
            return text;
        }

        /// <summary>
        /// Returns the text after the first '=' on the first line whose key equals itemName
        /// ignoring case, or "" when nothing matches. The key is compared untrimmed, and a matching
        /// line with no '=' yields "". Text after a second '=' is dropped, so "Geometry=a=b" gives
        /// "a".
        /// </summary>
        public string FindItem(string itemName)
        {
            var returnValue = "";
            foreach (string item in Items)
            {
                var pair = item.Split('=');
                if (pair.Length > 0)
                {
                    if (String.Compare(pair[0], itemName, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        if (pair.Length > 1)
                        {
                            returnValue = pair[1];
                        }
                        break;
                    }
                }
            }
            return returnValue;
        }

        private void Load(string fileNameToLoad)
        {
            // Items is reset before the existence check, so every later lookup works on a list
            // even when nothing is read.
            Items = new List<string>();                
            if (File.Exists(fileNameToLoad))
            {
                // UTF-8 text decoded as UTF-16 pairs each newline byte with its neighbour, so
                // usually no line break is found and the whole file comes back as one line.
                var allLines = new List<string>(File.ReadAllLines(fileNameToLoad, Encoding.Unicode));
                if (allLines.Count == 1) // Attempt to read as utf-8
                {
                    allLines = new List<string>(File.ReadAllLines(fileNameToLoad, Encoding.UTF8));
                }
                foreach (var lineToAdd in allLines)
                {
                    // Whitespace-only lines are skipped, and kept lines are trimmed only at their
                    // ends, not around '='.
                    if (!string.IsNullOrEmpty(lineToAdd.Trim()))
                    {
                        Items.Add(lineToAdd.Trim());
                    }
                }
            }
        }

        /// <summary>
        /// Parses text with the variable of the given scalar's definition, using invariant culture
        /// and the application's variable preferences. Returns NaN when that variable is not an
        /// IVariableParse or the parse fails.
        /// </summary>
        private static double ReadValue(string text, Guid scalarId)
        {
            double returnValue = Double.NaN;
            var scalar = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            var variable = ApplicationSupport.ApplicationHelper.VariablesHandler.GetVariable(scalar.VariableId) as IVariableParse;
            CheckParameter.ForNull(variable, "variable");
            if (variable != null)
            {
                double value;
                NumberParseErrorCode errorCode;
                if (variable.TryParse(text, ApplicationSupport.ApplicationHelper.VariablePreferences, null, System.Globalization.CultureInfo.InvariantCulture, out value, out errorCode))
                {
                   returnValue = value;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Turns one name=value line into its display form. For a known key, the localized name and
        /// '=' are followed by the value reformatted with its variable's current units. A text
        /// value, no scalar, no variable or a failed parse gives the raw value instead. Unknown
        /// keys and lines without '=' are returned unchanged. For example, "Geometry=Cone" becomes
        /// the localized geometry label, '=' and "Cone".
        /// </summary>
        private static string LocalizeMetadata(string item)
        {
            const string equalsSeparator = "=";

            if (!string.IsNullOrEmpty(item))
            {
                var pair = item.Split(equalsSeparator[0]);

                if (pair.Length > 1)
                {
                    // The key is trimmed here, unlike in FindItem.
                    var definition = FindDefinition(pair[0].Trim());
                    if (definition != null)
                    {
                        bool localizationFailed = true;
                        var combinePair = new StringBuilder(definition.LocalizedName);
                        combinePair.Append(equalsSeparator);

                        if ((definition.Type == MetadataType.Double) && (definition.ScalarId != Guid.Empty))
                        {
                            var variable = GetVariableForScalar(definition.ScalarId);
                            if (variable != null)
                            {
                                ValueSettings valueSettings;
                                var valueFromMetadata = ParseValueAndUnitsFromVariable(pair[1], variable as IVariableParse, out valueSettings);
                                // NaN means the parse failed, and the line falls back to the raw
                                // value below.
                                if (!Double.IsNaN(valueFromMetadata))
                                {
                                    var preferences = ApplicationSupport.ApplicationHelper.VariablePreferences;
                                    combinePair.Append(variable.FormatWithoutConvert(valueFromMetadata, preferences));
                                    combinePair.Append(variable.GetCurrentUnits(preferences));
                                    localizationFailed = false;
                                }
                            }
                        }

                        if (localizationFailed)
                        {
                            combinePair.Append(pair[1]);
                        }

                        return combinePair.ToString();
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Returns null when the scalar id has no definition. Otherwise returns whatever
        /// VariablesManager finds for the definition's variable id.
        /// </summary>
        public static IVariableDisplay GetVariableForScalar(Guid scalarId)
        {
            IVariableDisplay returnValue = null;
            var definition = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            if (definition != null)
            {
                returnValue = VariablesManager.Instance.FindVariable(definition.VariableId);
            }
            return returnValue;
        }

        /// <summary>
        /// When variable is null, returns NaN with valueSettings set to BaseUnitSettings. Otherwise
        /// valueSettings is whatever TryParse wrote, and the result is the parsed value, or NaN on
        /// failure.
        /// </summary>
        public static double ParseValueAndUnitsFromVariable(string text, IVariableParse variable, out ValueSettings valueSettings)
        {
            double returnValue = Double.NaN;
            valueSettings = ValueSettings.BaseUnitSettings;
            if (variable != null)
            {
                var preferences = ApplicationSupport.ApplicationHelper.VariablePreferences;
                NumberParseErrorCode errorCode;
                double value;
                if (variable.TryParse(text, preferences, null, System.Globalization.CultureInfo.InvariantCulture, out valueSettings, out value, out errorCode))
                {
                    returnValue = value;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Immutable row of the Definitions table. Name is the key as written in files,
        /// LocalizedName is the label shown in its place, and ScalarId picks the variable used for
        /// formatting, or is Guid.Empty.
        /// </summary>
        private class MetadataDefinition
        {
            public MetadataDefinition(string name, string localizedName, MetadataType type, Guid scalarId)
            {
                Name = name;
                LocalizedName = localizedName;
                Type = type;
                ScalarId = scalarId;
            }

            public string Name { get; private set; }
            public string LocalizedName { get; private set; }
            public MetadataType Type { get; private set; }
            public Guid ScalarId { get; private set; }
        }

        /// <summary>
        /// Linear search of Definitions by key, ignoring case; returns null when no entry matches.
        /// </summary>
        private static MetadataDefinition FindDefinition(string name)
        {
            MetadataDefinition returnValue = null;
            foreach(var item in Definitions)
            {
                if (String.Compare(name, item.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    returnValue = item;
                    break;
                }
            }
            return returnValue;
        }
    }
}
