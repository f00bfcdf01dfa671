namespace CalroVex.InstrumentMercury
{
    using System.Collections.Generic;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Describes one upgrade bundle: node images keyed by role, plus other files keyed by name that
    /// are not loaded to a node.
    /// </summary>
    public interface IMercuryFirmwareUpgradeManifest
    {
        #region Properties

        string Filepath { get; }
        bool InstrumentRebootRequired { get; }

        /// <summary>
        /// Version dictionary for files that will be loaded to an instrument node
        /// </summary>
        Dictionary<MercuryNodeRole, IMercuryNodeVersion> Versions { get; }

        /// <summary>
        /// Versions for files keyed by name rather than node role, kept apart from Versions so they
        /// are never matched to a node.
        /// </summary>
        Dictionary<string, IMercuryNodeVersion> OtherVersions { get; }

        /// <summary>
        /// Filename dictionary for files that will be loaded to an instrument node
        /// All files will be named NodeRole + extention unless overridded by a filename in manifest.
        /// These filenames will be the relative path name, as extracted from the bundle file.
        /// </summary>
        Dictionary<MercuryNodeRole, string> Files { get; }

        /// <summary>
        /// Binary image files that will be loaded to an instrument node
        /// </summary>
        Dictionary<MercuryNodeRole, List<byte>> BinaryFiles { get; }

        /// <summary>
        /// Binary contents of files keyed by name, the counterpart of OtherFiles as BinaryFiles is
        /// of Files.
        /// </summary>
        Dictionary<string, List<byte>> OtherFilesBinary { get; }

        /// <summary>
        /// Filename dictionary for files that will not be loaded to a node.
        /// Currently application .exe files are required.
        /// Non-image files - like help and user layout files,
        /// not intented for loading to a node.
        /// 
        /// These paths are relative, as extracted from the bundle zip file.
        /// Absolute paths to be determined by the client.
        /// </summary>
        Dictionary<string, string> OtherFiles { get; }

        /// <summary>
        /// Upgrade notes for the Versions dictionary
        /// </summary>
        Dictionary<string, string> OtherNotes { get; }

        /// <summary>
        /// Manifest Header collection for diagnostic infomation or notes
        /// </summary>
        Dictionary<string, string> Header { get; }
        /// <summary>
        /// Upgrade notes per node role, the node counterpart of OtherNotes.
        /// </summary>
        Dictionary<MercuryNodeRole, string> Notes { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Returns false when the manifest cannot be read, so callers should check it before using
        /// the dictionaries.
        /// </summary>
        bool Parse();
        /// <summary>
        /// Loading and unloading come in pairs, so the byte lists can be released once an upgrade
        /// no longer needs them.
        /// </summary>
        void LoadBinBinaryFiles();
        void LoadOtherBinaryFiles();
        /// <summary>
        /// Call this after the images have been sent, since BinaryFiles holds whole file contents
        /// in memory.
        /// </summary>
        void UnloadBinBinaryFiles();
        void UnloadOtherFiles();

        #endregion
    }
}
