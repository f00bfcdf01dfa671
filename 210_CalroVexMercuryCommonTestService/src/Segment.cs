/*
 * Abstract base for a step of an instrument test program: it wraps an instrument segment created
 * from a sub-command id and adds UI state such as selection, status and availability. Setting
 * Status to Running records the start time and start temperature, and RemainingTime reports the
 * derived EstimatedTime until the step stops or finishes. Segments that share a SegmentCollection
 * look at their neighbours to detect an enclosing repeat and to find the previous set point for
 * each controlled quantity. BeginEdit freezes the ToString text used by derived types until
 * EndEdit or CancelEdit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using CalroVex.Common.PrismUtility;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CommonCheckParameter = CalroVex.CommonComponents.General.CheckParameter;
namespace CalroVex.MercuryCommonTestService.Model
{
	/// <summary>
	/// Derived types supply the instrument segment and EstimatedTime.
	/// </summary>
	public abstract class Segment : ValidatableNotificationObject, ISegment, IEditableObject
	{
		/// <summary>
		/// Writing this field directly skips the Running bookkeeping and the notifications done by
		/// the Status setter.
		/// </summary>
		public SegmentStatus StatusField = SegmentStatus.Editable;

		/// <summary>
		/// MinValue means unset; the StartTime getter replaces it on first read.
		/// </summary>
		public DateTime StartTimeField = DateTime.MinValue;

		private bool _isSelected;

		private bool _adjustableLimits;

		private bool _isAvailableToUser = true;

		private string _unavailableText = CalroVex.ThermalResources.Properties.Resources.UnsupportedSegment;

		public static Guid TemperatureVariable = CalroVex.CommonComponents.Variables.VariableConstants.Temperature;

		public static Guid ForceVariable = CalroVex.CommonComponents.Variables.VariableConstants.Force;

		protected const double ConvertMinutesToSeconds = 60.0;

		/// <summary>
		/// Equals 1/60, so 90 seconds times this gives 1.5 minutes.
		/// </summary>
		protected const double ConvertSecondsToMinutes = 1.0 / ConvertMinutesToSeconds;

		/// <summary>
		/// Non-null only between BeginEdit and EndEdit or CancelEdit; while it is set, derived
		/// ToString overrides return it instead of live values.
		/// </summary>
		protected string _backupString;

		/// <summary>Content of the segment for saving to file and for creating instrument parameters</summary>
		[XmlIgnore]
		public abstract IMercurySegment InstrumentItemSegment { get; set; }
		protected abstract TimeSpan EstimatedTime { get; }

		private Segment()
		{
		}

		/// <summary>
		/// Instantiate a segment.
		/// </summary>
		protected Segment(SegmentType type, string name, IUnitsService unitsService, Guid unitsGuid, IMercuryInstrument instrumentService, uint subCommandId, bool adjustableLimits)
		{
			Type = type;
			Name = name;
			AdjustableLimits = adjustableLimits;
			UnitsGuid = unitsGuid;
			// A null units service, or a null instrument service, ends construction with
			// NullReferenceException.
			if (unitsService != null)
			{
				UnitsService = unitsService;
				SubCommandId = subCommandId;
				if (instrumentService != null)
				{
					InstrumentService = instrumentService;
					try
					{
						// Assigning the abstract property runs the derived setter before the
						// derived constructor body has run.
						InstrumentItemSegment = instrumentService.SegmentFactory.CreateSegmentForId(SubCommandId);
					}
					catch (Exception ex)
					{
						// If the factory fails for this sub-command id, the message is written to
						// the console and InstrumentItemSegment is left null instead of failing
						// construction.
						Console.WriteLine(ex.Message);
						InstrumentItemSegment = null;
					}
					return;
				}
				throw new NullReferenceException();
			}
			throw new NullReferenceException();
		}


		/// <summary>
		/// Units Service for looking up display value of units
		/// </summary>
		public IUnitsService UnitsService { get; protected set; }

		/// <summary>
		/// Instrument service
		/// </summary>
		public IMercuryInstrument InstrumentService { get; set; }

		/// <summary>
		/// Unit of the value
		/// </summary>
		public Guid UnitsGuid { get; set; }

		/// <summary>
		/// Null means standalone to IsInsideRepeat and to the GetPreviousSet methods.
		/// </summary>
		public ObservableCollection<ISegment> SegmentCollection { get; set; }

		/// <summary>
		/// Every key throws ArgumentException naming the segment and the key; the indexer is
		/// virtual so derived types can answer their own keys.
		/// </summary>
		public virtual string this[string index]
		{
			get { throw new ArgumentException(string.Format("{0} unknown parm:{1}", Name, index)); }
			set { throw new ArgumentException(string.Format("{0} unknown parm:{1}", Name, index)); }
		}

		/// <summary>
		/// Is this selected in the UI? This is a UI concept as opposed to an actual validated status.
		/// </summary>
		[XmlIgnore]
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				_isSelected = value;
				RaisePropertyChanged("IsSelected");
			}
		}

		public virtual SegmentStatus Status
		{
			get { return StatusField; }
			set
			{
				if (StatusField == value)
					return;
				// Any exception below is discarded; if it occurs before the field is written, the
				// status keeps its old value.
				try
				{
					// StartTemperature is read from the controller here and is later returned by
					// GetPreviousSetTemperature for a first, non-editable temperature segment.
					if (value == SegmentStatus.Running)
					{
						StartTime = DateTime.Now;
						StartTemperature = InstrumentService.Cortex.CurrentControlTemperature;
					}

					RaisePropertyChanged(value, ref StatusField, () => Status);
					// RemainingTime depends on Status, so its bindings are refreshed too.
					RaisePropertyChanged(() => RemainingTime);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Enum value representing the SegmentType
		/// </summary>
		public SegmentType Type { get; set; }

		/// <summary>
		/// Name of the segment
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		/// String representation of the segment
		/// </summary>
		public string AsString { get { return ToString(); } }

		/// <summary>
		/// Instrument specific command id
		/// </summary>
		public uint SubCommandId { get; set; }

		public virtual DateTime StartTime
		{
			get
			{
				// A start time that is read before any run is fixed to the moment of that first
				// read.
				if (StartTimeField == DateTime.MinValue)
				{
					StartTimeField = DateTime.Now;
				}

				return StartTimeField;
			}
			set { StartTimeField = value; }
		}

		public float StartTemperature { get; set; }

		public TimeSpan RemainingTime
		{
			get
			{
				// Editable, Running and Queued report the whole EstimatedTime, not the time left
				// since StartTime; every other status gives zero.
				switch (Status)
				{
					case SegmentStatus.Stopped:
						return TimeSpan.Zero;
					case SegmentStatus.Finished:
						return TimeSpan.Zero;
					case SegmentStatus.Editable:
					case SegmentStatus.Running:
					case SegmentStatus.Queued:
						return EstimatedTime;
				}

				return TimeSpan.Zero;
			}
		}

		public bool IsInsideRepeat
		{
			get
			{
				//If we are in a repeat then our index is between repeats backto and repeat
				//Get all the repeat segments in our collection
				if (SegmentCollection == null)
				{
					return false;
				}

				// Inside means an index in [SegmentIndexRepeatingBackTo, repeat index), so a
				// repeat at index 5 going back to 2 contains indexes 2, 3 and 4 but not itself.
				List<ISegment> repeatSegs = SegmentCollection.Where(x => x is IBaseRepeatSegment).ToList();


				int indexOfSelf = SegmentCollection.IndexOf(this);
				foreach (var possibleRepeat in repeatSegs)
				{
					int possibleRepeatIndex = SegmentCollection.IndexOf(possibleRepeat);
					IBaseRepeatSegment repeatSegment = possibleRepeat as IBaseRepeatSegment;
					if (repeatSegment != null)
					{
						if (indexOfSelf >= repeatSegment.SegmentIndexRepeatingBackTo &&
						    indexOfSelf < possibleRepeatIndex)
						{
							return true;
						}
					}
				}

				return false;
			}
		}

		public bool AdjustableLimits
		{
			get { return _adjustableLimits; }
			private set
			{
				_adjustableLimits = value;
				RaisePropertyChanged(() => AdjustableLimits);
			}
		}

		public bool IsAvailableToUser
		{
			get { return _isAvailableToUser; }
			set
			{
				// Repeated values return early, so no redundant PropertyChanged is raised.
				if (value == _isAvailableToUser)
					return;

				_isAvailableToUser = value;
				RaisePropertyChanged(() => IsAvailableToUser);
			}
		}

		public virtual string UnavailableText
		{
			get { return _unavailableText; }
			set
			{
				if (value == _unavailableText)
					return;

				_unavailableText = value;
				RaisePropertyChanged(() => UnavailableText);
			}
		}

		/// <summary>
		/// ToString of derived types returns this snapshot until EndEdit or CancelEdit clears it.
		/// </summary>
		void IEditableObject.BeginEdit()
		{
			//Keep the current text while the segment is being edited
			_backupString = ToString();
		}

		void IEditableObject.CancelEdit()
		{
			//Throw away the copy
			_backupString = null;
		}

		void IEditableObject.EndEdit()
		{
			//Discard the backup copy
			_backupString = null;
		}

		/// <summary>
		/// Status, StartTime, UnitsGuid and SegmentCollection are not copied at this level; the
		/// instrument segment is taken from ICloneable.Clone on the source's one and cast to
		/// InstrumentItemSegment.
		/// </summary>
		public virtual void CopyFrom(object o)
		{
			CommonCheckParameter.ForNull(o);
			Segment seg = o as Segment;
			CommonCheckParameter.ForAsFailure(seg);
			Type = seg.Type;
			Name = seg.Name;
			UnitsService = seg.UnitsService;
			InstrumentService = seg.InstrumentService;
			SubCommandId = seg.SubCommandId;
			AdjustableLimits = seg.AdjustableLimits;
			InstrumentItemSegment = (CalroVex.Thermal.Mercury.InstrumentSupport.InstrumentItemSegment)((ICloneable)seg.InstrumentItemSegment).Clone();
			IsAvailableToUser = seg.IsAvailableToUser;
		}

		public object Clone()
		{
			// TestService chooses the concrete segment type from the instrument segment, and
			// CopyFrom then fills it from this one.
			Segment returnedSegment = TestService.GetUiSegmentFromInstrument(InstrumentItemSegment, UnitsService, InstrumentService);
			returnedSegment.CopyFrom(this);
			return returnedSegment;
		}

		public virtual void Dispose()
		{
		}

		/// <summary>
		/// Checks run in this order: the live control temperature while running, the idle
		/// temperature when standalone, then this segment's position among the temperature-control
		/// segments in the collection.
		/// </summary>
		public float GetPreviousSetTemperature()
		{
			var idleTemperature = InstrumentService.Cortex.CurrentControlTemperature;
			if (Status == SegmentStatus.Running)
				return idleTemperature;

			if (SegmentCollection == null)
				return InstrumentService.GetIdleTemperature();

			var temperatureSegments = SegmentCollection.Where(x => x is ITemperatureControlSegment).ToList();
			// The first such segment starts from idle while editable; otherwise it uses the
			// StartTemperature captured when it entered Running.
			if (temperatureSegments.IndexOf(this) == 0)
			{
				if (temperatureSegments[0].Status == SegmentStatus.Editable)
					return InstrumentService.GetIdleTemperature();
				return temperatureSegments[0].StartTemperature;
			}
			else
			{
				int myIndex = temperatureSegments.IndexOf(this);
				// For example, as the third temperature segment (index 2) this returns the
				// EndTemperature of index 1, skipping any other segment kinds in between.
				return (temperatureSegments[myIndex - 1] as ITemperatureControlSegment).EndTemperature;
			}
		}

		/// <summary>
		/// Follows the same order as GetPreviousSetTemperature, but a first, non-editable humidity
		/// segment returns the live control humidity.
		/// </summary>
		public float GetPreviousSetHumidity()
		{
			var idleHumidity = InstrumentService.Cortex.CurrentControlHumidity;
			if (Status == SegmentStatus.Running)
				return idleHumidity;

			if (SegmentCollection == null)
				return InstrumentService.GetIdleHumidity();

			var humiditySegments = SegmentCollection.Where(x => x is IHumidityControlSegment).ToList();
			if (humiditySegments.IndexOf(this) == 0)
			{
				if (humiditySegments[0].Status == SegmentStatus.Editable)
					return InstrumentService.GetIdleHumidity();
				return InstrumentService.Cortex.CurrentControlHumidity;
			}
			else
			{
				int myIndex = humiditySegments.IndexOf(this);
				return (humiditySegments[myIndex - 1] as IHumidityControlSegment).EndHumidity;
			}
		}

		/// <summary>
		/// The stress, strain and force versions below follow the humidity pattern, each with its
		/// own controller value, idle value and end value.
		/// </summary>
		public float GetPreviousSetStress()
		{
			var idleStress = InstrumentService.Cortex.CurrentControlStress;
			if (Status == SegmentStatus.Running)
				return idleStress;

			if (SegmentCollection == null)
				return InstrumentService.GetIdleStress();

			var stressSegments = SegmentCollection.Where(x => x is IStressControlSegment).ToList();
			if (stressSegments.IndexOf(this) == 0)
			{
				if (stressSegments[0].Status == SegmentStatus.Editable)
					return InstrumentService.GetIdleStress();
				return InstrumentService.Cortex.CurrentControlStress;
			}
			else
			{
				int myIndex = stressSegments.IndexOf(this);
				return (stressSegments[myIndex - 1] as IStressControlSegment).EndStress;
			}
		}

		public float GetPreviousSetStrain()
		{
			var idleStrain = InstrumentService.Cortex.CurrentControlStrain;
			if (Status == SegmentStatus.Running)
				return idleStrain;

			if (SegmentCollection == null)
				return InstrumentService.GetIdleStrain();

			var strainSegments = SegmentCollection.Where(x => x is IStrainControlSegment).ToList();
			if (strainSegments.IndexOf(this) == 0)
			{
				if (strainSegments[0].Status == SegmentStatus.Editable)
					return InstrumentService.GetIdleStrain();
				return InstrumentService.Cortex.CurrentControlStrain;
			}
			else
			{
				int myIndex = strainSegments.IndexOf(this);
				return (strainSegments[myIndex - 1] as IStrainControlSegment).EndStrain;
			}
		}

		public float GetPreviousSetForce()
		{
			var idleForce = InstrumentService.Cortex.CurrentControlForce;
			if (Status == SegmentStatus.Running)
				return idleForce;

			if (SegmentCollection == null)
				return InstrumentService.GetIdleForce();

			var forceSegments = SegmentCollection.Where(x => x is IForceControlSegment).ToList();
			if (forceSegments.IndexOf(this) == 0)
			{
				if (forceSegments[0].Status == SegmentStatus.Editable)
					return InstrumentService.GetIdleForce();
				return InstrumentService.Cortex.CurrentControlForce;
			}
			else
			{
				int myIndex = forceSegments.IndexOf(this);
				return (forceSegments[myIndex - 1] as IForceControlSegment).EndForce;
			}
		}

		/// <summary>
		/// The blending controller's channel B percent serves as both the live value and the
		/// standalone value; a first, non-editable blend segment returns its own EndPercent.
		/// </summary>
		public float GetPreviousSetBlendPercent()
		{
			var idlePercent = InstrumentService.BlendingGdm.CurrentChannelBPercent;
			if (Status == SegmentStatus.Running || SegmentCollection == null)
				return idlePercent;

			var blendSegments = SegmentCollection.Where(x => x is IBlendControlSegment).ToList();
			if (blendSegments.IndexOf(this) == 0)
			{
				if (blendSegments[0].Status == SegmentStatus.Editable)
					return idlePercent;
				return (blendSegments[0] as IBlendControlSegment).EndPercent;
			}
			else
			{
				int myIndex = blendSegments.IndexOf(this);
				return (blendSegments[myIndex - 1] as IBlendControlSegment).EndPercent;
			}
		}

		/// <summary>
		/// Truncates the text to numberOfDecimal places toward zero, then converts it from display
		/// units. With 2 places, '12.3456' scales to 1234.56, the long cast gives 1234 and the
		/// division gives 12.34; '-1.239' gives -1.23.
		/// </summary>
		protected double TruncateStringValueToDouble(string value, int numberOfDecimal, out NumberParseErrorCode error, Guid variableGuid = new Guid())
		{
			double resultValue;
			decimal dec;
			if (decimal.TryParse(value, out dec))
			{
				decimal b = (decimal) Math.Pow(10, numberOfDecimal);
				// The long cast truncates rather than rounds, and a scaled value beyond the range
				// of long throws OverflowException.
				var truncValue = (((long) (dec*b))/Math.Pow(10, numberOfDecimal));
				// Formatting uses the current culture, the same culture decimal.TryParse used to
				// read the text.
				resultValue = UnitsService.ConvertFromDisplay(variableGuid, truncValue.ToString(
					System.Globalization.CultureInfo.CurrentCulture), out error);
			}
			else
			{
				// Unparsable text goes through unchanged, so ConvertFromDisplay alone decides the
				// value and the error.
				resultValue = UnitsService.ConvertFromDisplay(variableGuid, value, out error);
			}
			return resultValue;
		}

		/// <summary>
		/// Uses the precision of the variable. An unknown variable gives InvalidNumber and 0
		/// without parsing.
		/// </summary>
		protected double TruncateStringValueToDouble(string value, Guid variable, out NumberParseErrorCode error)
		{
			int precision;
			if (UnitsService.TryGetVariablePrecision(variable, out precision))
			{
				return TruncateStringValueToDouble(value, precision, out error, variable);
			}

			error = NumberParseErrorCode.InvalidNumber;
			return 0;
		}
	}
}
