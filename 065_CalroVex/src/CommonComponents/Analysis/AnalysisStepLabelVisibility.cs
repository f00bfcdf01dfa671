using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using Legacy = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags;

namespace CalroVex.CommonComponents.Analysis
{
	public class AnalysisStepLabelVisibility : IEnumerable<AnalysisLabelVisibility>, IDeepCopyableFrom, IWritable, ILegacyFormatReadable
	{
		private readonly List<AnalysisLabelVisibility> _items = new List<AnalysisLabelVisibility>();
		private readonly AnalysisModel _model;
		private bool _useSingleLabel;

		public EventHandler<AnalysisModelLabelVisibilityChangedEventArgs> Changed;

		public AnalysisStepLabelVisibility(AnalysisModel model)
		{
			_model = model;
		}

		/// <summary>
		/// This constructor is for remote object communication only.
		/// </summary>
		public AnalysisStepLabelVisibility()
		{
		}

		public void Add([Localizable(false)] string key, string name, bool visible, string alternativeName = null)
		{
			AnalysisLabelVisibility p = new AnalysisLabelVisibility { Key = key, Name = name, Visible = visible,
                AlternativeName = alternativeName};
            _items.Add(p);
        }

		public void Remove(string name)
		{
			int p = -1;
			for (int i = 0; i < _items.Count; i++)
			{
				if (_items[i].Name == name)
				{
					p = i;	
				}
			}

			if (p != -1)
			{
				_items.RemoveAt(p);
			}
		}

        public void RemoveAll()
		{
			_items.Clear();
		}

		public AnalysisLabelVisibility this[int index]
		{
			get
			{
				return _items[index];
			}
		}

		public AnalysisLabelVisibility this[[Localizable(false)] string key]
		{
			get 
			{ 
				int p = IndexOf(key);
                return p == -1 ? new AnalysisLabelVisibility() : _items[p];
			}
		}

		public void SetVisibility(string key, bool visible)
		{
			int p = IndexOf(key);
			if (p != -1)
			{
				AnalysisLabelVisibility p1 = _items[p];
				p1.Visible = visible;
                _items[p] = p1;
				RaiseEvent();
			}
		}

		public void SetAllVisibility(bool visible)
		{
			for (int i = 0; i < _items.Count; i++)
			{
				AnalysisLabelVisibility p = _items[i];
				p.Visible = visible;
                _items[i] = p;
			}

			RaiseEvent();
		}

		public bool UseSingleLabel
		{
			get { return _useSingleLabel; }
			set
			{
				_useSingleLabel = value;
				RaiseEvent();
			}
		}

		private void RaiseEvent()
		{
			if (Changed != null)
			{
				Changed(_model, new AnalysisModelLabelVisibilityChangedEventArgs());
			}
		}

		private int IndexOf(string key)
		{
			for (int i = 0; i < _items.Count; i++)
			{
                if (_items[i].Key == key || _items[i].AlternativeName == key)
				{
					return i;	
				}
			}

			return -1;
		}

		public void SaveDefaults()
		{
			StringBuilder p = new StringBuilder();
			string p1 = _model.TypeId.ToString();
			p.Append(p1);
			p.Append('#');
			p.Append(_model.Name);
			p.Append('#');

			foreach (AnalysisLabelVisibility p2 in _items)
			{
				p.Append(p2.Key);
				p.Append('#');
				p.Append(p2.Visible.ToString(CultureInfo.CurrentCulture));
				p.Append('#');
			}

            if (Properties.Settings.Default.LabelVisibilityDefaults == null)
                Properties.Settings.Default.LabelVisibilityDefaults = new System.Collections.Specialized.StringCollection();

			int p3 = DefaultsIndex;
			if (p3 != -1)
			{
				Properties.Settings.Default.LabelVisibilityDefaults.RemoveAt(p3);
			}

            Properties.Settings.Default.LabelVisibilityDefaults.Add(p.ToString());
			Properties.Settings.Default.Save();

			SaveUseSingleLabelDefaults();
		}

