namespace CalroVex.CommonComponents.PyThunk.Data
{
    using CalroVex.CommonComponents.ResultsHandler;
    /// <summary>
    /// Access to the programmer interface for Generic Applications.
    /// </summary>
    public class DataSet
    {
        #region Member Variables
        private IResultsFile results = null;
        private IResultsDoc _doc = null;
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor -- initializes to sample X filter X
        /// </summary>
        public DataSet(string fileName, bool isHidden=false)
        {
            Utils.IAppDoc doc = isHidden ? dataHelper.LoadHiddenDocument(fileName) : dataHelper.LoadDocument(fileName);
            // PostErrorAbortHint reports a missing file; if it returns, a document that is not a
            // results document leaves this DataSet invalid.
            if (null == doc)
                PyNotify.PostErrorAbortHint(PyNotifyId.FileMissing, fileName);
            if (doc is IResultsDoc)
            {
                results = (doc as IResultsDoc).Results;
                _doc = doc as IResultsDoc;
            }
            this.IsHidden = isHidden;
        } // DataSet

        public DataSet(bool isHidden=false)
        {
            Utils.IAppDoc doc = dataHelper.CreateNewDocument();
            if (null != doc && (doc is IResultsDoc))
            {
                results = (doc as IResultsDoc).Results;
                (doc as IResultsDoc).RunningState = RunningState.Hold;
                _doc = doc as IResultsDoc;
            }
            this.IsHidden = isHidden;
            // Add a matrix for a new file
            AddMatrix();
            if (!this.IsHidden)
                dataHelper.AddDocumentToFileManager(doc);
        } // DataSet

        /// <summary>
        /// Constructor -- wraps an already open document.
        /// </summary>
        public DataSet(Utils.IAppDoc doc)
        {
            if (doc is IResultsDoc)
            {
                results = (doc as IResultsDoc).Results;
                this.IsHidden = false;
                _doc = doc as IResultsDoc;
            }
        } // DataSet
        #endregion
        #region Public Properties
        /// <summary>
        /// Flag indicating hidden document.
        /// </summary>
        public bool IsHidden { get; private set; }

        public bool IsValid
        {
            get
            {
                return (null != results);
            }
        } // IsValid

        /// <summary>
        /// Get the file name of the sample filter set.
        /// </summary>
        public string FileName 
        { 
            get
            {
                if (!IsValid)
                    return string.Empty;
                return Common.PyThunk.FileProxy.pythonicFileString(results.Doc.FileName);
            }
        } // FileName

        /// <summary>
        /// How many zones are in the DataSet.
        /// </summary>
        public int ZoneCount { get { return IsValid ? results.Count : 0; } }

        public bool MustSaveAs
        {
            get
            {
                if (!IsValid)
                    return false;
                return results.Doc.MustSaveAs;
            }
            set
            {
                if (IsValid)
                    results.Doc.MustSaveAs = value;
            }
        } // MustSaveAs

        /// <summary>
        /// The name of the current experiment.
        /// </summary>
        public string Name
        {
            get 
            {
                if (null == results)
                    return string.Empty;
                return results.Sample.Name;
            }
        } // Name

        /// <summary>
        /// Get the metadata dictionary.
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.Dictionary<string, string> GetMetaData()
        {
            if (IsValid)
                return results.Doc.Metadata;
            return null;
        } // GetMetaData

        /// <summary>
        /// Get a listing of all the keys (mata data names) available with in the document.
        /// </summary>
        public string[] MetaDataKeys 
        {
            get
            {
                System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
                // After Close, or on an invalid data set, an empty list is returned.
                if (IsValid)
                    foreach (string key in results.Doc.Metadata.Keys)
                        names.Add(key);
                return names.ToArray();
            }
        } // MetaDataKeys

        /// <summary>
        /// Get the data for the metadata item by key name.
        /// </summary>
        /// <param name="keyName"></param>
        /// <returns></returns>
        public string GetMetaData(string keyName)
        {
            if (IsValid && results.Doc.Metadata.ContainsKey(keyName))
                return results.Doc.Metadata[keyName];
            return string.Empty;
        } // GetMetaData

        /// <summary>
        /// Set metatdata 
        /// </summary>
        public void SetMetaData(string key, string value)
        {
            if (IsValid)
                results.Doc.Metadata[key] = value;
        } // SetMetaData

        /// <summary>
        /// Accessor to the text data fields associated with this sample.  
        /// </summary>
        public string Notes
        {
            get 
            {
                if (null == results)
                    return string.Empty;
                return results.Sample.Notes;
            }
        } // Notes

        /// <summary>
        /// Accessor to the text data fields associated with this sample.  
        /// </summary>
        public string Operator
        {
            get 
            {
                if (null == results)
                    return string.Empty;
                return results.Sample.Operator;
            }
        } // Operator

