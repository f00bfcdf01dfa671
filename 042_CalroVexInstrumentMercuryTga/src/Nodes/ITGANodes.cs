/*
 * Declares the TGA-specific contracts for three nodes. The autosampler can move a pan to the front
 * or punch a pan at a tray location, and it reports pan-punch calibration. The cortex holds the
 * furnace end-sequence, instrument-type, bulb-kit and inert-pan settings. The PCU reports punch
 * sensor voltage and force, furnace type, pan-move status and the pan currently moving.
 */
using System;
using CalroVex.InstrumentMercuryTga.Nodes.Transducer;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.Thermal.Mercury.Tga.Model.InstrumentService.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTga.Nodes
{
    public interface ITGAASNode : IMercuryAutoSampler
    {
        TGAAutoSamplerOption SelectedAutoSamplerOption { get; set; }

        /// <summary>
        /// onCompletion defaults to null, so callers that need no completion notice can omit it;
        /// PunchPan has the same shape and also returns a bool straight away.
        /// </summary>
        bool PanToFront(int location, System.Action<bool> onCompletion = null);

        bool PunchPan(int location, Action<bool> onCompletion = null);

        MercuryPanTypesEnum LoadedPanTypesEnum { get; }

        bool PanPunchAvailable { get; set; }

        MercuryResponse GetPanPunchCalibration();

    }

    public interface ITGACortex
    {
        Boolean OpenFurnaceEndSequence { get; set; }
        GdmInstrumentTypes GdmInstrumentType { get; set; }
        Boolean IsInertPanTypeEnabled { get; set; }

        /// <summary>
        /// isPanEnabled is an int rather than a bool, and the enabled state is read back separately
        /// through GetInertPanEnabled and IsInertPanTypeEnabled.
        /// </summary>
        TGACmdSetInertPanDataResponse SetInertPanData(int isPanEnabled, float purgeFlowRate, float purgeTimeInMinutes);

        TGACmdGetInertPanEnabledResponse GetInertPanEnabled();

        MercuryTGABulbKitSelectionEnum BulbKitSelection { get; set; }
    }


    public interface ITGAPCU : IMercuryPCU
    {
        float PunchSensorVoltage { get; }

        float PunchSensorForce { get; }

        bool AuxiliaryHeaterEnabled { get; set; }

        InstrumentMercuryTypesTga.Actions.Commands.PCU.TgaFurnaceTypes FurnaceType { get;  }
        InstrumentMercuryTypesTga.Statuses.PanMoveStatuses PanMoveStatus { get; }

        Int32 CurrentMovingPan { get; }

        bool ContinueSequencePanError { get; set; }

    }

}
