using System;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
	/// <summary>
	/// Identifies the test type.
	/// </summary>
	/// <value>see description</value>
	[UINamingConvention(UINamingConvention.LongFormOnly)]
	public enum AresTestID
	{//matching SL_Code\Globals.h::AresTestID -  do not add to, start a new enum and map in AresJunk::PostInitializeIARESInstrument
      /// <summary><c>-1</c> Invalid Test ID</summary>
      [EnumDescription("TestID_Invalid")]                             Invalid = -1,

      /// <summary><c>0</c>Unknown Test ID</summary>
      [EnumDescription("TestID_Unknown")]                             Unknown          = 0,
											
      /// <summary><c>1</c> Constant Speed Steady Test Geometry Motor and Transducer</summary>
      [EnumDescription("TestID_SingleStrn")]                          SingleStrn       = 1,
	  /// <summary><form name="TestID_FreqStrnSweep">
      /// <number name="minimumFrequency">0.001</number>
      /// <number name="maximumFrequency">1000.0</number>
      /// <number name="maximumForwardStrain">4.0</number>
      /// <boolean name="simpleStepSelected">False</boolean>
      /// </form></summary>
	  [EnumDescription("TestID_FreqStrnSweep")]                       FreqStrn         = 2,
	  /// <summary><form name="TestID_Temperature">
      /// <number name="startingTemperature">-60.0</number>
      /// <number name="endingTemperature">350.0</number>
      /// <number name="rampRate">5.0</number>
      /// </form></summary>
	  [EnumDescription("TestID_Temperature")]                         TempStrn         = 3,
	  /// <summary><c>4</c></summary>
	  [EnumDescription("TestID_TempFreqStrnSweep")]                   TempFreqStrn     = 4,
	  /// <summary><form name="TestID_TimeStrnSweep">
      /// <number name="x1_maximumForwardStrain">0.1</number>
      /// <number name="y1_maximumFrequency">1.0</number>
      /// <number name="x2_minimumFrequency">0.001</number>
      /// <number name="y2_endingStrain">5.0</number>
      /// <boolean name="simpleStepSelected">False</boolean>
      /// </form></summary>
	  [EnumDescription("TestID_TimeStrnSweep")]                       StrnStrn         = 5,
	  /// <summary><form name="TestID_Time">
      /// <duration name="testLength">01:00:00</duration>
      /// </form></summary>
	  [EnumDescription("TestID_Time")]                                TimeStrn         = 6,
	  /// <summary><c>7</c> Temperature</summary>
	  [EnumDescription("TestID_TempRampStrnRamp")]                    TempRampStrn     = 7,
	  /// <summary><form name="TestID_StepStrainConst">
      /// <number name="step">1.0</number>
      /// <number name="start">0.1</number>
      /// <number name="delta">0.0</number>
      /// <number name="final">5.0</number>
      /// </form></summary>
	  [EnumDescription("TestID_StepStrainConst")]                     StepStrn         = 8,
	  /// <summary><form name="TestID_MultiWavePoint">
      /// <number name="maximumFrequency">1.0</number>
      /// </form></summary>
	  [EnumDescription("TestID_MultiWavePoint")]                      MultiWavePt      = 9,
	  /// <summary><c>10</c> Temperature Frequency</summary>
	  [EnumDescription("TestID_MultiWaveRamp")]                       MultiWaveRamp    = 10,
	  /// <summary><c>11</c> Temperature Frequency</summary>
	  [EnumDescription("TestID_ArbyWave")]                            ArbyWave         = 11,
	  /// <summary><c>25</c> Speed Ramp</summary>
	  [EnumDescription("TestID_StdyRateSwp")]                         StdyRateSwp      = 25,
	  /// <summary><c>26</c> Speed Step List</summary>
	  [EnumDescription("TestID_StdyStepRate")]                        StdyStepRate     = 26,
	  /// <summary><c>31</c></summary>
	  [EnumDescription("TestID_Creep")]                               Creep            = 31,
      //TE2 Base
      /// <summary><c>39</c></summary>
      [EnumDescription("TestID_StepSineStrn_Linear")]                 StepSineStrnLinear = 39,
      /// <summary><c>40</c></summary>
      [EnumDescription("TestID_FastRamp")]                            FastRamp         = 40,
      /// <summary><c>41</c></summary>
      [EnumDescription("TestID_StepSineStrn")]                        StepSineStrn     = 41,
      /// <summary><c>42</c></summary>
      [EnumDescription("TestID_FlowRamp")]                            FlowRamp         = 42,
      /// <summary><c>43</c></summary>
      [EnumDescription("TestID_FlowRampLoop")]                        FlowRampLoop     = 43,
      /// <summary><c>44</c></summary>
      [EnumDescription("TestID_AxialTest")]                           AxialTest        = 44,
      /// <summary><c>45</c> Rate Ramp List</summary>
      [EnumDescription("TestID_RateRamp")]                            RateRamp         = 45,
      /// <summary><c>48</c> Viscosity Test</summary>
      [EnumDescription("TestID_ExtVisc")]                             ExtVisc          = 48,
	  /// <summary><c>64</c> Requires start limits</summary>
	  [EnumDescription("TestID_FilterCalOld")]                        FilterCalOld     = 64,
	  /// <summary><c>65</c> Requires freq force limits</summary>
	  [EnumDescription("TestID_PhaseCal")]                            PhaseCal         = 65,
	  /// <summary><c>66</c> Requires freq torque limits</summary>
	  [EnumDescription("TestID_MotorTqCal")]                          MotorTqCal       = 66,
	  /// <summary><c>67</c> Requires time limits (restricted within 1 and 43200</summary>
	  [EnumDescription("TestID_MotorTqChk")]                          MotorTqChk       = 67,
	  /// <summary><c>68</c> Requires speed range</summary>
	  [EnumDescription("TestID_MotorFricChk")]                        MotorFricChk     = 68,
	  /// <summary><c>69</c> Excluses user limits since there aren't any. Noramlly started automatically.(Conditional Test)</summary>
	  [EnumDescription("TestID_CreepPreTest")]                        CreepPreTest     = 69,
	  /// <summary><c>70</c> Requires start limits</summary>
	  [EnumDescription("TestID_FilterCal")]                           FilterCal        = 70,
	  /// <summary><c>71</c> Requires TZero limits</summary>
	  [EnumDescription("TestID_MagTempCal")]                          MagTempCal       = 71,
	  /// <summary><c>72</c> DETA</summary>
      [EnumDescription("TestID_DETA")]                                DETA             = 72,
	  /// <summary><c>73</c> TMAStrain</summary>
      [EnumDescription("TestID_TMAStrain")]                           TMAStrain        = 73,
	  /// <summary><c>74</c> Fatigue</summary>
      [EnumDescription("TestID_Fatigue")]                             Fatigue          = 74,
	  /// <summary><c>75</c> ManualOsc</summary>
      [EnumDescription("TestID_ManualOsc")]                           ManualOsc        = 75,
	  /// <summary><c>76</c> TMAForce</summary>
      [EnumDescription("TestID_TMAForce")]                            TMAForce         = 76,
	  /// <summary><c>77</c> DeltaDMA</summary>
      [EnumDescription("TestID_DetaDma")]                             DetaDma          = 77,
      /// <summary><c>78</c> Gap Loading</summary>
      GapLoading       = 78,
      /// <summary><c>79</c> A/D Gain Calibration</summary>
      ADGainCal        = 79,
      /// <summary><c>80</c> OSP Static Temp Ramp, obsolete</summary>
      [EnumDescription("TestID_OSPTempRamp")]                         OSPTempRamp      = 80,
      /// <summary><c>81</c> OSP Static Freq Sweep, obsolete</summary>
      [EnumDescription("TestID_OSPFreqSwp")]                          OSPFreqSwp       = 81,
      /// <summary><c>82</c> OSP Static Strain Sweep, obsolete</summary>
      [EnumDescription("TestID_OSPStrnSwp")]                          OSPStrnSwp       = 82,
      /// <summary><c>83</c> OSP Static Sine Strain, obsolete</summary>
      [EnumDescription("TestID_OSPSineStrn")]                         OSPSineStrn      = 83,
      /// <summary><c>84</c> OSP Rotational Sine Strain</summary>
      [EnumDescription("TestID_OSPSineStrnRot")]                      OSPSineStrnRot   = 84,
      /// <summary><c>85</c> OSP Rotational Temp Ramp</summary>
      [EnumDescription("TestID_OSPTempRampRot")]                      OSPTempRampRot   = 85,
      /// <summary><c>86</c> OSP Rotational Freq Sweep</summary>
      [EnumDescription("TestID_OSPFreqSwpRot")]                       OSPFreqSwpRot    = 86,
      /// <summary><c>87</c> OSP Rotational Strain Sweep, obsolete</summary>
      [EnumDescription("TestID_OSPStrnSwpRot")]                       OSPStrnSwpRot    = 87,
      /// <summary><c>88</c> Tribology Step List</summary>
      [EnumDescription("TestID_TribologyStep")]                       TribologyStep    = 88,
      /// <summary><c>89</c> Tribology Sweep/FFA</summary>
      [EnumDescription("TestID_TribologySwp")]                        TribologySwp     = 89,
      /// <summary><c>90</c> OrthoPhase Calibration</summary>
      [EnumDescription("TestID_OrthoPhaseCal")]                       OrthoPhaseCal    = 90,
      /// <summary><c>91</c> OSP Inertia Calibration</summary>
      [EnumDescription("TestID_OSPInertiaCal")]                       OSPInertiaCal    = 91,
      /// <summary><c>92</c> OSP Force Position Calibration</summary>
      [EnumDescription("TestID_OSPForcePosCal")]                      OSPForcePosCal   = 92,
      /// <summary><c>93</c> DMA Inertia Calibration</summary>
      [EnumDescription("TestID_DMAInertiaCal")]                       DMAInertiaCal    = 93,
      /// <summary><c>94</c> DMA Inertia Mass Calibration</summary>
      [EnumDescription("TestID_DMAInertiaMass")]                      DMAInertiaMass   = 94,
      /// <summary><c>95</c> DMA Leveling Calibration</summary>
      [EnumDescription("TestID_DMALeveling")]                         DMALeveling      = 95,
      /// <summary><c>96</c> OSP Static Time Sweep</summary>
      [EnumDescription("TestID_OSPTimeSwp")]                          OSPTimeSwp       = 96,
      /// <summary><c>97</c> OSP Static Temperature Sweep</summary>
      [EnumDescription("TestID_OSPTempSwp")]                          OSPTempSwp       = 97,
      /// <summary><c>98</c> DMA Auto Trim</summary>
      [EnumDescription("TestID_AutoTrim")]                            AutoTrim         = 98,
      /// <summary><c>99</c> OW Characterization</summary>
      [EnumDescription("TestID_OWCh")]                                OWCh             = 99,
      /// <summary><c>200</c> OW Baseline</summary>
      OWBaseline       = 200,
	  /// <summary><c>100</c> DMA Single Point</summary>
      [EnumDescription("TestID_DMASinglePt")]                         DMASinglePt      = 100,
	  /// <summary><c>101</c> DMA Freq Sweep</summary>
      [EnumDescription("TestID_DMAFreqSwp")]                          DMAFreqSwp       = 101,
	  /// <summary><c>102</c> DMA Temp Sweep</summary>
      [EnumDescription("TestID_DMATempSwp")]                          DMATempSwp       = 102,
	  /// <summary><c>103</c> DMA Temp Ramp</summary>
      [EnumDescription("TestID_DMATempRamp")]                         DMATempRamp      = 103,
	  /// <summary><c>104</c> DMA Temp Freq Sweep</summary>
      [EnumDescription("TestID_DMATempFreqSwp")]                      DMATempFreqSwp   = 104,
	  /// <summary><c>105</c> DMA Strain Sweep</summary>
      [EnumDescription("TestID_DMAStrainSweep")]                      DMAStrainSweep   = 105,
	  /// <summary><c>106</c> DMA Stress Sweep</summary>
      [EnumDescription("TestID_DMAStressSweep")]                      DMAStressSweep   = 106,
	  /// <summary><c>107</c> DMA Time Sweep</summary>
      [EnumDescription("TestID_DMATimeSweep")]                        DMATimeSweep     = 107,
	  /// <summary><c>108</c> DMA Fatigue</summary>
      [EnumDescription("TestID_DMAFatigue")]                          DMAFatigue       = 108,
	  /// <summary><c>109</c> DMA Temp Freq Ramp</summary>
      [EnumDescription("TestID_DMATempFreqRamp")]                     DMATempFreqRamp  = 109,
      /// <summary><c>110</c> OSP Rotational Static Time Sweep</summary>
      [EnumDescription("TestID_OSPTimeSwpRot")]                       OSPTimeSwpRot    = 110,
      /// <summary><c>111</c> OSP Rotational Static Temp Sweep</summary>
      [EnumDescription("TestID_OSPTempSwpRot")]                       OSPTempSwpRot    = 111,
      /// <summary><c>120</c> DMA Strain Ramp</summary>
      [EnumDescription("TestID_DMAStrainRamp")]                       DMAStrainRamp    = 120,
	  /// <summary><c>121</c> DMA Stress Ramp</summary>
      [EnumDescription("TestID_DMAStressRamp")]                       DMAStressRamp    = 121,
	  /// <summary><c>122</c> DMA Step Strain</summary>
      [EnumDescription("TestID_DMAStepStrain")]                       DMAStepStrain    = 122,
	  /// <summary><c>123</c> DMA Creep</summary>
      [EnumDescription("TestID_DMACreep")]                            DMACreep         = 123,
	  /// <summary><c>124</c> DMA Creep Recovery</summary>
      [EnumDescription("TestID_DMACreepRecov")]                       DMACreepRecov    = 124,
	  /// <summary><c>125</c> DMA Step Strain TTS</summary>
      [EnumDescription("TestID_DMAStepStrainTTS")]                    DMAStepStrainTTS = 125,
	  /// <summary><c>126</c> DMA Creep TTS</summary>
      [EnumDescription("TestID_DMACreepTTS")]                         DMACreepTTS      = 126,
	  /// <summary><c>127</c> DMA Iso Strain</summary>
      [EnumDescription("TestID_DMAIsoStrain")]                        DMAIsoStrain     = 127,
	  /// <summary><c>128</c> DMA Iso Stress</summary>
      [EnumDescription("TestID_DMAIsoStress")]                        DMAIsoStress     = 128,
      /// <summary><c>129</c> DMA Encoder Calibration</summary>
      [EnumDescription("TestID_DMAEncoderCal")]                       DMAEncoderCal    = 129,
	  /// <summary><c>130</c> DMA Temp Ramp Multiwave</summary>
      [EnumDescription("TestID_DMATempRampMulti")]                    DMATempRampMulti = 130,
	  /// <summary><c>131</c> DMA Temp Sweep Multiwave</summary>
      [EnumDescription("TestID_DMATempSweepMulti")]                   DMATempSweepMulti = 131,
	  /// <summary><c>132</c> DMA Temp Freq Multiwave</summary>
      [EnumDescription("TestID_DMATempFreqMulti")]                    DMATempFreqMulti = 132,
	  /// <summary><c>133</c> DMA Step Relax</summary>
      [EnumDescription("TestID_DMAStepRelax")]                        DMAStepRelax     = 133,
	  /// <summary><c>134</c> DMA Manual Step</summary>
      [EnumDescription("TestID_DMAManualStep")]                       DMAManualStep    = 134,
      /// <summary><c>135</c> DMA Recovery</summary>
      [EnumDescription("TestID_DMARecovery")]                         DMARecovery      = 135,
	  /// <summary><c>140</c> DMS Constant Time Step</summary>
      [EnumDescription("TestID_DMSSinglePt")]                         DMSSinglePt      = 140,
	  /// <summary><c>141</c> DMS Frequency Sweep</summary>
      [EnumDescription("TestID_DMSFreqSwp")]                          DMSFreqSwp       = 141,
	  /// <summary><c>142</c> DMS Temperature Sweep</summary>
      [EnumDescription("TestID_DMSTempSwp")]                          DMSTempSwp       = 142,
	  /// <summary><c>143</c> DMS Temperature Ramp</summary>
      [EnumDescription("TestID_DMSTempRamp")]                         DMSTempRamp      = 143,
	  /// <summary><c>144</c> DMS Temperature Frequency Sweep</summary>
      [EnumDescription("TestID_DMSTempFreqSwp")]                      DMSTempFreqSwp   = 144,
	  /// <summary><c>145</c> DMS Strain Sweep</summary>
      [EnumDescription("TestID_DMSStrainSweep")]                      DMSStrainSweep   = 145,
	  /// <summary><c>146</c> DMS Stress Sweep</summary>
      [EnumDescription("TestID_DMSStressSweep")]                      DMSStressSweep   = 146,
	  /// <summary><c>147</c> DMS Time Sweep</summary>
      [EnumDescription("TestID_DMSTimeSweep")]                        DMSTimeSweep     = 147,
	  /// <summary><c>148</c> DMS Fatigue</summary>
      [EnumDescription("TestID_DMSFatigue")]                          DMSFatigue       = 148,
	  /// <summary><c>149</c> DMS Temperature Frequency Ramp</summary>
      [EnumDescription("TestID_DMSTempFreqRamp")]                     DMSTempFreqRamp  = 149,
	  /// <summary><c>150</c> DMS Strain Ramp</summary>
      [EnumDescription("TestID_DMSStrainRamp")]                       DMSStrainRamp    = 150,
	  /// <summary><c>151</c> DMS Stress Ramp</summary>
      [EnumDescription("TestID_DMSStressRamp")]                       DMSStressRamp    = 151,
	  /// <summary><c>152</c> DMS Step Strain</summary>
      [EnumDescription("TestID_DMSStepStrain")]                       DMSStepStrain    = 152,
	  /// <summary><c>153</c> DMS Creep</summary>
      [EnumDescription("TestID_DMSCreep")]                            DMSCreep         = 153,
	  /// <summary><c>154</c> DMS Creep Recovery</summary>
      [EnumDescription("TestID_DMSCreepRecov")]                       DMSCreepRecov    = 154,
	  /// <summary><c>155</c> DMS Step Strain TTS</summary>
      [EnumDescription("TestID_DMSStepStrainTTS")]                    DMSStepStrainTTS = 155,
	  /// <summary><c>156</c> DMS Creep TTS</summary>
      [EnumDescription("TestID_DMSCreepTTS")]                         DMSCreepTTS      = 156,
	  /// <summary><c>157</c> DMS Iso Strain</summary>
      [EnumDescription("TestID_DMSIsoStrain")]                        DMSIsoStrain     = 157,
	  /// <summary><c>158</c> DMS Iso Stress</summary>
      [EnumDescription("TestID_DMSIsoStress")]                        DMSIsoStress     = 158,
      /// <summary><c>159</c></summary>
      [EnumDescription("TestID_DMSStepRelax")]                        DMSStepRelax     = 159,
      /// <summary><c>160</c></summary>
      [EnumDescription("TestID_DMSIdleOsc")]                          DMSIdleOsc       = 160,
      /// <summary><c>161</c></summary>
      [EnumDescription("TestID_DMSIdleTrans")]                        DMSIdleTrans     = 161,
      /// <summary><c>162</c></summary>
      [EnumDescription("TestID_AresCondRepeat")]                      AresCondRepeat   = 162,
      
      //Special Line Markers
      /// <summary><c>9997</c></summary>
      [EnumDescription("TestID_EndZone")]                             EndZone          = 9997,
      /// <summary><c>9998</c></summary>
      [EnumDescription("TestID_StartZone")]                           StartZone        = 9998,
      /// <summary><c>9999</c></summary>
      [EnumDescription("TestID_EmptyZone")]                           EmptyZone        = 9999,
      CalOSPInertial = 10000,
      DMA_OscStep = 10001,
      DMA_OscSweep = 10002,
      RangeTest = 10003,
  }

  /// <summary>
  /// Instrument commands for start/stop
  /// </summary>
  public enum AresG3StartStopRemote
  {
    /// <summary>
    /// Stop is 4, not 2, so these values do not run in sequence.
    /// </summary>
    None    = 0,
    Start   = 1,
    Stop    = 4
  };

  /// <summary>
  /// Numeric values are fixed by their use as a flag index, so members must not be renumbered.
  /// </summary>
  public enum ActiveChan
  {
    None   = 0,      // controlled by an integer 'flag' index in DoOutOfBandCmd and AuthorControl.
    Torque = 1,      // controlled by an integer 'flag' index in DoOutOfBandCmd and AuthorControl
    Normal = 2
  };

  /// <summary>
  /// Single-bit flags, one bit per slew direction and size. Stop is the absence of all bits.
  /// </summary>
  public enum GapSlewBits
  {
    Stop   = 0x00,      // c.f. robo_gap.blk
    StepUpSm  = 0x01, 
    StepDnSm  = 0x02, 
    StepUpLg  = 0x04,
    StepDnLg  = 0x08,
    MoveUp = 0x10,
    MoveDn = 0x20,
    SlewUp = 0x40,
    SlewDn = 0x80
  }

  /// <summary>
  /// Values are sparse and not in order, so new members need explicit numbers.
  /// </summary>
  public enum AresG3VariableIndex
  {
      /// <summary>
      /// Some values appear under two names, e.g. 268/269 for DynComplMagData256 and
      /// DynComplMag256. Converting such a value to a name may yield either alias.
      /// </summary>
      DynamicRate                            = 101,
      Temperature                            = 102,
      Time                                   = 104,
      DeltaLength                            = 109,
      StaticTensionZ                         = 110,
      ComputedAlpha                          = 111,
      ZoneNumber                             = 116,
      VoltageNormalizedHVOption              = 118,
      CurrentNormalizedHVOption              = 119,
      MeasuredTimeToSteadyState              = 122,
      SampleGap                              = 125,
      DetaFreq                               = 128,
      DetaCap                                = 129,
      DetaDF                                 = 130,
      BitFlagInformation                     = 138,
      SteadyVelocity                         = 140,
      DynamicDisplacementCommanded           = 144,
      DynamicTorqueCommanded                 = 145,
      DynamicTorqueMagnitude                 = 146,
      DynamicTorquePhaseAngle                = 147,
      DynamicDisplacementMagnitude           = 148,
      DynamicDisplacementPhaseAngle          = 149,
      DynamicTorqueOrDisplacementMagnitude   = 150,
      DynamicTorqueOrDisplacementAngle       = 151,
      SteadyVelocityCommanded                = 152,
      SteadyTorqueCommanded                  = 153,
      SteadyTorque                           = 154,
      TransientTorque                        = 155,
      TransientVelocity                      = 156,
      TransientDisplacement                  = 157,
      EncoderSineAToDCounts                  = 158,
      EncoderCosineAtoDCounts                = 159,
      TickTime                               = 160,
      DummyData                              = 193,
      DynComplMagData                        = 194,
      DynComplPhaseData                      = 195,
      DynComplMagData2                       = 196,
      DynComplPhaseData2                     = 197,
      DynComplMagData3                       = 198,
      DynComplPhaseData3                     = 199,
      DynComplMagData4                       = 200,
      DynComplPhaseData4                     = 201,
      DynComplMagData5                       = 202,
      DynComplPhaseData5                     = 203,
      DynComplMagData6                       = 204,
      DynComplPhaseData6                     = 205,
      DynComplMagData7                       = 206,
      DynComplPhaseData7                     = 207,
      DynComplMagData8                       = 208,
      DynComplPhaseData8                     = 209,
      DynComplMagData9                       = 210,
      DynComplPhaseData9                     = 211,
      DynComplMagData10                      = 230,
      DynComplPhaseData10                    = 231,
      DynComplMagData16                      = 236,
      DynComplPhaseData16                    = 237,
      DynComplMagData32                      = 242,
      DynComplPhaseData32                    = 243,
      DynComplMagData64                      = 248,
      DynComplPhaseData64                    = 249,
      DynComplMagData100                     = 254,
      DynComplPhaseData100                   = 255,
      DynComplMagData128                     = 260,
      DynComplPhaseData128                   = 261,
      DynComplMagData256                     = 268,
      DynComplPhaseData256                   = 269,
      StdyNormalForce                        = 220,
      TransNormalForce                       = 221,
      DynNormalForce                         = 222,
      DynNormalMagData                       = 262,
      DynNormalPhaseData                     = 263,
      DynTorque256Mag                        = 264,
      DynTorque256Phase                      = 265,
      DynStrain256Mag                        = 266,
      DynStrain256Phase                      = 267,
      DynComplMag256                         = 268,
      DynComplPhase256                       = 269,
      DynForceMag                            = 270,
      DynForcePhase                          = 271,
      DynDispMag                             = 272,
      DynDispPhase                           = 273,
      DynRsaCplMag                           = 274,
      DynRsaCplPhase                         = 275,
      DynForce2Mag                           = 276,
      DynForce2Phase                         = 277,
      DynDisp2Mag                            = 278,
      DynDisp2Phase                          = 279,
      DynRsaCpl2Mag                          = 280,
      DynRsaCpl2Phase                        = 281,
      DynForce3Mag                           = 282,
      DynForce3Phase                         = 283,
      DynDisp3Mag                            = 284,
      DynDisp3Phase                          = 285,
      DynRsaCpl3Mag                          = 286,
      DynRsaCpl3Phase                        = 287,
      DynForce4Mag                           = 288,
      DynForce4Phase                         = 289,
      DynDisp4Mag                            = 290,
      DynDisp4Phase                          = 291,
      DynRsaCpl4Mag                          = 292,
      DynRsaCpl4Phase                        = 293,
      DynForce5Mag                           = 294,
      DynForce5Phase                         = 295,
      DynDisp5Mag                            = 296,
      DynDisp5Phase                          = 297,
      DynRsaCpl5Mag                          = 298,
      DynRsaCpl5Phase                        = 299,
      DynForce6Mag                           = 300,
      DynForce6Phase                         = 301,
      DynDisp6Mag                            = 302,
      DynDisp6Phase                          = 303,
      DynRsaCpl6Mag                          = 304,
      DynRsaCpl6Phase                        = 305,
      DynForce7Mag                           = 306,
      DynForce7Phase                         = 307,
      DynDisp7Mag                            = 308,
      DynDisp7Phase                          = 309,
      DynRsaCpl7Mag                          = 310,
      DynRsaCpl7Phase                        = 311,
      DynForce8Mag                           = 312,
      DynForce8Phase                         = 313,
      DynDisp8Mag                            = 314,
      DynDisp8Phase                          = 315,
      DynRsaCpl8Mag                          = 316,
      DynRsaCpl8Phase                        = 317,
      DynForce9Mag                           = 318,
      DynForce9Phase                         = 319,
      DynDisp9Mag                            = 320,
      DynDisp9Phase                          = 321,
      DynRsaCpl9Mag                          = 322,
      DynRsaCpl9Phase                        = 323,
      DynForce10Mag                          = 324,
      DynForce10Phase                        = 325,
      DynDisp10Mag                           = 326,
      DynDisp10Phase                         = 327,
      DynRsaCplMag10                         = 328,
      DynRsaCplPhase10                       = 329,
      DynForce16Mag                          = 330,
      DynForce16Phase                        = 331,
      DynDisp16Mag                           = 332,
      DynDisp16Phase                         = 333,
      DynRsaCplMag16                         = 334,
      DynRsaCplPhase16                       = 335,
      DynForce32Mag                          = 336,
      DynForce32Phase                        = 337,
      DynDisp32Mag                           = 338,
      DynDisp32Phase                         = 339,
      DynRsaCplMag32                         = 340,
      DynRsaCplPhase32                       = 341,
      DynForce64Mag                          = 342,
      DynForce64Phase                        = 343,
      DynDisp64Mag                           = 344,
      DynDisp64Phase                         = 345,
      DynRsaCplMag64                         = 346,
      DynRsaCplPhase64                       = 347,
      DynForce100Mag                         = 348,
      DynForce100Phase                       = 349,
      DynDisp100Mag                          = 350,
      DynDisp100Phase                        = 351,
      DynRsaCplMag100                        = 352,
      DynRsaCplPhase100                      = 353,
      DynForce128Mag                         = 354,
      DynForce128Phase                       = 355,
      DynDisp128Mag                          = 356,
      DynDisp128Phase                        = 357,
      DynRsaCplMag128                        = 358,
      DynRsaCplPhase128                      = 359,
      DynForce256Mag                         = 360,
      DynForce256Phase                       = 361,
      DynDisp256Mag                          = 362,
      DynDisp256Phase                        = 363,
      DynRsaCplMag256                        = 364,
      DynRsaCplPhase256                      = 365,
      ForceWaveData                          = 366,
      DispWaveData                           = 367,
      ScaleForceWave                         = 368,
      ScaleDispWave                          = 369,
      StdyDispRateCmd                        = 370,
      StdyDispRate                           = 371,
      StdyForceCmd                           = 372,
      StdyForceMag                           = 373,
      TransForceMag                          = 374,
      TransDispRate                          = 375,
      TransDispMag                           = 376,
      TransRsaCpl                            = 377,
      /// <summary>
      /// Lies far outside the 101..377 block used by the other members.
      /// </summary>
      MotorTemp                              = 3005
    };

    /// <summary>
    /// Index of mask/enable bits for event monitoring definition.
    /// </summary>
  public enum AresInfoMsg
  {
      /// <summary>
      /// Every member after this one is numbered implicitly, counting up from 0. For example,
      /// TestDone is 9, DataComplete is 34 and AresLcdStart is 37. Inserting or reordering members
      /// shifts every later value, so new members belong at the end.
      /// </summary>
      Unknown  = 0,    //    _tNone sometimes comes across with 0
      SendReset,       //    _tReset,
      SendStart,       //    _tRun ,
      SendStop,        //    _tStop,
      SendPause,       //    _tPause,
      SendOverride,    //    _tNextStep,
      SendResume,      //    _tResume,
      SendEndAcq,      //    _tEndAcq
      SendGotoNext,    //    _tHaveNextStep
      TestDone,        //    _tTestDone,
      RunState,        //    _tState;
      ImpairmentsDone, //    _tImpairmentCorrDone;
      PhaseCalDone,    //    _tPhaseCalDone;
      SendAbort,       //    _tAbortTest;
      MotorTorqueCorrDone, //_tMotorTorqueCorrDone;
      MaxPtsAbort,     //    _tDataBufferFull;
      TempOffsetUpdate,//    _tTempOffsetUpdate;
      JamParam,        //    _tJamParam;
      ProcTweak,       //    _tProcTweak;
      MotorMapDone,    //    tMotorMapDone
      ParamUpdate,     //    tParamUpdate
      OSPInertiaDone,  //    tOSPInertiaDone
      OSPForcePosDone, //    tOSPForcePosDone
      OSPPhaseCalDone, //    tOSPPhaseCalDone
      DMAInertiaPhaseDone,//    tDMAInertiaPhaseDone
      DMAInertiaMassDone, //    tDMAInertiaMassDone
      DMALcdStop,      //    tDMALcdStop
      DMALcdMeasure,   //    tDMALcdMeasure
      DMALcdStart,     //    tDMALcdStart
      DMAEncoderCalDone, //  tDMAEncoderCalDone
      DMALcdPreload,   //    tDMALcdPreload
      DMALcdCmdFail,   //    tDMALcdCmdFail
      SendClearErrors, //    _tClearErrors
      DebugMsg,        //    _tDebugMsg
      DataComplete, // comes from SL code when an acquisition has completed with all valid data
      /// <summary>
      /// Carries a value of its own, distinct from DataComplete.
      /// </summary>
      DataCompleteSupressed, // the same code as above, but the SL code will not mark the DataComplete event as IRM_COE_DATA_COMPLETE
      AresLcdCmdFail,  //    tAresLcdCmdFail
      AresLcdStop,     //    tAresLcdStop
      AresLcdStart,    //    tAresLcdStart
      NeedsAckFromHost = 39,
      None = 40,
      // Name the G3 orthogonal force/position calibration tab reports its applied coefficients
      // under: the same message as a finished force/position calibration.
      DynamicNFCal = OSPForcePosDone,
  }

  /// <summary>
  /// Explicit and implicit values are mixed. Init = 2 restarts the count, so RunZeroTorque is 3
  /// through CalAbort at 16. A member added after CalAbort would become 17 and collide with
  /// SetSpring.
  /// </summary>
  public enum AresXducerCalState
  {
    Unknown  = 0,
    RunAcqZero,
    /// <summary>
    /// 19 sits above RunAcqTrans (18), so these states are not in numeric order.
    /// </summary>
    AcqZero=19, 
    SetSpring = 17, 
    RunAcqTrans = 18,
    Init = 2,
    RunZeroTorque,
    ZeroTorque,
    RunMeasTorque,

    RunZeroNormal,
    ZeroNormal,
    RunMeasNormal,
    TqCalDone,
    NormCalDone,
    ApplyTqCal,
    ApplyNormCal,
    CalCommited,
    
    CalError,
    CalTimeOut,
    CalAbort,
    /// <summary>
    /// Restarts the count at 20, so BadDBValue is 21 and ResetDBValue is 22.
    /// </summary>
    CalBadValue = 20,
    BadDBValue,
    ResetDBValue
  }

  public static class AresG3DielectricBridge
  {
    /// <summary>
    /// Plain integer constants, not an enum, so they can be compared with raw int settings without
    /// a cast.
    /// </summary>
    public const int
      Agilent4284A = 0,
      Agilent4285A = 1,
      AgilentE4980A = 2,
      Hioki = 3;
  }

  /// <summary>
  /// The values are neither sequential nor ordered, so they must be used as given.
  /// </summary>
  public enum AcqZeroType
  {
    Standard = 48,
    Fast     = 16,
    Enhanced = 112
  }

  /// <summary>
  /// Bit flags. Events is bit 24 (0x1000000) and sits well apart from the low bits.
  /// </summary>
  public enum AresFeatureBits
  {
    DETA   = 0x01,
    HV     = 0x02,
    UV     = 0x04,
    Events = 0x1000000
  }

  /// <summary>
  /// These are ordinal IDs, not bits: DETA is 2 here but 0x01 in AresFeatureBits.
  /// </summary>
  public enum AresFeaturesID
  {
    None = 0,
    DIO  = 1,
    DETA = 2,
    ER   = 3,
    UV   = 4
  }

  internal enum AresG3Zone2Opt
  {
    /// <summary>
    /// Takes the 0x08 bit in the second option word, separate from GeomInvert (0x08) in
    /// AresG3ZoneOpt.
    /// </summary>
    DualStreamOSP = 0x08
  }

  internal enum AresG3ZoneOpt
  {
    /// <summary>
    /// The low bits are single flags. ImageTimeMask (0xFFF0) covers bit 0x10, the same bit as
    /// PreloadDN.
    /// </summary>
    OspDma        = 0x01,
    WaveOn        = 0x02,
    CameraOn      = 0x04,
    GeomInvert    = 0x08,
    PreloadDN     = 0x10,
    ImageTimeMask = 0xFFF0
  }

  /// <summary>
  /// The opcodes run contiguously from 0x1100 to 0x1109. None (0) is outside that range.
  /// </summary>
  internal enum HostOpCodes
  {
    None               = 0,
    OP_HOSTSTOPTEST    = 0x1100,
    OP_HOSTSTARTTEST   = 0x1101,
    OP_HOSTSELGEOM     = 0x1102,
    OP_HOSTGETGEOM     = 0x1103,
    OP_GAPGOTOGEOMETRY = 0x1104,
    OP_HOSTTESTSTAT    = 0x1105,
    OP_HOSTSAMPLESTAT  = 0x1106,
    OP_HOSTGEOMSTAT    = 0x1107,
    OP_HOSTGEOMINFO    = 0x1108,
    OP_HOSTNEXTSTEP    = 0x1109
  }

	// Controller values of our own choosing: no file in the tree holds them.

	/// <summary>
	/// Bits of the sequence status word (TartScalars.SeqStatus).
	/// </summary>
	[Flags]
	public enum SeqStatusBit
	{
		SEQ_ACTV_BIT = 0x01,
		SEQ_PAUSED_BIT = 0x02,
		SM_SHOWTIME = 0x04,
		EXC_STATUS_BIT = 0x08,
		ANY_EXC_UNIT = 0x10,
	}

	/// <summary>
	/// Flag bits of the step terminate data; the equilibrium on bit is the low bit of its flag word.
	/// </summary>
	[Flags]
	public enum StepTermFlag
	{
		Abort = 0x01,
		AbortLess = 0x02,
		AbortGreater = 0x04,
		Equil = 0x01,
	}

	/// <summary>
	/// Int indexes into the step terminate data: the abort flag word, then the abort and
	/// equilibrium variable guids (four ints each), then the equilibrium flag word.
	/// </summary>
	public enum StepTermCtrl
	{
		AbortVarID = 1,
		EquilVarID = 5,
		EquilFlag = 9,
	}

	/// <summary>
	/// Indexes into the step terminate values.
	/// </summary>
	public enum StepTermReal
	{
		Abort = 0,
		Equil = 1,
	}

	/// <summary>
	/// What the status scalars display shows.
	/// </summary>
	public enum TriosStatScalarsFlags
	{
		Time = 1,
		ScriptRunning = 2,
		Flash = 4,
	}

	/// <summary>
	/// Float indexes of the event parameters in an event record payload; index 0 holds the event id.
	/// </summary>
	public enum fetParam
	{
		OE1 = 1,
		OE2 = 2,
		OE3 = 3,
		OE4 = 4,
	}

	// Ramp types, modes and ranges of the G3 procedures and instrument; values of our own
	// choosing (numbered from 1 in each enum): no file in the tree holds them.
	public enum TorqueXducerRange
	{
		TORQUE_XDUCER_100MIL = 1,
	}

	public enum MeterType
	{
		Hioki = 1,
	}

	public enum FlowRampTypes
	{
		HoldRampForever = 1,
		HoldStep = 2,
		TimeRamp = 3,
	}

	public enum SteadyFlowRampType
	{
		SteadyRate = 1,
	}

	public enum TartSweepControlType
	{
		DisplacementControl = 1,
	}

	public enum DynamicFrequencyRampType
	{
		DETA = 1,
		DualCalibration = 2,
		ER = 3,
		FrequencyCascade = 4,
		FrequencySweep = 5,
		StepStrain = 6,
		StepStress = 7,
		TimeRamp = 8,
		TorsGapSweep = 9,
		UV = 10,
	}

	public enum TimeSweepRampType
	{
		AutoStrain = 1,
		AutoStress = 2,
		LAOS = 3,
		StepShear = 4,
		TimeRamp = 5,
		TimeSweepStepStrain = 6,
		TimeSweepStepStress = 7,
		TorsGapSweep = 8,
	}

	public enum DynamicStrainRampType
	{
		AutoStrain = 1,
		DetaStrainSweep = 2,
		DetaStressSweep = 3,
		LAOS = 4,
		PhaseAngleSweep = 5,
		StrainSweep = 6,
		StressSweep = 7,
	}

	public enum StepShearRampType
	{
		Arbitrary = 1,
		FlowStartup = 2,
		MstrCurve = 3,
		STV = 4,
		StepSweep = 5,
	}

	public enum DynamicTemperatureRampType
	{
		DynamicSoak = 1,
		DynamicTemperatureRamp = 2,
		OSC_DMA = 3,
		UserDefinedOsc = 4,
	}

	public enum StepStrainRampType
	{
		DoubleStep = 1,
		Normal_Stress = 2,
		Relaxation = 3,
		Step = 4,
	}

	public enum OrthogonalOscType
	{
		FreqSweep = 1,
		Frequency = 2,
		PreShearStrainAmp = 3,
		PreShearTemp = 4,
		StrainTemp = 5,
	}

	public enum TransientStepType
	{
		FixedStrainFrequencySweep = 1,
		Sine_strain = 2,
	}

	public enum RotaryRampType
	{
		RotaryContinuous = 1,
		RotaryPeakHold = 2,
	}

	public enum OscillationStepType
	{
		Frequency_sweep = 1,
	}

	public enum TartFrequencyTypeSelect
	{
		Discrete = 1,
		Log = 2,
	}

	public enum OscillationAcquisitionMode
	{
		Correlated = 1,
		Simultaneous = 2,
	}

	public enum StressRelaxationRampType
	{
		StressRelax = 1,
	}

	public enum SinusoidalStrainSweepType
	{
		AdditionalWave = 1,
	}

	public enum CreepType
	{
		AdditionalWave = 1,
	}

	/// <summary>
	/// Motor PID sets per temperature device; values of our own choosing (-1, used by the callers
	/// for no set, stays free).
	/// </summary>
	public static class MotorPidDef
	{
		public const int iPidOven = 0;
		public const int iPidPeltier = 1;
		public const int iPidBath = 2;
		public const int iPidPeltierCoupled = 3;
		public const int iPidFCO = 4;
	}

	/// <summary>
	/// Oscillation ramp types of the standard procedures (compared with a zone's int ramp type);
	/// values of our own choosing.
	/// </summary>
	public static class StandardRampTypes
	{
		public const int StrainOscFrequency = 1;
		public const int StressOscFrequency = 2;
	}

	/// <summary>
	/// Motor register indexes; value of our own choosing.
	/// </summary>
	public static class MotorRegs
	{
		public const int iMEthetaTqAvFilter1DispCmdVertical = 0;
	}

	/// <summary>
	/// Transient ramp procedures; ControlledRampType holds the ramp types of a controlled steady
	/// ramp (values of our own choosing).
	/// </summary>
	public static class TransientRampBase
	{
		public enum ControlledRampType
		{
			CONTROLLED_STRESS_RAMP = 1,
			CONTROLLED_NORMAL_STRESS_RAMP = 2,
			CONTROLLED_FORCE_RAMP = 3,
			CONTROLLED_EXT_STRESS_RAMP = 4,
		}
	}

	/// <summary>
	/// Ramp types of a time/temperature oscillation step (values of our own choosing).
	/// </summary>
	public enum TimeTemperatureRampType
	{
		MULTI_FREQUENCY_STRAIN = 1,
		MULTI_STRAIN = 2,
	}

	/// <summary>
	/// Ramp types of the initial condition zones the calibrations run (compared with a zone's int
	/// ramp type); values of our own choosing.
	/// </summary>
	public enum InitialRampType
	{
		AresForceTqCal = 1,
		DmaForcePositionCal = 2,
		FreeInertiaCal = 3,
	}

	/// <summary>
	/// Ramp types of the oscillation position/force (OSP) calibration zones (compared with a zone's
	/// int ramp type); values of our own choosing.
	/// </summary>
	public enum OspRampType
	{
		ExtendedFrequencyCal = 1,
		PositionConstCal = 2,
	}
}
