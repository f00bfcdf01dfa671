using System;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.CommonComponents.Analysis.TTS
{
	/// <summary>
	/// Represents TTS (Universal Analysis) preferences on Step 1 wizard dialog
	/// </summary>
	public class TTSOptions : IDeepCopyableFrom, IWritable, ILegacyFormatReadable
	{
		public TTSOptions () {}

		#region TTS - Properties

		// Manipulate reference point
		// If YShiftBaseType is set to None, do not manipulate the Y. 
		// Specify reference point on the Y where the data should be anchored 
		private TTSYShiftBaseType _yShiftType = TTSYShiftBaseType.None;

		// Apply same shifting on all Y variable columns.
		private TTSAutoShiftYVariableSelection _autoShiftYVariableSelection = TTSAutoShiftYVariableSelection.All;

		// Shift x only or y as well.
		private TTSShiftType _shiftType = TTSShiftType.XOnly;

		// Remove zone on end of session 
		private TTSRemoveZoneOnEndSessionType _removeZoneOnEndSession = TTSRemoveZoneOnEndSessionType.No;
		private bool _suppressWizardDialog = false;

		public TTSAutoShiftYVariableSelection AutoShiftYVariableSelection 
		{
			get { return _autoShiftYVariableSelection; }
			set { _autoShiftYVariableSelection = value; }
		}

		public TTSYShiftBaseType YShiftBaseType 
		{
			get { return _yShiftType; }
			set { _yShiftType = value; }
		}

		public TTSShiftType ShiftType 
		{
			get { return _shiftType; }
			set { _shiftType = value; }
		}

		public TTSRemoveZoneOnEndSessionType RemoveZoneOnEndSession
		{
			get { return _removeZoneOnEndSession; }
			set { _removeZoneOnEndSession = value; }
		}

		public bool SuppressWizardDialog
		{
			get { return _suppressWizardDialog;}
			set { _suppressWizardDialog = value;}
		}

		/// <summary>
		/// These key names locate values already stored in user preferences; changing one orphans
		/// the saved value.
		/// </summary>
		private const string TTSKey    = "TTS";
		private const string TTSAutoShiftYVariableSelectionSubKey = "AutoShiftYVariableSelection";
		private const string TTSYShiftBaseTypeSubKey   = "YShiftBaseType";
		private const string TTSShiftTypeSubKey   = "ShiftType";
		private const string TTSRemoveZoneOnEndSessionTypeSubKey   = "RemoveZoneOnEndSessionType";
		private const string TTSSuppressWizardDialogSubKey   = "SuppressWizardDialog";

		/// <summary>
		/// Each stored setting falls back to the current field value when absent, so missing
		/// entries keep the defaults.
		/// </summary>
		public void Load(CalroVex.Utils.IPreferences preferences)
		{
			string yVariableSelection = (string)preferences.GetUserSetting(TTSKey, TTSAutoShiftYVariableSelectionSubKey, _autoShiftYVariableSelection.ToString());
			// An unknown stored name falls back to All instead of throwing.
			_autoShiftYVariableSelection = Enum.IsDefined(typeof(TTSAutoShiftYVariableSelection), yVariableSelection) ? (TTSAutoShiftYVariableSelection)Enum.Parse(typeof(TTSAutoShiftYVariableSelection), yVariableSelection) : TTSAutoShiftYVariableSelection.All;
			
			// Unlike the line above, Enum.Parse throws ArgumentException here if the stored name
			// is not a member.
			_yShiftType    = (TTSYShiftBaseType)   Enum.Parse(typeof(TTSYShiftBaseType),    (string)preferences.GetUserSetting(TTSKey, TTSYShiftBaseTypeSubKey,   _yShiftType.ToString()));
			_shiftType     = (TTSShiftType)      Enum.Parse(typeof(TTSShiftType),     (string)preferences.GetUserSetting(TTSKey, TTSShiftTypeSubKey,   _shiftType.ToString()));
			_removeZoneOnEndSession = (TTSRemoveZoneOnEndSessionType)	Enum.Parse(typeof(TTSRemoveZoneOnEndSessionType), (string)preferences.GetUserSetting(TTSKey, TTSRemoveZoneOnEndSessionTypeSubKey,   _removeZoneOnEndSession.ToString()));
			_suppressWizardDialog = (bool)preferences.GetUserSetting(TTSKey, TTSSuppressWizardDialogSubKey, false);
		}

		public void Save(CalroVex.Utils.IPreferences preferences)
		{
			preferences.SetUserSetting(TTSKey,    TTSAutoShiftYVariableSelectionSubKey,   _autoShiftYVariableSelection);
			preferences.SetUserSetting(TTSKey,    TTSYShiftBaseTypeSubKey,   _yShiftType);
			preferences.SetUserSetting(TTSKey,    TTSShiftTypeSubKey,   _shiftType);
			preferences.SetUserSetting(TTSKey,    TTSRemoveZoneOnEndSessionTypeSubKey,   _removeZoneOnEndSession);
			preferences.SetUserSetting(TTSKey,    TTSSuppressWizardDialogSubKey,   _suppressWizardDialog);
		}
		#endregion TTS - Properties

		/// <summary>
		/// Any new field must be copied here and also handled in Load, Save, FastWriteContent and
		/// FastReadContent.
		/// </summary>
		public void CopyFrom (object o)
		{
			//
			// Check incoming parameter
			//
			CalroVex.CommonComponents.General.CheckParameter.ForNull    (o, "o");
			TTSOptions tts = o as TTSOptions;
			CalroVex.CommonComponents.General.CheckParameter.ForAsFailure (tts, "p as TTSOptions");

			//
			// Copy members
			//
			if (tts != null)
			{
				_yShiftType    = tts._yShiftType;
				_autoShiftYVariableSelection = tts._autoShiftYVariableSelection;
				_shiftType     = tts._shiftType;
				_removeZoneOnEndSession = tts._removeZoneOnEndSession;
				_suppressWizardDialog = tts._suppressWizardDialog;
			}
		}

		#region FastSerialization

		/// <summary>
		/// The reader helper matches this id against the stream, so it must stay the same for
		/// existing files.
		/// </summary>
		private Int16 ObjectTypeId
		{
			get { return 12056; }
		}

		/// <summary>
		/// Raise this whenever FastWriteContent changes, and gate the new reads in FastReadContent
		/// on the new number.
		/// </summary>
		private Byte Version
		{
			get { return 4; }
		}

		#region FastSerialization Methods

		public EntityId? Write(IWriter writer, Object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			var entityId = writer.GetNextEntityId(entityIdToUse);

			FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version,
				FastWriteContent, context);

			return entityId;
		}

		public Boolean Read(BinaryReader reader, IFastSerializationLog log, Object o)
		{
			//
			// Note:
			// We're using the helper class which will do the stream version checks for
			// 'newer' format, pad the stream and check the stream tags
			//
			FastSerializationReadHelper2 frh = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

			Byte streamVersion;
			int  streamLength;
			System.Boolean ok = frh.PreRead(out streamVersion, out streamLength);

			if (ok)
			{
				//
				// Our read should be aligned thus lets read our content, making sure to
				// avoid reading past our boundary using our length counter.  Note that
				// our logging mechanism provides the necessary details to track param
				// names and values
				//

				FastReadContent(reader, streamVersion);

				//
				// Pad out entire segment and repair our Stream Position in case we've
				// read less or more than our structure claimed to contain
				//
				frh.PostRead();
			}

			// When PreRead fails, no content is read and the fields keep their previous values.
			return ok;
		}

		/// <summary>
		/// Field order here must match the read order in FastReadContent.
		/// </summary>
		private void FastWriteContent(IWriter writer, EntityId entityId, Object context)
		{
			writer.WriteEnumField(entityId, Fields.AnalysisAutoShiftYVariableSelection, typeof(TTSAutoShiftYVariableSelection), typeof(AnalysisAutoShiftYVariableSelection), (int)_autoShiftYVariableSelection, TargetFormatFlags.Trios120 | TargetFormatFlags.Universal);
			writer.WriteEnumField(entityId, Fields.AnalysisYShiftBaseType, typeof(TTSYShiftBaseType), typeof(AnalysisYShiftBaseType), (int)_yShiftType, TargetFormatFlags.Trios120 | TargetFormatFlags.Universal);
			writer.WriteEnumField(entityId, Fields.AnalysisShiftType, typeof(TTSShiftType), typeof(AnalysisShiftType), (int)_shiftType, TargetFormatFlags.Trios120 | TargetFormatFlags.Universal);
			writer.WriteEnumField(entityId, Fields.AnalysisRemoveZoneOnEndSessionType, typeof(TTSRemoveZoneOnEndSessionType), typeof(AnalysisRemoveZoneOnEndSessionType), (int)_removeZoneOnEndSession, TargetFormatFlags.Trios120 | TargetFormatFlags.Universal);
			writer.WriteField(entityId, Fields.SuppressWizardDialog, _suppressWizardDialog, TargetFormatFlags.Trios120 | TargetFormatFlags.Universal);
		}

		/// <summary>
		/// Fields absent from older streams keep the values this instance already had.
		/// </summary>
		private void FastReadContent(BinaryReader reader, byte thisVersion)
		{
			int tmpAutoShiftYVariableSelection = reader.ReadInt32();
			// Values above 1 are clamped to All, so 5 reads as All; negative values pass through.
			_autoShiftYVariableSelection = (TTSAutoShiftYVariableSelection)(tmpAutoShiftYVariableSelection > 1 ? 1 : tmpAutoShiftYVariableSelection);

			int tmpYShiftBaseType = reader.ReadInt32();
			// Version 1 streams stored this value one higher, so 2 reads as Temperature (1) and 1
			// reads as None (0).
			if (thisVersion == 1 && tmpYShiftBaseType > 0)
			{
				tmpYShiftBaseType--;
			}
			_yShiftType = (TTSYShiftBaseType)tmpYShiftBaseType;

			// Each read below must stay in write order; skipping one misaligns every later field.
			if (thisVersion >= 2)
			{
				_shiftType = (TTSShiftType)reader.ReadInt32();
			}
			if (thisVersion >= 3)
			{
				_removeZoneOnEndSession = (TTSRemoveZoneOnEndSessionType)reader.ReadInt32();
			}
			if (thisVersion >= 4)
			{
				_suppressWizardDialog = reader.ReadBoolean();
			}
		}

		#endregion FastSerialization Methods

		#endregion FastSerialization
	}
}
