/*
 * Collects stateless static operations for AR rheometer geometries, all working on a geometry's
 * scalar pool and on static definitions and lookup tables. Environmental-system method pairs
 * translate between the index stored with a geometry and the TemperatureSystem the instrument
 * uses, and each pair shares one per-family table. AddArGeometryScalars seeds the bearing
 * friction, calibration-state and date scalars without overwriting existing values. The Set*
 * calibration methods then write a value, set a bit in the shared calibration-state mask, stamp a
 * date and log it, all inside one transaction. Further helpers classify geometry types, prompt
 * before zero gap on the UI thread, build zero-gap handlers and stream DHR data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.AR.InstrumentAR;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// This is a helper class used to stream-line commonly-performed
    /// or otherwise complicated operations on instruments and geometries.
    /// </summary>
    /// <remarks>This class should *never* contain any instance data.</remarks>
    public static class GeometryArHelper
    {
        /// <summary>
        /// Describes what material a geometry is made of for calibration purposes.
        /// </summary>
        public enum GeometryMaterial
        {
            /// <summary>
            /// Starting at -1 gives the members after it the values 0 to 5 in declaration order.
            /// GetGeometryMaterial casts a stored number straight to this enum, so inserting or
            /// reordering members changes what existing stored numbers mean.
            /// </summary>
            Unknown = -1,

            StainlessSteel,

            Aluminium,

            Titanium,

            Acrylic,

            SSHeatBreak,

            /// <summary>
            /// Other (5) is also what MapPlateMaterialToGeometryMaterial returns for every plate
            /// material without a direct counterpart.
            /// </summary>
            Other
        }

        // The Internal System Env. of each Ar GeometryEnvironmentalSystemDefinition
        public enum PlateEnvironmentalSystem
        {
            /// <summary>
            /// Peltier Plate temperature system
            /// </summary>
            PeltierPlate = 0,

            /// <summary>
            /// ETC Oven temperature system
            /// </summary>
            Etc,

            /// <summary>
            /// UHP temperature system
            /// </summary>
            Uhp,

            /// <summary>
            /// EHP temperature system
            /// </summary>
            Ehp,

            /// <summary>
            /// Magnetorheology temperature system
            /// </summary>
            MagnetoRheology,

            /// <summary>
            /// Humidity temperature system
            /// </summary>
            Humidity,

            /// <summary>
            /// UPP temperature system
            /// </summary>
            Upp
        }

        /// <summary>
        /// Numbered independently of GeometryMaterial: Steel is 0, Acrylic 1, HighTemperature 2,
        /// Other 3 and Aluminium 4, and Copper to Steel_N2 are pinned at 5 to 8. Because the two
        /// enums disagree (Acrylic is 1 here but 3 in GeometryMaterial), values must pass through
        /// MapPlateMaterialToGeometryMaterial rather than a cast.
        /// </summary>
        public enum PlateMaterial
        {
            /// <summary>
            /// The material has not been detected.
            /// </summary>
            Unknown = -1,

            /// <summary>
            /// The plate is made out of stainless steel.
            /// </summary>
            Steel,

            /// <summary>
            /// The plate is made out of acrylic or plastic.
            /// </summary>
            Acrylic,

            /// <summary>
            /// The plate is made of stainless steel used only to 380C.
            /// </summary>
            HighTemperature,

            /// <summary>
            /// By implicit numbering Other is 3 and Aluminium 4, so the explicit values from Copper
            /// = 5 onward continue the sequence without a gap or a clash.
            /// </summary>
            Other,

            Aluminium,
            Copper = 5,
            Glass = 6,
            Quartz = 7,
            Steel_N2 = 8,
        }

        /// <summary>
        /// Translates by name, not by number. Unknown, Steel, Acrylic and Aluminium have
        /// counterparts, and every other plate material, including HighTemperature, Copper, Glass,
        /// Quartz and Steel_N2, collapses to GeometryMaterial.Other. A plain cast would go wrong:
        /// PlateMaterial.Acrylic (1) cast to GeometryMaterial gives Aluminium. Numbers outside the
        /// enum also reach the default branch and come back as Other.
        /// </summary>
        public static GeometryMaterial MapPlateMaterialToGeometryMaterial( PlateMaterial material )
        {
            switch( material )
            {
                case PlateMaterial.Unknown:
                    return GeometryMaterial.Unknown;
                case PlateMaterial.Steel:
                    return GeometryMaterial.StainlessSteel;
                case PlateMaterial.Acrylic:
                    return GeometryMaterial.Acrylic;
                case PlateMaterial.Aluminium:
                    return GeometryMaterial.Aluminium;
                default:
                    return GeometryMaterial.Other;
            }
        }

        /// <summary>
        /// The default Backoff Distance for Parallel Plates.
        /// </summary>
        public static double DefaultBackoffDistance = 45E-3;

        /// <summary>
        /// The default Backoff Distance for Environmental Test Chamber.
        /// </summary>
        public static double DefaultEtcBackoffDistance = 26.5E-3;

        /// <summary>
        /// The default Backoff Distance for Humidity Environmental Test Chamber for geometries other than FT.
        /// </summary>
        public static double DefaultHumidityParallelPlateBackoffDistance = 35.0E-3;

        /// <summary>
        /// The default Backoff Distance for Humidity Environmental Test Chamber for Film tension geometries.
        /// </summary>
        public static double DefaultHumidityFilmFiberTensionBackoffDistance = 40.0E-3;

        #region GeometryScalars

        #region TemperatureSystem

        /// <summary>
        /// The numeric arguments 0.0 and 6.0 span the seven indices 0 to 6 of
        /// PlateTemperatureSystems. The PlateEnvironmentalSystem enum lists the same seven systems
        /// in the same order, so its member values equal the stored indices; for example, Etc is 1,
        /// matching OvenPlateMode at index 1.
        /// </summary>
        public static GeometryParameterDefinition PlateEnvironmentalSystemDefinition =
            new GeometryParameterDefinition(ARScalarIds.ARPlateEnvironmentalSystem, 0.0, 6.0, 0.0, LimitsRecord.LimitsFlags.None);

        public static GeometryParameterDefinition DinConcentricCylindersEnvironmentalSystemDefinition =
            new GeometryParameterDefinition(ARScalarIds.ARDINConcentricCylindersEnvironmentalSystem, 0.0, 1.0, 0.0, LimitsRecord.LimitsFlags.None);

        public static GeometryParameterDefinition ConcentricCylindersEnvironmentalSystemDefinition =
            new GeometryParameterDefinition(ARScalarIds.ARConcentricCylindersEnvironmentalSystem, 0.0, 0.0, 0.0, LimitsRecord.LimitsFlags.None);

        public static GeometryParameterDefinition ExtensionalEnvironmentalSystemDefinition =
            new GeometryParameterDefinition(ARScalarIds.ARExtensionalEnvironmentalSystem, 0.0, 0.0, 0.0, LimitsRecord.LimitsFlags.None);

        public static GeometryParameterDefinition StarchCellEnvironmentalSystemDefinition =
            new GeometryParameterDefinition(ARScalarIds.ARStarchCellEnvironmentalSystem, 0.0, 0.0, 0.0, LimitsRecord.LimitsFlags.None);

        public static GeometryParameterDefinition SolidSampleEnvironmentalSystemDefinition =
            new GeometryParameterDefinition(ARScalarIds.ARSolidSampleEnvironmentalSystem, 0.0, 0.0, 0.0, LimitsRecord.LimitsFlags.None);

        /// <summary>
        /// The upper value 1.0 matches the two entries of TensionFixtureTemperatureSystems, indices
        /// 0 and 1.
        /// </summary>
        public static GeometryParameterDefinition TensionFixtureEnvironmentalSystemDefinition =
            new GeometryParameterDefinition(ARScalarIds.ArTensionFixtureEnvironmentalSystem, 0.0, 1.0, 0.0, LimitsRecord.LimitsFlags.None);

        /// <summary>
        /// The upper value 5.0 matches the six entries of CompressionFixtureTemperatureSystems.
        /// That table starts with OvenPlateMode, so a stored 0 means the oven for compression
        /// fixtures but Peltier for plates.
        /// </summary>
        public static GeometryParameterDefinition CompressionFixtureEnvironmentalSystemDefinition =
            new GeometryParameterDefinition(ARScalarIds.ARCompressionFixtureEnvironmentalSystem, 0.0, 5.0, 0.0, LimitsRecord.LimitsFlags.None);

        public static GeometryParameterDefinition InterfacialEnvironmentalSystemDefinition =
            new GeometryParameterDefinition(ARScalarIds.ARInterfacialEnvironmentalSystem, 0.0, 0.0, 0.0, LimitsRecord.LimitsFlags.None);

        public static GeometryParameterDefinition AnnularRingAndPlateEnvironmentalSystemDefinition =
            new GeometryParameterDefinition(ARScalarIds.ARAnnularRingAndPlateEnvironmentalSystem, 0.0, 0.0, 0.0, LimitsRecord.LimitsFlags.None);

        public static GeometryParameterDefinition ArHspcEnvironmentalSystemDefinition =
            new GeometryParameterDefinition(ARScalarIds.ArHspcEnvironmentalSystem, 0.0, 0.0, 0.0, LimitsRecord.LimitsFlags.None);

        public static GeometryParameterDefinition OspDWCCEnvironmentalSystemDefinition =
            new GeometryParameterDefinition(ARScalarIds.AROspDWCCEnvironmentalSystem, 0.0, 0.0, 0.0, LimitsRecord.LimitsFlags.None);

        /// <summary>
        /// Returns true without asking when the instrument has no current geometry and for every
        /// geometry type except Interfacial. For an Interfacial geometry, the user's Yes or No
        /// decides. The instrument is checked for null first because CurrentGeometry is read right
        /// after.
        /// </summary>
        internal static bool PromptBeforeZeroGap( ArInstrument instrument )
        {
            CheckParameter.ForNull( instrument, null );

            bool result = true;
            var geo = instrument.CurrentGeometry;
            if ( geo != null && geo.Type == GeometryType.Interfacial )
            {
                // The answer comes back through this object's DoZeroGap, which is read as soon as
                // the thread-safe call returns.
                var settings = new ZeroGapPromptSettings
                {
                    Title = Resources.ZeroGapTitle,
                    Message = Resources.ZeroGapPromptInterfacial
                };
                PromptBeforeZeroGapThreadSafe( settings );
                result = settings.DoZeroGap;
            }

            return result;
        }

        /// <summary>
        /// Carries the dialog inputs in and the answer out, so one object can pass through the
        /// one-argument UI-thread invoke and still hold the result afterwards.
        /// </summary>
        internal class ZeroGapPromptSettings
        {
            public string Title { get; set; }
            public string Message { get; set; }
            public bool DoZeroGap { get; set; }
        }

        /// <summary>
        /// When called off the UI thread, it wraps itself in a ShowZeroGapMessageBox delegate and
        /// hands that, with the same settings, to App.InvokeForUI, so the second pass takes the
        /// else branch. The dialog offers Yes and No, and only a Yes result sets DoZeroGap to true;
        /// any other result makes it false.
        /// </summary>
        internal static void PromptBeforeZeroGapThreadSafe( ZeroGapPromptSettings settings )
        {
            if ( App.InvokeRequiredForUI )
            {
                App.InvokeForUI( new ShowZeroGapMessageBox( PromptBeforeZeroGapThreadSafe ), settings );
            }
            else
            {
                // The lambda passed last supplies a default dialog result, fetched through the
                // modal-dialog default-result provider locator singleton.
                settings.DoZeroGap = TAMessageBox.ShowWithRequest( App.MainForm, settings.Title, settings.Message, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<CalroVex.Rheology.AR.InstrumentAR.IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>().CommonComponents_InstrumentAR_Geometries_GeometryArHelper_PromptBeforeZeroGapThreadSafe() ) == DialogResult.Yes;
            }
        }

        /// <summary>
        /// Matches PromptBeforeZeroGapThreadSafe's signature so that method can be marshalled to
        /// the UI thread.
        /// </summary>
        private delegate void ShowZeroGapMessageBox( ZeroGapPromptSettings settings );

        /// <summary>
        /// Exposes the private LocalTemperatureSystemDefinition declared further down. The getter
        /// runs only after static initialization has finished, so its position above that field
        /// does not matter.
        /// </summary>
        public static GeometryParameterDefinition TemperatureSystemDefinition
        {
            get { return LocalTemperatureSystemDefinition; }
        }

        /// <summary>
        /// Reads the active instrument on every access, so the answer follows whichever instrument
        /// is active at that moment.
        /// </summary>
        public static bool ShowRotationalMappingInGeometry
        {
            get { return ArApplicationHelper.ActiveInstrument.IsDhrInstrument; }
        }

        /// <summary>
        /// Casts the geometry's stored environmental-system number directly to TemperatureSystem,
        /// without passing through any of the per-family tables below.
        /// </summary>
        public static TemperatureSystem GetGeometryTemperatureSystem( RheologyGeometry geometry )
        {
            return ( TemperatureSystem )geometry.InstrumentEnvironmentalSystem;
        }

        // A note about TemperatureSystems.
        //
        // We need to have a translation layer between the INT values used to store the Temperature System in the
        // ScalarPool and external representation of those INT values.  This is because the INT stored in the Scalar Pool
        // as special meaning that it is not sensible for it to have in an external customer-visible context.

        private static readonly TemperatureSystem[] PlateTemperatureSystems = new[]
                                                                                   {
                                                                                       TemperatureSystem.Peltier,
                                                                                       TemperatureSystem.OvenPlateMode,
                                                                                       TemperatureSystem.Uhp,
                                                                                       TemperatureSystem.Ehp,
                                                                                       TemperatureSystem.Magneto,
                                                                                       TemperatureSystem.HumidityChamber,
                                                                                       TemperatureSystem.Upp,
                                                                                   };

        /// <summary>
        /// Each array is the translation table for one geometry family: an entry's position is the
        /// number stored with the geometry, and the entry is the instrument's TemperatureSystem.
        /// Reordering an array therefore changes the meaning of indices already stored. Interfacial
        /// geometries allow only Peltier (0) and HumidityChamber (1).
        /// </summary>
        private static readonly TemperatureSystem[] InterfacialTemperatureSystems = new[]
                                                                                         {
                                                                                             TemperatureSystem.Peltier,
                                                                                             TemperatureSystem.HumidityChamber
                                                                                         };

        /// <summary>
        /// HumidityChamber sits at index 2 here but at index 5 in the plate table, so the same
        /// instrument system is stored as different numbers for different geometry families.
        /// </summary>
        private static readonly TemperatureSystem[] AnnularRingAndPlateTemperatureSystems = new[]
                                                                                                 {
                                                                                                     TemperatureSystem.Peltier,
                                                                                                     TemperatureSystem.OvenPlateMode,
                                                                                                     TemperatureSystem.HumidityChamber
                                                                                                 };

        /// <summary>
        /// The solid sample and tension tables hold the same two systems in the same order.
        /// OvenSolidSampleMode at index 0 is therefore also what out-of-range stored values fall
        /// back to for both.
        /// </summary>
        private static readonly TemperatureSystem[] SolidSampleTemperatureSystems = new[]
                                                                                         {
                                                                                             TemperatureSystem.OvenSolidSampleMode,
                                                                                             TemperatureSystem.HumidityChamber
                                                                                         };

        /// <summary>
        /// Holds the first six plate systems but with OvenPlateMode and Peltier swapped, and
        /// without Upp. Converting Upp into this table finds no match and yields 0, which reads
        /// back as OvenPlateMode.
        /// </summary>
        private static readonly TemperatureSystem[] CompressionFixtureTemperatureSystems = new[]
                                                                                                {
                                                                                                    TemperatureSystem.OvenPlateMode,
                                                                                                    TemperatureSystem.Peltier,
                                                                                                    TemperatureSystem.Uhp,
                                                                                                    TemperatureSystem.Ehp,
                                                                                                    TemperatureSystem.Magneto,
                                                                                                    TemperatureSystem.HumidityChamber,
                                                                                                };

        private static readonly TemperatureSystem[] TensionFixtureTemperatureSystems = new[]
                                                                                            {
                                                                                                TemperatureSystem.OvenSolidSampleMode,
                                                                                                TemperatureSystem.HumidityChamber,
                                                                                            };

        /// <summary>
        /// StarchCell comes first here, whereas both concentric cylinder tables start with
        /// PeltierConcentricCylinders, so index 0 means a different system for starch cells.
        /// </summary>
        private static readonly TemperatureSystem[] StarchCellTemperatureSystems = new[]
                                                                                        {
                                                                                            TemperatureSystem.StarchCell,
                                                                                            TemperatureSystem.PeltierConcentricCylinders,
                                                                                            TemperatureSystem.Ehc
                                                                                        };

        /// <summary>
        /// Used when allowEhc is false. The with-EHC table below only adds Ehc at index 2, so
        /// indices 0 and 1 mean the same in both tables; a stored 2 falls back to index 0
        /// (PeltierConcentricCylinders) in this one.
        /// </summary>
        private static readonly TemperatureSystem[] ConcentricCylindersNoEhcTemperatureSystems = new[]
                                                                                                      {
                                                                                                          TemperatureSystem.PeltierConcentricCylinders,
                                                                                                          TemperatureSystem.StarchCell
                                                                                                      };

        private static readonly TemperatureSystem[] ConcentricCylindersWithEhcTemperatureSystems = new[]
                                                                                                        {
                                                                                                            TemperatureSystem.PeltierConcentricCylinders,
                                                                                                            TemperatureSystem.StarchCell,
                                                                                                            TemperatureSystem.Ehc
                                                                                                        };

        private static readonly TemperatureSystem[] ExtensionalTemperatureSystems = new[]
                                                                                         {
                                                                                             TemperatureSystem.OvenSolidSampleMode,
                                                                                             TemperatureSystem.PeltierConcentricCylinders
                                                                                         };

        /// <summary>
        /// A single-entry table: the geometry-to-instrument direction always yields
        /// OvenSolidSampleMode, because every index other than 0 falls back to entry 0, and the
        /// reverse direction always yields 0. The ArHspc table below behaves the same way with
        /// PeltierConcentricCylinders.
        /// </summary>
        private static readonly TemperatureSystem[] OspDWCCTemperatureSystems = new[]
                                                                                     {
                                                                                         TemperatureSystem.OvenSolidSampleMode,
                                                                                     };

        private static readonly TemperatureSystem[] ArHspcTemperatureSystems = new[]
                                                                                     {
                                                                                         TemperatureSystem.PeltierConcentricCylinders,
                                                                                     };

        /// <summary>
        /// Backs TemperatureSystemDefinition, with Double.MaxValue as its upper numeric argument
        /// and using the constructor overload without a LimitsFlags argument.
        /// </summary>
        private static readonly GeometryParameterDefinition LocalTemperatureSystemDefinition =
            new GeometryParameterDefinition(ARScalarIds.ARGeometryTemperatureSystem, 0.0, Double.MaxValue, 0.0);

        /// <summary>
        /// Each public Convert pair below binds one geometry family's table to the two generic
        /// converters, so both directions of a family always use the same array. Example for
        /// plates: (int)TemperatureSystem.Uhp is found at index 2 and stored as 2, and a stored 2
        /// reads back as Uhp.
        /// </summary>
        public static int ConvertInstrumentToPlateGeometryEnvironmentalSystem( int temperatureSystem )
        {
            return ConvertInstrumentToGeometryEnvironmentalSystem( temperatureSystem, PlateTemperatureSystems );
        }

        public static TemperatureSystem ConvertPlateGeometryToInstrumentEnvironmentalSystem( int geometryEnvironmentalSystem )
        {
            return ConvertGeometryToInstrumentEnvironmentalSystem( geometryEnvironmentalSystem, PlateTemperatureSystems );
        }

        public static TemperatureSystem ConvertSolidSampleGeometryToInstrumentEnvironmentalSystem( int geometryEnvironmentalSystem )
        {
            return ConvertGeometryToInstrumentEnvironmentalSystem( geometryEnvironmentalSystem, SolidSampleTemperatureSystems );
        }

        public static int ConvertInstrumentToSolidSampleGeometryEnvironmentalSystem( int temperatureSystem )
        {
            return ConvertInstrumentToGeometryEnvironmentalSystem( temperatureSystem, SolidSampleTemperatureSystems );
        }

        public static TemperatureSystem ConvertCompressionGeometryToInstrumentEnvironmentalSystem( int geometryEnvironmentalSystem )
        {
            return ConvertGeometryToInstrumentEnvironmentalSystem( geometryEnvironmentalSystem, CompressionFixtureTemperatureSystems );
        }

        public static int ConvertInstrumentToCompressionGeometryEnvironmentalSystem( int temperatureSystem )
        {
            return ConvertInstrumentToGeometryEnvironmentalSystem( temperatureSystem, CompressionFixtureTemperatureSystems );
        }

        public static TemperatureSystem ConvertTensionGeometryToInstrumentEnvironmentalSystem( int geometryEnvironmentalSystem )
        {
            return ConvertGeometryToInstrumentEnvironmentalSystem( geometryEnvironmentalSystem, TensionFixtureTemperatureSystems );
        }

        public static int ConvertInstrumentToTensionGeometryEnvironmentalSystem( int temperatureSystem )
        {
            return ConvertInstrumentToGeometryEnvironmentalSystem( temperatureSystem, TensionFixtureTemperatureSystems );
        }

        public static TemperatureSystem ConvertStarchCellGeometryToInstrumentEnvironmentalSystem( int geometryEnvironmentalSystem )
        {
            return ConvertGeometryToInstrumentEnvironmentalSystem( geometryEnvironmentalSystem, StarchCellTemperatureSystems );
        }

        public static int ConvertInstrumentToStarchCellGeometryEnvironmentalSystem( int temperatureSystem )
        {
            return ConvertInstrumentToGeometryEnvironmentalSystem( temperatureSystem, StarchCellTemperatureSystems );
        }

        /// <summary>
        /// allowEhc must be passed the same way in both directions, because it selects which table
        /// is indexed.
        /// </summary>
        public static TemperatureSystem ConvertConcentricCylindersGeometryToInstrumentEnvironmentalSystem( int geometryEnvironmentalSystem, bool allowEhc = false )
        {
            return ConvertGeometryToInstrumentEnvironmentalSystem( geometryEnvironmentalSystem, allowEhc ? ConcentricCylindersWithEhcTemperatureSystems : ConcentricCylindersNoEhcTemperatureSystems );
        }

        /// <summary>
        /// With allowEhc false, Ehc is absent from the table, so it is stored as 0 and reads back
        /// as PeltierConcentricCylinders. With allowEhc true, it is stored as 2 and reads back as
        /// Ehc.
        /// </summary>
        public static int ConvertInstrumentToConcentricCylindersGeometryEnvironmentalSystem( int temperatureSystem, bool allowEhc = false )
        {
            return ConvertInstrumentToGeometryEnvironmentalSystem( temperatureSystem, allowEhc ? ConcentricCylindersWithEhcTemperatureSystems : ConcentricCylindersNoEhcTemperatureSystems );
        }

        public static TemperatureSystem ConvertExtensionalGeometryToInstrumentEnvironmentalSystem( int geometryEnvironmentalSystem )
        {
            return ConvertGeometryToInstrumentEnvironmentalSystem( geometryEnvironmentalSystem, ExtensionalTemperatureSystems );
        }

        public static int ConvertInstrumentToExtensionalGeometryEnvironmentalSystem( int temperatureSystem )
        {
            return ConvertInstrumentToGeometryEnvironmentalSystem( temperatureSystem, ExtensionalTemperatureSystems );
        }

        public static TemperatureSystem ConvertOspDWCCGeometryToInstrumentEnvironmentalSystem( int geometryEnvironmentalSystem )
        {
            return ConvertGeometryToInstrumentEnvironmentalSystem( geometryEnvironmentalSystem, OspDWCCTemperatureSystems );
        }

        public static int ConvertInstrumentToOspDWCCGeometryEnvironmentalSystem( int temperatureSystem )
        {
            return ConvertInstrumentToGeometryEnvironmentalSystem( temperatureSystem, OspDWCCTemperatureSystems );
        }

        public static TemperatureSystem ConvertInterfacialGeometryToInstrumentEnvironmentalSystem( int geometryEnvironmentalSystem )
        {
            return ConvertGeometryToInstrumentEnvironmentalSystem( geometryEnvironmentalSystem, InterfacialTemperatureSystems );
        }

        public static int ConvertInstrumentToInterfacialGeometryEnvironmentalSystem( int temperatureSystem )
        {
            return ConvertInstrumentToGeometryEnvironmentalSystem( temperatureSystem, InterfacialTemperatureSystems );
        }

        public static TemperatureSystem ConvertAnnularRingAndPlateGeometryToInstrumentEnvironmentalSystem( int geometryEnvironmentalSystem )
        {
            return ConvertGeometryToInstrumentEnvironmentalSystem( geometryEnvironmentalSystem, AnnularRingAndPlateTemperatureSystems );
        }

        public static int ConvertInstrumentToAnnularRingAndPlateGeometryEnvironmentalSystem( int temperatureSystem )
        {
            return ConvertInstrumentToGeometryEnvironmentalSystem( temperatureSystem, AnnularRingAndPlateTemperatureSystems );
        }

        public static TemperatureSystem ConvertArHspcGeometryToInstrumentEnvironmentalSystem( int geometryEnvironmentalSystem )
            => ConvertGeometryToInstrumentEnvironmentalSystem( geometryEnvironmentalSystem, ArHspcTemperatureSystems );

        public static int ConvertInstrumentToArHspcGeometryEnvironmentalSystem( int temperatureSystem )
            => ConvertInstrumentToGeometryEnvironmentalSystem( temperatureSystem, ArHspcTemperatureSystems );

        /// <summary>
        /// Any stored number outside 0 to Length - 1, such as -1 or a value saved for a longer
        /// table, falls back to the first entry instead of throwing. The array must not be null or
        /// empty, because reading Length on null or element 0 of an empty array throws. Example
        /// with the plate table: 4 gives Magneto, and 9 gives Peltier.
        /// </summary>
        public static TemperatureSystem ConvertGeometryToInstrumentEnvironmentalSystem( int geometryEnvironmentalSystem, TemperatureSystem[] temperatureSystems )
        {
            if ( ( geometryEnvironmentalSystem < 0 ) || ( geometryEnvironmentalSystem >= temperatureSystems.Length ) )
            {
                return temperatureSystems[ 0 ];
            }

            return temperatureSystems[ geometryEnvironmentalSystem ];
        }

        /// <summary>
        /// A linear search returns the first index whose entry, as an int, equals the instrument
        /// value. A value absent from the table leaves result at 0, so unknown systems are silently
        /// stored as the first entry. Example with the interfacial table: HumidityChamber gives 1,
        /// while OvenPlateMode is not present and gives 0, which reads back as Peltier.
        /// </summary>
        public static int ConvertInstrumentToGeometryEnvironmentalSystem( int temperatureSystem, TemperatureSystem[] temperatureSystems )
        {
            int result = 0;
            for ( int i = 0; i < temperatureSystems.Length; i++ )
            {
                if ( ( int )temperatureSystems[ i ] == temperatureSystem )
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        #endregion //TemperatureSystem

        #region GeometryState

        /// <summary>
        /// Bearing friction is the only scalar AddArGeometryScalars places in the geometry's
        /// FactorsBucket rather than the main bucket. Its upper value, 1.5E-5, equals the 15.0E-6
        /// maximum GetBearingFrictionRange uses for the pressure cell.
        /// </summary>
        public static GeometryParameterDefinition BearingFrictionDefinition =
            new GeometryParameterDefinition(ARScalarIds.BearingFriction, 1.0E-7, 1.5E-5, 0.0, LimitsRecord.LimitsFlags.ScientificNotation);

        public static GeometryParameterDefinition BearingFrictionCorrectionEnabledDefinition =
            new GeometryParameterDefinition(ARScalarIds.BearingFrictionCorrection, 0.0, 1.0, 0.0, LimitsRecord.LimitsFlags.None);

        /// <summary>
        /// Holds a bit mask of ArGeometryCalibrationState flags as an int. SetIsCalibrated,
        /// ClearIsCalibrated and GetIsCalibrated all read and write this one scalar.
        /// </summary>
        public static GeometryParameterDefinition CalibrationStateDefinition =
            new GeometryParameterDefinition(ARScalarIds.ARGeometryCalibrationState, 0.0, 0.0, 0.0, LimitsRecord.LimitsFlags.None);

        /// <summary>
        /// The date definitions hold DateTime values. DateTime.MinValue is written when a date is
        /// first seeded or when gap compensation is cleared, and GetCalibrationDate returns it when
        /// no date applies.
        /// </summary>
        public static GeometryParameterDefinition InertiaCalibrationDateDefinition =
            new GeometryParameterDefinition(ARScalarIds.ARGeometryInertiaCalibrationDate, 0.0, 0.0, 0.0, LimitsRecord.LimitsFlags.None);

        public static GeometryParameterDefinition BearingFrictionCalibrationDateDefinition =
            new GeometryParameterDefinition(ARScalarIds.ARGeometryBearingFrictionCalibrationDate, 0.0, 0.0, 0.0, LimitsRecord.LimitsFlags.None);

        public static GeometryParameterDefinition ComplianceCalibrationDateDefinition =
            new GeometryParameterDefinition(ARScalarIds.ARGeometryComplianceCalibrationDate, 0.0, 0.0, 0.0, LimitsRecord.LimitsFlags.None);

        public static GeometryParameterDefinition LinearComplianceCalibrationDateDefinition =
            new GeometryParameterDefinition(ARScalarIds.ARGeometryLinearComplianceCalibrationDate, 0, 0, 0.0, LimitsRecord.LimitsFlags.None);

        public static GeometryParameterDefinition GapTemperatureCompensationCalibrationDateDefinition =
            new GeometryParameterDefinition(ARScalarIds.ARGeometryGapTemperatureCompensationCalibrationDate, 0.0, 0.0, 0.0, LimitsRecord.LimitsFlags.None);

        /// <summary>
        /// Add scalars that are not covered by the geometry type.
        /// </summary>
        /// <param name="geometry"></param>
        public static void AddArGeometryScalars( RheologyGeometry geometry )
        {
            // This overload starts bearing-friction correction as enabled for geometries that do
            // not yet have the scalar.
            AddArGeometryScalars( geometry, true );
        }

        /// <summary>
        /// Add scalars that are not covered by the geometry type.
        /// </summary>
        /// <param name="geometry"></param>
        public static void AddArGeometryScalars( RheologyGeometry geometry, bool bearingFrictionCorrectionEnabled )
        {
            // Every Add* call writes only when the scalar is missing, so values already present
            // are kept and the method can be called repeatedly. Bearing friction alone goes into
            // FactorsBucket, starting at 0.0.
            AddScalarIfNotPresent( BearingFrictionDefinition.ScalarId, 0.0, geometry.FactorsBucket );
            // The flag is stored as the number 1 or 0 because this helper writes numeric values;
            // GetBearingFrictionCorrectionEnabled reads it back with GetBool.
            AddScalarIfNotPresent( geometry, BearingFrictionCorrectionEnabledDefinition.ScalarId, bearingFrictionCorrectionEnabled ? 1 : 0 );
            // A state of 0 means no ArGeometryCalibrationState bit is set.
            AddScalarIfNotPresent( geometry, CalibrationStateDefinition.ScalarId, 0 );
            AddDateScalarIfNotPresent( geometry, InertiaCalibrationDateDefinition.ScalarId );
            AddDateScalarIfNotPresent( geometry, ComplianceCalibrationDateDefinition.ScalarId );
            AddDateScalarIfNotPresent( geometry, BearingFrictionCalibrationDateDefinition.ScalarId );
            AddDateScalarIfNotPresent( geometry, GapTemperatureCompensationCalibrationDateDefinition.ScalarId );

            // The linear compliance date is seeded only for geometries implementing
            // IHasLinearCompliance, the same condition SetLinearCompliance checks before writing
            // that date.
            var hasLinearComplianceGeometry = geometry as IHasLinearCompliance;
            if (hasLinearComplianceGeometry != null)
            {
                AddDateScalarIfNotPresent(geometry,LinearComplianceCalibrationDateDefinition.ScalarId);
            }
        }

        private static void AddScalarIfNotPresent( RheologyGeometry geometry, Guid scalarId, double value )
        {
            AddScalarIfNotPresent( scalarId, value, geometry.ScalarPool.MainBucket );
        }

        /// <summary>
        /// The bucket indexer is written only after Contains reports the id absent, so an existing
        /// value is never replaced.
        /// </summary>
        private static void AddScalarIfNotPresent( Guid scalarId, double value, ScalarBucket bucket )
        {
            if ( !bucket.Contains( scalarId ) )
            {
                bucket[ scalarId ].SetNumericValue( value );
            }
        }

        /// <summary>
        /// Presence is tested in the main bucket, while the write goes through the pool indexer.
        /// The seeded DateTime.MinValue is the same value ClearGapTemperatureCompensation writes
        /// when a calibration is removed.
        /// </summary>
        private static void AddDateScalarIfNotPresent( RheologyGeometry geometry, Guid scalarId )
        {
            if ( !geometry.ScalarPool.MainBucket.Contains( scalarId ) )
            {
                geometry.ScalarPool[ scalarId ].SetValue( DateTime.MinValue );
            }
        }

        /// <summary>
        /// Narrows the interface to the concrete ArInstrument needed by the logging and handler
        /// calls, checking the as-cast result with CheckParameter.ForAsFailure before returning it.
        /// </summary>
        private static ArInstrument GetArInstrument( IInstrumentAr instrument )
        {
            var arInstrument = instrument as ArInstrument;
            CheckParameter.ForAsFailure( arInstrument, null );
            return arInstrument;
        }

        /// <summary>
        /// True only for the bearing friction value and its correction switch; every other id gives
        /// false.
        /// </summary>
        public static bool IsValueEditable( Guid id )
        {
            return id == BearingFrictionDefinition.ScalarId ||
                   id == BearingFrictionCorrectionEnabledDefinition.ScalarId;
        }

        /// <summary>
        /// True only for compliance, inertia, the stress constant factor and the OSP double
        /// concentric cylinders linear stress constant factor.
        /// </summary>
        public static bool IsValueEditableAfterRun( Guid id )
        {
            return id == RheologyGeometry.ComplianceDefinition.ScalarId ||
                   id == RheologyGeometry.InertiaDefinition.ScalarId ||
                   id == RheologyGeometry.StressConstantFactorDefinition.ScalarId ||
                   id == ArOspDoubleConcentricCylinders.LinearStressConstantFactorDefinition.ScalarId;
        }

        /// <summary>
        /// Shows linear constants, and shows Poisson's ratio only when asked, while hiding
        /// rotational constants, fluid density, inertia and compliance. After the bearing-friction
        /// show flag is set to false, that scalar is also removed from the main bucket when
        /// present.
        /// </summary>
        public static void SetShowDefaultsLinearGeometry( RheologyGeometry geometry, bool showLinearConstants, bool showPoissonsRatio = false )
        {
            geometry.ShowLinearConstants = showLinearConstants;
            geometry.ShowRotationalConstants = false;
            geometry.ShowFluidDensityConstant = false;
            geometry.ShowPoissonsRatio = showPoissonsRatio;
            geometry.ShowInertia = false;
            geometry.ShowCompliance = false;
            geometry.SetMiscellaneous( ARScalarIds.ARShowBearingFriction, false );
            if (geometry.ScalarPool.MainBucket.Contains( ARScalarIds.ARShowBearingFriction ) )
            {
                geometry.ScalarPool.MainBucket.Remove( ARScalarIds.ARShowBearingFriction );
            }
        }

        /// <summary>
        /// Both page getters go through ArApplicationHelper.ActiveInstrument, so an active
        /// instrument must be set when they are called.
        /// </summary>
        public static IGeometryPage GetDimensionsPage( IGeometry geometry )
        {
            return ArApplicationHelper.ActiveInstrument.UserInterfaceHandler.GetGeometryDimensionsPage( geometry );
        }

        public static IGeometryPage GetConstantsPage()
        {
            return ArApplicationHelper.ActiveInstrument.UserInterfaceHandler.GetGeometryConstantsPage();
        }

        /// <summary>
        /// Returns Unknown for any geometry that is not a GeometryWithMaterial. Otherwise the
        /// material scalar is read as a number, truncated to int and cast, so a stored 3.0 becomes
        /// Acrylic; a number with no matching member stays as that raw value.
        /// </summary>
        public static GeometryMaterial GetGeometryMaterial( RheologyGeometry geometry )
        {
            GeometryMaterial material = GeometryMaterial.Unknown;
            GeometryWithMaterial matGeo = geometry as GeometryWithMaterial;
            if( matGeo != null )
            {
                material = ( GeometryMaterial )( int )geometry.GetMiscellaneous( matGeo.MaterialDefinition.ScalarId );
            }

            return material;
        }


        /// <summary>
        /// Test if the geometry is a Pressure cell (and not, e.g., a Pressure cell extensional fixture).
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        public static bool IsPressureCell( RheologyGeometry geometry )
        {
            // The is test also succeeds for types deriving from ArPressureCell. The GeometryType
            // overloads below instead compare against one exact enum value.
            return geometry is ArPressureCell;
        }

        /// <summary>
        /// Test if the geometry is an extensional fixture (and not, e.g., a Pressure cell extensional fixture).
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        public static bool IsExtensional( RheologyGeometry geometry )
        {
            return geometry is ArExtensionalFixture;
        }

        /// <summary>
        /// Test if the geometry is an extensional fixture (and not, e.g., a Pressure cell extensional fixture).
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        public static bool IsExtensional( GeometryType geometryType )
        {
            return geometryType == GeometryType.ExtensionalFixture;
        }

        /// <summary>
        /// Test if the geometry is a Pressure cell (and not, e.g., a Pressure cell extensional fixture).
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        public static bool IsPressureCell( GeometryType geometryType )
        {
            return geometryType == GeometryType.PressureCell;
        }

        /// <summary>
        /// Test if the geometry is an OSP (and not, e.g., a Pressure cell extensional fixture).
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        public static bool IsOSP( GeometryType geometryType )
        {
            return geometryType == GeometryType.ArOscillatoryShearPotInstrument;
        }

        /// <summary>
        /// Both overloads accept either the electrorheology parallel plate or the concentric
        /// cylinder form, one by runtime type and the other by GeometryType.
        /// </summary>
        public static bool IsElectroRheologyGeometry( RheologyGeometry geometry )
        {
            return geometry is ArElectroRheologyParallelPlate || geometry is ArElectroRheologyConcentricCylinders;
        }

        public static bool IsElectroRheologyGeometry( GeometryType type )
        {
            return type == GeometryType.ErParallelPlateInstrument || type == GeometryType.ErConcentricCylinderInstrument;
        }

        public static bool IsSubmersionClamps( RheologyGeometry geometry )
        {
            return geometry is ArSubmersionClamps;
        }

        /// <summary>
        /// An extension method. Besides the three bending fixtures, it also counts
        /// DhrTensionOrCompressionFixture, in line with the GeometryType overload that includes
        /// Tension and Compression.
        /// </summary>
        public static bool IsBendingGeometry( this RheologyGeometry geometry )
        {
            return geometry is DhrThreePointBendingFixture || geometry is DhrMixedClampBendingFixture ||
                   geometry is DhrClampedBendingFixture || geometry is DhrTensionOrCompressionFixture;
        }

        /// <summary>
        /// Covers clamped, three-point and mixed-clamped types, including their DWNT variants, plus
        /// tension and compression. Every other type gives false.
        /// </summary>
        public static bool IsBendingGeometry( GeometryType type )
        {
            switch( type )
            {
                case GeometryType.Clamped:
                case GeometryType.ThreePoint:
                case GeometryType.ClampedDWNT:
                case GeometryType.MixedClamped:
                case GeometryType.MixedClampedDWNT:
                case GeometryType.Tension:
                case GeometryType.Compression:
                    return true;

                default:
                    return false;
            }
        }

        public static bool IsTensionFixture( RheologyGeometry geometry )
        {
            return geometry is DhrTensionOrCompressionFixture;
        }

        /// <summary>
        /// True only for the four powder cell types.
        /// </summary>
        public static bool IsPowderGeometry( GeometryType type )
        {
            switch( type )
            {
                case GeometryType.ShearCellPowder:
                case GeometryType.FlowCellPowder:
                case GeometryType.WallFrictionPowder:
                case GeometryType.CompressibilityPowder:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Starts from a default gap of 30 and a maximum gap of 30.0, and replaces them with 60 and
        /// 18.85 for a pressure cell. The friction range comes from GetBearingFrictionRange, which
        /// applies the same pressure-cell test.
        /// </summary>
        public static IBearingFrictionCalibrationHandler GetBearingFrictionCalibrationHandler( IInstrumentAr instrument, RheologyGeometry geometry )
        {
            int defaultGap = 30;
            double defaultMaxGap = 30.0;

            DoubleRange frictionRange = GetBearingFrictionRange( instrument, geometry );

            // Pressure cell returns outrageous values of gap and max gap if
            // you use the default for parallel plates.
            if( IsPressureCell( geometry ) )
            {
                defaultGap = 60;
                defaultMaxGap = 18.85;
            }

            return new BearingFrictionCalibrationHandler( defaultGap, defaultMaxGap, frictionRange, GetArInstrument( instrument ), geometry );
        }

        /// <summary>
        /// The range runs from the instrument's own minimum to its maximum bearing friction. For a
        /// pressure cell, only the maximum is replaced by 15.0E-6; the minimum still comes from the
        /// instrument.
        /// </summary>
        public static DoubleRange GetBearingFrictionRange( IInstrumentAr instrument, RheologyGeometry geometry )
        {
            var arInstrument = GetArInstrument( instrument );
            double min = arInstrument.MinBearingFriction;
            double max = arInstrument.MaxBearingFriction;

            // Special case -- Pressure Cell.
            if( IsPressureCell( geometry ) )
            {
                // The pressure cell is sensitive enough that we don't need to allow users
                // to calibrate bearing friction up to ArInstrument.MAX_BEARING_FRICTION --
                // it saturates around just about 12 um/ml, and probably will not
                // dig out of that hole without major changes to the algorithm we
                // use for calibration.
                max = 15.0E-6;

                // Technically the lower bound does nothing, since there is no
                // observable bearing friction.
            }

            return new DoubleRange( min, max );
        }

        /// <summary>
        /// Reads the value by id through the scalar pool indexer, the same path SetBearingFriction
        /// writes through.
        /// </summary>
        public static double GetBearingFriction( RheologyGeometry geometry )
        {
            return geometry.ScalarPool[ BearingFrictionDefinition.ScalarId ].GetDouble();
        }

        public static bool GetBearingFrictionCorrectionEnabled( RheologyGeometry geometry )
        {
            return geometry.ScalarPool[ BearingFrictionCorrectionEnabledDefinition.ScalarId ].GetBool();
        }

        public static void SetBearingFrictionCorrectionEnabled( RheologyGeometry geometry, bool enabled )
        {
            geometry.ScalarPool[ BearingFrictionCorrectionEnabledDefinition.ScalarId ].SetValue( enabled );
        }

        /// <summary>
        /// Inside one transaction, it stores the value, switches correction on, sets the
        /// BearingFriction bit and stamps the date, then logs with that same timestamp.
        /// SetIsCalibrated writes no date for BearingFriction, which is why the date is written
        /// here explicitly.
        /// </summary>
        public static void SetBearingFriction( double value, RheologyGeometry geometry, IInstrumentAr instrument )
        {
            using( Transaction.On( geometry ) )
            {
                geometry.ScalarPool[ BearingFrictionDefinition.ScalarId ].SetNumericValue( value );
                SetBearingFrictionCorrectionEnabled( geometry, true );
                
                SetIsCalibrated( ArGeometryCalibrationState.BearingFriction, geometry );
                var date = DateTime.Now;
                geometry.ScalarPool[ BearingFrictionCalibrationDateDefinition.ScalarId ].SetValue( date );

                var arInstrument = GetArInstrument( instrument );
                arInstrument.LogGeometryValueCalibrated( value, 1.0, date, geometry.Name, Resources.BearingFrictionCalibrated, 32008, Resources.BearingFrictionCalibratedLog, ARVariableConstants.BearingFriction );
            }
        }

        /// <summary>
        /// SetIsCalibrated stamps the inertia date with its own DateTime.Now. The date written next
        /// replaces it, so the stored date and the logged date are the same instant.
        /// </summary>
        public static void SetInertia( double value, RheologyGeometry geometry, IInstrumentAr instrument )
        {
            using( Transaction.On( geometry ) )
            {
                geometry.Inertia = value;
                SetIsCalibrated( ArGeometryCalibrationState.Inertia, geometry );
                var date = DateTime.Now;
                geometry.ScalarPool[ InertiaCalibrationDateDefinition.ScalarId ].SetValue( date );
                var arInstrument = GetArInstrument( instrument );
                arInstrument.LogGeometryValueCalibrated( value, 1.0, date, geometry.Name, Resources.GeometryInertiaCalibrated, 32005, Resources.GeometryInertiaCalibratedLog, RheologyVariableConstants.Inertia );
            }
        }

        /// <summary>
        /// The value is multiplied by 1.0E6 before storage, so 2.5E-6 is stored as 2.5, while the
        /// log call receives the unscaled 2.5E-6. Compensation is switched on, its bit set and the
        /// date restamped, as for inertia. With addToLog false, the instrument is not touched at
        /// all.
        /// </summary>
        public static void SetGapTemperatureCompensation( double value, RheologyGeometry geometry, IInstrumentAr instrument, bool addToLog = true )
        {
            using (Transaction.On(geometry))
            {
                geometry.GapTemperatureCompensation = value * 1.0E6;
                geometry.GapTemperatureCompensationEnabled = true;

                SetIsCalibrated(ArGeometryCalibrationState.GapTemperatureCompensation, geometry);
                var date = DateTime.Now;
                geometry.ScalarPool[GapTemperatureCompensationCalibrationDateDefinition.ScalarId].SetValue(date);
                if (addToLog)
                {
                    var arInstrument = GetArInstrument(instrument);
                    arInstrument.LogGeometryValueCalibrated(value, 1.0, date, geometry.Name, Resources.GapTemperatureCompensationCalibrated,
                                                            32007, Resources.GapTemperatureCompensationCalibratedLog, RheologyVariableConstants.GapTemperatureCompensation);
                }
            }
        }

        /// <summary>
        /// Reverses SetGapTemperatureCompensation: it sets the value to 0, turns compensation off,
        /// clears the bit and resets the date to DateTime.MinValue, the same value seeded for a
        /// date never set. Unlike the setter, the clear is always logged.
        /// </summary>
        public static void ClearGapTemperatureCompensation(RheologyGeometry geometry, IInstrumentAr instrument)
        {
            using (Transaction.On(geometry))
            {
                geometry.GapTemperatureCompensation = 0;
                geometry.GapTemperatureCompensationEnabled = false;

                ClearIsCalibrated(ArGeometryCalibrationState.GapTemperatureCompensation, geometry);
                geometry.ScalarPool[GapTemperatureCompensationCalibrationDateDefinition.ScalarId].SetValue(DateTime.MinValue);

                var arInstrument = GetArInstrument(instrument);
                arInstrument.LogGeometryValueCleared(geometry.Name, Resources.GapTemperatureCompensationCleared,
                                                     32062, Resources.GapTemperatureCompensationClearedLog);
            }
        }

        /// <summary>
        /// Follows the same pattern as SetInertia: the date written after SetIsCalibrated overrides
        /// the one it stamped, so storage and log agree.
        /// </summary>
        public static void SetCompliance( double value, RheologyGeometry geometry, IInstrumentAr instrument )
        {
            using( Transaction.On( geometry ) )
            {
                geometry.Compliance = value;
                SetIsCalibrated( ArGeometryCalibrationState.Compliance, geometry );
                var date = DateTime.Now;
                geometry.ScalarPool[ ComplianceCalibrationDateDefinition.ScalarId ].SetValue( date );

                var arInstrument = GetArInstrument( instrument );
                arInstrument.LogGeometryValueCalibrated( value, 1.0, date, geometry.Name, Resources.GeometryComplianceCalibrated, 32006, Resources.GeometryComplianceCalibratedLog, RheologyVariableConstants.InstrumentComplianceAres );
            }
        }

        /// <summary>
        /// Geometries without IHasLinearCompliance are left untouched, and nothing is logged for
        /// them. For the others, SetIsCalibrated stamps no LinearCompliance date, so the date is
        /// written here explicitly.
        /// </summary>
        public static void SetLinearCompliance( double value, RheologyGeometry geometry, IInstrumentAr instrument )
        {
            using (Transaction.On(geometry))
            {
                var linearComplianceGeometry = geometry as IHasLinearCompliance;
                if (linearComplianceGeometry != null)
                {
                    linearComplianceGeometry.LinearCompliance = value;
                    SetIsCalibrated(ArGeometryCalibrationState.LinearCompliance, geometry);
                    var date = DateTime.Now;
                    geometry.ScalarPool[LinearComplianceCalibrationDateDefinition.ScalarId].SetValue(date);

                    var arInstrument = GetArInstrument(instrument);
                    arInstrument.LogGeometryValueCalibrated(value, 1.0, date, geometry.Name, Resources.GeometryLinearComplianceCalibrated, 32006, Resources.GeometryComplianceCalibratedLog, ARVariableConstants.GeometryLinearCompliance);
                }
            }
        }

        /// <summary>
        /// Tests the mask with (state &amp; item) == item, so when item combines several flags, all
        /// of them must be set. Example: a stored state of 5 and an item worth 4 give 5 &amp; 4 =
        /// 4, so true; an item worth 2 gives 0, so false.
        /// </summary>
        public static bool GetIsCalibrated( ArGeometryCalibrationState item, RheologyGeometry geometry, IInstrumentAr instrument )
        {
            return ( geometry.ScalarPool[ CalibrationStateDefinition.ScalarId ].GetInt() & ( int )item ) == ( int )item;
        }

        /// <summary>
        /// ORs the item into the stored mask and leaves other bits as they are; a geometry that is
        /// not a RheologyGeometry is ignored. Example: stored 1 with an item worth 4 becomes 5.
        /// Dates are stamped here only for Inertia, Compliance and GapTemperatureCompensation, so
        /// BearingFriction and LinearCompliance depend on their callers for dates.
        /// </summary>
        public static void SetIsCalibrated( ArGeometryCalibrationState item, IGeometry geometry )
        {
            var geo = geometry as RheologyGeometry;
            if( geo != null )
            {
                ArGeometryCalibrationState calibrated = ( ArGeometryCalibrationState )geo.ScalarPool[ CalibrationStateDefinition.ScalarId ].GetInt();
                calibrated |= item;
                geo.ScalarPool[ CalibrationStateDefinition.ScalarId ].SetValue( ( int )calibrated );

                // Set the calibration date if this is the Inertia or Compliance
                if( item == ArGeometryCalibrationState.Inertia )
                {
                    geo.ScalarPool[ InertiaCalibrationDateDefinition.ScalarId ].SetValue( DateTime.Now );
                }
                else
                {
                    if( item == ArGeometryCalibrationState.Compliance )
                    {
                        geo.ScalarPool[ ComplianceCalibrationDateDefinition.ScalarId ].SetValue( DateTime.Now );
                    }
                    else
                    {
                        if (item == ArGeometryCalibrationState.GapTemperatureCompensation)
                        {
                            geo.ScalarPool[GapTemperatureCompensationCalibrationDateDefinition.ScalarId].SetValue(DateTime.Now);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Example: a stored mask of 7 with an item worth 2 gives 7 &amp; ~2 = 5. Clearing a bit
        /// that is not set leaves the mask unchanged. The matching calibration date is not reset
        /// here.
        /// </summary>
        public static void ClearIsCalibrated( ArGeometryCalibrationState item, IGeometry geometry )
        {
            var geo = geometry as RheologyGeometry;
            if( geo != null )
            {
                ArGeometryCalibrationState calibrated = ( ArGeometryCalibrationState )geo.ScalarPool[ CalibrationStateDefinition.ScalarId ].GetInt();
                calibrated = calibrated & ~item;     // Use '&~' to UNset the stated flags
                geo.ScalarPool[ CalibrationStateDefinition.ScalarId ].SetValue( ( int )calibrated );
            }
        }

        /// <summary>
        /// Picks the date scalar for Inertia, BearingFriction, Compliance,
        /// GapTemperatureCompensation or LinearCompliance. Any other item, or a geometry that is
        /// not a RheologyGeometry, gives DateTime.MinValue.
        /// </summary>
        public static DateTime GetCalibrationDate( ArGeometryCalibrationState item, IGeometry geometry )
        {
            var geo = geometry as RheologyGeometry;
            DateTime result = DateTime.MinValue;
            if( geo != null )
            {
                if( item == ArGeometryCalibrationState.Inertia )
                {
                    result = geo.ScalarPool[ InertiaCalibrationDateDefinition.ScalarId ].GetDateTime();
                }
                else
                {
                    if( item == ArGeometryCalibrationState.BearingFriction )
                    {
                        result = geo.ScalarPool[ BearingFrictionCalibrationDateDefinition.ScalarId ].GetDateTime();
                    }
                    else
                    {
                        if( item == ArGeometryCalibrationState.Compliance )
                        {
                            result = geo.ScalarPool[ ComplianceCalibrationDateDefinition.ScalarId ].GetDateTime();
                        }
                        else
                        {
                            if (item == ArGeometryCalibrationState.GapTemperatureCompensation)
                            {
                                result = geo.ScalarPool[GapTemperatureCompensationCalibrationDateDefinition.ScalarId].GetDateTime();
                            }
                            else if (item == ArGeometryCalibrationState.LinearCompliance)
                            {
                                result = geo.ScalarPool[LinearComplianceCalibrationDateDefinition.ScalarId].GetDateTime();
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Only two cases produce a value: inertia, converted for display with the variables
        /// handler's preferences, and bearing friction when its scalar exists in the pool. Every
        /// other item, a missing bearing friction scalar or a non-RheologyGeometry returns 0.0, so
        /// 0.0 can mean either a real zero or no value.
        /// </summary>
        public static double GetCalibrationResultsDisplayValue( ArGeometryCalibrationState item, IGeometry geometry )
        {
            var geo = geometry as RheologyGeometry;
            if( geo != null )
            {
                var bucket = geo.ScalarPool;
                if( item == ArGeometryCalibrationState.Inertia )
                {
                    return VariablesManager.Instance.FindVariable(RheologyVariableConstants.Inertia ).ConvertToDisplay( geo.Inertia, ApplicationHelper.VariablesHandler.VariablePreferences ); 
                }
                else
                {
                    if( item == ArGeometryCalibrationState.BearingFriction &&
                        bucket.ContainsScalar( BearingFrictionDefinition.ScalarId ) )
                    {
                        // The display variable is looked up by the scalar id itself, whereas the
                        // inertia branch looks it up by a variable constant.
                        return VariablesManager.Instance.FindVariable(BearingFrictionDefinition.ScalarId ).ConvertToDisplay( bucket[ BearingFrictionDefinition.ScalarId ].GetDouble(), ApplicationHelper.VariablesHandler.VariablePreferences );
                    }
                }
            }

            return 0.0;
        }

        /// <summary>
        /// Static initializers run in textual order, so this array must stay below the four date
        /// definitions it reads. It holds the inertia, bearing friction, compliance and gap
        /// temperature compensation date ids, but not the linear compliance one.
        /// </summary>
        private static readonly Guid[] CalibrationDateScalarIds = new[]
                                                                   {
                                                                       InertiaCalibrationDateDefinition.ScalarId,
                                                                       BearingFrictionCalibrationDateDefinition.ScalarId,
                                                                       ComplianceCalibrationDateDefinition.ScalarId,
                                                                       GapTemperatureCompensationCalibrationDateDefinition.ScalarId
                                                                   };

        /// <summary>
        /// Wraps the private array in a new read-only view on each call, so callers cannot change
        /// the array through it.
        /// </summary>
        public static ReadOnlyCollection<Guid> GetCalibrationDateScalarIds()
        {
            return new ReadOnlyCollection<Guid>( CalibrationDateScalarIds );
        }

        #endregion //GeometryState

        /// <summary>
        /// Only an ArSolidSample reports its break protection; every other geometry, including
        /// null, gives false.
        /// </summary>
        public static bool GetGeometryBreakProtectionEnabled( IGeometry geometry )
        {
            bool breakProtection = false;
            ArSolidSample sampleFixture = geometry as ArSolidSample;
            if( sampleFixture != null )
            {
                breakProtection = sampleFixture.BreakProtectionEnabled;
            }

            return breakProtection;
        }

        #endregion GeometryScalars

        #region Calibration support

        /// <summary>
        /// Returns null when the current geometry does not implement IArGeometryCalibration or its
        /// AllowZeroGap is neither Normal nor Wizard, so callers must handle a null handler. Normal
        /// gives the standard ZeroGapHandler, and Wizard gives the submersion clamps handler.
        /// </summary>
        public static IActivityHandler CreateZeroGapHandler( IInstrumentAr instrument )
        {
            IActivityHandler result = null;
            ArInstrument arInstrument = GetArInstrument( instrument );

            IArGeometryCalibration calibratingGeometry = arInstrument.CurrentGeometry as IArGeometryCalibration;
            if( calibratingGeometry != null )
            {
                switch( calibratingGeometry.AllowZeroGap )
                {
                    case ZeroGapStyle.Normal:
                        result = new ZeroGapHandler( arInstrument );
                        break;

                    case ZeroGapStyle.Wizard:
                        result = new SubmersionClampsZeroGapHandler( arInstrument );
                        break;
                }
            }

            return result;
        }

        #endregion Calibration support

        #region Load/Save Support

        /// <summary>
        /// When DHR data exists, it writes a true flag through WriteLegacyFormatOnly, then the
        /// data, then a GeometryData field linking entityId to the written data's id. Without DHR
        /// data, only the false flag is written.
        /// </summary>
        public static void FastWriteDhrData( IDhrGeometry geometry, IWriter writer, EntityId entityId, object context )
        {
            if( geometry.DhrData != null )
            {
                writer.WriteLegacyFormatOnly( true );
                EntityId? geoDataId = geometry.DhrData.Write( writer, context );
                writer.WriteField( entityId, Fields.GeometryData, geoDataId );
            }
            else
            {
                writer.WriteLegacyFormatOnly( false );
            }
        }

        /// <summary>
        /// For a version below minVersion, nothing is read and DhrData becomes null. Otherwise a
        /// Boolean tells whether a DhrGeometryData follows. When it does, the data is read and
        /// assigned even if its Read returns false, and that false is what this method returns.
        /// Example: thisVersion 3 with minVersion 5 reads nothing and returns true.
        /// </summary>
        public static bool FastReadDhrData( IDhrGeometry geometry, int thisVersion, int minVersion, System.IO.BinaryReader reader, IFastSerializationLog log, object o )
        {
            bool result = true;
            if( thisVersion >= minVersion )
            {
                bool extendDataExists = reader.ReadBoolean();
                if( extendDataExists )
                {
                    DhrGeometryData geoData = new DhrGeometryData();
                    result = geoData.Read( reader, log, o );
                    geometry.DhrData = geoData;
                }
                else
                {
                    geometry.DhrData = null;
                }
            }
            else
            {
                geometry.DhrData = null;
            }

            return result;
        }

        /// <summary>
        /// The destination receives a clone, not the source's object; if Clone returns something
        /// other than a DhrGeometryData, the as-cast yields null. A source without DHR data clears
        /// the destination.
        /// </summary>
        public static void CopyDhrDataFrom( IDhrGeometry source, IDhrGeometry destination )
        {
            if( source.HasDhrData )
            {
                destination.DhrData = source.DhrData.Clone() as DhrGeometryData;
            }
            else
            {
                destination.DhrData = null;
            }
        }

        /// <summary>
        /// An extension method: a geometry counts as linear when both its stress and strain
        /// constants are NaN and it is not a DmaFixture. A null geometry gives false instead of
        /// throwing.
        /// </summary>
        public static bool GetIsLinearGeometry(this RheologyGeometry geometry)
        {
            return geometry != null && Double.IsNaN(geometry.StressConstant) && Double.IsNaN(geometry.StrainConstant) &&
                   !(geometry.Type == GeometryType.DmaFixture);
        }


        #endregion Load/Save Support
    }
}
