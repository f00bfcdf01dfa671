#region

using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentTriosMercuryTGA;
using CalroVex.Mercury.General;
using CalroVex.Mercury.GeneralUI.ResultFiles;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

#endregion

namespace CalroVex.Mercury.TGAUI.ResultsFile
{
    /// <summary>
    /// Manages access to the view for the Mercury TGA results file experiment page.
    /// Inherits from ExperimentBaseViewModel which handles
    /// all of our shared experimental properties for all test modes.
    /// </summary>
    public class MercuryTgaResultsExperimentViewModel : ExperimentBaseViewModel
    {
        #region Fields

        /// <summary>
        /// Initial sample mass in the same unit as SampleSize, filled in only by the
        /// ScalarsAreOriginal getter; it stays 0 until that getter finds the instrument record.
        /// </summary>
        private double _initialWeight;
        private bool _sampleSizeUpdated;

        #endregion

        #region Ctor

        /// <summary>
        ///     Ctor takes instance of IAppDoc so all the data can be bound to the view.
        /// </summary>
        /// <param name="doc"></param>
        public MercuryTgaResultsExperimentViewModel(IAppDoc doc) : base(doc)
        {
            // Check to see if the sample size was updated by the user
            if ((Results.Sample as SampleThermal).SampleSize != 0)
            {
                // A nonzero stored sample size is taken as a user edit; zero leaves the flag
                // false.
                SampleSizeUpdated = true;
            }

            // A results file recorded with an inert pan, opened while connected to a TGA that does
            // not support one, is shown with the original 50 uL pan instead.
            if (((IHasInstrument)MainApp.App).Instrument is TriosMercuryTgaInstrument triosTgaInstrument &&
                triosTgaInstrument.TheMercuryInstrument is InstrumentMercuryTga.TGAInstrument tgaInstrument &&
                PanType == Resources.InertPan 
                && !tgaInstrument.IsInertPanSupported())
            {
                // FirstOrDefault returns null if the pan list has no ORIGINAL_PAN_50UL entry, and
                // the next line then dereferences it.
                Test.SelectedPanType = tgaInstrument.PanTypesList
                   .FirstOrDefault(x => x.PanType == MercuryPanTypesEnum.ORIGINAL_PAN_50UL);
                PanType = Test.SelectedPanType.UserDescription;
            }
        }

        #endregion

        #region Properties (for the View to Bind to)

        /// <summary>
        /// Raises change notification on every set, even when the value is unchanged.
        /// </summary>
        public bool SampleSizeUpdated
        {
            get => _sampleSizeUpdated;
            set
            {
                _sampleSizeUpdated = value;
                OnPropertyChanged(nameof(SampleSizeUpdated));
            }
        }

        /// <inheritdoc />
        public override List<KeyValuePair<MercuryTestMode, string>> TestModeList => InstrumentMercuryTypesTga.TgaTestModes.AllTestModeList;

        #endregion

        #region Command Handlers

        /// <inheritdoc />
        public override void OnResetSample(object o)
        {
            // The base reset runs first so the initial weight below overwrites whatever sample
            // mass it restored.
            base.OnResetSample(null);

            // Restore the sample mass to the initial weight
            SampleMassScalar = _initialWeight;
        }

        /// <inheritdoc />
        public override bool ScalarsAreOriginal
        {
            // This getter also refreshes _initialWeight, so OnResetSample restores the right mass
            // only after it has been read at least once.
            get
            {
                // Set a Thermal Sample
                SampleThermal thermalSample = Results.Sample as SampleThermal;

                // Read the initial weight recorded by the instrument
                InstrumentMercuryTypesTga.Actions.Commands.CORTEX.TGACmdGetInitialWeightResponse tgaCmdInitialWeightResp =
                    new InstrumentMercuryTypesTga.Actions.Commands.CORTEX.TGACmdGetInitialWeightResponse();
                // Only the first record with this substatus is used.
                MercuryGetRecord recordInitialWeight = Results.Records.OfType<MercuryGetRecord>()
                    .FirstOrDefault(x => x.Substatus == 0x0200000Au);
                // The first 4 bytes of the record data are skipped before decoding; the decode is
                // protocol-version aware and its exception is ignored, leaving the previous
                // _initialWeight on failure.
                if (recordInitialWeight != null && MercuryDeviceSupport.InstrumentItemBase.FromBinary(tgaCmdInitialWeightResp,
                    recordInitialWeight.Data.GetRange(4, recordInitialWeight.Data.Count() - 4), Results.InstrumentProtocolVersion, out Exception exception))
                {
                    // Milligrams scaled by 1e-6, e.g. 12.5 mg becomes 0.0000125, matching the
                    // SampleSize unit.
                    _initialWeight = tgaCmdInitialWeightResp.Weight_mg * .000001;
                }

                // Tolerance of 1e-9 in SampleSize units; a missing or non-thermal sample never
                // counts as original.
                return base.ScalarsAreOriginal
                       && thermalSample != null &&Math.Abs(thermalSample.SampleSize - _initialWeight) < 1e-9;
            }
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override IPrintSampleText GetPrintHelper(IAppDoc doc)
        {
            return new MercuryTgaPrintHelper(doc);
        }

        #endregion
    }
}
