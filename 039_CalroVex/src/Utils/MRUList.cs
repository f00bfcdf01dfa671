using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;

namespace CalroVex.Utils
{
    /// <summary>
    /// An entry of a most-recently-used list: a file name. Its text form is what the list keeps
    /// in the user preferences.
    /// </summary>
    public class MRUEntryFilename
    {
        public MRUEntryFilename()
        {
        }

        public MRUEntryFilename(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; protected set; }

        public override string ToString()
        {
            return FileName ?? string.Empty;
        }

        /// <summary>
        /// Entries are the same when they name the same file.
        /// </summary>
        public override bool Equals(object obj)
        {
            MRUEntryFilename other = obj as MRUEntryFilename;
            return other != null && string.Equals(other.FileName, FileName, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return (FileName ?? string.Empty).ToUpperInvariant().GetHashCode();
        }
    }

    /// <summary>
    /// A most-recently-used list, kept in the user preferences under CategoryName: entry i (0
    /// the most recent) under the value MRUEntryName + i, unused places holding the empty entry.
    /// Menu commands for the entries are a prefix followed by the entry number from 1, for
    /// example "DocumentTemplateMRU2" for the second entry.
    /// </summary>
    public abstract class MRUList
    {
        private List<MRUEntryFilename> _entries;

        protected abstract string CategoryName { get; }

        protected abstract string MRUEntryName { get; }

        /// <summary>
        /// How many entries the list keeps.
        /// </summary>
        protected virtual int MaxCount
        {
            get { return 16; }
        }

        protected abstract MRUEntryFilename GetEmptyMRUEntry();

        protected abstract MRUEntryFilename CreateMRUEntryFromPreference(string text);

        public int Count
        {
            get { return Entries.Count; }
        }

        public MRUEntryFilename this[int index]
        {
            get { return Entries[index]; }
        }

        /// <summary>
        /// Puts the entry at the top of the list, taking out an earlier entry for the same file
        /// and the oldest entries beyond MaxCount.
        /// </summary>
        public void Add(MRUEntryFilename entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException("entry");
            }
            List<MRUEntryFilename> entries = Entries;
            entries.RemoveAll(e => e.Equals(entry));
            entries.Insert(0, entry);
            if (entries.Count > MaxCount)
            {
                entries.RemoveRange(MaxCount, entries.Count - MaxCount);
            }
            Save();
        }

        public void RemoveAt(int index)
        {
            Entries.RemoveAt(index);
            Save();
        }

        /// <summary>
        /// Shows the menu item of an entry command with the entry's file name, and hides it when
        /// there is no such entry. Returns false when the command does not have the prefix.
        /// </summary>
        public bool TweakMenuItem(MenuItemWrapper mi, [Localizable(false)] string commandPrefix)
        {
            int number;
            if (!MenuCmdList.CmdStringToNumber(commandPrefix, mi.MenuCmd, out number))
            {
                return false;
            }

            if (number >= 1 && number <= Count)
            {
                mi.Text = Path.GetFileNameWithoutExtension(this[number - 1].FileName);
                mi.Visible = true;
            }
            else
            {
                mi.Visible = false;
            }
            return true;
        }

        /// <summary>
        /// The entry an entry command names, or null when the command does not have the prefix
        /// or there is no such entry.
        /// </summary>
        public MRUEntryFilename GetMRUEntryForMenuItem(MenuItemWrapper mi, [Localizable(false)] string commandPrefix)
        {
            int number;
            if (MenuCmdList.CmdStringToNumber(commandPrefix, mi.MenuCmd, out number) && number >= 1 && number <= Count)
            {
                return this[number - 1];
            }
            return null;
        }

        /// <summary>
        /// The entries, read from the preferences on first use.
        /// </summary>
        private List<MRUEntryFilename> Entries
        {
            get
            {
                if (_entries == null)
                {
                    _entries = Load();
                }
                return _entries;
            }
        }

        private List<MRUEntryFilename> Load()
        {
            var entries = new List<MRUEntryFilename>();
            IPreferences prefs = (MainApp.App != null) ? MainApp.App.Prefs : null;
            if (prefs == null)
            {
                return entries;
            }

            string empty = GetEmptyMRUEntry().ToString();
            for (int i = 0; i < MaxCount; i++)
            {
                string text = prefs.GetUserSetting(CategoryName, EntryKey(i), empty) as string;
                if (!string.IsNullOrEmpty(text) && text != empty)
                {
                    entries.Add(CreateMRUEntryFromPreference(text));
                }
            }
            return entries;
        }

        private void Save()
        {
            IPreferences prefs = (MainApp.App != null) ? MainApp.App.Prefs : null;
            if (prefs == null)
            {
                return;
            }

            string empty = GetEmptyMRUEntry().ToString();
            for (int i = 0; i < MaxCount; i++)
            {
                prefs.SetUserSetting(CategoryName, EntryKey(i), (i < _entries.Count) ? _entries[i].ToString() : empty);
            }
        }

        private string EntryKey(int index)
        {
            return MRUEntryName + index.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A most-recently-used list of file names, kept in the user preferences under the given
    /// category and entry names.
    /// </summary>
    public class MRUListNameOnly : MRUList
    {
        private readonly string _categoryName;
        private readonly string _entryName;
        private readonly int _maxCount;

        public MRUListNameOnly([Localizable(false)] string categoryName, [Localizable(false)] string entryName, int maxCount)
        {
            _categoryName = categoryName;
            _entryName = entryName;
            _maxCount = maxCount;
        }

        protected override string CategoryName
        {
            get { return _categoryName; }
        }

        protected override string MRUEntryName
        {
            get { return _entryName; }
        }

        protected override int MaxCount
        {
            get { return _maxCount; }
        }

        public void Add(string fileName)
        {
            Add(new MRUEntryFilename(fileName));
        }

        /// <summary>
        /// Takes the file out of the list.
        /// </summary>
        public void Remove(string fileName)
        {
            var entry = new MRUEntryFilename(fileName);
            for (int i = Count - 1; i >= 0; i--)
            {
                if (this[i].Equals(entry))
                {
                    RemoveAt(i);
                }
            }
        }

        protected override MRUEntryFilename GetEmptyMRUEntry()
        {
            return new MRUEntryFilename(string.Empty);
        }

        protected override MRUEntryFilename CreateMRUEntryFromPreference(string text)
        {
            return new MRUEntryFilename(text);
        }
    }
}
