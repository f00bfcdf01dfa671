using System;
using System.Text;

using CalroVex.Utils;

namespace Trios
{
    /// <summary>
    /// This class allow apps to pass their specifics to the doc managers.
    /// </summary>
    /// <preliminary/>
    public class DocumentLoadedEventArgs : EventArgs
    {
        private readonly IAppDoc _document;

        /// <summary>
        /// Both flags are stored as given and stay settable afterwards, so handlers can change
        /// them. The document itself is fixed once constructed.
        /// </summary>
        public DocumentLoadedEventArgs(IAppDoc document, bool internalFileLoad, bool addToManager)
        {
            _document = document;
            InternalFileLoad = internalFileLoad;
            AddToManager = addToManager;
        }

        public IAppDoc Document
        {
            get { return _document; }
        }

        public bool InternalFileLoad { get; set; }
        public bool AddToManager { get; set; }
    }

    /// <summary>
    /// This class allow apps to pass their specifics to the doc managers.
    /// </summary>
    /// <preliminary/>
    public class DocumentNameEventArgs : EventArgs
    {
        private readonly IAppDoc _document;

        public DocumentNameEventArgs(IAppDoc document)
        {
            _document = document;
        }

        public IAppDoc Document
        {
            get { return _document; }
        }
    }

    /// <summary>
    /// A combination of both a file name and an id.
    /// </summary>
    /// <preliminary/>
    public class MRUEntryAppDoc : MRUEntryFilename
    {
        /// <summary>
        /// A forward separating character different from the default,
        /// because we use the default to have multiple entries in the registry
        /// </summary>
        private const char Separator = '|';

        /// <summary>
        /// One shared instance serves as the empty entry. Its id is Guid.Empty and its type is 0,
        /// since the private constructor sets nothing.
        /// </summary>
        private static readonly MRUEntryAppDoc empty = new MRUEntryAppDoc();

        private readonly Guid _id;

        private readonly int _type;

        public Guid Id
        {
            get { return _id; }
        }

        public int Type
        {
            get { return _type; }
        }

        internal static MRUEntryAppDoc Empty
        {
            get { return empty; }
        }

        /// <summary>
        /// Initializes an empty MRUEntryAppDoc structure.
        /// </summary>
        /// <preliminary/>
        private MRUEntryAppDoc()
        {}

        /// <summary>
        /// Initializes a MRUEntryAppDoc structure.
        /// </summary>
        /// <param name="fieldInformation">A field that contains both a Guid and a filename.</param>
        /// <preliminary/>
        internal MRUEntryAppDoc(string fieldInformation)
        {
            // Text is expected as "id|filename|type", the order written by ToString. With fewer
            // than three tokens the indexing throws, and an id that is not a Guid makes the Guid
            // constructor throw.
            string[] tokens = fieldInformation.Split(Separator);
            _id = new Guid(tokens[0]);
            FileName = tokens[1];
            // If the type token does not parse, TryParse leaves the type at 0 instead of throwing.
            int.TryParse(tokens[2], out _type);
        }

        /// <summary>
        /// Initializes a MRUEntryAppDoc structure.
        /// </summary>
        /// <param name="document">A document from which to obtain the id and the filename.</param>
        /// <preliminary/>
        public MRUEntryAppDoc(IAppDoc document)
        {
            // Id, file name and type are copied once at construction. Later changes to the
            // document are not reflected in the entry.
            _id = document.Id;
            FileName = document.FileName;
            _type = document.Type;
        }

        /// <summary>
        /// Initializes a MRUEntryAppDoc structure.
        /// </summary>
        /// <param name="document">A document from which to obtain the id and the filename.</param>
        public MRUEntryAppDoc(ResultsListDoc document)
        {
            // A ResultsListDoc entry carries no id, so it is stored with Guid.Empty and the fixed
            // type 8. Reading it back yields the same values.
            _id = Guid.Empty;
            FileName = document.FileName;
            _type = 8;
        }

        /// <summary>
        /// Obtains the string representation of the object.
        /// </summary>
        /// <returns>The string representation of the MRUEntryAppDoc structure.</returns>
        /// <preliminary/>
        public override string ToString()
        {
            // The field order and separator here must match the parsing constructor, or entries
            // read back from preferences will not load.
            StringBuilder ret = new StringBuilder();
            ret.Append(_id);
            ret.Append(Separator);
            ret.Append(FileName);
            ret.Append(Separator);
            ret.Append(_type);
            return ret.ToString();
        }

        /// <summary>
        /// Unique comparison based on the filename
        /// The reason for this is that we need to move the item to the top
        /// of the list if the user tries to load the file again.  In that case
        /// the GUID is new but everything else stays the same.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns>A bool indicating whether the objects are the same.</returns>
        public override bool Equals(object obj)
        {
            if (obj is MRUEntryAppDoc)
            {
                MRUEntryAppDoc mruEntryAppDoc = (MRUEntryAppDoc) obj;
                // Only the file names are compared, with case-sensitive ordinal string equality,
                // so Id and Type never affect a match.
                return mruEntryAppDoc.FileName == FileName;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// A list of MRUEntryAppDoc.
    /// </summary>
    /// <preliminary/>
    public class MRUListAppDoc : MRUList
    {
        #region Properties

        protected override string CategoryName
        {
            // The category and entry names pick where in user preferences this list is kept,
            // separately from other MRU lists.
            get { return PreferencesText.ResultsDocuments; }
        }

        protected override string MRUEntryName
        {
            get { return PreferencesText.MRU; }
        }

        #endregion Properties

        /// <summary>
        /// Adds an entry to the MRU list, based on a document.
        /// </summary>
        /// <param name="document">The document from which to create a MRUEntryAppDoc structure.</param>
        /// <preliminary/>
        public void Add(IAppDoc document)
        {
            // Equality is by file name, so adding an entry for a file already listed matches the
            // existing entry even when the document id differs.
            base.Add(new MRUEntryAppDoc(document));
        }

        /// <summary>
        /// Adds an entry to the MRU list, based on a document.
        /// </summary>
        /// <param name="document">The document from which to create a MRUEntryAppDoc structure.</param>
        public void Add(ResultsListDoc document)
        {
            base.Add(new MRUEntryAppDoc(document));
        }

        /// <summary>
        /// Gets an empty MRUEntryAppDoc structure..
        /// </summary>
        /// <returns>An empty structure.</returns>
        /// <preliminary/>
        protected override MRUEntryFilename GetEmptyMRUEntry()
        {
            return MRUEntryAppDoc.Empty;
        }

        /// <summary>
        /// Creates a MRUEntryAppDoc structure from a string.
        /// </summary>
        /// <param name="text">The string representation of the structure.</param>
        /// <returns>A MRUEntryAppDoc structure.</returns>
        /// <preliminary/>
        protected override MRUEntryFilename CreateMRUEntryFromPreference(string text)
        {
            // The text is one stored preference value, written by MRUEntryAppDoc.ToString.
            // Malformed values throw from the parsing constructor.
            return new MRUEntryAppDoc(text);
        }

    }
}