        /// <summary>
        /// Accessor to the text data fields associated with this sample.  
        /// </summary>
        public string Project
        {
            get 
            {
                if (null == results)
                    return string.Empty;
                return results.Sample.Project;
            }
        } // Project

        /// <summary>
        /// Accessor to the current/active zone.
        /// </summary>
        public int ActiveZone
        {
            get
            {
                // Reads through the Results property, which is null when the DataSet is invalid.
                return dataHelper.ActiveZoneIndex(Results.Doc);
            }
        } // ActiveZone

        public void Lock()
        {
            // Lock and UnLock must be called in pairs to open and then close the document
            // transaction.
            results.Doc.StartTransaction();
        }
        public void UnLock()
        {
            results.Doc.EndTransaction();
        }

        public void UnHide()
        {
            if (IsHidden && IsValid)
            {
                dataHelper.AddDocumentToFileManager(results.Doc);
                // The document is registered only once; a second call does nothing because
                // IsHidden is now false.
                IsHidden = false;
            }
        }

        /// <summary>
        /// Return a matrix object from a particular zone.
        /// </summary>
        /// <param name="zoneIndex"></param>
        /// <returns></returns>
        public DataMatrix GetMatrix(int zoneIndex)
        {
            // The zone index is not range-checked here; the DataMatrix constructor indexes the
            // file directly.
            return new DataMatrix(results, zoneIndex);
        } // GetMatrix

        /// <summary>
        /// Add a new matrix/zone that is a copy of the current active zone.
        /// </summary>
        /// <returns></returns>
        public DataMatrix AddMatrix()
        {
            results.AddZone();
            // The new zone is assumed to be appended at the end, so its index is Count - 1.
            int zoneIndex = results.Count - 1;
            return new DataMatrix(results, zoneIndex);
        } // AddMatrix

        /// <summary>
        /// Save this sample filter set to the current file name.
        /// </summary>
        public bool Save()
        {
            bool brtn = false;
            if (null != _doc)
            {
                // A report document without results cannot be saved directly, so it is sent to the
                // Save As path.
                if (_doc.IsReportDoc && (null == ((IResults)_doc).Results))
                {
                    // No results, force save as
                    if (System.IO.Path.GetDirectoryName(_doc.FileName) == string.Empty)
                    {
                        string defDir = System.IO.Path.Combine((Utils.MainApp.App as Utils.IDocViewApp).DataDirectory, "Data\\Reports");
                        // A bare file name is placed in the user's report directory (or
                        // Data\Reports under the data directory) and given the .tdoc extension.
                        _doc.FileName = System.IO.Path.Combine((string)Utils.MainApp.App.Prefs.GetUserSetting(Utils.PreferencesText.ReportDocuments, Utils.PreferencesText.Directory, defDir), _doc.FileName) + ".tdoc";
                    }
                    Utils.IDocumentManager docsMgr = (Utils.MainApp.App as Utils.IDocViewApp).DocumentManager;
                    if (null != docsMgr)
                    {
                        // Returns true once Save As has been requested, without waiting for its
                        // outcome.
                        brtn = true;
                        Utils.MainApp.App.InvokeForUI(() => { docsMgr.FileSaveAsOther(true); });
                    }
                }
                else
                {
                    // The save runs on the UI thread, and brtn is taken from inside that delegate.
                    Utils.MainApp.App.InvokeForUI(() => { brtn = ((Utils.IAppDocEx)_doc).Save(); });
                }
            }
            return brtn;
        } // Save

        /// <summary>
        /// Save this sample filter set to the given file.
        /// </summary>
        /// <param name="filename"></param>
        public bool SaveAs(string filename)
        {
            bool brtn = false;
            // Checks the file name before the validity test, so a bad name aborts even on an
            // invalid DataSet.
            PyNotify.AbortIfBadFilename(filename);
            if (IsValid)
                Utils.MainApp.App.InvokeForUI(() => { brtn = results.Doc.SaveAs(filename); });
            return brtn;
        } // SaveAs

        /// <summary>
        /// Close the open sample filter set document.  By
        /// default the doc will prompt for save.
        /// </summary>
        public bool Close(bool promptForSave = false)
        {
            bool brtn = false;
            // Get a temp to of objects we don't want to get clobbered
            if (null != _doc)
            {
                // The fields are cleared before the close is requested, so this object is invalid
                // whatever CloseResultsDoc returns, even if the user cancels.
                Utils.IAppDoc docToClose = _doc;
                // Clear this object (entirely)
                results = null;
                _doc = null;
                // Close the old document
                Utils.MainApp.App.InvokeForUI(() => { brtn = dataHelper.CloseResultsDoc(docToClose, promptForSave); });
            }
            return brtn;
        } // Close

        /// <summary>
        /// Force a refresh of the data from disk.
        /// </summary>
        public bool Reload()
        {
            // Always returns true and reads nothing from disk.
            return true;
        } // Reload

