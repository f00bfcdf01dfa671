using System;
using System.Collections;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// IResultsFile interface (managed by Results doc)
    /// </summary>
    public interface IResultsFileMain : ICloneable, IDeepCopyableFrom, IEnumerable, IVeryFastSerializable,
                                        IHasScalars, IHasMetadata, ITransactionable, IDisposable
    {
        /// <summary>
        /// Owning document.
        /// </summary>
        IResultsDoc Doc { get; set; }


        /// <summary>
        /// Overload - to allow direct indexing into the zones array
        /// </summary>
        ResultsZone this[int index] { get; }


        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        Guid Id { get; set; }


        /// <summary>
        /// Gets the zone names.
        /// </summary>
        /// <value>The zone names.</value>
        List<string> ZoneNames { get; }


        /// <summary>
        /// Gets the zone ids.
        /// </summary>
        /// <value>The zone ids.</value>
        List<Guid> ZoneIds { get; }


        /// <summary>
        /// Gets the number of zones in this ResultsFile.
        /// </summary>
        /// <value>The count.</value>
        int Count { get; }

        /// <summary>
        /// Removes the zone.
        /// </summary>
        /// <param name="index">The index.</param>
        void RemoveZone(int index);

        /// <summary>
        /// Removes the zone.
        /// </summary>
        /// <param name="zone">The zone.</param>
        void RemoveZone(ResultsZone zone);

        /// <summary>
        /// Removes the zone.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        void RemoveZone(Guid id);

        /// <summary>
        /// Removes all zones.
        /// </summary>
        void RemoveAllZones();

        /// <summary>
        /// Indexes the of.
        /// </summary>
        /// <param name="zone">The zone.</param>
        /// <returns></returns>
        int IndexOf(ResultsZone zone);

        /// <summary>
        /// Indexes the of.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        int IndexOf(Guid id);

        /// <summary>
        /// Gets the zone.
        /// </summary>
        /// <param name="zoneId">The zone id.</param>
        /// <returns></returns>
        ResultsZone GetZone(Guid zoneId);

        /// <summary>
        /// Gets the last zone.
        /// </summary>
        /// <returns></returns>
        ResultsZone LastZone();

        /// <summary>
        /// Copy from, but do not copy any zones
        /// </summary>
        /// <param name="o">Other results file.</param>
        void CopyFromNoZones(object o);
    }


    /// <summary>
    /// CIC ResultsFile interface.
    /// </summary>
    public interface IResultsFileEx : IResultsMatrixCalculatorFactory, IAttachableTo, ICommentable, IHasGeometry, IHasOptions,
                                      IHasProcedure, IHasSample, IGraphTextItems, ISummaryScalars
    {
        /// <summary>
        /// return the file parameters for this ResultsFile
        /// </summary>
        /// <returns></returns>
        List<string[]> GetListOfParameters(IAppDoc doc);

        /// <summary>
        /// Get the File Parameters for this results file.
        /// </summary>
        /// <returns>The  file parameters.</returns>
        List<string[]> GetFileParameters();

        /// <summary>
        /// Gets a boolean if this experiment has an Instrument Name.
        /// </summary>
        /// <value><c>true</c> if has instrument name; otherwise, <c>false</c>.</value>
        bool HasInstrumentName { get; }

        /// <summary>
        /// Gets or sets the instrument name.
        /// </summary>
        /// <value>The instrument name.</value>
        string InstrumentName { get; set; }


        /// <summary>
        /// Gets a boolean if this experiment has an Instrument Serial Number.
        /// </summary>
        /// <value><c>true</c> if has instrument serial number; otherwise, <c>false</c>.</value>
        bool HasInstrumentSerialNumber { get; }

        /// <summary>
        /// Gets or sets the instrument serial number.
        /// </summary>
        /// <value>The instrument serial number.</value>
        string InstrumentSerialNumber { get; set; }

        /// <summary>
        /// Gets a boolean if this experiment has a Company Name.
        /// </summary>
        /// <value><c>true</c> if has company name; otherwise, <c>false</c>.</value>
        bool HasCompanyName { get; }

        /// <summary>
        /// Gets or sets the name of the company.
        /// </summary>
        /// <value>The name of the company.</value>
        string CompanyName { get; set; }



        /// <summary>
        /// Gets a boolean if this experiment has a Trios Version Number.
        /// </summary>
        /// <value><c>true</c> if has trios version number; otherwise, <c>false</c>.</value>
        bool HasTriosVersionNumber { get; }

        /// <summary>
        /// Gets or sets the Trios version number.
        /// </summary>
        /// <value>The Trios version number.</value>
        string TriosVersionNumber { get; set; }

        /// <summary>
        /// Gets or sets the full name of the file.
        /// </summary>
        /// <value>The full name of the file.</value>
        string FullFileName { get; set; }

        /// <summary>
        /// Gets or sets the run date and time.
        /// </summary>
        /// <value>The run date and time.</value>
        DateTime RunDateTime { get; set; }

        /// <summary>
        /// Gets or sets the type of the instrument this
        /// <see cref="ResultsFile"/> relates to.
        /// </summary>
        InstrumentType InstrumentType { get; set; }

        /// <summary>
        /// Backup of the actual sample this results file was generated with.
        /// </summary>
        Sample BackupSample { get; }

        /// <summary>
        /// Indicated that the sample has changed
        /// </summary>
        bool SampleChanged { get; }

        /// <summary>
        /// Indicated that the geometry has changed
        /// </summary>
        bool GeometryChanged { get; }

        /// <summary>
        /// Backup of the actual geometry this results file was generated with.
        /// </summary>
        IGeometry BackupGeometry { get; }

        /// <summary>
        /// Flag that indicates whether ending the run is prevented
        /// </summary>
        bool PreventEndRun { get; set; }

        /// <summary>
        /// To rebuild the experiment simply requires access to 'in use' instrument's sample,
        /// geometry, procedure and options. Procedure with its list of zones and the active
        /// calibration are held by the results file, the sample / geo etc. are merely backups.
        /// Both of these data classes were previously held here, however it introduced unnecessary
        /// data duplication, making the ResultsFile flakey to use due to extra context requirements
        /// and extra consistency checking that intuitively wouldnt arise.
        /// <para>This reference provides a convienient manner in which to indicate to the RunSequence
        /// which system had originally produced the results, allowing for much cleaner replacement
        /// of experiment data when needed, and negating the need to create stripped down options
        /// inside the <see cref="ResultsDoc"/></para>. This is also necessary on the TTS for the
        /// <see cref="ResultsDoc"/> since the sample editing would require creation of the full
        /// TTS GUI - for user interaction, and may even require device / driver resources that are not
        /// available on the cloned TTS
        /// </summary>
        /// <remarks>
        /// The instrument changed such that it should not be stored in the file, hence we retrieve it on
        /// demand. This also makes the file more useful over time on a single device since users can edit
        /// the configurations
        /// </remarks>
        InstrumentRange InstrumentRange { get; }



        /// <summary>
        /// Indicates if the ResultsDoc is a thermal experiment
        /// </summary>
        bool IsThermalResultsFile { get; }

        /// <summary>
        /// Clears this instance before starting a new run.
        /// <para>This does not remove any zones.</para>
        /// A clear is meant to re-initialize the ResultsFile properties and clean all the zones
        /// within it to make it ready for a new run.
        /// </summary>
        void Clear();


        /// <summary>
        /// Clears all the loaded results data leaving the shell empty but
        /// ready to reload wholesale data at a later stage.
        /// </summary>
        void ClearData();


        /// <summary>
        /// Creates the default ResultsFile.
        /// </summary>
        void CreateDefault();

        /// <summary>
        /// Resets various Ids used for identifying objects in results file.
        /// </summary>
        void SetDefaults();


        /// <summary>
        /// Creates the default objects.
        /// </summary>
        void CreateDefaultObjects();


        /// <summary>
        /// Creates the default objects from Instrument.
        /// </summary>
        /// <param name="instr">The instrument.</param>
        void CreateDefaultObjects(IInstrument instr);


        /// <summary>
        /// Creates the default sample.
        /// </summary>
        void CreateDefaultSample();


        /// <summary>
        /// Gets the default sample.
        /// </summary>
        /// <returns></returns>
        Sample GetDefaultSample();


        /// <summary>
        /// Create default procedure
        /// </summary>
        void CreateDefaultProcedure();


        /// <summary>
        /// Create default options
        /// </summary>
        void CreateDefaultOptions();


        /// <summary>
        /// Adjust zone ids, this is used for reports, components such as the Results Doc will
        /// want repeats of an experiment zoneId in its procedure so each row can be named
        /// independent of others, however reports should only repeat individual performances
        /// and re-use the zoneId so no repeats persist in the database. This step ensures that
        /// the reports match their context on the test doc.
        /// </summary>
        /// <returns>A dictionary of the changes where a simple 'Remove' still exists,
        /// but these should be treated with caution since they may cause overall problems for
        /// overlays containing the report in question. Ideally switching to one of the approaches like
        /// an old -> dictionary -> new, or a list of displaced iteration indexes relative to the original
        /// zoneId referenced</returns>
        Dictionary<Guid, Guid> AdjustZoneIds();

        /// <summary>
        /// Retrieves a zone based on the procedure step ID.
        /// </summary>
        /// <param name="procedureStepId">The ID of the procedure step.</param>
        /// <remarks>
        /// Returns null if the zone has been removed or the procedure step ID is invalid.
        /// </remarks>
        /// <returns>Returns the <see cref="ResultsZone"/> if matching procedure step ID is found.</returns>
        ResultsZone GetZoneFromProcedureId(Guid procedureStepId);


        /// <summary>
        /// This will remove backups from all the ResultsFile.
        /// </summary>
        void RemoveBackups();

        /// <summary>
        /// Replace variable
        /// </summary>
        void ReplaceVariable(Guid oldVariableId, Guid newVariableId);

        /// <summary>
        /// Remove variable
        /// </summary>
        void RemoveVariable(Guid variableId);

        /// <summary>
        /// Indicates if a view should be added for displaying the given zone
        /// If not zone is found that suggests that we should add a view - to be safe.
        /// </summary>
        /// <param name="zone">Zone to check if a RTime view exists.</param>
        /// <returns>True if view should be added.</returns>
        bool ShouldAddView(ResultsZone zone);


        /// <summary>
        /// Indicates if a view for the Experiment should be added.  Will return true if the Experiment
        /// is part of an overlay or is the currently running experiment.
        /// </summary>
        bool ShouldAddExperimentView();


        /// <summary>
        /// Gets / Sets a flag indicating that the data of this experiment has
        /// not yet been loaded. We need to ensure this flag is false before
        /// setting <see cref="FileNameValue"/> since its value may be defined
        /// before the data is loaded from file.
        /// </summary>
        bool DataUnloaded { get; set; }

        /// <summary>
        /// Backup objects so user can edit the original sample and geometry.
        /// </summary>
        void BackupObjects();


        /// <summary>
        /// Only stores a backup of the objects if a backup does not already exist.
        /// <para> Use only if the object being stored as backup, will never change
        /// over the whole life cycle of the ResultsFile with which it is associated</para>
        /// </summary>
        void BackupObjectsIfNotAlready();

        /// <summary>
        /// Backup the file's sample to the live system.
        /// </summary>
        void ReloadSample();

        /// <summary>
        /// Backup the file's geometry to the live system.
        /// </summary>
        void ReloadGeometry();


        /// <summary>
        /// Clears Timing flags in all the attachment of this document/Zone
        /// </summary>
        void OnSaveSuccessful();

        /// <summary>
        /// Determines what the experimental run state of the file is. Note that this is
        /// based on what is in the experiment - but it only has any real importance when
        /// the experiment is also 'Online', then it is likely that this value indicates
        /// that the experiment must restart / continue from where it was left off.
        /// </summary>
        RunningState InferredRunningState { get; }
    }


    /// <summary>
    /// IResultsFileLoaderFactory interface.
    /// </summary>
    public interface IResultsFileLoaderFactory
    {
        /// <summary>
        /// Create a results file loader
        /// </summary>
        IResultsFileLoader CreateResultsFileLoader();
    }


    /// <summary>
    /// IResultsFileLoader interface.
    /// </summary>
    public interface IResultsFileLoader
    {
        /// <summary>
        /// Load a file
        /// </summary>
        /// <param name="filename">Full path to file.</param>
        /// <param name="log ">The error log</param>
        ResultsFile LoadResultsFile(string filename, IFastSerializationLog log);

        /// <summary>
        /// Occurs when [load progress changed].
        /// </summary>
        event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;
    }


    /// <summary>
    /// IResultsFileDataLoad interface
    /// </summary>
    public interface IResultsFileDataLoad
    {
        /// <summary>
        /// .Make ResultsMatrix individual data complete.
        /// </summary> 
        void MakeDataConsistent(ResultsMatrix matrix);

        /// <summary>
        /// Complete the reloading of the data.
        /// </summary> 
        void CompleteReloadData();
    }


    /// <summary>
    /// IResultsFileSaverFactory interface.
    /// </summary>
    public interface IResultsFileSaverFactory
    {
        /// <summary>
        /// Create a results file saver
        /// </summary>
        IResultsFileSaver CreateResultsFileSaver();
    }


    /// <summary>
    /// IResultsFileSaver interface.
    /// </summary>
    public interface IResultsFileSaver
    {
        /// <summary>
        /// Save a results file
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="filename">Full path to save file to.</param>
        /// <param name="log ">The error log</param>
        bool SaveResultsFile(IResultsDoc document, string filename, IFastSerializationLog log);
    }


    /// <summary>
    /// IResultsFileFactory interface.
    /// </summary>
    public interface IResultsFileFactory
    {
        /// <summary>
        /// Create a results file
        /// </summary>
        /// <param name="objectTypeId">Results file object type id</param>
        /// <param name="requiresInstrumentForResultsLoad">requiresInstrumentForResultsLoad</param>
        /// <param name="instrumentType">the type of instrument the file relates to</param>
        /// <returns>Results File just created.</returns>
        ResultsFile CreateResultsFile(short objectTypeId,
            out bool requiresInstrumentForResultsLoad,
            out InstrumentType instrumentType);
    }
}
