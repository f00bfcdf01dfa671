/*
 * Names the kinds of procedure as enum members with explicit values from 0 to 34. Each member
 * carries a Description text, mostly an upper-case token that differs from the member name, such
 * as "C-RS" for ContinuousRelaxationSpectrum.
 */
using System.ComponentModel;

namespace ZalsaNex
{
    public enum ProcedureType
    {
        /// <summary>
        /// Undefined is the zero and default value and is kept apart from None at 1, so an unset
        /// value and an explicit none stay distinguishable.
        /// </summary>
        [Description("Undefined")]
        Undefined = 0,
        [Description("NONE")]
        None = 1,
        [Description("OSCILLATION")]
        Oscillation = 2,
        [Description("FLOW")]
        Flow = 3,
        [Description("STEP")]
        Step = 4,
        [Description("OTHER")]
        Other = 5,
        [Description("CONDITIONING")]
        Conditioning = 6,
        [Description("SCRIPT")]
        Script = 7,
        [Description("TTS")]
        TTS = 8,
        [Description("RELAXATION-SPECTRUM")]
        RelaxationSpectrum = 9,
        [Description("C-RS")]
        ContinuousRelaxationSpectrum = 10,
        [Description("LRM")]
        LRM = 11,
        [Description("MEMORY-FUNCTION")]
        MemoryFunction = 12,
        [Description("MWD")]
        MWD = 13,
        [Description("RETARDATION-SPECTRUM")]
        RetardationSpectrum = 14,
        [Description("ANALYSIS")]
        Analysis = 15,
        [Description("C-RTS")]
        ContinuousRetardationSpectrum = 16,
        /// <summary>
        /// These NG members run from 17 to 21, whereas InstrumentType numbers its NG members 10 to
        /// 14, so a numeric cast of NGDMA (17) to InstrumentType lands on an unnamed value rather
        /// than on its NGDMA.
        /// </summary>
        [Description("NG-DMA")]
        NGDMA = 17,
        [Description("NG-DSC")]
        NGDSC = 18,
        [Description("NG-SDT")]
        NGSDT = 19,
        [Description("NG-TGA")]
        NGTGA = 20,
        [Description("NG-TMA")]
        NGTMA = 21,
        [Description("Orche")]
        Orche = 22,
        [Description("FREQUENCY-SPECTRUM")]
        FrequencySpectrum = 23,
        [Description("Oscillation Harmonic Summary")]
        OscillationHarmonicSummary = 24,
        /// <summary>
        /// Values 25 to 34 form two blocks of five in the same order, so each TGA kind equals its
        /// DSC counterpart plus five, for example DSCKinetics 29 and TGAKinetics 34.
        /// </summary>
        [Description("Discovery 3 Series DSC Standard")]
        DSCStandard = 25,
        [Description("Discovery 3 Series DSC Calibration")]
        DSCCalibration =26,
        [Description("Discovery 3 Series DSC Modulated")]
        DSCModulated =27,
        [Description("Discovery 3 Series DSC Diagnostics")]
        DSCDiagnostics =28,
        [Description("Discovery 3 Series DSC Kinetics")]
        DSCKinetics =29,
        [Description("Discovery 3 Series TGA Standard")]
        TGAStandard =30,
        [Description("Discovery 3 Series TGA Calibration")]
        TGACalibration =31,
        [Description("Discovery 3 Series TGA Modulated")]
        TGAModulated =32,
        [Description("Discovery 3 Series TGA Diagnostics")]
        TGADiagnostics =33,
        [Description("Discovery 3 Series TGA Kinetics")]
        TGAKinetics =34
    }
}
