using System.Linq;

namespace CalroVex.Asphalt
{
	#region integer values used in the warning messages
	/// <summary>
	/// Indicates the stage of Utilities.Startup()
	/// </summary>
	internal enum AsphaltUtilityStage
	{
		/// <summary>
		/// Nothing is in progress
		/// </summary>
		Idle,

		/// <summary>
		/// In the process of Utilities.StartUp().
		/// </summary>
		StartUp,

		/// <summary>
		/// In the process of Utilities.ShutDown().
		/// </summary>
		ShutDown,

		/// <summary>
		/// In the process of attaching the geometry
		/// </summary>
		AttachGeometry,

		/// <summary>
		/// In the process of setting the gap automatically
		/// </summary>
		SetGap,

		/// <summary>
		/// In the process of moving the head
		/// </summary>
		RaiseHead,

		/// <summary>
		/// In the process of zeroing the gap automatically
		/// </summary>
		ZeroingGap,

		/// <summary>
		/// Positioning the head to zero the gap
		/// </summary>
		ZeroGapPositionHead,

		RaiseHeadNoSample,

		StartUpHelp,

		WaitingForHeadMovement,

		/// <summary>
		/// Other name of Idle used by callers.
		/// </summary>
		Nothing = Idle,
	}

	/// <summary>
	/// Indicates the stage of LoadAndTrim()
	/// </summary>
	public enum AsphaltCleanupStage
	{
		/// <summary>
		/// In the process of sampleCleanup.SetTemperature()
		/// </summary>
		SetTemperature = 0,

		/// <summary>
		/// asking the user to remove the rod
		/// </summary>
		PromptRemoveDrawRod,

		/// <summary>
		/// In the process of sampleCleanup.HandleWarningSampleCleanupPart3UnloadSampleStepRaiseHeadAtEnd()
		/// </summary>
		RaiseHead,

		/// <summary>
		/// In the process of sampleCleanup.HandleWarningSampleCleanupPart4AskUserToCleanGeometry()
		/// </summary>
		PromptCleanPlates,

		/// <summary>
		/// In the process of sampleCleanup.HandleWarningSampleCleanupPart2FillCell()
		/// </summary>
		FillCell,

		/// <summary>
		/// The first item on the list
		/// </summary>
		First = AsphaltCleanupStage.SetTemperature,

		/// <summary>
		/// The last item on the list
		/// </summary>
		Last = AsphaltCleanupStage.FillCell
	}

	/// <summary>
	/// Indicates the stage of LoadAndTrim()
	/// </summary>
	public enum AsphaltLoadStage
	{
		/// <summary>
		/// The port has not yet been opened
		/// </summary>
		Connect = 0,

		/// <summary>
		/// Loading and trimming the sample
		/// </summary>
		CleanUpSample,

		/// <summary>
		/// Attaching the geometry
		/// </summary>
		AttachGeometry,

		/// <summary>
		/// Setting the gap
		/// </summary>
		SetGap,

		/// <summary>
		/// Equilibrating at the initial temperature
		/// </summary>
		EquilibratingInitialTemperature,

		/// <summary>
		/// Zeroing the gap
		/// </summary>
		ZeroingGap,

		/// <summary>
		/// Running rotational mapping
		/// </summary>
		RotationalMapping,

		/// <summary>
		/// Loading the sample
		/// </summary>
		LoadSample,

		/// <summary>
		/// The first item on the list
		/// </summary>
		First = AsphaltLoadStage.Connect,

		/// <summary>
		/// The last item on the list
		/// </summary>
		Last = AsphaltLoadStage.LoadSample
	}

	/// <summary>
	/// This is used by the calibration areas. It indicates if the panels
	/// are displaying parameters, or if a user input is being waited for before
	/// continuing
	/// </summary>
	public enum CurrentValuesState
	{
		/// <summary>
		/// The panel shows the current parameters read-only. The comment above this enum says the
		/// panels are either displaying parameters or waiting for user input before continuing.
		/// </summary>
		DISPLAY,
		/// <summary>
		/// The panel's values are open for the user to change. The image comments pair this mode
		/// with the Open and Close symbols, which show as a check mark for OK and an X for cancel.
		/// </summary>
		EDIT,
		/// <summary>
		/// A step has stopped and is waiting for the user to accept before the calibration
		/// continues.
		/// </summary>
		WAIT_FOR_ACCEPT
	}

