using System;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
	/// <summary>
	/// User editable preferences, 
	/// Set default values.
	/// </summary>
	[Serializable]
	public class Preferences:ExperimentBase
	{
		/// <summary>
		/// The parameterless constructor is needed by XmlSerializer; it leaves every field null.
		/// </summary>
		public Preferences() {
		}
		/// <summary>
		/// Copies through the base constructor, then records whether the instrument is offline.
		/// </summary>
		public Preferences(bool instOffline, Preferences source):base(instOffline,source)
		{
			this.instOffline = instOffline;
		}
		/// <summary>
		/// Sample Rate is on a per Test basis.  
		/// But converting from legacy, there was no means to enter 
		/// it per test so we will just use the preference here.
		/// </summary>
		public TADoubleSet SampleRate;
		/// <summary>
		/// Event1State and Event2State are plain on/off flags, one per event output.
		/// </summary>
		public TABoolSet Event1State;
		public TABoolSet Event2State;
		/// <summary>
		/// UserMode : {Temperature scanning,Modulated,Temperature Scanning Only}
		/// </summary>
		public TAListSet<string> UserMode;
		/// <summary>
		/// DataMode picks how much data to collect; DataModeParam holds the amount for the time or
		/// temperature modes.
		/// </summary>
		public TAListSet<string> DataMode;
		/// <summary>
		/// This is just used to store the amount of data to collect if 
		/// in specific time or temperature mode.
		/// </summary>
		public TADoubleSet DataModeParam;
		/// <summary>
		/// GasDeliveryMode
		/// </summary>
		public TAListSet<string> GDMType;
		/// <summary>
		/// The Type of device plugged into Gas1 chanel
		/// </summary>
		public TAListSet<string> Gas1Type;
		/// <summary>
		/// The Type of device plugged into Gas2 chanel
		/// </summary>
		public TAListSet<string> Gas2Type;
		/// <summary>
		/// The Type of device plugged into Gas3 chanel
		/// </summary>
		public TAListSet<string> Gas3Type;
		/// <summary>
		/// The Type of device plugged into Gas4 chanel
		/// </summary>
		public TAListSet<string> Gas4Type;
		/// <summary>
		/// The Type of device (Mfc or Pcor) plugged into Gas3 Flow chanel
		/// </summary>
		public TAListSet<string> GasSelector;
		/// <summary>
		/// The Type of device (Mfc or Pcor 12Bit or 16Bit) plugged into Gas3 Flow chanel
		/// </summary>
		public TAListSet<string> GasSelectorFlowChannel3;
		/// <summary>
		/// Only for flow errors.
		/// </summary>
		public TABoolSet StopOnFlowError;
		/// <summary>
		/// GT3 and up
		/// This is called AutoShutoff 
		/// handles mflw errors, bal saturate and ftc error
		/// </summary>
		public TABoolSet HaltOnError;
		/// <summary>
		/// User specified instrument location.
		/// User can enter and choose an old location
		/// </summary>
		public TAStringSet InstrumentLocation;
		/// <summary>
		/// Sample sequencing is on by default.  It can be turned off so there are 
		/// no prompts and uses the numbered pans. M
		/// </summary>
		public TABoolSet SampleSequencingEnable;
		/// <summary>
		/// At the end of a sequence unload the instrument # sample pans.
		/// </summary>
		public TABoolSet AutoUnloadPansSequenceEnd;
		/// <summary>
		/// GUID of the last calibration file used, this will be stored 
		/// in the temperature.cal file.
		/// </summary>
		public TAStringSet TemperatureCalGUID;
		/// <summary>
		/// Balance serial number.
		/// </summary>
		public TAStringSet BalanceSerialNumber;
		/// <summary>
		/// Furnace serial number.
		/// </summary>
		public TAStringSet FurnaceSerialNumber;
		/// <summary>
		/// Thermocouple serial number.
		/// </summary>
		public TAStringSet ThermocoupleSerialNumber;
		/// <summary>
		/// Specifies what number sample pan to use when
		/// a weight calibration is performed using differential weighing. This
		/// value corresponds to instrument controller interface sample pan numbers (not
		/// a pan layout index number).
		/// </summary>
		public TAIntSet WeightCalPanNumber1;
		/// <summary>
		/// Specifies what number sample pan to use with
		/// WeightCalPanNumber1 when differential weighing i. This to instrument controller
		/// interface sample pan numbers (not a pan layout index number).
		/// </summary>
		public TAIntSet WeightCalPanNumber2;
		/// <summary>
		/// this is the default stored value for the weight differential (mass difference) between two sample pans and
		/// enables the user to correctly measure both pans at a weight where the initial mass of the sample is not affecting
		/// the results.
		/// </summary>
		public TADoubleSet WeightDifferential;
		/// <summary>
		/// Last changed manually via the Weight Cal User interface. Used to alert user when a weight difference
		/// calibration should be performed.
		/// </summary>
		public TADoubleSet PanDiffRatio;
		/// <summary>
		/// Last performed .Used to alert user when a weight difference
		/// calibration should be performed.
		/// </summary>
		public TABoolSet WeightCalVerify;
		/// <summary>
		/// Like the other fields here, this is null until assigned or deserialized.
		/// </summary>
		public TAStringSet InstrumentName;
	}
}
