namespace CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport
{
	#region Using System

	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Diagnostics;
	using System.Drawing;
	using System.IO;

	#endregion // Using System

	#region Using TA Support

	using CalroVex.CommonComponents.ApplicationSupport.Instrument;
	using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
	using CalroVex.CommonComponents.General.FastSerialization;
	using CalroVex.Common.General.EAVDataFormat;
	using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
	using CalroVex.Utils;
	using CalroVex.CommonComponents.ResultsHandler;
	using CalroVex.Common.LegacyTriFileFormat;
	using InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType;

	#endregion // Using TA Support

	/// <summary>
	/// The procedure document class.
	/// </summary>
	#region Class ProcedureDocBase

	public class ProcedureDocBase : AppDocBase, IProcedureDoc
	{
		#region Public Events

		/// <summary>
		/// The add and remove accessors are empty, so subscribers are discarded and this document
		/// never raises load progress.
		/// </summary>
		public override event System.EventHandler<ProgressChangeEventArgs> LoadProgressChanged
		{
			add
			{
			}
			remove
			{
			}
		}

		#endregion // Public Events

		#region Public Interface

		/// <summary>
		/// The file filter to pass in the results file dialog.
		/// </summary>
		public static string NativeFilter
		{
			get
			{
				return Properties.Resources.ProcedureDocBase_NativeFilter_TRIOS_procedure_files____tprc____tprc;
			}
		}
		/// <summary>
		/// The filter data for opening file dialogs.
		/// </summary>
		public static string Filters
		{
			get
			{
				return NativeFilter;
			}
		}

		/// <summary>
		/// Specifies the default extension to use for this application document. If the
		/// extension of the file being saved is different from this extension, this
		/// value is appended to the filename when the file is saved.
		/// </summary>
		[Localizable(false)]
		public static string DefaultExtension
		{
			get
			{
				// Given without a leading dot, unlike DefaultFileExtension below; the dialog
				// filter built from NativeFilter matches "*.tprc".
				return "tprc";
			}
		}

		/// <summary>
		/// Specifies the default extension to use for this application document. If the
		/// extension of the file being saved is different from this extension, this
		/// value is appended to the filename when the file is saved.
		/// </summary>
		[Localizable(false)]
		public override string DefaultFileExtension
		{
			get
			{
				// This value has a leading dot and is the extension NewFileName appends to new
				// temp files.
				return ".tprc";
			}
		}

		/// <summary>
		/// Gets the instrument of this <see cref="IInstrumentProcedureDoc"/>.
		/// Setting it replaces the procedure with the instrument's default procedure.
		/// </summary>
		public IInstrument Instrument
		{
			get { return _instrument; }
			protected set
			{
				_instrument = value;
				// When the instrument does not implement IInstrumentProcedure, or is null, the
				// procedure is set to null rather than kept.
				Procedure = ( _instrument as IInstrumentProcedure )?.ProcedureFactory.CreateDefaultProcedure();
			}
		}

		/// <summary>
		/// Gets the instrument type of this <see cref="IInstrumentProcedureDoc"/>.
		/// </summary>
		public InstrumentType InstrumentType
		{
			get
			{
				// When no instrument is required, the type is taken from the loaded procedure
				// instead of the instrument.
				if ( IsInstrumentRequired )//To support PlotStudio procedures this check was done. This will not affect any procedure writing code.
				{
					return Instrument?.InstrumentType ?? InstrumentType.None;
				}
				else
					return Procedure != null ? Procedure.InstrumentType : InstrumentType.None;

                
			}
		}

        /// <summary>
        /// Must be set before reading a file: FastReadContent checks it to decide whether an
        /// instrument is created.
        /// </summary>
        public bool IsInstrumentRequired { get; set; } = true;

        /// <summary>
        /// Indicates the type of document this interface provides - used to
        /// differentiate between different kinds of documents in messages (such
        /// as the current and new document in the DocChanged message.
        /// </summary>
        public override int Type
		{
			get
			{
				return (int)DocumentType.Procedure;
			}
		}

		/// <summary>
		/// Gets a string representing some information about this
		/// document (such as if it is locked, open, readonly, etc.
		///
		/// This should be implemented in the derived class.
		///
		/// This method is typically only used in debugging situations.
		/// </summary>
		public override string Context
		{
			get
			{
				return "None";
			}
		}

		/// <summary>
		/// This property returns the file name of the document.
		/// </summary>
		public override string SaveAsFileName
		{
			get
			{ 
				return FileName;
			}
		}

		/// <summary>
		/// This property returns a 16x16 image representing the type and contents of
		/// the document.
		/// </summary>
		public override Image Image16
		{
			get
			{
				return Properties.Resources.notebook_edit16;
			}
		}

