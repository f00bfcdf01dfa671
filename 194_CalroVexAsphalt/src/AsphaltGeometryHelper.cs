using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CalroVex.Asphalt.Definitions;
using CalroVex.Asphalt.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.Asphalt
{
    /// <summary>Helper class to contain geometry methods.</summary>
    public class AsphaltGeometryHelper
    {
        /// <summary>
        /// Geometry file extension that we are expecting.
        /// </summary>
        private const string GeometryFileExtension = ".tgeo";

        /// <summary>
        /// List of well-known backoff scalars that need to be included when creating a returning a Results
        /// file from FastTrack.
        /// </summary>
        public static readonly List<Guid> GeometryConfigurationScalars = new List<Guid>()
        {
            AsphaltScalarIds.Asphalt8mmParallelPlateDiameter,
            AsphaltScalarIds.Asphalt25mmParallelPlateDiameter,
            AsphaltScalarIds.AsphaltBackoffDistanceEtc,
            AsphaltScalarIds.AsphaltBackoffDistanceUhp,
            AsphaltScalarIds.AsphaltBackoffDistancePeltierPlate
        };

        /// <summary>
        /// A helper class that defines the supported temperature systems and other settings. This is
        /// hardcoded as I will need to test every other one, if this list grows.
        /// </summary>
        private class SupportedTemperatureSystem
        {
            /// <summary>
            /// Constructor
            /// </summary>
            public SupportedTemperatureSystem(TemperatureSystem temperatureSystem, string nameForGeometry, Guid backoffDistanceScalarId)
            {
                TemperatureSystem = temperatureSystem;
                Name = nameForGeometry;
                BackoffDistanceScalarId = backoffDistanceScalarId;
            }

            /// <summary>
            /// The temperature system
            /// </summary>
            public TemperatureSystem TemperatureSystem { get; private set; }

            /// <summary>
            /// The name of the geometry file that corresponds to that temperature system
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// The well-known global scalar id for the backoff distance that corresponds to that temperature system
            /// </summary>
            public Guid BackoffDistanceScalarId { get; private set; }

            [Localizable(false)]
            public override string ToString()
            {
                return Name + " " + TemperatureSystem.ToString();
            }
        }

        /// <summary>
        /// The temperature Systems that we support. I need to test any more that are added.
        /// </summary>
        private static readonly SupportedTemperatureSystem[] SupportedTemperatureSystems = new SupportedTemperatureSystem[]
        {
            new SupportedTemperatureSystem(TemperatureSystem.ForcedConvection, "ETC", AsphaltScalarIds.AsphaltBackoffDistanceEtc),
            new SupportedTemperatureSystem(TemperatureSystem.UHP, "UHP", AsphaltScalarIds.AsphaltBackoffDistanceUhp),
            new SupportedTemperatureSystem(TemperatureSystem.Peltier, "Peltier plate", AsphaltScalarIds.AsphaltBackoffDistancePeltierPlate),
        };

        /// <summary>
        /// Supported geometries for asphalt.
        /// </summary>
        private static readonly AsphaltGeometryDefinition[] SupportedGeometries = new AsphaltGeometryDefinition[]
        {
            new AsphaltGeometryDefinition() { Diameter = AsphaltConfigure.Asphalt25mmParallelPlateDiameter, Type = "ParallelPlate" },
            new AsphaltGeometryDefinition() { Diameter = AsphaltConfigure.Asphalt8mmParallelPlateDiameter, Type = "ParallelPlate" },
        };

        /// <summary>
        /// The instrument in TRIOS.
        /// </summary>
        protected IInstrument Instrument
        {
            get
            {
                // The instrument comes from the running application at every access, so the helper
                // holds no state and a new instance always sees the current instrument.
                IHasInstrument instrument = MainApp.App as IHasInstrument;
                return instrument == null ? null : instrument.Instrument;
            }
        }

        /// <summary>
        /// Reference to the instrument as an IInstrumentGeometry.
        /// </summary>
        protected IInstrumentGeometry InstrumentGeometry
        {
            get { return Instrument as IInstrumentGeometry; }
        }

        /// <summary>
        /// Reference to the Instrument Controllers.
        /// </summary>
        protected IArInstrumentControllers InstrumentControllers
        {
            get
            {
                var instrumentControllers = Instrument as IArInstrumentControllers;
                // This check reports a failure when the instrument does not expose controllers,
                // unlike the other two properties, which return null.
                CalroVex.CommonComponents.General.CheckParameter.ForAsFailure(instrumentControllers, "Instrument as IArInstrumentControllers");
                return instrumentControllers;
            }
        }

        /// <summary>
        /// Copy all geometries from a FastTrack directory into the users geometry directory.
        /// </summary>
        /// <param name="destinationDirectory">Optional directory</param>
        /// <param name="geometryManager">The geometry manager that will get refreshed</param>
        /// <returns>Null if all is good, otherwise the description of the failure</returns>
        public static string CopyAllGeometries(string destinationDirectory, IGeometryManager geometryManager)
        {
            string message = string.Empty;
            string sourceDirectory = GetGeometriesDirectory();

            if (Directory.Exists(sourceDirectory))
            {
                // Only files with the geometry extension in the top-level folder are copied;
                // subfolders are not searched.
                string[] allGeometryFiles = Directory.GetFiles(sourceDirectory, "*" + AsphaltGeometryHelper.GeometryFileExtension);
                List<string> copiedGeometryFilesList = new List<string>();
                foreach (string sourceFileName in allGeometryFiles)
                {
                    string destinationFileName = Path.GetFileName(sourceFileName);
                    if (!string.IsNullOrEmpty(destinationFileName))
                    {
                        destinationFileName = Path.Combine(destinationDirectory, destinationFileName);

                        // Copying stops at the first failure, so the files after a failing one are
                        // neither copied nor counted, and the missing-file check below is skipped.
                        message = AsphaltGeometryHelper.CopyGeometryFile(sourceFileName, destinationFileName);
                        if (!string.IsNullOrEmpty(message))
                        {
                            break;
                        }

                        string geomFileName = Path.GetFileName(sourceFileName);
                        if (!string.IsNullOrEmpty(geomFileName))
                        {
                            copiedGeometryFilesList.Add(geomFileName.ToLowerInvariant());
                        }
                    }
                }

                // Each supported diameter is checked against each supported temperature system, so
                // two diameters and three systems give six expected files.
                if (string.IsNullOrEmpty(message))
                {
                    // iterate through all supported geometries
                    int filesFound = 0;
                    bool allFilesFound = true;
                    string missingFiles = string.Empty;
                    foreach (AsphaltGeometryDefinition geometryDefinition in SupportedGeometries)
                    {
                        foreach (SupportedTemperatureSystem temperatureSystem in SupportedTemperatureSystems)
                        {
                            string geometryFileName = AsphaltGeometryHelper.MakeGeometryFileName(geometryDefinition, temperatureSystem.TemperatureSystem).ToLowerInvariant();

                            // see if the file was in the copied file list
                            bool found = false;
                            foreach (string copiedGeometryFile in copiedGeometryFilesList)
                            {
                                // The prefix match accepts any copied file whose name starts with
                                // the expected base, so suffixed variants also count as found; the
                                // list was lower-cased when filled so the comparison ignores case.
                                if (copiedGeometryFile.StartsWith(geometryFileName))
                                {
                                    found = true;
                                    filesFound++;
                                    break;
                                }
                            }

                            // record the missing file
                            if (!found)
                            {
                                if (missingFiles.Length > 0)
                                {
                                    missingFiles += "\n";
                                }
                                missingFiles += AsphaltGeometryHelper.MakeGeometryFileName(geometryDefinition, temperatureSystem.TemperatureSystem);
                                allFilesFound = false;
                            }
                        }
                    }

                    // if not all geometries were found, then alert the user with a message
                    if (filesFound == 0)
                    {
                        message = string.Format(CalroVex.Asphalt.Properties.Resources.NoGeometryFilesFound, sourceDirectory);
                    }
                    else if (!allFilesFound)
                    {
                        message = string.Format(CalroVex.Asphalt.Properties.Resources.GeometryFilesMissing, sourceDirectory, missingFiles);
                    }
                }
            }
            else
            {
                message = string.Format(CalroVex.Asphalt.Properties.Resources.GeometryDirectoryNotFound, sourceDirectory);
            }

            if (string.IsNullOrEmpty(message))
            {
                // backoff distances have default values, but if the user set the configuration to a different value, then we should use that
                AsphaltGeometryHelper geometryHelper = new AsphaltGeometryHelper();
                // Configured diameters and backoff distances are applied only after every file
                // copied and every expected one was found, and before the manager reloads.
                geometryHelper.CopySettingsToGeometries(null);

                geometryManager.Reload();
            }
            else
            {
                // append a request to contact support to the failure message
                StringBuilder builder = new StringBuilder(message);
                builder.Append(Environment.NewLine);
                builder.Append(Environment.NewLine);
                builder.Append(CalroVex.Asphalt.Properties.Resources.PleaseContactTA);
                message = builder.ToString();
            }

            return message;
        }

        /// <summary>
        /// Find the correct geometry to use, loading it from the FastTrack folder if it is not in the geometry manager
        /// already.
        /// </summary>
        /// <param name="geometryType">The geometry type.</param>
        /// <param name="diameter">The geometry diameter.</param>
        /// <returns>The geometry, or null if it was not found.</returns>
        public RheologyGeometry GetGeometry([Localizable(false)]string geometryType, double diameter)
        {
            IGeometryDoc geometryDocument = this.GetGeometryDocument(geometryType, diameter);
            return geometryDocument == null ? null : geometryDocument.Geometry as RheologyGeometry;
        }

        /// <summary>
        /// Find the correct geometry to use, loading it from the FastTrack folder if it is not in the geometry manager already.
        /// </summary>
        /// <param name="geometryType">The geometry type.</param>
        /// <param name="diameter">The geometry diameter.</param>
        /// <returns>The geometry document to use, or null if it was not found.</returns>
        public IGeometryDoc GetGeometryDocument([Localizable(false)]string geometryType, double diameter)
        {
            string messageDummy;
            AsphaltGeometryDefinition geometryDefinition = new AsphaltGeometryDefinition() { Diameter = diameter, Type = geometryType };
            // The failure message is dropped here; callers that need the reason should call
            // FindGeometry directly.
            return this.FindGeometry(geometryDefinition, this.GetCurrentTemperatureSystem(), out messageDummy);
        }

        /// <summary>
        /// Get the current temperature system - hardcoded to None when the instrument is offline so that the temperature
        /// controllers are not turned on if we are disabling/enabling tests.
        /// </summary>
        public TemperatureSystem GetCurrentTemperatureSystem()
        {
            // Offline or absent instruments report None, which FindTemperatureSystem maps to
            // Peltier; the online branch goes through InstrumentControllers, which asserts that
            // the cast succeeded.
            return (Instrument == null) || !Instrument.IsOnline ? TemperatureSystem.None : InstrumentControllers.TemperatureControl.CurrentTemperatureSystem;
        }

        /// <summary>
        /// Find the correct geometry document, loading it if necessary.
        /// </summary>
        /// <param name="geometryDefinition">The test definition</param>
        /// <param name="temperatureSystem">The current temperature system</param>
        /// <param name="message">Message showing what was wrong if the geometry was not found</param>
        /// <returns>The geometry document, or null if there was an error</returns>
        public IGeometryDoc FindGeometry(AsphaltGeometryDefinition geometryDefinition, TemperatureSystem temperatureSystem, out string message)
        {
            GeometryType geometryType;
            IGeometryDoc geometryDocument = null;
            message = string.Empty;

            string geometryFileName = AsphaltGeometryHelper.MakeGeometryFileName(geometryDefinition, temperatureSystem);

            // The type string is parsed case-insensitively into GeometryType, so "parallelplate"
            // and "ParallelPlate" are treated alike; an unknown name stops the search before the
            // instrument is touched.
            if (Enum.TryParse(geometryDefinition.Type, true, out geometryType))
            {
                IInstrumentGeometry instrumentGeometry = InstrumentGeometry;
                if (instrumentGeometry != null)
                {
                    // first, search through the geometry manager to see if the geometry is there already
                    GeometryParameterDefinition diameterDefinition = GeometryParameterDefinition.Undefined;
                    // The diameter definition starts undefined and is filled in by the first
                    // matching-type geometry, then carried into the second search after the copy.
                    geometryDocument = FindGeometryDocument(geometryDefinition, geometryFileName, geometryType, ref diameterDefinition);

                    if (geometryDocument == null)
                    {
                        if (instrumentGeometry.GeometryManager != null)
                        {
                            // second, try to load a geometry from the FastTrack/geometry directory into the users geometry directory, and refresh the
                            // geometry manager and we should find it next time
                            Trace.WriteLine(string.Format("No geometry of type {0} found.", geometryDefinition.Type));
                            // The copied file is registered with the manager and searched for
                            // again, so the caller gets the new geometry in the same call rather
                            // than on a later one.
                            string destinationFileName = CopyGeometry(geometryFileName, instrumentGeometry.GeometryManager.UserGeometryDirectory, out message);
                            if (!string.IsNullOrEmpty(destinationFileName))
                            {
                                // add a meaningless warning to the message log to inform the customer that we found a geometry file that was copied
                                // over to the FastTrack geometry directory only
                                AsphaltApp.Instance.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, notificationCode: 34999, message: string.Format("No geometry {0} found - copied to {1}", geometryFileName, destinationFileName));

                                (instrumentGeometry.GeometryManager).AddGeometry(destinationFileName);
                                geometryDocument = FindGeometryDocument(geometryDefinition, geometryFileName, geometryType, ref diameterDefinition);
                            }
                            else if (!string.IsNullOrEmpty(message))
                            {
                                Trace.WriteLine(string.Format("Failed to copy {0} from the FastTrack directory", geometryFileName));
                                Trace.WriteLine(message);

                                // add a warning to the message log to inform the customer that we failed to either copy the geometry, or read the geometry into the manager
                                AsphaltApp.Instance.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, notificationCode: 34999, message: string.Format("Failed to copy {0} from the FastTrack directory - {1}", geometryFileName, message));
                            }
                            else
                            {
                                message = "Copy failed - no message";
                            }
                        }
                        else
                        {
                            message = "GeometryManager is null";
                        }
                    }
                }
                else
                {
                    message = "Instrument is not an IInstrumentGeometry";
                }
            }
            else
            {
                Trace.WriteLine(string.Format("The test defines an invalid geometry type {0}", geometryDefinition.Type));
                message = "Invalid geometry type " + geometryDefinition.Type;
            }

            return geometryDocument;
        }

        /// <summary>
        /// Method to copy settings into the geometry configuration scalars.
        /// </summary>
        /// <param name="asphaltConfigure">The configuration to use, or null to use the global preferences</param>
        internal void CopySettingsToGeometries(AsphaltConfigure asphaltConfigure)
        {
            // this method is assumed to be only called after the geometries are indelibly loaded (after being copied from the user preferences)
            if (asphaltConfigure == null)
            {
                // Passing null means the application's global configuration is used; if that is
                // also null nothing is changed.
                asphaltConfigure = AsphaltApp.Instance.Configuration;
            }

            if (asphaltConfigure != null)
            {
                // The configured diameter for each plate overwrites the dimension of every
                // temperature-system variant of that plate; the lookup uses the nominal diameter,
                // so it must stay within half a millimetre of the geometry's stored value or the
                // geometry will not be found.
                ReplaceGeometrySettings(asphaltConfigure, AsphaltConfigure.Asphalt8mmParallelPlateDiameter, AsphaltScalarIds.Asphalt8mmParallelPlateDiameter);
                ReplaceGeometrySettings(asphaltConfigure, AsphaltConfigure.Asphalt25mmParallelPlateDiameter, AsphaltScalarIds.Asphalt25mmParallelPlateDiameter);
            }
        }

        /// <summary>
        /// Copy the input file name into the destination file name.
        /// </summary>
        /// <param name="sourceFileName">The input filename</param>
        /// <param name="destinationFileName">The output filename</param>
        /// <returns>The error message, or null if all is OK</returns>
        private static string CopyGeometryFile(string sourceFileName, string destinationFileName)
        {
            string message = string.Empty;

            // see if we need to copy at all - we copy this at every startup to load newly copied geometry files
            if (!File.Exists(destinationFileName))
            {
                Trace.WriteLine("Copy geometry file " + sourceFileName + " to " + destinationFileName);
                string problemFileName = string.Empty;
                string problemMessage = string.Empty;

                try
                {
                    File.Copy(sourceFileName, destinationFileName);
                }
                catch (FileNotFoundException fnfEx)
                {
                    problemMessage = fnfEx.Message;
                    problemFileName = sourceFileName;
                }
                catch (UnauthorizedAccessException uaeEx)
                {
                    problemMessage = uaeEx.Message;
                    problemFileName = destinationFileName;
                }
                catch (IOException ioEx)
                {
                    problemMessage = ioEx.Message;
                    problemFileName = destinationFileName;
                }

                // Exceptions other than the three caught above are not handled here and propagate
                // to the caller.
                if (!string.IsNullOrEmpty(problemFileName))
                {
                    message = string.Format(CultureInfo.CurrentCulture, CalroVex.Asphalt.Properties.Resources.FailedToCopyGeometryFile, problemFileName, problemMessage);
                }
            }

            return message;
        }

        /// <summary>
        /// Create the file name base for a geometry definition.
        /// </summary>
        /// <param name="geometryDefinition">The geometry definition</param>
        /// <param name="temperatureSystem">The current temperature definition</param>
        /// <returns>The file name base (do not add the file extension)</returns>
        private static string MakeGeometryFileName(AsphaltGeometryDefinition geometryDefinition, TemperatureSystem temperatureSystem)
        {
            // The diameter is held in metres and scaled to millimetres for the name, so 0.025
            // gives "Asphalt 25mm parallel plate, " and 0.008 gives "Asphalt 8mm parallel plate,
            // ". The number is formatted with the current culture, so a culture using a decimal
            // comma changes the name for any diameter that is not a whole number of millimetres.
            string fileName = string.Format("Asphalt {0}mm parallel plate, ", geometryDefinition.Diameter * 1000d);

            var supportedTemp = FindTemperatureSystem(temperatureSystem);
            if (supportedTemp != null)
            {
                fileName += supportedTemp.Name;
            }
            else
            {
                // A temperature system that is not in the supported list falls back to the Peltier
                // plate name, so an unknown system still produces a usable file name instead of
                // failing.
                fileName += "Peltier plate";
            }

            return fileName;
        }

        /// <summary>
        /// Get the geometry's diameter definition.
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <returns>The diameter definition, or undefined if it was not defined</returns>
        private static GeometryParameterDefinition GetDiameterDefinition(IGeometry geometry)
        {
            GeometryParameterDefinition diameterDefinition = GeometryParameterDefinition.Undefined;

            foreach (GeometryParameterDefinition dimensionDefinition in geometry.GetDimensionDefinitions())
            {
                if (dimensionDefinition.MatchingName("Diameter"))
                {
                    diameterDefinition = dimensionDefinition;
                    break;
                }
            }

            return diameterDefinition;
        }

        /// <summary>
        /// See if the geometry document matches, and set the diameter definition, if undefined.
        /// </summary>
        /// <param name="geometryDocument">The geometry document to check</param>
        /// <param name="geometryType">Geometry type</param>
        /// <param name="geometryDefinition">Geometry description</param>
        /// <param name="diameterDefinition">Geometry diameter definition</param>
        /// <returns>True if it matches</returns>
        private static bool CheckGeometryMatches(IGeometryDoc geometryDocument, GeometryType geometryType, AsphaltGeometryDefinition geometryDefinition, ref GeometryParameterDefinition diameterDefinition)
        {
            bool geometryMatches = false;
            IRheologyGeometry rheologyGeometry = geometryDocument.Geometry as IRheologyGeometry;
            if ((rheologyGeometry != null) && (rheologyGeometry.Type == geometryType))
            {
                // The diameter definition is looked up once, from the first geometry of the right
                // type, and passed back by ref so later candidates in the same search reuse it
                // without scanning their dimension definitions again.
                if (!diameterDefinition.IsDefined)
                {
                    diameterDefinition = GetDiameterDefinition(rheologyGeometry);
                }

                // A geometry with no "Diameter" dimension can never match, even when its type is
                // correct.
                if (diameterDefinition.IsDefined)
                {
                    double geometryDiameter = rheologyGeometry.GetDimension(diameterDefinition.ScalarId);
                    // Matching allows half a millimetre either side of the requested diameter,
                    // since both values are in metres; for 0.025 the accepted range is 0.0245 to
                    // 0.0255, which keeps 8mm and 25mm plates apart while tolerating small
                    // calibration changes.
                    DoubleRange diameterRange = new DoubleRange(geometryDefinition.Diameter - .0005, geometryDefinition.Diameter + .0005);

                    if (diameterRange.InRange(geometryDiameter))
                    {
                        geometryMatches = true;
                    }
                }
            }

            return geometryMatches;
        }

        /// <summary>
        /// Get the FastTrack geometry directory.
        /// </summary>
        /// <returns>The geometry directory name</returns>
        private static string GetGeometriesDirectory()
        {
            // The source folder sits under the application's startup folder, not the user's
            // folder, so these files are the supplied originals.
            return Path.Combine(Application.StartupPath, "FastTrack\\Geometries");
        }

        /// <summary>
        /// Find a geometry document in the geometry manager. This checks for the geometry in the geometry manager, and
        /// so it can also match geometries with different names (like 25mm-1-4).
        /// </summary>
        /// <param name="geometryDefinition">The test definition</param>
        /// <param name="geometryFileName">Geometry file name base</param>
        /// <param name="geometryType">Geometry type</param>
        /// <param name="diameterDefinition">Diameter definition</param>
        /// <returns>The geometry document, or null if it could not be found</returns>
        private IGeometryDoc FindGeometryDocument(AsphaltGeometryDefinition geometryDefinition, string geometryFileName, GeometryType geometryType, ref GeometryParameterDefinition diameterDefinition)
        {
            IGeometryDoc geometryDocument = null;
            IInstrumentGeometry instrumentGeometry = InstrumentGeometry;
            if ((instrumentGeometry != null) && (instrumentGeometry.GeometryManager != null))
            {
                List<IGeometryDoc> geometryDocumentsList = new List<IGeometryDoc>(instrumentGeometry.GeometryManager.GetGeometries());

                // create a lower case string so that we can check for matches ignoring case
                geometryFileName = geometryFileName.ToLowerInvariant();

                foreach (IGeometryDoc geometryDoc in geometryDocumentsList)
                {
                    string documentFileName = Path.GetFileNameWithoutExtension(geometryDoc.FileName);
                    // Matching on a name prefix rather than the exact name lets user variants of
                    // the supplied geometry be picked up, while the type and diameter check below
                    // still has to pass.
                    if (!string.IsNullOrEmpty(documentFileName) && documentFileName.ToLowerInvariant().StartsWith(geometryFileName))
                    {
                        // if the type and diameter match, then we are done
                        if (AsphaltGeometryHelper.CheckGeometryMatches(geometryDoc, geometryType, geometryDefinition, ref diameterDefinition))
                        {
                            geometryDocument = geometryDoc;
                            break;
                        }
                    }
                }
            }

            return geometryDocument;
        }

        /// <summary>
        /// Copy a geometry file into the destination directory. It will use the geometry file name as the input geometry file.
        /// </summary>
        /// <param name="geometryFileName">Geometry file name.</param>
        /// <param name="destinationDirectory">Destination directory.</param>
        /// <param name="message">Error message, if any.</param>
        /// <returns>Null if the file was not copied</returns>
        private static string CopyGeometry(string geometryFileName, string destinationDirectory, out string message)
        {
            string destinationFileName = null;
            message = string.Empty;

            string sourceDirectory = GetGeometriesDirectory();
            string[] allGeometryFiles = Directory.Exists(sourceDirectory) ? Directory.GetFiles(sourceDirectory, "*" + AsphaltGeometryHelper.GeometryFileExtension) : new string[0];

            // create a lower case string so that we can check for matches ignoring case
            geometryFileName = geometryFileName.ToLowerInvariant();

            foreach (string sourceFileName in allGeometryFiles)
            {
                string sourceGeometryFileBase = Path.GetFileNameWithoutExtension(sourceFileName);
                // Only the first source file whose name starts with the requested base is copied;
                // the loop stops as soon as a match is handled, whether or not the copy succeeded.
                if (!string.IsNullOrEmpty(sourceGeometryFileBase) && sourceGeometryFileBase.ToLowerInvariant().StartsWith(geometryFileName))
                {
                    // found it, so copy the geometry file
                    string targetFileName = Path.Combine(destinationDirectory, sourceGeometryFileBase + AsphaltGeometryHelper.GeometryFileExtension);
                    Trace.WriteLine("Copy file " + sourceFileName + " to " + targetFileName);
                    message = AsphaltGeometryHelper.CopyGeometryFile(sourceFileName, targetFileName);
                    if (!string.IsNullOrEmpty(message))
                    {
                        break;
                    }

                    destinationFileName = targetFileName;

                    // we found a match, so skip out from searching other geometries
                    break;
                }
            }

            // An empty result with no message means no source file matched, so this case gets its
            // own message rather than being returned as a silent failure.
            if (string.IsNullOrEmpty(destinationFileName) && string.IsNullOrEmpty(message))
            {
                message = string.Format(CultureInfo.CurrentCulture, CalroVex.Asphalt.Properties.Resources.FailFindGeometry, geometryFileName, GetGeometriesDirectory());
            }

            return destinationFileName;
        }

        /// <summary>
        /// Copy well-known geometry settings
        /// </summary>
        /// <param name="asphaltConfigure">The configuration to use</param>
        /// <param name="diameter">The target geometry diameter</param>
        /// <param name="diameterScalarId">The scalar id</param>
        private void ReplaceGeometrySettings(AsphaltConfigure asphaltConfigure, double diameter, Guid diameterScalarId)
        {
            double configurationDiameter = asphaltConfigure.GetConfigurationDoubleValue(diameterScalarId);
            // NaN means the setting is not configured, so the geometry keeps its stored diameter
            // and the backoff distance is not touched.
            if (!double.IsNaN(configurationDiameter))
            {
                string message;
                AsphaltGeometryDefinition geometryDefinition = new AsphaltGeometryDefinition() { Type = "ParallelPlate", Diameter = diameter };

                // iterate through all of the temperature controllers, finding the geometry that goes with the target geometry diameter and loading/keeping it
                foreach (SupportedTemperatureSystem supportedTemperatureSystem in SupportedTemperatureSystems)
                {
                    // FindGeometry may copy a missing geometry into the user folder as a side
                    // effect, so applying settings can also install files.
                    IGeometryDoc geometryDocument = FindGeometry(geometryDefinition, supportedTemperatureSystem.TemperatureSystem, out message);
                    if (geometryDocument != null)
                    {
                        // set the geometry's diameter
                        IGeometryScalars geometry = geometryDocument.Geometry as IGeometryScalars;
                        if (geometry != null)
                        {
                            geometry.SetDimension(RheologyScalarIds.Diameter, configurationDiameter);

                            // set the backoff distance
                            double configurationBackoffDistance = asphaltConfigure.GetConfigurationDoubleValue(supportedTemperatureSystem.BackoffDistanceScalarId);
                            // The backoff distance is set per temperature system from its own
                            // scalar, and only when that scalar is configured.
                            if (!double.IsNaN(configurationBackoffDistance))
                            {
                                geometry.SetMiscellaneous(RheologyScalarIds.BackoffDistance, configurationBackoffDistance);
                            }
                        }
                    }
                    else
                    {
                        Trace.WriteLine("Failed to find geometry document " + geometryDefinition + " " + supportedTemperatureSystem.TemperatureSystem.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Find the appropriate temperature system, combining no temperature system with the Peltier plate system.
        /// </summary>
        /// <param name="temperatureSystem">Temperature system to search</param>
        /// <returns>The SupportedTemperatureSystem, or null if it was not found.</returns>
        private static SupportedTemperatureSystem FindTemperatureSystem(TemperatureSystem temperatureSystem)
        {
            SupportedTemperatureSystem supportedTemp = null;
            foreach (SupportedTemperatureSystem temp in SupportedTemperatureSystems)
            {
                // None is folded into Peltier, which is why an offline instrument (reported as
                // None) still resolves to the Peltier plate geometry and its backoff scalar.
                if (temp.TemperatureSystem == temperatureSystem
                    || ((temperatureSystem == TemperatureSystem.None) && (temp.TemperatureSystem == TemperatureSystem.Peltier)))
                {
                    supportedTemp = temp;
                    break;
                }
            }

            return supportedTemp;
        }
    }
}