	    #region UseSingleLabel defaults save/load
	    /// <summary>
	    /// Path of the file that holds the UseSingleLabel defaults
	    /// </summary>
	    private string DefaultsFileNameUseSingleLabel
	    {
	        get { return MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.AllUsers, "Analysis") + @"\AnalysisAppearanceUSL.TAAnalysis"; }
	    }
	    
        private void LoadUseSingleLabelDefaults()
	    {
            // Load defaults
	        string p = DefaultsFileNameUseSingleLabel;
	        if (File.Exists(p))
	        {
	            using (Stream stream = new FileStream(p, FileMode.Open, FileAccess.Read, FileShare.None))
	            {
	                using (BinaryReader binaryReader = new BinaryReader(stream))
	                {
	                    int p1 = binaryReader.ReadInt32(); // Version
                        _useSingleLabel = binaryReader.ReadBoolean();
                    }
	            }
	        }
            // END: Load defaults
	    }
        
        /// <summary>
        /// Saves the user analysis UseSingleLabel defaults to a binary file
        /// </summary>
	    public void SaveUseSingleLabelDefaults()
	    {
            // Save defaults
	        string p = DefaultsFileNameUseSingleLabel;
	        using (Stream p1 = new FileStream(p, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None))
	        {
	            using (BinaryWriter p2 = new BinaryWriter(p1))
	            {
	                p2.Write((int)1);
	                p2.Write(_useSingleLabel);
	            }
	        }
            // END: Save defaults
	    }
	    #endregion

        public void LoadDefaults()
		{
			int p = DefaultsIndex;
			if (p != -1)
			{
				string p1 = Properties.Settings.Default.LabelVisibilityDefaults[p];
				string[] strArray = p1.Split('#');

				for (int i = 2; i < strArray.GetUpperBound(0); i += 2)
				{
					string p2 = strArray[i];
					bool p3;
					bool.TryParse(strArray[i + 1], out p3);
					SetVisibility(p2, p3);
				}
			}

            LoadUseSingleLabelDefaults();
		}

		private int DefaultsIndex
		{
			get
			{
				System.Collections.Specialized.StringCollection strCol = Properties.Settings.Default.LabelVisibilityDefaults;
				string p = _model.TypeId.ToString();
				int index = -1;
				if (strCol != null)
				{
					for (int i = 0; i < strCol.Count && index == -1; i++)
					{
						if (strCol[i].StartsWith(p + "#", StringComparison.Ordinal))
						{
							index = i;
						}
					}
				}

				return index;
			}
		}

		public void CopyFromValuesOnly(AnalysisStepLabelVisibility source)
		{
			CheckParameter.ForNull(source);
			// Copy what we know about from the source
			for (int i = 0; i < _items.Count; i++)
			{
                _items[i] = source._items[i];
			}

			_useSingleLabel = source.UseSingleLabel;

			RaiseEvent();
		}

		#region IEnumerable<AnalysisLabelVisibility> Members

		IEnumerator<AnalysisLabelVisibility> IEnumerable<AnalysisLabelVisibility>.GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		#endregion

		#region IDeepCopyableFrom Members

		public void CopyFrom(object o)
		{
			AnalysisStepLabelVisibility p = o as AnalysisStepLabelVisibility;
			CheckParameter.ForAsFailure(p);
			_items.Clear();
			for (int i = 0; i < p._items.Count; i++)
			{
				_items.Add(p._items[i]);
			}

			_useSingleLabel = p.UseSingleLabel;

			RaiseEvent();
		}

		#endregion

		#region IWritable Members
		public EntityId? Write(IWriter writer, object context,EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // write the essential stuff
            EntityId p = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, p, ObjectTypeId, Version, FastWriteContent, context);