		public override string UndoDescription
		{
			get { return _undoHelper.UndoDescription; }
		}
		public override string RedoDescription
		{
			get { return _undoHelper.RedoDescription; }
		}

		/// <summary>
		/// Gets IInstrumentProcedure from the populated results file.
		/// </summary>
		public IProcedure Procedure
		{
			get { return _procedure; }
			protected set { _procedure = value; }
		}

		public ProcedureDocBase()
		{
			
		}

		public ProcedureDocBase( IInstrument instrument ) : this()
		{
			Instrument = instrument;
		}

        public ProcedureDocBase(IInstrument instrument, IProcedure procedure) : this()
        {
            // Writes the fields directly so the given procedure is not replaced by the default
            // procedure, as the Instrument setter would do.
            _instrument = instrument;
            _procedure = procedure;
        }
		#endregion // Public Interface

		#region Protected Overrides

        /// <summary>
        /// Gets an instance of a derived type of <see cref="IAppViewFactory"/>.
        /// Currently the only method of this interface is <see cref="IAppViewFactory.NewView"/> which is called
        /// when an <see cref="IAppDoc"/> needs to have a UI to view/analyze its data.
        /// By allowing the creation of the <see cref="IAppViewFactory"/> to be deferred, we support returning
        /// a view based on the type of data in the document, which can't be known until the file is loaded.
        ///
        /// Returns the null instance.
        /// </summary>
        /// <returns></returns>
        protected override IAppViewFactory GetOrCreateAppViewFactory()
        {
            return null;
        }

        #endregion Protected Overrides

        #region Private Members

        /// <summary>
        /// Written into every save and checked by PreRead on load, so changing it changes which
        /// files this class accepts.
        /// </summary>
        private byte Version { get { return 1; } }

		private short ObjectTypeId { get { return ( short ) ProcedureObjId.ProcedureDoc; } }

		#endregion // Private Members

		#region Undo / Redo Members

		public static bool CanLoad( string fileName )
		{
			// Accepts any file name without looking at it; a wrong format only shows up when the
			// file is read.
			return true;
		}

		#region NewFileName

		/// <summary>
		/// Generates a new temporary file name, using the default procedure file extension.
		/// </summary>
		/// <param name="directoryName">The directory in which to place the file.</param>
		/// <returns>The full path name of the new file, guaranteed to not exist at the time this method is called.</returns>
		public override string NewFileName( string directoryName )
		{
			return NewFileName( directoryName, DefaultFileExtension );
		}

		/// <summary>
		/// Generates a new temporary file name with the given file extension.
		/// </summary>
		/// <param name="directoryName">The directory in which the temp file should reside. No file with this name will already exist.</param>
		public override string NewFileName( string directoryName, string fileExtension )
		{
			// Numbering starts at 1: "dir", procedure "Proc", extension ".tprc" first tries
			// "dir\Proc1.tprc", then "dir\Proc2.tprc", and so on.
			int index = 0;

			string rval;

			do
			{
				// Throws NullReferenceException when Procedure is null.
				rval = string.Format( "{0}\\{1}{2}{3}", directoryName, Procedure.Name, ++index, fileExtension );  //not localized
			} while( File.Exists( rval ) );

			// Returns a name that was free when checked; nothing stops another process from
			// creating the file before it is used.
			return rval;
		}

		#endregion NewFileName

		public override bool Do( IUndoRedoCommand cmd )
		{
			return _undoHelper.Do( cmd );
		}
		public override bool Undo()
		{
			return _undoHelper.Undo();
		}
		public override bool Redo()
		{
			return _undoHelper.Redo();
		}
		public override bool CanUndo()
		{
			return _undoHelper.CanUndo();
		}
		public override bool CanRedo()
		{
			return _undoHelper.CanRedo();
		}

		public override void Flush()
		{
			_undoHelper.Flush();
		}

		public override void Flush( List<object> toRemove )
		{
			_undoHelper.Flush( toRemove );
		}

		#endregion // Undo / Redo Members

		#region FastSerialization

		public override bool Read( BinaryReader reader, IFastSerializationLog log, object o )
		{
			FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2( ObjectTypeId, Version, reader, log, this );

			byte version;
			int sizeToRead;

			// The remaining content is read only when the header check succeeds; on failure
			// nothing is read and false is returned.
			bool retVal = readHelper.PreRead( out version, out sizeToRead );

			if( retVal )
			{
				retVal = FastReadContent( reader, log, o );

				// PostRead runs after the content is read, whatever FastReadContent returns.
				readHelper.PostRead();
			}

			return retVal;
		}

