using CalroVex.CommonComponents.General;
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.Utils;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using Immutable2;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.Variables;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using AppViewType = CalroVex.Utils.AppViewType;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometrySupport
{
	/// <summary>
	/// A geometry document.
	/// </summary>
	public class GeometryDoc : AppDocBase, IWritable, ILegacyFormatReadable, IHasGeometry, IGeometryDoc, IVariablesHandler
	{
		private const string GeometryFileExtension = ".tgeo";

		/// <summary>
		/// Creates a new GeometryDoc.
		/// </summary>
		public GeometryDoc()
		{
			AddDefaultViews();
		}

		/// <summary>
		/// Creates a new GeometryDoc.
		/// </summary>
		/// <param name="geometry">The geometry stored in this document.</param>
		/// <param name="geometryId">The id of the geometry.</param>
		public GeometryDoc(IGeometry geometry, Guid geometryId)
			: this()
		{
			Geometry = geometry;
			SetId(geometryId);
		}

		/// <summary>
		/// Gets or sets the geometry stored inthis document.
		/// </summary>
		public IGeometry Geometry
		{
			get
			{
				return _geometry;
			}
			set
			{
				CheckParameter.ForNull(value);

				// Handlers are detached from the old geometry before the swap, so a replaced
				// geometry can no longer trigger saves through this document.
				DisconnectGeometryEvents();
				this._geometry = value;
				// The limits snapshot is kept pointing at whichever geometry is current.
				if (this._limits != null)
				{
					this._limits.CurrentGeometry = this._geometry;
				}
				ConnectGeometryEvents();

				// Let the geometry stuff fo the calibration point view refresh.
				if (this.Views[0].HasPhysicalView)
				{
					this.Views[0].PhysicalView.RefreshFromSettings();
				}
			}
		}

		/// <summary>
		/// The instrument type this doc supports.
		/// </summary>
		public InstrumentGeneral.InstrumentType InstrumentType
		{
			get
			{
				return _instrumentType;
			}
			set
			{
				_instrumentType = value;
			}
		}

		/// <summary>
		/// The factory that can create geometry objects for this doc.
		/// </summary>
		public IGeometryFactory GeometryFactory
		{
			get
			{
				return this._geometryFactory;
			}
			set
			{
				this._geometryFactory = value;
			}
		}

		/// <summary>
		/// The facotry which will create the app views.
		/// </summary>
		/// <returns>The App View Factory.</returns>
		protected override IAppViewFactory GetOrCreateAppViewFactory()
		{
			return new RheologyAppViewFactory();
		}

		/// <summary>
		/// Gets or sets the limits object used to calibrate this geometry doc.
		/// </summary>
		public IGeneralLimits Limits
		{

			get
			{
				//Limits may be used bye the geometry doc without knowledge of the instrument,
				//so init it if we dont have one.
				if (this._limits == null)
				{
					//Get the limts from the instrument.
					IHasInstrument app = MainApp.App as IHasInstrument;

					CheckParameter.ForNull(app);

					// Without an application instrument or data support the property stays null
					// and is built again on the next access.
					if (app != null)
					{
						IInstrumentDataSupport support = app.Instrument as IInstrumentDataSupport;

						CheckParameter.ForNull(support);

						if (support != null)
						{
							// Get a snapshot of the limits.
							this._limits = ((ICloneable)support.Limits).Clone() as IGeneralLimits;

							CheckParameter.ForNull(this._limits);

							if (this._limits != null)
							{
								// Update the snapshot with the current geometry doc.
								this._limits.CurrentGeometry = this._geometry;

								// Handle clone vs. active.
								IActiveInstrumentLimits activeLimits = this._limits as IActiveInstrumentLimits;

								if (activeLimits != null)
								{
									activeLimits.ConnectToInstrument();
								}
							}
						}
					}
				}

				return _limits;
			}
		}

		/// <summary>
		/// The extension to use when saving geometry files.
		/// </summary>
		public static string FileExtension
		{
			get
			{
				return GeometryFileExtension;
			}
		}

		/// <summary>
		/// Gets or sets a boolean indicationg if the geometry is being calibrated.
		/// </summary>
		public bool IsCalibrating
		{
			get
			{
				return this.IsRunning;
			}

			set
			{
				// The changed event is raised only on an actual transition, not when the same
				// value is set again.
				if (this.IsRunning != value)
				{
					this.IsRunning = value;
					this.Events.Changed(new AppDocRunningStateChangedEventArgs());
				}
			}
		}
		
		/// <summary>
		/// The instrument of the application, if there is one.
		/// </summary>
		private IInstrument Instrument
		{
			get
			{
				if (this._instrument == null)
				{
					// Don't cache until after find it because the instrument will not be present
					// stand alone (montage). We want to be freindly if the instrument is loaded
					// later.
					if (MainApp.App is IHasInstrument)
					{
						this._instrument = (MainApp.App as IHasInstrument).Instrument;
					}
				}
				return this._instrument;
			}
		}

		#region IWritable Members

		/// <summary>
		/// Gets The version of the object.
		/// </summary>
		public byte Version
		{
			get
			{
				return SerializationVersion;
			}
		}

		/// <summary>
		/// Gets The type of the object.
		/// </summary>
		public short ObjectTypeId
		{
			get
			{
				return 9477;
			}
		}

		/// <summary>
		/// Writes the data into the writer.
		/// </summary>
		/// <param name="writer">The writer to write with.</param>
		/// <param name="entityId">The entity id to write to.</param>
		/// <param name="context">Unknown</param>
		public void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			base.Write(writer, context, entityId);

			// The instrument type is written as an enum field to both the fast and legacy formats.
			writer.WriteEnumField(entityId, Fields.InstrumentType, typeof(InstrumentGeneral.InstrumentType), typeof(Common.LegacyTriFileFormat.InstrumentType), (int)this._instrumentType, TargetFormatFlags.Both);

			// The geometry knows how to write itself, so writer it into a entity and keep hold on the entity id.
			EntityId? geometrtId = ((IWritable)this._geometry).Write(writer, context);

			// Add a field to this doc entity that points at the geometry entity id.
			writer.WriteField(entityId, Fields.Geometry, geometrtId);
		}

		/// <summary>
		/// Reads past the object header and reads content from the reader.  This must only be called when
		/// the data is formatted with the Fast Format.
		/// </summary>
		/// <param name="reader">The reader to reader from.</param>
		/// <param name="log">The log that will receive log messages.</param>
		/// <param name="thisVersion">The version that the stream was written as.</param>
		/// <param name="thisByteCount">The byte count that the stream was written with.</param>
		/// <param name="o">Passed on to the base and geometry reads.</param>
		/// <returns>True on successful read.</returns>
		public bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
		{
			bool success = base.Read(reader, log, o);

			if (success)
			{
				// Reads the instrument type as a 32-bit int straight after the base content,
				// matching the write order.
				this._instrumentType = (InstrumentGeneral.InstrumentType)reader.ReadInt32();

				// Find the type of the object at the next bit.
				General.FastSerialization.FastSerializationHelper helper = new General.FastSerialization.FastSerializationHelper();
				// Peeks the type id without consuming it, so the geometry's own Read still sees
				// its header.
				short typeId = helper.PeekObjectTypeId(reader);

				// A null factory counts as unsupported and the read fails with a logged error.
				if (this._geometryFactory?.SupportsType(typeId) == true)
				{
					// Create and load the geometry.
					IGeometry geometry = this._geometryFactory.Create(typeId);
					// Geometry is assigned only when the factory check passes, but success still
					// reflects the geometry's own read result.
					success = ((ILegacyFormatReadable)geometry).Read(reader, log, o);

					if (this._geometryFactory is IGeometryFactoryCheck check)
					{
						if (!check.CheckGeometrySupported(geometry))
						{
							log.Add(Resources.GeometryTypeNotSupported, FastSerializationLogEventType.Error, this);
							success = false;
						}
						else
						{
							this.Geometry = geometry;
						}
					}
					else
					{
						this.Geometry = geometry;
					}
				}
				else
				{
					// We don't have a creator for this object type in the file, this is an error.
					log.Add(Resources.GeometryTypeNotSupported, FastSerializationLogEventType.Error, this);
					success = false;
				}
			}

			return success;
		}

		/// <summary>
		/// Reads the contextual object from the reader.
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		/// <param name="log">The log to add read errors to.</param>
		/// <param name="o">Passed on to the content read.</param>
		/// <returns>True if the read succeeded, false if it failed.</returns>
		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			General.FastSerialization.FastSerializationReadHelper2 helper = new General.FastSerialization.FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);

			byte version;
			int byteCount;
			bool success = helper.PreRead(out version, out byteCount);
			if (success)
			{
				success = FastReadContent(reader, log, version, byteCount, o);
				// PostRead runs only after a successful PreRead, whatever the content read
				// returned.
				helper.PostRead();
			}

			return success;
		}

		/// <summary>
		/// Writes the realtime data to the stream and if the stream is storing fast format, the data is writen
		/// as a new entity.
		/// </summary>
		/// <param name="writer">The writer to write with.</param>
		/// <param name="context">Optional - Provides access to a variables mapping, if not provided values are converted
		/// to native SI.  When writing legacy output provides a collection of views to determine which variables to write.</param>
		/// <param name="entityIdToUse">Optional - The entityId that will be used to write the data on FastFormat outputs.</param>
		/// <param name="elementKeyword">Optional - The keyword to tag the entity with in the LegacyEnchancedFormat outputs.</param>
		/// <returns>The id of the entity that was written.</returns>
		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			EntityId? entityId = Common.General.EAVDataFormat.Functions.WriteObject(
				writer,
				context,
				entityIdToUse,
				this.ObjectTypeId,
				this.Version,
				this.FastWriteContent);
			return entityId;
		}
		#endregion

		#region IInstrumentFileAppDoc

		/// <summary>
		/// A string describing this type of document.
		/// </summary>
		public override int Type
		{
			get
			{
				return (int)DocumentType.Geometry;
			}
		}

		/// <summary>
		/// The context of the document.  This is used in graph naming, etc.
		/// </summary>
		public override string Context
		{
			get
			{
				return "Geometry";
			}
		}

		/// <summary>
		/// Gets a new file name for the document  Does not contain a directory, just a file name with the defalt
		/// extension.
		/// </summary>
		/// <param name="directoryName">The direcory name which contains the file.</param>
		/// <returns>A new filename.</returns>
		public override string NewFileName(string directoryName)
		{
			return NewFileName(directoryName, this.DefaultFileExtension);
		}

		/// <summary>
		/// Gets a new file name for the document  Does not contain a directory, just a
		/// file name.
		/// </summary>
		/// <param name="directoryName">The directory the filename will point to.</param>
		/// <param name="fileExtension">The file extension to use.</param>
		/// <returns>A new filename.</returns>
		public override string NewFileName(string directoryName, string fileExtension)
		{
			int count = 0;
			// Duplicates get a numeric suffix, for example "Cone" then "Cone-1", "Cone-2", until
			// no file of that name exists.
			string name = string.Format("{0}\\{1}{2}", directoryName, this.Geometry.Name, fileExtension);

			// Make sure the name doesn't already exist.
			while (System.IO.File.Exists(name))
			{
				count++;
				name = string.Format("{0}\\{1}-{2}{3}", directoryName, this.Geometry.Name, count, fileExtension);
			}

			return name;
		}

		/// <summary>
		/// Writes a file with whatever is appropriate to the document.
		/// </summary>
		/// <param name="o">Unused.</param>
		/// <returns>True on success.</returns>
		protected override bool WriteFile(object o = null)
		{
			bool success = false;

			// Check that the geometry dimensions are valid before writing, the save the file.
			CheckParameter.ForNull(this._geometry as IGeometryScalars);

			// Nothing is written and false is returned when the geometry has no scalars, its
			// dimensions are invalid or no file name is set; no message is shown in that case.
			if ((this._geometry as IGeometryScalars) != null && (this._geometry as IGeometryScalars).AreDimensionsValid() && !string.IsNullOrEmpty(FileName))
			{
				try
				{
					using (FileStream stream = new FileStream(FileName, FileMode.Create))
					{
						// The stream uses FileMode.Create, so an existing file is truncated before
						// anything is written; a failure part way through leaves a partial file,
						// not the previous contents.
						using (BinaryWriter writer = new BinaryWriter(stream))
						{
							using (LegacyTriFileFormatWriter formatWriter = new LegacyTriFileFormatWriter(writer, true))
							{
								// Have to remove the unsaveable views.
								List<IAppViewSettings> saveList = base.Views;

								// Walks backwards so that RemoveAt does not shift the indexes
								// still to be visited.
								for (int i = saveList.Count - 1; i >= 0; i--)
								{
									if (saveList[i].Type == (int)AppViewType.GeometryCalibration)
									{
										saveList.RemoveAt(i);
									}
								}

								// Save out just the doc and all the views.
								Write(formatWriter, saveList);

								success = true;
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Keyed by document id in a static list, so each document shows the failure
					// dialog at most once per process, however many saves fail.
					if (!FilesForWhichASaveWarningHasBeenDisplayed.Contains(this.Id))
					{
						MainAppNotify.NotifyDialog(NotificationLevel.Error, 39003, string.Format(Resources.FailedToSaveGeometry, FileName), ex, true, false);

						FilesForWhichASaveWarningHasBeenDisplayed.Add(this.Id);
					}
				}
			}

			return success; ;
		}

		/// <summary>
		/// Reads the document from its file.
		/// </summary>
		/// <param name="log">Receives any logged messages during reading.</param>
		/// <returns>True on success.</returns>
		protected override bool ReadFile(IFastSerializationLog log)
		{
			// FileMode.Open throws if the file does not exist; that exception is not caught here.
			using (FileStream stream = new FileStream(FileName, FileMode.Open))
			{
				using (BinaryReader reader = new BinaryReader(stream))
				{
					return this.Read(reader, log, null);
				}
			}
		}

		/// <summary>
		/// Get the file extension to use when writing this document with SaveAs
		/// </summary>
		public override string DefaultFileExtension
		{
			get
			{
				return GeometryFileExtension;
			}
		}

		/// <summary>
		/// This is called when taking the empty doc from file and creating the default view for this
		/// document type.
		/// </summary>
		public override void CreateDefaultViews()
		{
			AddDefaultViews();
		}

		/// <summary>
		/// An overload that allows us to add the calibration view without updating the loaded file.
		/// </summary>
		/// <param name="viewSettings">The viewSettings to add to this doc.</param>
		public void AddCalibrationView(IAppViewSettings viewSettings)
		{
			List<IAppViewSettings> viewsOfType = base.GetViewsOfType(viewSettings.Type);

			//Adds a new view if it doesn't already exist.
			if (viewsOfType.Count == 0)
			{
				// At most one view of each type is added; a second call with the same type does
				// nothing.
				AddView(viewSettings);
			}
		}
		
		/// <summary>
		/// Does not work for GeometryDoc
		/// </summary>
		/// <param name="view">Doesn't look at param.</param>
		/// <returns>Always false.</returns>
		public override bool CanRemoveView(IAppViewSettings view)
		{
			return false;
		}

		/// <summary>
		/// Does not work for GeometryDoc
		/// </summary>
		/// <param name="view">Doesn't look at param.</param>
		/// <returns>Always false.</returns>
		public override bool CanRemoveAllViewsButOne(IAppViewSettings view)
		{
			return false;
		}

		/// <summary>
		/// Does not work for GeometryDoc
		/// </summary>
		/// <returns>Always false.</returns>
		public override bool CanRemoveAllViews()
		{
			return false;
		}

		/// <summary>
		/// Gets the document image.
		/// </summary>
		public override Image Image16
		{
			get
			{
				Image image = null;
				Icon iconGeometry = this.Geometry.TypeImage;

				//Create an icon for the Geometry type with overlay if currently calibrating.
				if (this.IsCalibrating)
				{
					Icon activeGeometryCalibration = this.Geometry.TypeImageCalibrating;

					// Geometries without a dedicated calibrating icon get their normal icon
					// overlaid with the active marker.
					if (activeGeometryCalibration == null)
					{
						image = MergedImage.MakeMergedIcon(iconGeometry, Resources.GeometryActive).ToBitmap();
					}
					else
					{
						image = activeGeometryCalibration.ToBitmap();
					}
				}
				else
				{
					// Returns null when the geometry has no type icon and is not calibrating.
					if (iconGeometry != null)
						image = new Icon(iconGeometry, new Size(16, 16)).ToBitmap();
				}

				return image;
			}
		}

		/// <summary>
		/// Occus when the view performs an asynchronous load and has progress to report.
		/// </summary>
		public override event EventHandler<ProgressChangeEventArgs> LoadProgressChanged
		{
			// Loading is never reported as progress, so subscriptions are ignored.
			add
			{
			}
			remove
			{
			}
		}

		#endregion

		#region IUndoableDoc
		/// <summary>
		/// Execute the command
		/// </summary>
		/// <param name="cmd">Command to execute</param>
		/// <returns>True is successful, false otherwise</returns>
		public override bool Do(IUndoRedoCommand cmd)
		{
			return this._undoHelper.Do(cmd);
		}

		/// <summary>
		/// Undo the last command
		/// </summary>
		/// <returns>True is successful, false otherwise</returns>
		public override bool Undo()
		{
			return this._undoHelper.Undo();
		}

		/// <summary>
		/// Redo the last command
		/// </summary>
		/// <returns>True is successful, false otherwise</returns>
		public override bool Redo()
		{
			return this._undoHelper.Redo();
		}

		/// <summary>
		/// Can we undo the last command
		/// </summary>
		/// <returns>True if we can, false otherwise</returns>
		public override bool CanUndo()
		{
			return this._undoHelper.CanUndo();
		}

		/// <summary>
		/// Can we redo the last command
		/// </summary>
		/// <returns>True if we can, false otherwise</returns>
		public override bool CanRedo()
		{
			return this._undoHelper.CanRedo();
		}

		/// <summary>
		/// Flush it all
		/// </summary>
		public override void Flush()
		{
			this._undoHelper.Flush();
		}

		/// <summary>
		/// Empty selected object from commands
		/// </summary>
		/// <param name="toRemove">Commands to remove</param>
		public override void Flush(List<object> toRemove)
		{
			this._undoHelper.Flush(toRemove);
		}

		/// <summary>
		/// A description of what will happen if we undo.
		/// </summary>
		public override string UndoDescription
		{
			get
			{
				return this._undoHelper.UndoDescription;
			}
		}

		/// <summary>
		/// A description of what will happen if we redo.
		/// </summary>
		public override string RedoDescription
		{
			get
			{
				return this._undoHelper.RedoDescription;
			}
		}
		#endregion

		/// <summary>
		/// Creates a view using the projects instance or default.
		/// </summary>
		/// <param name="document">The document associated with the view.</param>
		/// <param name="settings">The settings for the view.</param>
		/// <returns>The created view.</returns>
		public override IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
		{
			IDocTab doctab = null;

			// Views come from the instrument's factory when there is one, otherwise from the base.
			if (this.Instrument != null && this.Instrument.AppViewFactory != null)
			{
				doctab = this.Instrument.AppViewFactory.CreateView(document, settings);
			}

			return doctab ?? base.CreateView(document, settings);
		}

		/// <summary>
		/// Creates a view settings object using the projects instance or default.
		/// </summary>
		/// <param name="type">Type of view settings.</param>
		/// <returns>The created view settings.</returns>
		public override IAppViewSettings CreateViewSettings(AppViewType type)
		{
			IAppViewSettings appViewSettings = null;

			if (this.Instrument != null && this.Instrument.AppViewFactory != null)
			{
				appViewSettings = this.Instrument.AppViewFactory.CreateViewSettings(type);
			}

			return appViewSettings ?? base.CreateViewSettings(type);
		}

		/// <summary>
		/// Creates a view settings object using the projects instance or default.
		/// </summary>
		/// <param name="objectTypeId">Type of view settings.</param>
		/// <returns>The created view settings.</returns>
		public override IAppViewSettings CreateViewSettings(short objectTypeId)
		{
			IAppViewSettings appViewSettings = null;

			if (this.Instrument != null && this.Instrument.AppViewFactory != null)
			{
				appViewSettings = this.Instrument.AppViewFactory.CreateViewSettings(objectTypeId);
			}

			return appViewSettings ?? base.CreateViewSettings(objectTypeId);
		}

		#region IHasGeometry

		/// <summary>
		/// The geometry associated with this object.
		/// </summary>
		IGeometry IHasGeometry.Geometry
		{
			get
			{
				return this._geometry;
			}
		}
		#endregion

		#region IVariableHandler Members

		/// <summary>
		/// The Variable handler used by this doc, rather than a member copy.
		/// </summary>
		public IVariablesHandler VariablesHandler
		{
			get
			{
				IVariablesApp app = MainApp.App as IVariablesApp;

				CheckParameter.ForNull(app);

				// Returns null when the application has no variables handler; the members below
				// then throw.
				if (app != null)
				{
					CheckParameter.ForNull(app.VariablesHandler);
					return app.VariablesHandler;
				}

				return null;
			}

			set
			{

			}
		}

		/// <summary>
		/// The variable preferences of the application's variables handler.
		/// </summary>
		public IVariablePreferences VariablePreferences
		{
			get
			{
				return this.VariablesHandler.VariablePreferences;
			}
			set { }
		}

		/// <summary>
		/// A collection of all the user defined variable overrides.  These are saved to the file.
		/// </summary>
		public VariableOverrideCollection SystemOverrides
		{
			get
			{
				return this.VariablesHandler.SystemOverrides;
			}
		}

		/// <summary>
		/// A collection of all the user defined variable overrides.  These are saved to the preferences.
		/// </summary>
		public VariableOverrideCollection UserOverrides
		{
			get
			{
				return this.VariablesHandler.UserOverrides;
			}
		}

		/// <summary>
		/// Retreives an IVariableDisplay object based on the specified Id. If the Id doesn't exist
		/// the function returns null.
		/// </summary>
		/// <param name="id">The id of the object to find. (Guid)</param>
		/// <returns>Null or the IVariableDisplay object associated to the guid.</returns>
		public IVariableDisplay GetVariable(Guid id)
		{
			return this.VariablesHandler.GetVariable(id);
		}

		/// <summary>
		/// Finds an existing object based on the name and unit.  If the object does not exist, returns null.
		/// </summary>
		/// <param name="name">The name of the display variable.</param>
		/// <param name="unit">The unit of the display variable.</param>
		/// <returns>Null or the IVariableDisplayObject associated with the name/unit pair.</returns>
		public IVariableDisplay FindVariable(string name, string unit)
		{
			return this.VariablesHandler.FindVariable(name, unit);
		}

		/// <summary>
		/// Attempts to find an object for the name/unit pair, if none exists, creates an object based on the
		/// preferences (if no preferences, then searches the preferences.)
		/// </summary>
		/// <param name="name">The name of the object to make.</param>
		/// <param name="unit">The unit pair of the object to make.</param>
		/// <returns>DisplayVariable if successful else null.</returns>
		public IVariableDisplay MakeVariable(string name, string unit)
		{
			return this.VariablesHandler.MakeVariable(name, unit);
		}

		/// <summary>
		/// Removes all preferences.
		/// </summary>
		public void ResetPreferencesToDefault()
		{
			this.VariablesHandler.ResetPreferencesToDefault();
		}

		/// <summary>
		/// Loads the settings from preferences and optionally triggers events.
		/// </summary>
		/// <param name="whatToLoad">What to load.</param>
		/// <param name="userPreferences">The preferences to load from.</param>
		public void LoadSettings(VariablesHandlerSettingsType whatToLoad, IPreferences userPreferences)
		{

		}

		/// <summary>
		/// Saves the settings to the preference object.
		/// </summary>
		/// <param name="whatToSave">What to save.</param>
		/// <param name="userPreferences">The preferences to save into.</param>
		public void SaveSettings(VariablesHandlerSettingsType whatToSave, IPreferences userPreferences)
		{

		}

		#endregion

		private static List<Guid> FilesForWhichASaveWarningHasBeenDisplayed = new List<Guid>();

		#region Disposing
		/// <summary>
		/// Disposes the AppDoc
		/// </summary>
		/// <param name="isDisposing">True if the document is disposing, false if it is finalizing.</param>
		protected override void Dispose(bool isDisposing)
		{
			if (this.alreadyDisposed)
			{
				// do nothing
			}
			else
			{
				if (isDisposing)
				{
					// Unhooking the geometry stops scalar changes from saving through a disposed
					// document.
					DisconnectGeometryEvents();

					if (this._limits != null)
					{
						((IDisposable)this._limits).Dispose();
					}
				}

				base.Dispose(isDisposing);
			}
		}

		#endregion Disposing

		private void ConnectGeometryEvents()
		{
			IHasScalars scalarGeometry = this._geometry as IHasScalars;

			if (scalarGeometry != null && scalarGeometry.ScalarPool != null)
			{
				// The geometry-changed handler is only attached when the geometry also has a
				// scalar pool, while disconnection detaches it regardless.
				scalarGeometry.ScalarPool.Events.OnChanged += GeometryScalarChanged;

				// Connect to the geometry to look for geometry changed events.
				RheologyGeometry rheologyGeometry = this._geometry as RheologyGeometry;

				if (rheologyGeometry != null)
				{
					rheologyGeometry.Events.OnChanged += GeometryChanged;
				}
			}
		}

		private void DisconnectGeometryEvents()
		{
			if (this._geometry != null)
			{
				IHasScalars scalarGeometry = this._geometry as IHasScalars;

				if (scalarGeometry != null && scalarGeometry.ScalarPool != null)
				{
					scalarGeometry.ScalarPool.Events.OnChanged -= GeometryScalarChanged;
				}

				// Disconnect from the geometry changed events.
				RheologyGeometry rheologyGeometry = this._geometry as RheologyGeometry;

				if (rheologyGeometry != null)
				{
					rheologyGeometry.Events.OnChanged -= GeometryChanged;
				}
			}
		}

		private void GeometryScalarChanged(object sender, MultipleEventArgs e)
		{
			// Flags to control writing to file.
			bool writeToFile = true;

			// If this is a geometry varies, do clever things.
			RheologyGeometry rheologyGeom = this._geometry as RheologyGeometry;

			if (rheologyGeom != null)
			{
				// When factors do not vary, every scalar change is saved.
				if (rheologyGeom.FactorsVary)
				{
					writeToFile = false;

					// If factors vary, save when the scalar is a dimension or a non-calculated value.
					for (int i = 0; i < e.Count; i++)
					{
						ScalarChangedEventArgs changed = e[i] as ScalarChangedEventArgs;

						if (changed != null)
						{
							// With varying factors, the first changed scalar that is either the
							// gap dimension or a non-calculated value triggers a save; a batch of
							// only calculated, non-gap scalars does not save.
							if (changed.ScalarId != rheologyGeom.GapDimensionId && !rheologyGeom.IsCalculated(changed.ScalarId))
							{
								writeToFile = true;
								break;
							}
							else if (changed.ScalarId == rheologyGeom.GapDimensionId)
							{
								// If the dimension is thrown away in the UI when the factors aren't changed,
								// this needs to cause a save (so the dimension is set when loaded in the calibrator.)
								writeToFile = true;
								break;
							}
						}
					}
				}
			}

			if (writeToFile)
			{
				WriteFile();
			}
		}

		private void GeometryChanged(object sender, MultipleEventArgs e)
		{
			// Write unless a rheology geometry reports no geometry change.
			bool writeToFile = true;

			RheologyGeometry rheologyGeom = this._geometry as RheologyGeometry;

			if (rheologyGeom != null)
			{
				// For a rheology geometry only a batch holding at least one
				// GeometryChangedEventArgs causes a save; any other geometry always saves.
				writeToFile = false;

				for (int i = 0; i < e.Count; i++)
				{
					GeometryChangedEventArgs changed = e[i] as GeometryChangedEventArgs;

					if (changed != null)
					{
						writeToFile = true;
						break;
					}
				}
			}

			if (writeToFile)
			{
				WriteFile();
			}
		}

		#region EXECUTE SECTION (Standard handlers)
		/// <summary>
		/// Tweaks menus (UIEnabled, UIChecked, UIText)
		/// </summary>
		/// <param name="mi">Menu item to tweak</param>
		/// <returns>True if this implementation accepted the tweak request</returns>
		public override bool TweakMenuItem(MenuItemWrapper mi)
		{
			bool handled = false;

			switch (mi.MenuCmd)
			{
				case "EditUndo":
				case "EditRedo":
					handled = this._undoHelper.TweakMenuItem(mi);
					break;
			}

			// Commands other than undo and redo fall through to the base.
			if (!handled)
				handled = base.TweakMenuItem(mi);
			return handled;
		}

		/// <summary>
		///	Handles command.
		/// </summary>
		/// <returns>True if command was handled</returns>
		public override bool HandleCmd(MenuItemWrapper mi)
		{
			string cmd = mi.MenuCmd;
			bool handled = false;

			switch (cmd)
			{
				case "EditUndo":
				case "EditRedo":
					handled = this._undoHelper.HandleCmd(mi);
					break;
			}

			return handled;
		}

		#endregion

		/// <summary>
		/// Sets the section to open on the geometry calibration view.  Called when Geometry Wizard runs.
		/// </summary>
		/// <param name="sectionToOpen">The section to open.</param>
		public void OpenSection(string sectionToOpen)
		{
			var view = (GeometryCalibrationViewSettings)this.FindFirstView((int)AppViewType.GeometryCalibration);

			if (view != null)
			{
				view.OpenSection = sectionToOpen;
			}
		}

		/// <summary>
		/// Geometry Name without quotes.
		/// </summary>
		/// <returns>The geometry name, or the default text when there is no geometry.</returns>
		public override string ToString()
		{
			if (_geometry != null)
			{
				return _geometry.Name;
			}
			return base.ToString();
		}

		private void AddDefaultViews()
		{
			// Creates the geometry view from this document's factory and makes it the active view.
			IAppViewSettings settings = this.GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Geometry);

			// Add to the doc.
			base.AddView(settings);

			// Select the view that just got added.
			base.ActiveView = settings;
		}

		private InstrumentGeneral.IInstrument _instrument = null;					// The instrument object.
		private readonly IUndoableHelper _undoHelper = new UndoableHelper();		// Undo support
		private InstrumentGeneral.IGeometry _geometry = null;						// The geometry currently being calibrated.
		private InstrumentGeneral.InstrumentType _instrumentType;					// The instrument type the doc supports.
		private const int SerializationVersion = 1;									// The version of this object.
		private InstrumentGeneral.IGeometryFactory _geometryFactory;				// The geometry factory to create geometry.
		private InstrumentGeneral.IGeneralLimits _limits;							// The limits object being used to calibrate.
	}
}
