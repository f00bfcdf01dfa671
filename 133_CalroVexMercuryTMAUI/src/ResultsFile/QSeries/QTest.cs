/*
 * Wraps a Q-Series thermal results file as an ITmaTest so it can be passed where a TMA test object
 * is expected, but supports only a narrow part of that interface. Nearly all members throw
 * NotSupportedException. The ones that work are IsValid and Procedure, which keep a value in a
 * backing field and announce each change through OnPropertyChanged, and RestExperimentId, which
 * returns a Guid chosen when the instance is built. Any other member, including Dispose, Clone and
 * the binary read and write methods, throws, so this type can only serve code that touches those
 * few members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Input;
using Immutable2;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.TmaTestService;
using CalroVex.ThermalCommon.Legacy;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.Common.RenmeDor.BatchProcessing;

namespace CalroVex.Mercury.TmaUI.ResultsFile.QSeries
{
	/// <summary>
	/// Internal to the assembly, with one instance per results file handed to the constructor and
	/// no static state shared between instances.
	/// </summary>
	class QTest : ITmaTest
	{
		/// <summary>
		/// Results file this test was built from; only the constructor assigns it.
		/// </summary>
		private ResultsFileThermalQS resultFile;
		/// <summary>
		/// Backing store for IsValid; it starts false, the bool default, until a caller uses the
		/// setter.
		/// </summary>
		private bool _isValid;
		/// <summary>
		/// Backing store for Procedure; it is null until something assigns the property, and the
		/// getter returns it as stored.
		/// </summary>
		private IProcedure _procedure;

		/// <summary>
		/// Stores the file as given, with no null check and no other work, so a new instance has
		/// IsValid false and Procedure null.
		/// </summary>
		public QTest(ResultsFileThermalQS file)
		{
			resultFile = file;
		}

		#region ITest

		/// <summary>
		/// Like most members of this type, both accessors throw, so a binding or caller that
		/// touches this flag fails instead of getting a default value.
		/// </summary>
		public bool IsBeingReadFromDisk
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		public bool IsSelected
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public bool IsCurrent
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public bool IsRunning
		{
			get { throw new NotSupportedException(); }
		}

		public MercuryTestStatus Status
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// One of the few live members: the value round-trips through _isValid and can be set from
		/// outside, although nothing in this class computes it.
		/// </summary>
		public bool IsValid
		{
			get
			{
				return _isValid;
			}
			set
			{
				_isValid = value;
				// Raised on every assignment, even when the new value equals the old one, so
				// listeners get a notification each time the setter runs.
				OnPropertyChanged("IsValid");
			}
		}

		/// <summary>
		/// Only the flag itself is kept; the text explaining it is unsupported, so a view that
		/// shows both fails on this getter.
		/// </summary>
		public string IsValidInfo
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public bool IsEditing
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public bool ReadOnly
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public string TestTypeName
		{
			get { throw new NotSupportedException(); }
		}

		public MercuryProcedureType TestType
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public List<KeyValuePair<MercuryProcedureType, String>> TestTypeList
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public MercuryTestMode TestMode
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public MercuryStandard Standard
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public List<MercuryStandard> StandardList
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public string SampleName
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public string ProcedureName
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public uint Id
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Holds whatever procedure a caller assigns and returns that reference as given; no
		/// validation happens here and nothing links it to the results file.
		/// </summary>
		public IProcedure Procedure
		{
			get
			{
				return _procedure;
			}
			set
			{
				_procedure = value;
				// Follows the same rule as IsValid: it notifies on every set, including a repeated
				// value or null.
				OnPropertyChanged("Procedure");
			}
		}

		/// <summary>
		/// ProcedureId is not derived from the Procedure property; reading it throws even when
		/// Procedure has been set.
		/// </summary>
		public Guid ProcedureId
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public IThermalPan SamplePan
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public int SamplePanNumber
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public MercuryPanType SelectedPanType
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public string AbsoluteFilePath
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public string FileDirectory
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public string Tokens
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public string Project
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public string Operator
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public string Comments
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public float UpperLimit
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public float LowerLimit
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public Guid AutoCalibrationGuid
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public float VerificationCriteriaTemperature
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public float VerificationCriteriaEnthalpy
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public ICommand RecalculateTemplateParams
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// The instrument and test services cannot be attached, so nothing in this object can reach
		/// an instrument or the test service.
		/// </summary>
		public IMercuryInstrument InstrumentService
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		public ITestService TestService
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Procedure segments cannot be applied from the API here; the Procedure setter is the only
		/// way to give this test a procedure.
		/// </summary>
		public void ApplyProcedureSegmentsFromApi(IList<Dictionary<string, object>> segmentDefinitions)
		{
			throw new NotSupportedException();
		}

		public List<ICalibrationSummaryBase> AppliedCalibrations
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public ICalSet SelectedCalSet
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public bool UseRunBasedCalibrations
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public bool ResetRunNumberAtEnd
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public bool LoadWindowUseStandby
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public bool EndOfTestuseStandby
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public string ShortDescription
		{
			get { throw new NotSupportedException(); }
		}

		public IAnalysisAndReportingSelectionsLocal Templates
		{
			get { throw new NotSupportedException(); }
		}

		public int Version
		{
			get { throw new NotSupportedException(); }
		}

		public bool IsVersioned
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Raised only through OnPropertyChanged, which the IsValid and Procedure setters call with
		/// explicit names.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Read-only and supported: it returns the id created with the instance, so repeated reads
		/// on one instance give the same Guid.
		/// </summary>
		public Guid RestExperimentId
		{
			get { return _restExperimentId; }
		}

		/// <summary>
		/// The field initializer runs before the constructor body and gives each QTest its own
		/// random Guid, so two instances over the same results file get different ids and the id is
		/// never taken from the file.
		/// </summary>
		readonly Guid _restExperimentId = Guid.NewGuid();

		public void ReconcileTemperatureCalCheckboxFlagsFromProcedure()
		{
			throw new NotSupportedException();
		}

		#endregion //ITest

		#region IMercuryTest
		/// <summary>
		/// Virtual so a subclass can extend or replace the notification; CallerMemberName supplies
		/// the calling member's name when no argument is passed, though the setters here pass their
		/// names explicitly.
		/// </summary>
		public virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			// Copying the delegate to a local means a handler removed on another thread between
			// the null check and the call cannot turn the invocation into a
			// NullReferenceException.
			PropertyChangedEventHandler pc = PropertyChanged;
			if (pc != null)
			{
				// The sender is this test and the name passes through unchanged; an explicit null
				// or empty name is read by WPF bindings as "all properties changed".
				pc(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		/// <summary>
		/// Edit transactions are unsupported: BeginEdit, ApplyEdit and CancelEdit all throw, so
		/// this test cannot take part in an edit-and-revert cycle.
		/// </summary>
		public void ApplyEdit()
		{
			throw new NotSupportedException();
		}

		public void BeginEdit(bool preserveUniqueTags = false)
		{
			throw new NotSupportedException();
		}

		public void CancelEdit()
		{
			throw new NotSupportedException();
		}
		#endregion // IMercuryTest

		#region ICloneable Members

		/// <summary>
		/// Neither clone variant works, so a QTest cannot be duplicated and holders have to keep
		/// sharing the same instance.
		/// </summary>
		public object Clone()
		{ 
			throw new NotSupportedException();
		}

		public object ClonePreserveGuid()
		{ 
			throw new NotSupportedException();
		}

		#endregion //ICloneable Members

		#region IDeepCopyableFrom Members
		/// <summary>
		/// Deep copying from another object is refused in the same way.
		/// </summary>
		public void CopyFrom(object o)
		{ 
			throw new NotSupportedException();
		}
		#endregion // IDeepCopyableFrom Members

		/// <summary>
		/// No conversion in either direction between this test and an instrument procedure is
		/// available; this method, ToInstrument, FromInstrument and SetMethod all throw.
		/// </summary>
		public IMercuryProcedure CreateInstrumentProcedureFromUiProcedure(IMercuryInstrument instrument, IProcedure fromUiProcedure, bool allowInstrumentValuesToOverrideProvidedValues)
		{
			throw new NotSupportedException();
		}

		#region IDisposable Members

		/// <summary>
		/// Dispose throws, so wrapping a QTest in a using block, or disposing it alongside other
		/// tests, ends in NotSupportedException.
		/// </summary>
		public void Dispose()
		{ 
			throw new NotSupportedException();
		}
		#endregion //IDisposable Members

		#region IWritable Members
		/// <summary>
		/// The fast-serialization read and write entry points all throw, so a QTest cannot be saved
		/// or restored through IWritable.
		/// </summary>
		public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{ 
			throw new NotSupportedException();
		}

		public bool FastReadData(BinaryReader reader)
 		{ 
			throw new NotSupportedException();
 		}

		public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse, Keyword elementKeyword)
		{ 
			throw new NotSupportedException();
		}

		public bool FastWriteData(IWriter writer, EntityId entityId, object context)
		{
			throw new NotSupportedException();
		}
		#endregion //IWritable Members

		/// <summary>
		/// Loading from an instrument procedure, another test or a loaded procedure is not
		/// supported; the only inputs this object accepts are the constructor's file and the two
		/// live setters.
		/// </summary>
		public void FromInstrument(IMercuryProcedure instrumentProcedure, IMercuryInstrument instrument = null)
		{ 
			throw new NotSupportedException();
		}

		public void FromTest(ITest test)
		{ 
			throw new NotSupportedException();
		}

		public void FromLoadProcedure(ITest test)
		{ 
			throw new NotSupportedException();
		}

		/// <summary>
		/// Both overloads throw, so no file path can be built from tokens for this test.
		/// </summary>
		public string GetFilePathFromTokens(string tokens, bool unique = true)
		{ 
			throw new NotSupportedException();
		}

		public string GetFilePathFromTokens(string tokens, System.DateTime time)
		{ 
			throw new NotSupportedException();
		}

		public MercuryTestStatus GetPreviousStatus()
		{ 
			throw new NotSupportedException();
		}

		/// <summary>
		/// The string-keyed property access fails in both directions, and the TestProperties getter
		/// below throws as well.
		/// </summary>
		public object getTestProperty(string propertyKey)
		{
			throw new NotSupportedException();
		}

		public void LoadInstrumentProcedureSetupSectionIntoTest(IMercuryProcedure fromProcedureRequest, IProcedure toUiProcedure, IMercuryInstrument instrument)
		{
			throw new NotSupportedException();
		}

		public void ReAdjustProcedureLimits()
		{
			throw new NotSupportedException();
		}

		public void RefreshValidationFlags()
		{
			throw new NotSupportedException();
		}

		public void SetMethod(IMercuryProcedure instrumentProcedure)
		{ 
			throw new NotSupportedException();
		}

		public void setTestProperty(string propertyKey, object o)
		{
			throw new NotSupportedException();
		}

		public void StandardField(MercuryStandard standard)
		{ 
			throw new NotSupportedException();
		}

		public void TestTypeField(MercuryProcedureType testType)
		{ 
			throw new NotSupportedException();
		}

		public IMercuryProcedure ToInstrument(bool allowInstrumentValuesToOverrideProvidedValues)
		{ 
			throw new NotSupportedException();
		}

		public void UpdateTestToCurrentParameters()
		{ 
			throw new NotSupportedException();
		}

		/// <summary>
		/// The validation methods throw instead of updating IsValid, so that flag changes only when
		/// a caller sets it.
		/// </summary>
		public void ValidateConfiguration()
		{ 
			throw new NotSupportedException();
		}

		public void ValidateTest()
		{ 
			throw new NotSupportedException();
		}

		/// <summary>
		/// Serialization into a test-service ITest is refused like the other conversion methods.
		/// </summary>
		public void SerializeTo(MercuryCommonTestService.ITest test)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The four numbered checkbox flags and UpdateTemplate throw on get and set, so a view
		/// bound to them fails on its first read.
		/// </summary>
		public bool CheckBox1
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public bool CheckBox2
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public bool CheckBox3
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public bool CheckBox4
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public bool UpdateTemplate
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}


		/// <summary>
		/// The temperature calibration limits are typed as strings here, but neither accessor is
		/// supported.
		/// </summary>
		public string TemperatureCalLowerLimit
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public string TemperatureCalUpperLimit
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}


		public System.Collections.Generic.Dictionary<string, System.Type> TestProperties
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Asking whether the operator can be edited throws as well, in line with Operator itself
		/// being unsupported.
		/// </summary>
		public bool CanEditOperator
		{
			get { throw new NotSupportedException(); }
		}
	}
}
