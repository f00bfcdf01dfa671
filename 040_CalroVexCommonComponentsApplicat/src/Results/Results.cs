using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using CalroVex.Common.Guardian.Signatures;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.CommonComponents.ApplicationSupport.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using RunningState = CalroVex.CommonComponents.ResultsHandler.RunningState;

namespace CalroVex.CommonComponents.ApplicationSupport.Results
{
    /// <summary>
    /// Header section of a results file: the metadata plus an optional thumbnail image. The image
    /// is stored as PNG.
    /// </summary>
    public class ResultsDocHeader : IWritable, ILegacyFormatReadable
    {
        readonly IMetadata _metadata;
        Image _imageMetadata;

        public ResultsDocHeader(IMetadata metadata, Image imageMetadata)
        {
            _metadata = metadata;
            _imageMetadata = imageMetadata;
        }

        private short ObjectTypeId { get { return 9480; } }
        private byte Version { get { return 2; } }

        internal Image ImageMetadata { get { return _imageMetadata; } }

        #region Implementation of IWritable

        /// <summary>
        /// Takes the next entity id from the writer, or uses entityIdToUse when given, and writes
        /// this header under that id with its type id and version.
        /// </summary>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            EntityId newEntityId = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(writer, newEntityId, ObjectTypeId, Version, FastWriteContent, context);

            return newEntityId;
        }

        #endregion

        #region Implementation of IReadable

        /// <summary>
        /// Returns false when the helper's pre-read check rejects the record. PostRead runs only
        /// after the content has been read.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int thisByteCount;
            if (helper.PreRead(out thisVersion, out thisByteCount))
            {
                var continueReading = FastReadContent(reader, log, thisVersion, o);
                helper.PostRead();
                return continueReading;
            }
            return false;
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            ((ILegacyFormatReadable)_metadata).Read(reader, log, o);

            // Version 1 records hold only metadata. The image flag and image bytes are read only
            // from version 2 onward, so older files still load without an image.
            if(thisVersion >= 2)
            {
                // The image is cleared before reading, so a version 2 record with no image leaves
                // no leftover image from the constructor.
                _imageMetadata = null;
                if(reader.ReadBoolean())  // Image Exists
                {
                    // The length prefix written in FastWriteContent comes before the PNG bytes,
                    // and exactly that many bytes are consumed, so the reader stays aligned for
                    // any data that follows.
                    var imageBufferBytes = reader.ReadInt32();
                    using (var ms = new MemoryStream(reader.ReadBytes(imageBufferBytes)))
                    {
                        ms.Seek(0, SeekOrigin.Begin);
                        using (var img = new Bitmap(ms))
                        {
                            // The bitmap is copied into a fresh Bitmap because a Bitmap built from
                            // a stream needs that stream kept open for its whole life, and both
                            // the stream and the first bitmap are disposed when these using blocks
                            // end.
                            _imageMetadata = new Bitmap(img);
                        }
                    }
                }
            }