        /// <summary>
        /// Return the current procedure associated with the 
        /// sample filter.
        /// </summary>
        public Instrument.RheologyProcedure.ProcedureProxy GetProcedure()
        {
            if ((null != results) && (null != results.Procedure))
                return new Instrument.RheologyProcedure.ProcedureProxy(results.Procedure);
            return null;
        } // GetProcedure

        /// <summary>
        /// Save the current procedure to the given file.  Must be
        /// a file with the specific procedure type.
        /// 
        /// <br/>WARNING: this feature is disabled, pending delivery
        ///  of save/export procedure method within the Results class.
        /// </summary>
        public bool SaveProcedure(string procedureFileName)
        {
            if (null != results)
            {
                // Reports success without writing any file.
                return true;
            }
            return false;
        } // SaveProcedure
        #endregion
        #region Scalar Handling     
        public object GetScalarValue(string scalarName)
        {
            return DataUtils.GetScalarValue(getScalar(scalarName));
        } // GetScalarValue

        public bool SetScalarValue(string scalarName, double scalarValue)
        {
            CommonComponents.General.Scalar scalar = getScalar(scalarName);
            if (null != scalar && scalar.IsNumeric)
                return scalar.SetNumericValue(scalarValue);
            return false;
        } // SetScalarValue

        public bool SetScalarValue(string scalarName, string scalarString)
        {
            CommonComponents.General.Scalar scalar = getScalar(scalarName);
            if (null != scalar && (!scalar.IsNumeric))
                return scalar.SetValue(scalarString);
            return false;
        } // SetScalarValue

        public bool AddUserScalar(string scalarName, double value)
        {
            if (IsValid && null == getScalar(scalarName))
            {
                // Only a name that is not already in use is added; the value is stored as the text
                // of the double.
                if (DataScalars.AddUserScalar(scalarName, value.ToString(), true) == ResultsHandler.ResultsScalars.AddUserScalarResult.Ok)
                    return true;
            }
            return false;
        } // AddUserScalar
        
        public System.Collections.Generic.List<string> GetScalars()
        {
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            if (IsValid)
            {
                // Main-bucket names come first and then user scalars, the same order getScalar
                // searches in, so if a name appears in both, the main-bucket scalar wins.
                foreach(CommonComponents.General.Scalar s in DataScalars.MainBucket)
                    names.Add(dataHelper.ScalarIdToName(s.Id));
                foreach(CommonComponents.General.Scalar s in DataScalars.UserScalars)
                    names.Add(dataHelper.ScalarIdToName(s.Id));
            }
            return names;
        } // GetScalars
        #endregion
        #region Geometry
        public Instrument.GeometryProxy GetGeometry()
        {
            // Geometry can return a null; if the document/file is not associated with the instrument
            // the instrument may have been closed at the time this file was opened.
            if ((null != results) && (null != results.Geometry))
                return new Instrument.GeometryProxy(results.Geometry);
            return null;
        } // GetGeometry
        #endregion
        #region Internal Properties
        public IResultsFile Results
        {
            get
            {
                if (!IsValid)
                    return null;
                return results;
            }
        } // Results

        /// <summary>
        /// Stays false after Close, because _doc is cleared there.
        /// </summary>
        public bool IsDirty { get { return ((null != _doc) && _doc.Dirty); } }

        public IResultsDoc Doc { get { return _doc; } }
        #endregion
        #region Internal Methods
        private Common.RenmeDor.PyThunk.IDataHelper dataHelper { get { return (Utils.MainApp.App as Common.RenmeDor.PyThunk.IHasPyThunkInterfaceFactory).PyThunkInterfaceFactory.DataHelper; } }

        /// <summary>
        /// Accessor to the main bucket of plot scalars.
        /// </summary>
        internal CommonComponents.General.ScalarBucket FileScalars
        {
            get
            {
                if (!IsValid)
                    return null;
                return DataScalars.MainBucket;
            }
        } // FileScalars

        internal ResultsHandler.ResultsScalars DataScalars 
        {
            get
            {
                if (!IsValid)
                    return null;
                return results.ScalarPool as ResultsHandler.ResultsScalars;
            }
        } // DataScalars

        internal CommonComponents.General.Scalar getScalar(string scalarName)
    {
            if (!IsValid)
                return null;
            // Look in the main for plot scalars first
            CommonComponents.General.ScalarBucket sb = DataScalars.MainBucket;
            if (null != sb)
            {
                foreach (CommonComponents.General.Scalar s in sb)
                {
                    if (dataHelper.ScalarIdToName(s.Id) == scalarName)
                        return s;
                }
            }
            // Then look in the user scalars
            sb = DataScalars.UserScalars;
            if (null != sb)
            {
                foreach (CommonComponents.General.Scalar s in sb)
                {
                    if (dataHelper.ScalarIdToName(s.Id) == scalarName)
                        return s;
                }
            }

            return null;
        } // getScalar
        #endregion
    } // class DataSet
} // namespace CalroVex.CommonComponents.PyThunk.Data