            return p;
        }
		#endregion
		#region ILegacyFormatReadable Members

		public bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
		{
			FastSerializationReadHelper2 p = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			byte p1;
			int p2;
			bool p3 = p.PreRead(out p1, out p2);
			if (p3)
			{
				FastReadContent(reader, p1);
				p.PostRead();
			}
			return p3;
		}
		#endregion
		#region Fast Serialization
		
		/// <summary>
        /// Serializes out the contents fast and effeciently
        /// </summary>
        /// <param name="context">Serialization</param>
        /// <param name="writer">Writes out this instance</param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            List<AnalysisLabelVisibility> p = _items;
            int p1 = p.Count;
            writer.WriteLegacyFormatOnly(p1);
            EntityId? p2 = null;

            for (int i = 0; i < p1; i++) 
            {
            	AnalysisLabelVisibility p3 = p[i];
                EntityId p4 = writer.GetNextEntityId();
	            if (!p2.HasValue)
	            {
	                p2 = p4;
	            }

	            writer.WriteField(p4, Fields.Name, p3.Name, Legacy.WriteToLegacyFormat | Legacy.WriteAsBinary);
                writer.WriteField(p4, Fields.StringKey, p3.Key, Legacy.WriteToLegacyFormat | Legacy.WriteAsBinary);
                writer.WriteField(p4, Fields.Visible, p3.Visible, Legacy.WriteToLegacyFormat | Legacy.WriteAsBinary);
	            writer.WriteField(p4, Fields.PositionInParent, i, Legacy.WriteAsBinary);
                writer.WriteField(entityId, Fields.AnalysisLabelVisibility, p4);
            }

			writer.WriteField(entityId, Fields.UseSingleLabel, _useSingleLabel, Legacy.WriteToLegacyFormat | Legacy.WriteAsBinary);

            // Write out AlternativeName 
            for (int i = 0; i < p1; i++)
            {
                AnalysisLabelVisibility p3 = p[i];

                bool p4 = !string.IsNullOrEmpty(p3.AlternativeName);
                writer.WriteLegacyFormatOnly(p4);

                if (p4)
                {
                    writer.WriteField((EntityId)((long)p2.GetValueOrDefault() + i), Fields.AlternativeName, p3.AlternativeName, Legacy.WriteToLegacyFormat | Legacy.WriteAsBinary);
                }
            }
        }
        
		/// <summary>
        /// Deserializes the contents fast and effeciently
        /// </summary>
        /// <param name="thisVersion">Version of this file</param>
        /// <param name="reader">Reader with data offset at desired position</param>
        private void FastReadContent(BinaryReader reader, byte thisVersion)
	    {
	        _items.Clear();
	        int p = reader.ReadInt32();
	        for (int i = 0; i < p; i++)
	        {
	            string p1 = reader.ReadString();
	            string p2 = reader.ReadString();
	            bool p3 = reader.ReadBoolean();
	            _items.Add(new AnalysisLabelVisibility { Name = p1, Key = p2, Visible = p3 });
	        }

	        _useSingleLabel = reader.ReadBoolean();

            if (thisVersion > 1)
            {
                for (int i = 0; i < p; i++)
                {
                    bool isValid = reader.ReadBoolean(); // Result of '!string.IsNullOrEmpty(p3.AlternativeName)'
                    if (isValid)
                    {
                        string altName = reader.ReadString();
                        AnalysisLabelVisibility p1 = _items[i];
                        _items[i] = new AnalysisLabelVisibility { Name = p1.Name, Key = p1.Key, Visible = p1.Visible, AlternativeName = altName };
                    }
                }
            }
        }

        /// <summary>
        /// Current Version of this class as saved in the byte stream on Serialization (Save operation). 
        /// </summary>
        private byte Version => 2;

	    /// <summary>
        /// Represents the unique type of this class as saved in the byte stream on Serialization (Save operation). 
        /// Detected during the deserialization (Read operation) 
        /// </summary>
        private short ObjectTypeId => 12079; //Do not reuse id - as some files may have this id saved in file
        #endregion
	}
}