	/// <summary>
	/// These are the possible types of calibration for the calibration utility
	/// </summary>
	public enum AsphaltCalibrationType
	{
		/// <summary>
		/// No calibration is chosen yet. This is the starting entry, in the same way that Select
		/// opens AsphaltConfigurationType and AsphaltUtilityType.
		/// </summary>
		Select,
		/// <summary>
		/// Menu choice for the 8 mm plate calibrations. It selects a group and does not perform a
		/// calibration itself.
		/// </summary>
		Plate8Select,
		/// <summary>
		/// Menu choice for the 25 mm plate calibrations. It selects a group and does not perform a
		/// calibration itself.
		/// </summary>
		Plate25Select,
		/// <summary>
		/// Instrument inertia applies to the instrument rather than to a plate, so it has no 8 or
		/// 25 variant. It corresponds to AsphaltIntervalCalibrationType.InstrumentInertia.
		/// </summary>
		InstrumentInertia,
		/// <summary>
		/// The 8 and 25 plate entries below repeat the same three calibrations: inertia, friction
		/// and gap temperature compensation. The interval types GeometryInertia, GeometryFriction
		/// and GeometryGapTemperatureCompensation do not say which plate they belong to. Adding
		/// another plate size means adding all three entries here.
		/// </summary>
		Plate8Inertia,
		Plate8Friction,
		Plate8GapTemperatureCompensation,
		Plate25Inertia,
		Plate25Friction,
		Plate25GapTemperatureCompensation,
		/// <summary>
		/// Matches AsphaltIntervalCalibrationType.UhpZeroHeatFlow and
		/// SpanAndOffsetType.UhpZeroheatFlow. Note that the two names differ in capitalisation.
		/// </summary>
		UhpZeroHeatFlow,
		/// <summary>
		/// The temperature entries come in Range1 and Range2 pairs, matching
		/// SpanAndOffsetType.TemperatureRange1 and TemperatureRange2. Only TemperatureRange1 and
		/// TemperatureRange2 have counterparts among the stored interval types,
		/// AsphaltTemperatureRange1 and AsphaltTemperatureRange2.
		/// </summary>
		TemperatureRange1,
		TemperatureRange2,
		/// <summary>
		/// The check entries form a separate pair from the range calibrations above. No interval
		/// type corresponds to them.
		/// </summary>
		TemperatureCheckRange1,
		TemperatureCheckRange2,
		/// <summary>
		/// The verify entries also form a separate pair. Like the check entries, they have no
		/// interval type.
		/// </summary>
		TemperatureVerifyRange1,
		/// <summary>
		/// No explicit values are assigned, so each member's number depends on its position.
		/// Inserting a member shifts every later value, which matters to anything that stores these
		/// values or compares them as numbers.
		/// </summary>
		TemperatureVerifyRange2,
	}

	/// <summary>
	/// Used to describe a type of calibration that is stored in the
	/// intervals file
	/// </summary>
	public enum AsphaltIntervalCalibrationType
	{
		/// <summary>
		/// An unknown type
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// Instrument inertia
		/// </summary>
		InstrumentInertia,

		/// <summary>
		/// Geometry inertia
		/// </summary>
		GeometryInertia,

		/// <summary>
		/// Geometry friction
		/// </summary>
		GeometryFriction,

		/// <summary>
		/// Gap temperature compensation
		/// </summary>
		GeometryGapTemperatureCompensation,

		/// <summary>
		/// UHP zero-heat flow
		/// </summary>
		UhpZeroHeatFlow,

		/// <summary>
		/// Temperature range 1
		/// </summary>
		AsphaltTemperatureRange1,

		/// <summary>
		/// Temperature range 2
		/// </summary>
		AsphaltTemperatureRange2,

		/// <summary>
		/// The first item stored in the intervals file
		/// </summary>
		FirstStored = AsphaltIntervalCalibrationType.InstrumentInertia,

		/// <summary>
		/// The last item stored in the intervals file
		/// </summary>
		LastStored = AsphaltIntervalCalibrationType.AsphaltTemperatureRange2,
	}

	/// <summary>
	/// This indicates the action to take if a calibration is outside the
	/// limits on the primary screen
	/// </summary>
	public enum CalibrationActions
	{
		/// <summary>
		/// Ignore the condition and ask if a new calibration should be performed
		/// </summary>
		Ignore,

		/// <summary>
		/// Display a warning and ask if a new calibration should be performed
		/// </summary>
		Warn,

		/// <summary>
		/// Disallow a new calibration from being performed
		/// </summary>
		Disallow,
	}

	/// <summary>
	/// This indicates the interval type
	/// </summary>
	public enum CalibrationIntervalType
	{
		/// <summary>
		/// The calibration will only be performed once
		/// </summary>
		Once,

		/// <summary>
		/// The interval is a number days
		/// </summary>
		Days,

		/// <summary>
		/// The interval is a number of months
		/// </summary>
		Months,
		Off,
		NonCalibrationTime,
	}