            return true;
        }

        #endregion

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The metadata is written as its own entity, and its id is stored in the Metadata
            // field of this header.
            var entityIdInner = ((IWritable)_metadata).Write(writer, context);
            writer.WriteField(entityId, Fields.Metadata, entityIdInner);

            var hasImageMetadata = _imageMetadata != null;
            // This flag comes before the length and bytes, matching the order FastReadContent
            // reads them. Changing the order breaks reading of existing files.
            writer.WriteLegacyFormatOnly(hasImageMetadata);

            if(hasImageMetadata)
            {
                using(var ms = new MemoryStream())
                {
                    _imageMetadata.Save(ms, ImageFormat.Png);
                    // The checked cast throws OverflowException instead of writing a wrong
                    // negative length when the PNG stream is over int.MaxValue bytes.
                    var imageBufferBytes = checked((int)ms.Length);
                    writer.WriteField(entityId, Fields.CountInt32, imageBufferBytes, TargetFormatFlags.LegacyFileOnly | TargetFormatFlags.NewFilesOnly);

                    // GetBuffer returns the whole internal buffer, which can be longer than the
                    // data. So the real byte count travels with it and only that many bytes are
                    // written.
                    writer.WriteExternalDataField(entityId, Fields.Image, Guid.NewGuid().ToString("n"), (ms.GetBuffer(), imageBufferBytes), (t, w) =>
                    {
                        var (buffer, count) = t;
                        w.Write(buffer, 0, count);
                    }, TargetFormatFlags.LegacyFileOnly | TargetFormatFlags.NewFilesOnly);
                }
            }
        }
    }

    /// <summary>
    /// Reads only the header (metadata and thumbnail) of a results file, without loading the rest
    /// of the document.
    /// </summary>
    public class ResultsDocHeaderOnly : IHasMetadata
    {
        #region Properties

        private readonly MetadataBase _metadata = new MetadataBase();

        [Localizable(false)]
        public string InstrumentType
        {
            get
            {
                // Returns an empty string when the key is missing, so callers never get a
                // KeyNotFoundException.
                return _metadata.ContainsKey("instrumenttype") ? _metadata["instrumenttype"] : String.Empty;
            }
        }

        public Image ImageMetadata { get; set; }

        public short ObjectTypeId { get { return 9472; } }

        public byte Version { get { return ResultsDocBase.LatestVersion; } }
        #endregion

        #region IReadable
        public bool ReadFile(String fileName)
        {
            IFastSerializationLog log = new FastSerializationLog();
            // Only files whose extension contains the results extension are opened. Any other file
            // is silently skipped, and with an empty log the method returns true.
            if (!String.IsNullOrEmpty(Path.GetExtension(fileName)) && Path.GetExtension(fileName).ToLower().Contains(ResultsDocBase.FileExtension))
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader reader = new BinaryReader(fs))
                    {
                        FastRead(reader, log, null);
                    }
                }
            }

            return !log.HasErrorsOrFatalErrors;
        }

        public Image ReadImage(Stream stream)
        {
            var success = false;
            if (stream != null)
            {
                try
                {
                    var log = new FastSerializationLog();
                    // Disposing the BinaryReader also closes the caller's stream.
                    using (var reader = new BinaryReader(stream))
                    {
                        success = FastRead(reader, log, null);
                    }
                }
                catch { }
            }
            return success ? ImageMetadata : null;
        }


        public bool FastReadContent(BinaryReader r, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // Headers are read only from container version 4 onward. For older versions nothing is
            // read, yet the call still reports success.
            if(thisVersion > 3)
                ReadHeader(r, log, o);
            return true;
        }

        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int thisByteCount;
            if(helper.PreRead(out thisVersion, out thisByteCount))
            {
                var continueReading = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                helper.PostRead();
                return continueReading;
            }

            return false;
        }
        private void ReadHeader(BinaryReader r, IFastSerializationLog log, object o)
        {
            // note: we have to populate the generic image first to get it read then take the bitmap out
            var header = new ResultsDocHeader(_metadata, ImageMetadata);
            header.Read(r, log, o);
            ImageMetadata = header.ImageMetadata;
        }

        /// <summary>
        /// Nothing in this class assigns this property, so it stays null unless set elsewhere.
        /// </summary>
        public Dictionary<string, object> MetadataEx { get; private set; }
        #endregion

        #region Public methods
        public Dictionary<string, string> Metadata { get { return _metadata.Data; } }

        /// <summary>
        /// Maps each metadata key to a localized label from the "Metadata_&lt;key&gt;" resource.
        /// When no resource exists, the raw key is used.
        /// </summary>
        public Dictionary<string, string> MetadataDisplayText
        {
            get
            {
                Dictionary<string, string> retVal = new Dictionary<String, String>();
                foreach (String key in _metadata.Keys)
                {
                    // first see if there's a localized string converter for this metadata key
                    String converted = Resources.ResourceManager.GetString("Metadata_" + key, Resources.Culture);

                    // if there's no valid converted string, just use the metadata as is (hopefully its english)
                    retVal.Add(key, (!string.IsNullOrEmpty(converted) ? converted : key));
                }
                return retVal;
            }
        }
        #endregion
    }

    /// <summary>
    /// Builds LIMS export text
    /// </summary>
    public static class ResultsDocLimsExportTextBuilder
    {
        #region Methods

        /// <summary>
        /// Builds the LIMS export formatted text and returns its components one 
        /// line at a time in the resulting collection.
        /// </summary>
        /// <param name="document">
        /// root document containing all time signal and metadata
        /// </param>
        /// <param name="parameters">
        /// the parameters needed for the build process
        /// </param>
        /// <returns>
        /// the LIMS text broken into lines for insertion into a flat file
        /// </returns>
        public static IEnumerable<string> BuildText(
            IResultsDoc document,
            ResultsDocLimsExportParameters parameters)
        {
            // build version text first for the specified version of the export language
            foreach (string line in BuildVersionText(Resources.LimsExportVersionSection, parameters))
                yield return line;

            // When there are no results, only the version section is emitted.
            var results = document.Results;
            if (results == null)
                yield break;

            // per requirements, header information is included here
            foreach (string line in BuildHeaderText(document, Resources.LimsExportHeaderSection, parameters))
                yield return line;

            // these are built by page - as pages have more features or features
            // are added to those pages...the respective "extended lines" are written
            foreach (string line in ResultsFileLimsTextBuilder.BuildSampleText(
                                    results, Resources.LimsExportSampleSection, parameters))
                yield return line;

            // Sections are emitted in a fixed order: version, header, sample, geometry, procedure,
            // parameters, analysis, steps. Consumers of the flat file may rely on this order.
            foreach (string line in ResultsFileLimsTextBuilder.BuildGeometryText(
                                    results, Resources.LimsExportGeometrySection, parameters))
                yield return line;

            foreach (string line in ResultsFileLimsTextBuilder.BuildProcedureText(
                                    results, Resources.LimsExportProcedureSection, parameters))
                yield return line;

            foreach (string line in ResultsFileLimsTextBuilder.BuildParametersText(
                                    results, Resources.LimsExportParametersSection, parameters))
                yield return line;

            // analysis text is only produced when the results doc is an analysis doc;
            // otherwise an empty collection is returned
            foreach (string line in BuildAnalysisText(document,
                                    Resources.LimsExportAnalysisSection, parameters))
                yield return line;

            foreach (string line in ResultsFileLimsTextBuilder.BuildStepText(
                                    results, Resources.LimsExportStepSection, parameters))
                yield return line;
        }

        /// <summary>
        /// Builds the version text.
        /// </summary>
        /// <param name="sectionText">
        /// the text to use as the section header creation
        /// </param>
        /// <param name="parameters">
        /// the text builder parameters
        /// </param>
        /// <returns>
        /// the version text collection of lines
        /// </returns>
        private static IEnumerable<string> BuildVersionText(
            string sectionText,
            ResultsDocLimsExportParameters parameters)
        {
            var textParameters = parameters.TextBuilderParameters;

            // build the section line
            yield return SectionAndKeyValueTextBuilder.GetSection(sectionText, textParameters);

            yield return SectionAndKeyValueTextBuilder.GetKeyValue(
                Resources.LimsExportVersionKey, parameters.Version.ToString(), textParameters);
        }

        /// <summary>
        /// Builds the header text which is the export text format used to determine
        /// the run title for building the export of the header text that precedes the
        /// actual data capture (runs) section.
        /// </summary>
        /// <param name="document">
        /// root document containing all time signal and metadata
        /// </param>
        /// <param name="sectionText">
        /// the text to use as the section header creation
        /// </param>
        /// <param name="parameters">
        /// the text builder parameters
        /// </param>
        /// <returns>
        /// the header text collection of lines
        /// </returns>
        private static IEnumerable<string> BuildHeaderText(
            IResultsDoc document,
            string sectionText,
            ResultsDocLimsExportParameters parameters)
        {
            var textParameters = parameters.TextBuilderParameters;

            // build the section line
            yield return SectionAndKeyValueTextBuilder.GetSection(sectionText, textParameters);

            yield return SectionAndKeyValueTextBuilder.GetKeyValue(
                Resources.LimsExportDocumentIdKey, document.Id.ToString(), textParameters);
            yield return SectionAndKeyValueTextBuilder.GetKeyValue(
                Resources.LimsExportFilenameKey, document.FileName, textParameters);
            yield return SectionAndKeyValueTextBuilder.GetKeyValue(
                Resources.LimsExportSerialNumberKey,
                document.Results.InstrumentSerialNumber, textParameters);
            yield return SectionAndKeyValueTextBuilder.GetKeyValue(
                Resources.LimsExportInstrumentNameKey, 
                document.Results.InstrumentName, textParameters);
            yield return SectionAndKeyValueTextBuilder.GetKeyValue(
                Resources.LimsExportLoggedInUserKey, 
                document.Results.LoggedInUserAtRunStart, textParameters);
            yield return SectionAndKeyValueTextBuilder.GetKeyValue(
                Resources.LimsExportRunDateKey,
                document.Results.RunDateAndTimeString, textParameters);
        }

        /// <summary>
        /// Builds the analysis text which is the export text for the analysis that were run against this document
        /// </summary>
        /// <param name="document">
        /// root document containing all time signal and metadata
        /// </param>
        /// <param name="sectionText">
        /// the text to use as the section header creation
        /// </param>
        /// <param name="parameters">
        /// the export parameters
        /// </param>
        /// <returns>
        /// the analysis text collection of lines
        /// </returns>
        private static IEnumerable<string> BuildAnalysisText(
            IResultsDoc document,
            string sectionText,
            ResultsDocLimsExportParameters parameters)
        {
            // the doc here must be an analsys doc and not just a vanilla results doc
            var analysisDoc = document as IResultsAnalysisDoc;
            // A plain results document produces no analysis lines.
            if (analysisDoc != null)
            {
                // Models are reconciled before their text is built, so the export reflects their
                // current state.
                analysisDoc.EnsureAllModelsReconsiled();
                // build a section for each model
                foreach (var model in analysisDoc.AnalysisModels.AnalysisModels)
                    foreach (string line in model.BuildLimsExportText(sectionText, parameters))
                        yield return line;
            }
        }

        #endregion
    }

    public class ResultsFileNameResolver
    {
        /// <summary>
        /// Gets or sets the token helper
        /// </summary>
        public FileTokenHelper TokenHelper { get; set; }

        /// <summary>
        /// Gets or sets the results doc
        /// </summary>
        public ResultsDocBase ResultsDoc { get; set; }

        /// <summary>
        /// Convert a filename with tokens into a filename that is saveable by the file system, removing invalid
        /// path characters and checking if the file already exists and adjusting the name to be unique
        /// </summary>
        /// <param name="fileName">Filename to convert to real filename</param>
        /// <param name="savePath">Path where to save the file</param>
        /// <param name="saveFileNameTemplate">Single file name used for saving</param>
        /// <param name="fileExtension">File extension</param>
        /// <returns>A filename that should be saveable</returns>
        public string RealizeFileName(string fileName, string savePath, string saveFileNameTemplate, string fileExtension)
        {
            string realizedFileName = fileName;

            // Fix case where there is no filename yet
            realizedFileName = FixEmptyFileName(realizedFileName, savePath, saveFileNameTemplate);

            realizedFileName = ResolveFileNameTokens(realizedFileName);

            // Strip off any illegal characters in the file name - we do not want invalid path exceptions
            string sFileName = FileUtils.RemoveInvalidPathChars(Path.GetFileName(realizedFileName), false);

            // Strip off illegal characters in path
            string sPath;
            try
            {
                // When the name has no directory part, the whole name is used as the path, and a
                // trailing backslash is then added.
                sPath = string.IsNullOrEmpty(Path.GetDirectoryName(realizedFileName))
                    ? realizedFileName
                    : Path.GetDirectoryName(realizedFileName);

                sPath = FileUtils.RemoveInvalidPathChars(sPath, true);
            }
            catch
            {
                // If the path cannot be parsed, the file falls back to the root of drive C.
                sPath = "c:\\";
            }
            if (sPath.EndsWith("\\") == false)
                sPath += "\\";

            // Re-combine the filename with the path
            realizedFileName = Path.Combine(sPath, sFileName);

            // Final check to prevent empty file name - if it is not there use the
            // default character unknown to give us a valid empty token name
            if (string.IsNullOrWhiteSpace(realizedFileName))
                realizedFileName = Resources.UnNamedFileName;

            // Ensure that we handle the case of a file that already exists
            string sFileNameTemp = MakeFileNameUnique(realizedFileName, fileExtension);
            // The extension is appended only after the uniqueness check, which was given the same
            // extension to test against.
            realizedFileName = sFileNameTemp + fileExtension;

            return realizedFileName;
        }

        /// <summary>
        /// Converts a <paramref name="realizedFileName"/> with missing tokens into a filename that is saveable by the file system, 
        ///   using <paramref name="saveFileNameTemplate"/> and <paramref name="savePath"/>, 
        ///   or setting it to ResultsDoc.Sample.SamplePath if used when invalid <paramref name="realizedFileName"/>.
        /// </summary>
        /// <param name="realizedFileName">Filename to convert to real filename</param>
        /// <param name="savePath">Path where to save the file</param>
        /// <param name="saveFileNameTemplate">Single file name used for saving</param>
        /// <returns>A filename that should be saveable</returns>
        private string FixEmptyFileName(string realizedFileName, string savePath, string saveFileNameTemplate)
        {
            // Fix case where there is no filename yet
            if (string.IsNullOrEmpty(realizedFileName))
            {
                // An empty name is built from the sample's path and template when present,
                // otherwise from savePath and saveFileNameTemplate.
                if (ResultsDoc.Sample == null || string.IsNullOrEmpty(ResultsDoc.Sample.SamplePath))
                    realizedFileName = savePath;
                else
                    realizedFileName = ResultsDoc.Sample.SamplePath;

                // Makes sure a separator sits between the folder and the template name.
                if (realizedFileName.EndsWith("\\") == false)
                    realizedFileName += "\\";

                if (ResultsDoc.Sample == null || string.IsNullOrEmpty(ResultsDoc.Sample.SampleTemplate))
                    realizedFileName += saveFileNameTemplate;
                else
                    realizedFileName += ResultsDoc.Sample.SampleTemplate;

            }
            return realizedFileName;
        }

        /// <summary>
        /// Resolves a fileName containing <TOKENS> to its real text value
        /// </summary>
        /// <param name="fileName">Filename containing <TOKENS></param>
        /// <returns>Filename with <TOKENS> replaced with values</returns>
        public string ResolveFileNameTokens(string fileName)
        {
            string realizedFileName = fileName;

            // In this loop resolve any filename tokens we might have (<TOKEN>)
            while (realizedFileName.Contains("<") || realizedFileName.Contains(">"))
            {
                // First get the beginning and ending token characters <>
                int k = realizedFileName.IndexOf('<');
                int m = realizedFileName.IndexOf('>');

                // Check of the token is malformed, i.e. <SAMPLE or >SAMPLE<
                if ((m == -1) || (k == -1) || (m <= k))
                {
                    // We have a tinytiny mess on our hands, remove those characters
                    if (m != -1)
                        realizedFileName = realizedFileName.Replace(realizedFileName.Substring(m, 1), string.Empty);
                    if (k != -1)
                        realizedFileName = realizedFileName.Replace(realizedFileName.Substring(k, 1), string.Empty);
                    continue;
                }
                // Isolate the token, e.g. <TOKEN>
                string metadataTag = realizedFileName.Substring(k + 1, m - k - 1).ToLower();

                // The token value
                string metadataValue = String.Empty;

                string tokenName = metadataTag;

                // A known token can map to a different metadata key. Otherwise the tag text itself
                // is used as the key.
                var token = TokenHelper.FindToken(metadataTag);
                if (token != null)
                    tokenName = token.MetadataName;

                    // Treat metadata tags and runnumber special
                if (ResultsDoc.Metadata.ContainsKey(tokenName))
                {
                    // A metadata tag, e.g. <SAMPLE> 
                    metadataValue = ResultsDoc.Metadata[tokenName];
                    // An empty run date on a run that is not finished is filled with today's short
                    // date in the current culture.
                    if ((tokenName == "rundate") &&
                        (string.IsNullOrEmpty(metadataValue)) &&
                        (ResultsDoc.RunningState != RunningState.Run))
                    {
                        metadataValue = DateTime.Now.ToShortDateString();
                    }
                    if (!string.IsNullOrEmpty(metadataValue))
                    {
                        // Metadata values can contain characters that are not allowed in a file
                        // name, so these are stripped.
                        metadataValue = FileUtils.RemoveInvalidPathChars(metadataValue, false);
                    }
                }
                else if (tokenName == "runnumber")
                {
                    metadataValue = GetRunNumber();
                }

                // A token that is neither metadata nor run number becomes empty. Every identical
                // copy of the token is replaced at once.
                realizedFileName = realizedFileName.Replace(realizedFileName.Substring(k, m - k + 1), metadataValue);
            }
            return realizedFileName;
        }

        private string GetRunNumber()
        {
            String metadataValue;
            /* Make sure that we update the runnumber when appropriate */
            // This may need to be re-visited for new instruments (always assumes runnumber is incremental)
            if (ResultsDoc.Sample != null && (ResultsDoc.Sample.SampleResetRunNumber == false))
            {
                metadataValue = ResultsDoc.RunNumberPreference.ToString();
                int nextRunNumber;
                if (int.TryParse(metadataValue, out nextRunNumber))
                {
                    nextRunNumber++;
                }
            }
            else
                metadataValue = "1";
            return metadataValue;
        }

        /// <summary>
        /// Checks if the file already exists, if yes, it returns an unique filenaame 
        /// by adding (i) where i starts at 1 to the end of the file
        /// </summary>
        /// <param name="fileName">Filename not including extension</param>
        /// <param name="fileExtension">File extension</param>
        /// <returns>Filename not including extension that is unique</returns>
        public static string MakeFileNameUnique(string fileName, string fileExtension)
        {
            // First if we are in default folder and use is allowed to use versiong, add the suffix
            // to the file name
            string fileNameResult = fileName;
            int retryCount = 1;
            string versioningSuffix = "";
            // Versioning applies only when the user has it enforced and the file lies under the
            // app's default folder. The suffix is the configured setting string followed by 1.
            if (MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.EnforceFileVersioning)
                && MainApp.App is IDocViewApp
                && ((IDocViewApp)MainApp.App).IsUnderDefaultFolder(Path.GetDirectoryName(fileName)))
            {
                versioningSuffix = MainApp.App.Guardian.GlobalStringSettings.GetValue(SettingConstants.FileVersioningExtenstionStringSetting) + (1).ToString();
            }

            // Uniqueness is tested with the versioning suffix and extension in place. For example,
            // with "Run" and ".tri" when Run.tri and "Run (1).tri" exist, the result is "Run (2)".
            while (File.Exists(fileNameResult + versioningSuffix + fileExtension))
            {
                // The counter is always appended to the base name, so "(1)" is replaced by "(2)"
                // rather than stacked onto it.
                fileNameResult = fileName + " (" + retryCount++.ToString(CultureInfo.CurrentCulture) + ")";
            }

            return fileNameResult + versioningSuffix;
        }
    }

    /// <summary>
    /// A concrete implementation of a guardian signature.  Necessary for TRIOS to be
    /// able to serialize the signature.
    /// </summary>
    public class TriosGuardianSignature : GuardianSignature, IWritable, ILegacyFormatReadable, ICloneable, IDeepCopyableFrom
    {
        public const Int16 GuardianSignatureObjectId = 9369;
        private Int16 ObjectTypeId { get { return 9369; } }
        private Byte Version { get { return 3; } }

        public TriosGuardianSignature() { }
        public TriosGuardianSignature(string user, DateTime dateAndTime, string meaningOfSignature, string enteredFullName, string comment, int signatureLevel, Guid id)
            : base(user, dateAndTime, meaningOfSignature, enteredFullName, comment, signatureLevel, id) { }

        public TriosGuardianSignature(IGuardianSignature signature)
            : base(signature.User, signature.DateAndTime, signature.SignatureLevel.MeaningOfSignature, signature.EnteredFullName, signature.Comment, signature.SignatureLevel.SignatureLevel, signature.SignatureLevel.UniqueIdentifier) { }

        public override string ToString()
        {
            return ToString(true);
        }

        /// <summary>
        /// Output looks like "Signed by user; full name; meaning (level); date", with "; comment"
        /// appended when includeComment is true.
        /// </summary>
        public override string ToString(bool includeComment)
        {
            string sep = "; ";

            StringBuilder sb = new StringBuilder();
            sb.Append(Resources.SignedBy + " ");
            sb.Append(User);
            sb.Append(sep);
            sb.Append(EnteredFullName);
            sb.Append(sep);
            sb.Append($"{SignatureLevel.MeaningOfSignature} ({SignatureLevel.SignatureLevel})");
            sb.Append(sep);
            sb.Append(DateAndTime);

            if (includeComment == true)
            {
                sb.Append(sep);
                sb.Append(Comment);
            }
            return sb.ToString();
        }

        #region IWritable

        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            EntityId newEntityId = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(writer, newEntityId, ObjectTypeId, Version, FastWriteContent, context);

            return newEntityId;
        }

        #endregion

        #region ILegacyFormatReadable

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int thisByteCount;
            if (helper.PreRead(out thisVersion, out thisByteCount))
            {
                var continueReading = FastReadContent(reader, log, thisVersion, o);
                helper.PostRead();
                return continueReading;
            }
            return false;
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            if (SignatureLevel == null)
            {
                SignatureLevel = new GuardianSignatureLevel();
            }
            // The fields are read in the same order as FastWriteContent writes the legacy fields,
            // so the two lists must change together.
            User = reader.ReadString();
            // The timestamp is stored as ticks with no time zone, so the DateTime kind is
            // Unspecified after reading.
            DateAndTime = new DateTime(reader.ReadInt64());
            // The time zone id written by FastWriteContent is read and discarded.
            reader.ReadString();
            string meaningOfSignature = reader.ReadString();
            EnteredFullName = reader.ReadString();
            Comment = reader.ReadString();
            // Version 1 records have no level, so it defaults to 1.
            int signatureLevel = thisVersion > 1 ? reader.ReadInt32() : 1;
            Guid uniqueSignatureId = new Guid();
            // The 16-byte signature level id exists only from version 3 onward. Older records get
            // Guid.Empty.
            if (thisVersion > 2)
            {
                uniqueSignatureId = new Guid(reader.ReadBytes(16));
            }

            // A new level object is built from the values read, replacing the default created
            // above.
            SignatureLevel = new GuardianSignatureLevel(uniqueSignatureId, meaningOfSignature, signatureLevel);

            return true;
        }

        #endregion

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.UserName, User, TargetFormatFlags.LegacyFileOnly | TargetFormatFlags.NewFilesOnly);
            writer.WriteFieldAsTicks(entityId, Fields.LocalTimestamp, DateAndTime, TargetFormatFlags.LegacyFileOnly | TargetFormatFlags.NewFilesOnly);
            // The time zone id goes to the legacy format only and is read and discarded by
            // FastReadContent.
            writer.WriteField(entityId, Fields.TimeZoneId, TimeZoneInfo.Local.Id, TargetFormatFlags.LegacyFileOnly);
            writer.WriteField(entityId, Fields.SignatureMeaning, SignatureLevel.MeaningOfSignature, TargetFormatFlags.LegacyFileOnly | TargetFormatFlags.NewFilesOnly);
            writer.WriteField(entityId, Fields.FullName, EnteredFullName, TargetFormatFlags.LegacyFileOnly | TargetFormatFlags.NewFilesOnly);
            writer.WriteField(entityId, Fields.CommentText, Comment, TargetFormatFlags.LegacyFileOnly | TargetFormatFlags.NewFilesOnly);
            writer.WriteField(entityId, Fields.GuardianSignatureLevel, SignatureLevel.SignatureLevel, TargetFormatFlags.LegacyFileOnly | TargetFormatFlags.NewFilesOnly);
            writer.WriteField(entityId, Fields.GuardianSignatureLevelId, SignatureLevel.UniqueIdentifier, TargetFormatFlags.LegacyFileOnly | TargetFormatFlags.NewFilesOnly);
        }


        #region IDeepCopyable

        public object Clone()
        {
            TriosGuardianSignature clone = new TriosGuardianSignature();
            clone.CopyFrom(this);
            return clone;
        }

        public void CopyFrom(object o)
        {
            TriosGuardianSignature sigLevel = o as TriosGuardianSignature;
            User = sigLevel.User;
            DateAndTime = sigLevel.DateAndTime;
            EnteredFullName = sigLevel.EnteredFullName;
            Comment = sigLevel.Comment;
            // The signature level reference is shared with the source, not copied.
            SignatureLevel = sigLevel.SignatureLevel;
        }

        #endregion

    }
}
