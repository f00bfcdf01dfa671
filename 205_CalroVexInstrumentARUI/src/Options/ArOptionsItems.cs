/*
 * Builds the ordered list of option sub-forms for one instrument and the group title shown above
 * them. The constructor decides membership once from the instrument's online state, accessories,
 * supported test types and capabilities; OptionItems then hands out that fixed list, and Title
 * picks a header resource from the instrument-type flags captured at construction.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.AR.InstrumentARUI.Options;
using CalroVex.Utils;

namespace CalroVex.InstrumentARUI.Options
{
    internal class ArOptionsItems : IOptionItem
    {
        private readonly List<IOptionSubForm> _subForms;
        private readonly bool _IsDcrInstrument;

        /// <summary>
        /// Initialised to false and, being get-only, never changes.
        /// </summary>
        public bool AvailableOffline { get; } = false;

        public ArOptionsItems(IInstrumentAr instrument)
        {
            _subForms = new List<IOptionSubForm> { new ArInfoOptionsHelper(instrument) };
            // Gap, temperature and microscope pages are offered only for an online instrument; the
            // info page always comes first and the five pages after this block are added in every
            // case.
            if (instrument.IsOnline)
            {
                _subForms.Add(new ArGapOptionsHelper(instrument));
                _subForms.Add(new ArTemperatureOptionsHelper(instrument));
                IOptionSubForm microscopeOptions = GetMicroscopeOptions(instrument);
                if (microscopeOptions != null)
                {
                    _subForms.Add(microscopeOptions);
                }
            }
            _subForms.Add(new ArConditioningOptionsHelper(instrument));
            _subForms.Add(new ArFlowOptionsHelper(instrument));
            _subForms.Add(new ArOscillationOptionsHelper(instrument));
            _subForms.Add(new ArAllStepsOptionsHelper(instrument));
            _subForms.Add(new ArSampleOptionsHelper(instrument));
            // The remaining pages depend on what the instrument supports and, when present, follow
            // the sample page in this order.
            if (instrument.CheckIfSupportsTestType(ProcedureType.Manual, (int)ManualProcedureType.Oscillation))
            {
                _subForms.Add(new ArManualOscillationOptionsHelper(instrument));
            }
            
            if (instrument.Supports(InstrumentCapability.InterfacialPump))
            {
                _subForms.Add(new ArInterfacialPumpOptionsHelper(instrument));
            }

            if (instrument.Supports(InstrumentCapability.HiokiLcrMeter))
            {
                _subForms.Add(new ArHiokiLcrMeterOptionsHelper(instrument));
            }

            // Captured for Title, which reads these fields instead of asking the instrument again.
            IsDhrInstrument = instrument.IsDhrInstrument;
            _IsDcrInstrument = instrument.IsDcrInstrument;
        }

        /// <summary>
        /// The DCR flag takes precedence: an instrument reporting both DCR and DHR gets the DCR
        /// header; with neither, the generic options header is used.
        /// </summary>
        public string Title => _IsDcrInstrument 
                                    ? CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.DcrOptionsGroupHeader 
                                    : IsDhrInstrument 
                                        ? CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.DHROptionsGroupHeader 
                                        : CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.OptionsGroupHeader;

        /// <summary>
        /// ToArray copies the list, so callers cannot change the sub-forms through the returned
        /// array.
        /// </summary>
        public IOptionSubForm[] OptionItems => _subForms.ToArray();

        /// <summary>
        /// Gets an instance of <see cref="IOptionSubForm"/> for microscope Options if microscope accessory is installed
        /// else returns null.
        /// </summary>
        /// <param name="instrument"></param>
        /// <returns>An instance of <see cref="IOptionSubForm"/></returns>
        private IOptionSubForm GetMicroscopeOptions(IInstrumentAr instrument)
        {
            // Stays null unless every step succeeds: the instrument exposes accessories, a
            // microscope is selected, it implements IMicroscopeAccessory, and it reports as
            // fitted.
            IOptionSubForm microscopeOptions = null;

            IArInstrumentAccessories arInstrumentWithAccessories = instrument as IArInstrumentAccessories;
            if (arInstrumentWithAccessories != null)
            {
                IArAccessories arAccessories = arInstrumentWithAccessories.Accessories;

                if (arAccessories != null)
                {
                    IMicroscopeAccessory microscopeAccessory =
                        arAccessories.GetSelectedAccessory(ArAccessoryType.Microscope) as IMicroscopeAccessory;
                    if (microscopeAccessory != null)
                    {
                        if (microscopeAccessory.IsFitted)
                        {
                            microscopeOptions = new ArMicroscopeOptionsHelper(instrument);
                        }
                    }
                }
            }

            return microscopeOptions;
        }

        /// <summary>
        /// Tells if the instrument is a Hybrid Instrument.
        /// </summary>
        private bool IsDhrInstrument { get; set; }
    }
}