	/// <summary>
	/// These are the configure panels for the test
	/// </summary>
	public enum AsphaltConfigurationType
	{
		/// <summary>
		/// No test is selected
		/// </summary>
		Select,

		/// <summary>
		/// The panels for a test
		/// </summary>
		Test,

		/// <summary>
		/// The panels for all tests
		/// </summary>
		AllTests,

		/// <summary>
		/// The configure panel that lists the test that can be displayed
		/// </summary>
		TestsToDisplay,

		/// <summary>
		/// The temperature panels
		/// </summary>
		TemperatureCalibration,

		/// <summary>
		/// The reports
		/// </summary>
		Reports,
	}

	/// <summary>
	/// The enumeration for the symbol to be displayed on the button
	/// </summary>
	public enum AsphaltImage
	{
		/// <summary>
		/// No symbol - empty button
		/// </summary>
		None,

		/// <summary>
		/// A symbol of a geometry being attached
		/// </summary>
		AttachGeometry,

		/// <summary>
		/// A symbol that open is selected - in the edit mode a check mark if OK
		/// </summary>
		Open,

		/// <summary>
		/// A symbol that close is selected - in the edit mode an X is mark if cancel
		/// </summary>
		Close,

		/// <summary>
		/// A symbol of cleaning the plates
		/// </summary>
		Clean,

		/// <summary>
		/// A symbol of loading a sample
		/// </summary>
		LoadSample,

		/// <summary>
		/// A symbol of trimming a sample
		/// </summary>
		TrimSample,

		/// <summary>
		/// A symbol of raising the head
		/// </summary>
		RaiseHead,

		/// <summary>
		/// A symbol of zeroing the gap
		/// </summary>
		ZeroGap,

		/// <summary>
		/// A symbol of raising the head when no sample is loaded
		/// </summary>
		RaiseHeadNoSample,

		/// <summary>
		/// A symbol of lowering the head when no sample is loaded
		/// </summary>
		LowerHeadNoSample,

		/// <summary>
		/// A symbol of lowering the head when there is a sample is loaded
		/// </summary>
		LowerHeadWithSample,
		FillCellSequence,
		FillUpCell,
		LoadSampleJulabo,
	}

	/// <summary>
	/// These are the panels for the utilities
	/// </summary>
	public enum AsphaltUtilityType
	{
		/// <summary>
		/// No test is selected
		/// </summary>
		Select,

		/// <summary>
		/// The panels for performing a zero gap
		/// </summary>
		ZeroGap,

		/// <summary>
		/// The panels for filling the QC bath
		/// </summary>
		FillBath,

		/// <summary>
		/// The panels for draining the QC bath
		/// </summary>
		DrainBath,

		/// <summary>
		/// The panels for setting the temperature
		/// </summary>
		SetTemperature,

		/// <summary>
		/// The panels for printing old file
		/// </summary>
		OldFilePrintout,

		/// <summary>
		/// The panels for starting up the instrument
		/// </summary>
		StartUp,

		/// <summary>
		/// The panels for shutting down the instrument
		/// </summary>
		ShutDown,

		/// <summary>
		/// The panels for returning to the back off distance
		/// </summary>
		GoToBackoffDistance,

		/// <summary>
		/// The panels for going to the geometry gap
		/// </summary>
		GoToGeometryGap,
		None = Select,
	}

	/// <summary>
	/// This indicates the operation to be performed by the spans and offsets utility after
	/// the geometry is attached
	/// </summary>
	public enum SpanAndOffsetType
	{
		/// <summary>
		/// Capture the offset for range 1
		/// </summary>
		TemperatureRange1,

		/// <summary>
		/// Capture the offset for range 2
		/// </summary>
		TemperatureRange2,

		/// <summary>
		/// Capture the zero-heat flow offset
		/// </summary>
		UhpZeroheatFlow,

		/// <summary>
		/// Other name of TemperatureRange1 used by callers.
		/// </summary>
		Range1 = TemperatureRange1
	}

	/// <summary>
	/// The input given by the user in response to a prompt
	/// </summary>
	public enum UserInputType
	{
		/// <summary>
		/// No input has been given
		/// </summary>
		None,

		/// <summary>
		/// The user cancelled
		/// </summary>
		Cancel,

		/// <summary>
		/// The user chose to continue
		/// </summary>
		Continue,

		/// <summary>
		/// The user accepted
		/// </summary>
		Ok,

		/// <summary>
		/// The user answered yes
		/// </summary>
		Yes,

		/// <summary>
		/// The user answered no
		/// </summary>
		No,
	}
	#endregion
}
