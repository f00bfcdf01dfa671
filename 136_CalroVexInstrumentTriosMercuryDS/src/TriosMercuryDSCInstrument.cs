using System;
using System.Collections.Generic;
using System.ComponentModel;

using CalroVex.General;
using CalroVex.Mercury.General;
using CalroVex.Mercury.GeneralUI;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms.Tzero;

using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.Dsc.Model.InstrumentService.InstrumentMercuryTypesDsc;

using CalroVex.AppCommonContainer;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.MercuryCommonTestService;
using CalroVex.ThermalCommon;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.XmlRpc;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    /// <summary>
    /// Trios Mercury DSC instrument class.
    /// </summary>
    public partial class TriosMercuryDSCInstrument : TriosMercuryCommonInstrument, IToolWindowProvider,
        IInstrumentDataImportSupport, IHasAutoPilotEnvironmentSettings, IInstrumentSupportsConnectedBalance,
        IDataSupportsIntelligentAnalysis
    {
        private List<MercuryHeatCpStandard> _heatCpStandardList = null;
        private MercuryRealTimePanel _panel = null;
        private List<MercuryTemperatureKCellStandard> _temperatureStandardList = null;

        /// <summary>
        /// Keyed by request name. Item1 gives the return location for the pan; Item2 takes a pan
        /// number and a fire-and-forget flag and returns whether the move was accepted. A duplicate
        /// key passed to Add throws, so each name may be registered only once per instance.
        /// </summary>
        private readonly Dictionary<string, (Func<int>, Func<int, bool, bool>)> _mapForLoadRequests =
            new Dictionary<string, (Func<int>, Func<int, bool, bool>)>();

        /// <summary>
        /// Same layout as the load map, except the move takes only the fire-and-forget flag,
        /// because an unload acts on whatever pan is currently in the cell.
        /// </summary>
        private readonly Dictionary<string, (Func<int>, Func<bool, bool>)> _mapForUnloadRequests =
            new Dictionary<string, (Func<int>, Func<bool, bool>)>();

        private List<Guid> _variablesToHideFromUser = new List<Guid>();

        /// <summary>
        /// Maximum value of pans that an autosampler can contain.
        /// </summary>
        public const int PanNumberMax = 60;

        #region Constructor

        public override bool SupportsAutoPilot => true;

        /// <summary>
        /// Runs once per type, before the first instance is created, so every analysis below is
        /// registered with AnalysisManager before any instrument can produce data that needs it.
        /// </summary>
        static TriosMercuryDSCInstrument()
        {
            // The common thermal variables are loaded before the transformations are registered,
            // so they are available to those transformations.
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();

            AnalysisManager.Instance.RegisterTransformation(new BaselineVerificationManufacturingTransformation());
            
            AnalysisManager.Instance.RegisterTransformation(new BaselineVerificationUserTransformation());
            
            AnalysisManager.Instance.RegisterTransformation(new StabilityVerificationManufacturingTransformation());
            
            AnalysisManager.Instance.RegisterTransformation(new MercuryT1Transformation());
            
            AnalysisManager.Instance.RegisterTransformation(new MercuryTZeroTransformation());
            
            AnalysisManager.Instance.RegisterTransformation(new MercuryTempCalSetTransformationDsc());
            
            AnalysisManager.Instance.RegisterTransformation(new MercuryHeatCapCalTransformation());

            AnalysisManager.Instance.RegisterTransformation(new HeatCapacityThreeRunsTransformation());
            
            AnalysisManager.Instance.RegisterTransformation(new MergePotentiostatDataTransformationDsc());
        }

        /// <summary>
        /// Constructor for TriosMercuryDSCInstrument.
        /// </summary>
        /// <param name="uiHandler">The IUIHandler for this instrument to use when apropos.</param>
        /// <param name="instAccess">The access level for the instrument</param>
        /// <param name="isMultiSample">Specify whether this instrument will host a DSC multisample TriosApp instance</param>
        public TriosMercuryDSCInstrument(IUIHandler uiHandler, INST_ACCESS instAccess, bool isMultiSample = false)
            : base(uiHandler, instAccess)
        {
            // Stored before the maps are built because later members branch on it. Multi-sample
            // instances keep only the request maps and skip the setup after them.
            _isMultiSample = isMultiSample;

            // Bootstrap the instrument dlls
            BootstrapperSingleton.TheBootstrapper = CreateBootstrapper();

            #region Load API mapping

            if (isMultiSample)
            {
                // The cast throws InvalidCastException when the autosampler is not a multi-sample
                // node. The isMultiSample flag has to match the hardware model.
                var instrument = (DSCMultiSampleASNode)TheMercuryInstrument.AutoSampler;
                _mapForLoadRequests.Add("LOAD_SAMPLE_PAN_A", ( // Function that returns the Sample return location
                    () => instrument.SampleReturnLocation,
                    // Function that fires off a request to load the sample pan.  If the second argument is true,
                    // 'fire and forget' is used.  Otherwise, we use an event handler.
                    (pan, ff) =>
                    {
                        if (ff)
                        {
                            // In fire-and-forget mode the no-op callback lets the call return
                            // without waiting, and success is reported as true whatever the move
                            // later does. 520, 521 and 522 select the sample A, B and C cells;
                            // these numbers must stay in step with the matching unload entries.
                            instrument.LoadPan(pan, 520/*sample A Position*/, true, _ => { });
                            return true;
                        }

                        return instrument.LoadPan(pan, 520/*sample A Position*/, true);
                    }
                ));
                _mapForLoadRequests.Add("LOAD_SAMPLE_PAN_B", ( // Function that returns the Sample return location
                    () => instrument.SampleBReturnLocation,
                    // Function that fires off a request to load the sample pan.  If the second argument is true,
                    // 'fire and forget' is used.  Otherwise, we use an event handler.
                    (pan, ff) =>
                    {
                        if (ff)
                        {
                            instrument.LoadPan(pan, 521/*Sample B position*/, true, _ => { });
                            return true;
                        }

                        return instrument.LoadPan(pan, 521/*Sample B position*/, true);
                    }
                ));
                _mapForLoadRequests.Add("LOAD_SAMPLE_PAN_C", ( // Function that returns the Sample return location
                    () => instrument.SampleCReturnLocation,
                    // Function that fires off a request to load the sample pan.  If the second argument is true,
                    // 'fire and forget' is used.  Otherwise, we use an event handler.
                    (pan, ff) =>
                    {
                        if (ff)
                        {
                            instrument.LoadPan(pan, 522/*sample C position*/, true, _ => { });
                            return true;
                        }

                        return instrument.LoadPan(pan, 522/*sample C position*/, true);
                    }
                ));
                // The reference pan is handled through the single-sample DSCASNode members, so the
                // multi-sample node is cast to that base here.
                _mapForLoadRequests.Add("LOAD_REF_PAN", ( // Function that returns the Reference return location
                    () => ((DSCASNode)instrument).ReferenceReturnLocation,
                    // Function that fires off a request to load the reference pan.  If the second argument is true,
                    // 'fire and forget' is used.  Otherwise, we use an event handler.
                    (pan, ff) =>
                    {
                        // In this branch, and in the other fire-and-forget branches, true means
                        // only that the request was sent.
                        if (ff)
                        {
#pragma warning disable CA1416
                            ((DSCASNode)instrument).LoadReference(pan, _ => { });
#pragma warning restore CA1416
                            return true;
                        }
#pragma warning disable CA1416
                        return ((DSCASNode)instrument).LoadReference(pan);
#pragma warning restore CA1416
                    }
                ));

                //Unload operations
                _mapForUnloadRequests.Add("UNLOAD_SAMPLE_PAN_A", ( // Function that returns the Sample return location
                    () => instrument.SampleReturnLocation,
                    // Function that fires off a request to unload the sample pan.  If the argument is true,
                    // 'fire and forget' is used.  Otherwise, we use an event handler.
                    ff =>
                    {
                        if (ff)
                        {
                            // The pan goes back to the return location read at the time of the
                            // call, not a value captured when the map was built, so later changes
                            // to SampleReturnLocation are honoured.
                            instrument.UnloadPan(520/*sample A Position*/, instrument.SampleReturnLocation, _ => { },
                                true);
                            return true;
                        }

                        return instrument.UnloadPan(520/*sample A Position*/, instrument.SampleReturnLocation, null,
                            true);
                    }
                ));
                _mapForUnloadRequests.Add("UNLOAD_SAMPLE_PAN_B", ( // Function that returns the Sample return location
                    () => instrument.SampleBReturnLocation,
                    // Function that fires off a request to unload the sample pan.  If the argument is true,
                    // 'fire and forget' is used.  Otherwise, we use an event handler.
                    ff =>
                    {
                        if (ff)
                        {
                            instrument.UnloadPan(521/*Sample B position*/, instrument.SampleBReturnLocation, _ => { },
                                true);
                            return true;
                        }

                        return instrument.UnloadPan(521/*Sample B position*/, instrument.SampleBReturnLocation, null,
                            true);
                    }
                ));
                _mapForUnloadRequests.Add("UNLOAD_SAMPLE_PAN_C", ( // Function that returns the Sample return location
                    () => instrument.SampleCReturnLocation,
                    // Function that fires off a request to unload the sample pan.  If the argument is true,
                    // 'fire and forget' is used.  Otherwise, we use an event handler.
                    ff =>
                    {
                        if (ff)
                        {
                            instrument.UnloadPan(522/*sample C position*/, instrument.SampleCReturnLocation, _ => { },
                                true);
                            return true;
                        }

                        return instrument.UnloadPan(522/*sample C position*/, instrument.SampleCReturnLocation, null,
                            true);
                    }
                ));
                // The reference unload uses the same DSCASNode path as the reference load above.
                _mapForUnloadRequests.Add("UNLOAD_REF_PAN", ( // Function that returns the Reference return location
                    () => ((DSCASNode)instrument).ReferenceReturnLocation,
                    // Function that fires off a request to unload the reference pan.  If the argument is true,
                    // 'fire and forget' is used.  Otherwise, we use an event handler.
                    ff =>
                    {
                        if (ff)
                        {
#pragma warning disable CA1416
                            ((DSCASNode)instrument).UnloadReference(_ => { }, true);
#pragma warning restore CA1416
                            return true;
                        }
#pragma warning disable CA1416
                        return ((DSCASNode)instrument).UnloadReference(null, true);
#pragma warning restore CA1416
                    }
                ));

                /*
                 * Legacy key from before samples A, B and C were supported
                 */
                _mapForLoadRequests.Add("LOAD_SAMPLE_PAN", ( // Function that returns the Sample return location
                    () => instrument.SampleReturnLocation,
                    // Function that fires off a request to load the sample pan.  If the second argument is true,
                    // 'fire and forget' is used.  Otherwise, we use an event handler.
                    (pan, ff) =>
                    {
                        if (ff)
                        {
                            instrument.LoadPan(pan, 520/*sample A Position*/, true, _ => { });
                            return true;
                        }

                        return instrument.LoadPan(pan, 520/*sample A Position*/, true);
                    }
                ));
                /*
                 * Unloading works for either A or B or C
                 */
                _mapForUnloadRequests.Add("UNLOAD_SAMPLE_PAN", ( // Function that returns the Sample return location
                    () => 1,
                    // Function that fires off a request to unload the sample pans.  If the argument is true,
                    // 'fire and forget' is used.  Otherwise, we use an event handler.
                    ff =>
                    {
                        if (ff)
                        {
                            instrument.UnloadAllSamples(_ => { }, true);
                            return true;
                        }

                        return instrument.UnloadAllSamples(null, true);
                    }
                ));
            }
            else
            {
                // In single-sample mode the autosampler has to be a DSCASNode, otherwise this cast
                // throws. Only the four unlettered keys are registered here, so lettered A, B or C
                // keys are absent in this mode.
                var instrument = (DSCASNode)TheMercuryInstrument.AutoSampler;
                _mapForLoadRequests.Add("LOAD_SAMPLE_PAN", ( // Function that returns the Sample return location
                    () => instrument.SampleReturnLocation,
                    // Function that fires off a request to load the sample pan.  If the second argument is true,
                    // 'fire and forget' is used.  Otherwise, we use an event handler.
                    (pan, ff) =>
                    {
                        if (ff)
                        {
                            instrument.LoadSample(pan, _ => { });
                            return true;
                        }

                        return instrument.LoadSample(pan);
                    }
                ));
                _mapForLoadRequests.Add("LOAD_REF_PAN", ( // Function that returns the Reference return location
                    () => instrument.ReferenceReturnLocation,
                    // Function that fires off a request to load the reference pan.  If the second argument is true,
                    // 'fire and forget' is used.  Otherwise, we use an event handler.
                    (pan, ff) =>
                    {
                        if (ff)
                        {
                            instrument.LoadReference(pan, _ => { });
                            return true;
                        }

                        return instrument.LoadReference(pan);
                    }
                ));
                _mapForUnloadRequests.Add("UNLOAD_SAMPLE_PAN", ( // Function that returns the Sample return location
                    () => instrument.SampleReturnLocation,
                    // Function that fires off a request to unload the sample pan.  If the argument is true,
                    // 'fire and forget' is used.  Otherwise, we use an event handler.
                    ff =>
                    {
                        if (ff)
                        {
                            instrument.UnloadSample(_ => { }, true);
                            return true;
                        }

                        return instrument.UnloadSample(null, true);
                    }
                ));
                _mapForUnloadRequests.Add("UNLOAD_REF_PAN", ( // Function that returns the Reference return location
                    () => instrument.ReferenceReturnLocation,
                    // Function that fires off a request to unload the reference pan.  If the argument is true,
                    // 'fire and forget' is used.  Otherwise, we use an event handler.
                    ff =>
                    {
                        if (ff)
                        {
                            instrument.UnloadReference(_ => { }, true);
                            return true;
                        }

                        return instrument.UnloadReference(null, true);
                    }
                ));
            }

            #endregion

            // Multi-sample instances return here, so they never fill the signal dictionary and
            // never create _command_proxy. Code that uses the proxy must allow for it being null
            // in this mode.
            if (isMultiSample)
            {
                return;
            }

            #region Auto-populate built-in variables into the ISupportsDataSignals dictionary

            // Any exception while filling the signal dictionary is swallowed, so construction
            // carries on and creates the run proxy even if the dictionary is left empty or partly
            // filled.
            try
            {
                DscSignalToVariableDictionary.PopulateSignalToVariableDictionary();
            }
            catch (Exception)
            {
            }

            #endregion

            _command_proxy = new MercuryDSCInstrRunProxy(this);
        }

        /// <summary>
        /// Create an instance of the dsc bootstrapper. 
        /// </summary>
        /// <returns>An instance of the dsc bootstrapper</returns>
        protected virtual MercuryDscBootstrapper.Bootstrapper CreateBootstrapper()
        {
            return new MercuryDscBootstrapper.Bootstrapper(this);
        }

        #endregion constructor

        #region - Model support

        /// <summary>
        /// The native instrument object that will be used to program and control DSC mercury instrument
        /// </summary>
        public override IMercuryInstrument TheMercuryInstrument
        {
            get
            {
                // Created on first access; after that the same DSCInstrument is returned. Syslog
                // is initialised before the logger is attached to the new instrument.
                if (_theMercuryInstrument == null)
                {
                    _theMercuryInstrument = new DSCInstrument();
                    InitializeSyslog();
                    _theMercuryInstrument.Log = new MercuryLogger();
                }

                return _theMercuryInstrument;
            }
        }

        public override IInstrumentItemSegmentFactory TheMercurySegmentFactory => DSCInstrumentItemSegmentFactory.Instance;

        #endregion

        /// <summary>
        /// Virtual so a derived instrument can turn off connected-balance support.
        /// </summary>
        public virtual bool IsConnectedBalanceSupported
        {
            get { return true; }
        }

        #region Calibration support members

        #region Temperature Cal support members

        /// <summary>
        /// The temperature standard currently being used.  Address this list by temperature value.
        /// </summary>
        public override List<MercuryTemperatureKCellStandard> TemperatureStandardsList
        {
            get
            {
                // Built on first read and passed to the test service at the same time, so both
                // hold the same list object. A setter call replaces the list in both places.
                if (_temperatureStandardList == null)
                {
                    _temperatureStandardList = GetTemperatureStandardsList();
                    ((ITestSupport)TheTestService).TemperatureStandardList = _temperatureStandardList; /*Updating Test support*/
                }

                return _temperatureStandardList;
            }
            set
            {
                _temperatureStandardList = value;
                ((ITestSupport)TheTestService).TemperatureStandardList = value;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so a caller that edits it changes the defaults for
        /// this instance.
        /// </summary>
        public override List<MercuryTemperatureKCellStandard> DefaultTemperatureKCellStandards => _defaultTempCal;

        /// <summary>
        /// Each entry gives the standard, its display name, and two numbers. The first number
        /// follows the standard's transition temperature in °C, for example Indium 156.598 and
        /// Water 0.01.
        /// </summary>
        private List<MercuryTemperatureKCellStandard> _defaultTempCal = new List<MercuryTemperatureKCellStandard>()
        {
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Indium, ThermalResources.Properties.Resources.Indium, 156.598f, 28.71f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Cyclopentane, ThermalResources.Properties.Resources.Cyclopentane, -93.50f, 8.60f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Adamantane, ThermalResources.Properties.Resources.Adamantane, -65.54f, 20.57f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Mercury, ThermalResources.Properties.Resources.Mercury, -38.83f, 11.44f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Water, ThermalResources.Properties.Resources.Water, 0.01f, 335.0f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Tin, ThermalResources.Properties.Resources.Tin, 231.93f, 60.6f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Lead, ThermalResources.Properties.Resources.Lead, 327.5f, 23.1f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Zinc, ThermalResources.Properties.Resources.Zinc, 419.53f, 108.0f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Aluminum, ThermalResources.Properties.Resources.Aluminum, 660.33f, 400.1f)
        };

        #endregion

        #region Heat Cp support members

        private const string HeatCapacityFileName = "HeatCpStandards.std";

        /// <summary>
        /// Each standard gives a display name, two limits, and a temperature-to-value table. The
        /// sapphire table runs from -183.15 to 766.85 and the polystyrene table from -200 to 72.25,
        /// with nearly all polystyrene points 2.75 apart. Float keys mean a lookup must use exactly
        /// these values. Because the table is a Dictionary, any interpolation has to sort the keys
        /// itself and cannot rely on the order they were entered.
        /// </summary>
        public List<MercuryHeatCpStandard> DefaultHeatCpStandards =
            new List<MercuryHeatCpStandard>(new[]
            {
                new MercuryHeatCpStandard(
                    DefaultStandardsEnum.SapphireHeatCap,
                    ThermalResources.Properties.Resources.Sapphire,
                    750,
                    -200,
                    new Dictionary<float, float>()
                    {
                        {-183.15f, 0.0949f}, {-173.15f, 0.1261f}, {-163.15f, 0.1603f}, {-153.15f, 0.1968f},
                        {-143.15f, 0.2349f},
                        {-133.15f, 0.2739f}, {-123.15f, 0.3134f}, {-113.15f, 0.3526f}, {-103.15f, 0.3913f},
                        {-93.15f, 0.4291f},
                        {-83.15f, 0.4659f}, {-73.15f, 0.5014f}, {-63.15f, 0.5356f}, {-53.15f, 0.5684f},
                        {-43.15f, 0.5996f},
                        {-33.15f, 0.6294f}, {-23.15f, 0.6579f}, {-13.15f, 0.6848f}, {-3.15f, 0.7103f}, {0.0f, 0.718f},
                        {6.85f, 0.7343f}, {16.85f, 0.7572f}, {26.85f, 0.7788f}, {36.85f, 0.7994f}, {46.85f, 0.8188f},
                        {56.85f, 0.8373f}, {66.85f, 0.8548f}, {76.85f, 0.8713f}, {86.85f, 0.8871f}, {96.85f, 0.9020f},
                        {106.85f, 0.9161f}, {116.85f, 0.9296f}, {126.85f, 0.9423f}, {136.85f, 0.9545f},
                        {146.85f, 0.9660f},
                        {156.85f, 0.9770f}, {166.85f, 0.9875f}, {176.85f, 0.9975f}, {186.85f, 1.0070f},
                        {196.85f, 1.0161f},
                        {206.85f, 1.0247f}, {216.85f, 1.0330f}, {226.85f, 1.0409f}, {236.85f, 1.0484f},
                        {246.85f, 1.0557f},
                        {256.85f, 1.0627f}, {266.85f, 1.0692f}, {276.85f, 1.0756f}, {286.85f, 1.0817f}, {296.85f, 1.0876f
                        }, {306.85f, 1.0932f}, {316.85f, 1.0987f}, {326.85f, 1.1038f}, {336.85f, 1.1089f},
                        {346.85f, 1.1137f},
                        {356.85f, 1.1183f}, {366.85f, 1.1228f}, {376.85f, 1.1271f}, {386.85f, 1.1313f}, {396.85f, 1.1353f
                        }, {406.85f, 1.1393f}, {416.85f, 1.1431f}, {426.85f, 1.1467f}, {446.85f, 1.1538f},
                        {466.85f, 1.1604f},
                        {486.85f, 1.1667f}, {506.85f, 1.1726f}, {526.85f, 1.1783f}, {546.85f, 1.1837f}, {566.85f, 1.1888f
                        }, {586.85f, 1.1937f}, {606.85f, 1.1985f}, {626.85f, 1.2030f}, {646.85f, 1.2074f},
                        {666.85f, 1.2117f},
                        {686.85f, 1.2159f}, {706.85f, 1.2198f}, {726.85f, 1.2237f}, {746.85f, 1.2275f}, {766.85f, 1.2321f
                        }
                    }),
                new MercuryHeatCpStandard(
                    DefaultStandardsEnum.PolystyreneHeatCap,
                    ThermalResources.Properties.Resources.Polystyrene,
                    75,
                    -200,
                    new Dictionary<float, float>()
                    {
                        {-200.00f, 0.3659f}, {-197.25f, 0.3759f}, {-194.5f, 0.3857f}, {-191.75f, 0.3954f},
                        {-189.00f, 0.405f},
                        {-186.25f, 0.4144f}, {-183.5f, 0.4238f}, {-180.75f, 0.4330f}, {-178.00f, 0.4421f},
                        {-175.25f, 0.4512f}, {-172.5f, 0.4602f}, {-169.75f, 0.4690f}, {-167.00f, 0.4779f},
                        {-164.25f,
                            0.4867f}, {-161.5f, 0.4959f}, {-158.75f, 0.5052f}, {-156.00f, 0.5145f}, {-153.25f, 0.5238f},
                        {-150.5f, 0.5328f}, {-147.75f, 0.5417f}, {-145.00f, 0.5503f}, {-142.25f, 0.5592f},
                        {-139.5f,
                            0.5684f}, {-136.75f, 0.5776f}, {-134.00f, 0.5870f}, {-131.25f, 0.5964f}, {-128.50f, 0.6058f},
                        {-125.75f, 0.6152f}, {-123.00f, 0.6247f}, {-120.25f, 0.6343f}, {-117.50f, 0.6439f},
                        {-114.75f, 0.6536f}, {-112.00f, 0.6633f}, {-109.25f, 0.6731f}, {-106.50f, 0.6830f},
                        {-103.75f,
                            0.6929f}, {-101.00f, 0.7029f}, {-98.25f, 0.7129f}, {-95.50f, 0.7231f}, {-92.75f, 0.7333f},
                        {-90.00f, 0.7436f}, {-87.25f, 0.7539f}, {-84.50f, 0.7643f}, {-81.75f, 0.7748f},
                        {-79.00f,
                            0.7854f}, {-76.25f, 0.7961f}, {-73.50f, 0.8068f}, {-70.75f, 0.8175f}, {-68.00f, 0.8284f},
                        {-65.25f, 0.8392f}, {-62.50f, 0.8502f}, {-59.75f, 0.8613f}, {-57.00f, 0.8724f},
                        {-54.25f, 0.8836f},
                        {-51.50f, 0.8949f}, {-48.75f, 0.9061f}, {-46.00f, 0.9175f}, {-43.25f, 0.9289f}, {-40.50f, 0.9405f
                        }, {-37.75f, 0.9520f}, {-35.00f, 0.9638f}, {-32.25f, 0.9755f}, {-29.50f, 0.9870f},
                        {-26.75f, 0.9987f},
                        {-24.00f, 1.0103f}, {-21.25f, 1.0220f}, {-18.50f, 1.0339f}, {-15.75f, 1.0458f}, {-13.00f, 1.0578f
                        }, {-10.25f, 1.0697f}, {-7.50f, 1.0815f}, {-4.75f, 1.0934f}, {-2.00f, 1.1053f}, {0.75f, 1.1171f},
                        {3.50f, 1.1290f}, {6.25f, 1.1409f}, {9.00f, 1.1529f}, {11.75f, 1.1651f}, {14.50f, 1.1773f},
                        {17.25f, 1.1895f}, {20.00f, 1.2016f}, {22.75f, 1.2138f}, {25.50f, 1.2259f}, {28.25f, 1.2380f},
                        {31.00f, 1.2501f}, {33.75f, 1.2623f}, {36.50f, 1.2745f}, {39.25f, 1.2868f}, {42.00f, 1.2991f},
                        {44.75f, 1.3117f}, {47.50f, 1.3240f}, {50.25f, 1.3362f}, {53.00f, 1.3484f}, {55.75f, 1.3604f},
                        {58.50f, 1.3727f}, {61.25f, 1.3851f}, {64.00f, 1.3975f}, {66.75f, 1.4100f}, {69.50f, 1.4224f},
                        {72.25f, 1.4348f}
                    }),
            });

        /// <summary>
        /// The heat capacity standard currently being used.  Address this list by temperature value.
        /// </summary>
        public List<MercuryHeatCpStandard> HeatCpStandardsList
        {
            get
            {
                // Unlike TemperatureStandardsList, the getter does not cache the loaded list.
                // Until the setter is called, every read calls GetHeatCpStandardsList again and
                // may return a new list each time.
                if (_heatCpStandardList != null)
                {
                    return _heatCpStandardList;
                }

                return GetHeatCpStandardsList();
            }
            set
            {
                // Passes the list to the test service as well, so both hold the same object.
                _heatCpStandardList = value;
                ((ITestSupport)TheTestService).HeatCpStandardsList =
                    value; //Update the changes to MercuryCommonTestService of Mercury Container
            }
        }

        /// <summary>
        /// This is the string key to be to the _infoExtns dict in the TriosApp to tell TriosMercury to
        /// replace all reference pans with the latest reference pan and mass values.
        /// </summary>
        private const string InfoExReplaceEntireReferencePans = "REPLACE_ENTIRE_REFERENCE_PANS";

        #endregion

        #endregion

        #region decoupling UI and Live mode

        private bool _isMultiSample;

        #endregion End --decoupling UI and Live mode

        #region Methods for async tasks

        /// <summary>
        /// These fields keep state between steps of the async enable sequence, including the
        /// lid-open wait and the property-changed handler that listens for the lid to open.
        /// </summary>
        private bool _pcaEnableAsyncInProgress;
        private bool _pcaEnableAwaitingLidOpen;
        private PropertyChangedEventHandler _pcaEnableLidPropertyChangedHandler;

        #endregion

        #region - Autopilot settings

        /// <summary>
        /// Static, so the autopilot settings are shared by every instance of this instrument.
        /// </summary>
        private static IReadOnlyCollection<AutoPilotEnvironmentSetting> _autoPilotSettings;
        #endregion
    }
}
