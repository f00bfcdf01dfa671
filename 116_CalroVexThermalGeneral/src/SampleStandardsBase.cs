using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using System.Xml;
using System.Xml.Serialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.ThermalResources.Properties;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// SampleStandardsBase contains a list of materials of same type with different settings.
    /// </summary>
    /// <typeparam name="T"> type of the material, such as SampleStandardItem, HeatCapacityItem.</typeparam>
    public class SampleStandardsBase<T> : IDisposable
    {
        private string standardsFilePath;
        public string StandardsFilePath
        {
            get { return standardsFilePath; }
            set { standardsFilePath = value; }
        }

        [Localizable(false)]
        public string InstrumentType { get; set; }


        private bool dirty;
        public bool Dirty
        {
            get { return dirty; }
            set { dirty = value; }
        }

        private Dictionary<string, string> materialNamesIDs;
        public Dictionary<string, string> MaterialNamesIDs
        {
            get
            {
                // Built lazily and rebuilt whenever empty; LoadSampleStandards clears it so the
                // next read reflects the reloaded dictionary.
                if (materialNamesIDs == null || materialNamesIDs.Count == 0)
                {
                    materialNamesIDs = new Dictionary<string, string>();

                    // Keys are copied to an array first so the loop does not walk the live key
                    // collection.
                    string[] keys = new string[standardsDic.Count];
                    standardsDic.Keys.CopyTo(keys, 0);

                    foreach (string key in keys)
                    {
                        // Keyed by display string, so two IDs that resolve to the same text make
                        // Add throw.
                        materialNamesIDs.Add(iiAccessor.GetInstString(key, null), key);
                    }
                }

                return materialNamesIDs;
            }
        }

        private DictionarySr<string, T> standardsDic = new DictionarySr<string, T>();
        public DictionarySr<string, T> StandardsDic
        {
            get
            {
                return standardsDic;
            }
        }

        /// <summary>
        /// Contructor of SampleStandardBase
        /// </summary>
        public SampleStandardsBase()
        {
        }

        /// <summary>
        /// Contructor of SampleStandardBase
        /// </summary>
        /// <param name="standardsFilePath"> XML file path to save and reload XML data.</param>
        public SampleStandardsBase(string standardsFilePath)
        {
            StandardsFilePath = standardsFilePath;
        }

        /// <summary>
        /// Get DictionarySr.
        /// </summary>
        /// <returns>A DictonarySr of materials and their parameters.</returns>
        public DictionarySr<string, T> GetStandardsDic()
        {
            return standardsDic;
        }

        /// <summary>
        /// Get Dictonary of material's names and IDs.
        /// </summary>
        /// <returns> A dictonary of name and ID of the material.</returns>
        public Dictionary<string, string> GetMaterialDic()
        {
            return this.MaterialNamesIDs;
        }

        /// <summary>
        /// Add there specialized items to the materials combobox.
        /// </summary>
        /// <param name="cmbStandard"> the combobox to be added items to.</param>
        public virtual void FillStandardsComboBox(ComboBox cmbStandard)
        {
            cmbStandard.Items.Clear();
            Dictionary<string, T>.ValueCollection valuesColl = standardsDic.Values;

            foreach (T info in valuesColl)
            {
                // Only these two item types are listed by name; any other T leaves just the setup
                // entry in the box.
                if (typeof(T) == typeof(SampleStandardItem))
                {
                    SampleStandardItem standInfo = (object)info as SampleStandardItem;
                    if (standInfo != null)
                    {
                        cmbStandard.Items.Add(iiAccessor.GetInstString(standInfo.NameID, null));
                    }
                }
                else if (typeof(T) == typeof(HeatCapacityItem))
                {
                    HeatCapacityItem standInfo = (object)info as HeatCapacityItem;
                    if (standInfo != null)
                    {
                        cmbStandard.Items.Add(iiAccessor.GetInstString(standInfo.NameId, null));
                    }
                }
            }
            //Add a special -- go into standards page item.
            cmbStandard.Items.Add(Resources.SetupStandards);
        }

        /// <summary>
        /// Load the XML data saved from file.
        /// </summary>
        /// <returns>Indicates successful loading.</returns>
        public bool LoadSampleStandards()
        {
            if (File.Exists(standardsFilePath))
            {
                FileInfo fileInfo = new FileInfo(standardsFilePath);
                // An empty file cannot be deserialized, so it is removed and the load reports
                // failure, leaving the current dictionary in place.
                if (fileInfo.Length == 0)
                {
                    File.Delete(standardsFilePath);
                    return false;
                }

                StreamReader textReader = null;
                try
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(DictionarySr<string, T>));
                    textReader = new StreamReader(standardsFilePath, System.Text.Encoding.UTF8);//Open the file used for serialize.                    
                    // The whole dictionary is replaced, not merged, so unsaved entries added
                    // before a reload are lost.
                    standardsDic = xmlSerializer.Deserialize(textReader) as DictionarySr<string, T>;
                    // Cleared only after a successful read, so the name map is rebuilt from the
                    // new data on next access.
                    if (materialNamesIDs != null)
                        materialNamesIDs.Clear();
                }
                catch (IOException ex)
                {
                    MainAppNotify.NotifyDialog(NotificationLevel.FatalError,
                        1147,
                        ex.Message,
                        ex, false, false);

                    if (textReader != null) textReader.Close();
                    // An unreadable file is deleted so the next start falls back to defaults
                    // instead of failing again.
                    File.Delete(standardsFilePath);
                    return false;
                }
                catch (InvalidOperationException)
                {
                    if (textReader != null) textReader.Close();
                    File.Delete(standardsFilePath);
                    return false;
                }
                catch (Exception e)
                {
                    // Any other failure leaves the file on disk and is raised as an XmlException
                    // naming the path.
                    throw new XmlException(String.Format(CalroVex.ThermalResources.Properties.Resources.SampleStandardsBase_LoadSampleStandards_The_file___0___may_have_been_corrupted_, StandardsFilePath), e);
                }
                textReader.Close();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Save the standards.
        /// </summary>
        /// <param name="standardsFilePathIn">To be serialized to this file path.</param>
        public void SaveSampleStandards(string standardsFilePathIn)
        {
            StreamWriter textWriter = null;
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(DictionarySr<string, T>));
                // false overwrites the file rather than appending, so each save holds exactly the
                // current dictionary.
                textWriter = new StreamWriter(standardsFilePathIn, false, System.Text.Encoding.UTF8);//Open the file used for serialize.
                xmlSerializer.Serialize(textWriter, standardsDic);
            }
            catch (IOException ex)
            {
                TAMessageBox.Show(MainApp.App.MainForm, CalroVex.ThermalResources.Properties.Resources.ErrorTitle, ex.ToString(), MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                TAMessageBox.Show(MainApp.App.MainForm, CalroVex.ThermalResources.Properties.Resources.ErrorTitle, ex.ToString(), MessageBoxIcon.Error);
            }
            finally
            {
                // The writer is closed on every path so the file is not left locked for the reload
                // that follows.
                if (textWriter != null) textWriter.Close();
            }
        }

        #region Initial
        /// <summary>
        /// Initial the standards. Fill some default values to the dictonary the first time.
        /// </summary>
        public virtual void InitialStandards()
        {
        }
        #endregion

        /// <summary>
        /// Get a standard material's parameters.
        /// </summary>
        /// <param name="id">Name of the material.</param>
        /// <returns>Standard item of the material.</returns>
        public T GetStandard(string id)
        {
            T currStandItem;
            standardsDic.TryGetValue(id, out currStandItem);
            return currStandItem;
        }

        /// <summary>
        /// Add new standard material.
        /// </summary>
        /// <param name="id">ID of the material</param>
        /// <param name="meltingPt">Melting temperature in degree C</param>
        /// <param name="Hf">Heat of melting in mj/mg</param>
        public void AddStandard(string id, float meltingPt, float Hf)
        {
            //In case the standard already exists.
            if (standardsDic.ContainsKey(id))
                return;
            //if the standard is new, add it to the dic and save the statement
            standardsDic.Add(id, (T)Activator.CreateInstance(typeof(T), new object[] { id, meltingPt, Hf }));
            Dirty = true;
        }

        /// <summary>
        /// Save all the cached configuration back to the file.
        /// </summary>
        public void FlushToFile()
        {
            // Nothing is written unless something changed since the flag was last set.
            if (Dirty)
            {
                SaveSampleStandards(standardsFilePath);
                // Reading back what was just written replaces the dictionary with the file
                // contents and resets the name map.
                LoadSampleStandards();
            }
        }

        /// <summary>
        /// Reset the standards back to default values.
        /// </summary>
        public void ResetAll()
        {
            InitialStandards();            
        }

        #region IDisposable Members

        /// <summary>
        /// Dispose the standards base object.
        /// </summary>
        public void Dispose()
        {
            // Pending changes are written on dispose, so a dirty object saves even if FlushToFile
            // was never called.
            if (Dirty)
                SaveSampleStandards(standardsFilePath);
        }

        #endregion
    }
}