		public override EntityId? Write( IWriter writer, object context
			, EntityId? entityIdToUse = default(EntityId?), Immutable2.Keyword elementKeyword = null )
		{
			EntityId entityId = writer.GetNextEntityId( entityIdToUse );

			FastSerializationWriteHelperV2.Write( writer
				, entityId
				, ObjectTypeId
				, Version
				, FastWriteContent
				, context
				);

			return entityId;
		}

		/// <summary>
		/// Saves the application document to the specified file.
		/// </summary>
		protected override bool WriteFile( object o = null )
		{
			Trace.WriteLine( "WriteFile: " + FileName );

			// FileMode.Create truncates an existing file, so an exception during Write leaves a
			// partial file on disk.
			using ( FileStream fileStream = new FileStream( FileName, FileMode.Create ) )
			using ( BinaryWriter writer = new BinaryWriter( fileStream ) )
			using ( var fastWriter = new LegacyTriFileFormatWriter( writer, true ) )
			{
				Write( fastWriter, o );
			}

			return true;
		}

		/// <summary>
		/// Loads the application doc from the specified file.
		/// </summary>
		protected override bool ReadFile( IFastSerializationLog log )
		{
			Trace.WriteLine( "ReadFile: " + FileName );

			using ( FileStream fileStream = new FileStream( FileName, FileMode.Open, FileAccess.Read ) )
			using ( BinaryReader reader = new BinaryReader( fileStream ) )
			{
				// The return value is ignored; failure is detected afterwards through the errors
				// recorded in the log.
				Read( reader, log, null );
			}

            // let the document's instrument check the loaded procedure
            if (!log.HasErrorsOrFatalErrors)
            {
                // The procedure is checked only after a read that logged no errors, and only when
                // an instrument is set.
                if (Instrument != null)
                {
                    (Instrument as IInstrumentProcedureCheck)?.CheckProcedure(Procedure);
                }
            }

			return ! log.HasErrorsOrFatalErrors;
		}

		#endregion FastSerialization

		protected override void Dispose( bool isDisposing )
		{
			if ( alreadyDisposed )
				return;

			base.Dispose( isDisposing );
        }

		private void FastWriteContent( IWriter writer, EntityId entityId, object o )
		{
			// Field order must match FastReadContent: the instrument type, then a bool for whether
			// a procedure is present, then the procedure, then the base class data.
			writer.WriteEnumField( entityId, Fields.InstrumentType, typeof( InstrumentType ), typeof( CalroVex.Common.LegacyTriFileFormat.InstrumentType ), ( int )InstrumentType, TargetFormatFlags.LegacyAndFastSerialization );
			writer.WriteLegacyFormatOnly( _procedure != null );
			if( _procedure != null )
			{
				EntityId? procedureId = _procedure.Write( writer, o );

				writer.WriteField( entityId, Fields.Procedure, procedureId );
			}

			base.Write( writer, o, entityId );
		}
		private bool FastReadContent( BinaryReader reader, IFastSerializationLog log, object o )
		{
			int instrumentType = reader.ReadInt32();
			// A stored BioSinc type is loaded as Arrhenius, so such a file is written back as
			// Arrhenius on its next save.
			if ( instrumentType == ( int )InstrumentType.BioSinc )
				instrumentType = ( int )InstrumentType.Arrhenius;

            if ( IsInstrumentRequired )
            {
                // When IsInstrumentRequired is false, the stored type is still read to keep the
                // stream position aligned, and is then discarded.
                InitializeInstrument((InstrumentType)instrumentType, o);
            }

			// Cleared first so a file without a procedure does not keep the one loaded before.
			Procedure = null;
			if( reader.ReadBoolean() )
			{
				Procedure = new Procedure();
				Procedure.Read( reader, log, o );
			}

			base.Read( reader, log, o );
			return true;
		}

		#region Members

		public enum FilterIndices
		{
			Native = 0,
		}

		#endregion // Members

		void InitializeInstrument( InstrumentType type, object instrument )
		{
			if( type == InstrumentType.None )
				_instrument = null;
			else
			{
				// Falls back to the application's current instrument when the context object is
				// not an IInstrument; if that is also null, reading InstrumentType throws.
				var currentInstrument = instrument as IInstrument ?? ApplicationHelper.Instrument;
				// The current instrument is reused when its type matches; otherwise a new instance
				// of the stored type is created.
				_instrument = type == currentInstrument.InstrumentType ? currentInstrument : InstrumentFactory.CreateInstrument( type );
			}
		}

		#region Fields

		IProcedure _procedure;
		IInstrument _instrument;
        readonly IUndoableHelper _undoHelper = new UndoableHelper();

		#endregion // Fields
	}
	#endregion // Class ProcedureDocBase
}
