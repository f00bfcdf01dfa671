namespace CalroVex.CommonComponents.PyThunk.Data
{
    using System;
    using System.Linq;
    using CalroVex.CommonComponents.ResultsHandler;

    /// <summary>
    /// Summary description for DataMatrix.
    /// </summary>
    public class DataMatrix
    {
        #region Member Variables
        private IResultsFile resultsParent = null;
        private ResultsMatrix matrix = null;
        private int zoneIndex;
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        internal DataMatrix(IResultsFile rf, int zoneId)
        {
            resultsParent = rf;
            zoneIndex     = zoneId;
            // Caches the zone's matrix at construction, so later zone changes in the file are not
            // reflected here; IsValid depends only on this cached reference.
            matrix        = ((IResultsFileMain)rf)[zoneIndex].Matrix;
        } // DataMatrix

        /// <summary>
        /// Constructor.
        /// </summary>
        public DataMatrix(ResultsMatrix m)
        {
            // A matrix wrapped this way has no parent file, so Zone, Name and the zone-derived
            // properties will fail on the null parent; only the matrix-based members are usable.
            matrix = m;
            zoneIndex = 0;
            resultsParent = null;
        } // DataMatrix
        #endregion
        #region Public Properties
        /// <summary>
        /// Name of zone.
        /// </summary>
        public string Name
        {
            // Reads through Zone, which indexes the parent file every time; a DataMatrix built
            // from a bare ResultsMatrix has no parent and cannot use this.
            get { return Zone.Name; }
            set { Zone.Name = value; }
        } // Name

        /// <summary>
        /// Determines if the DataMatrix is valid.
        /// </summary>
        /// <value>Returns <b>true</b> if valid <b>false</b> otherwise.</value>
        public bool IsValid
        {
            get { return (null != matrix); }
        } // IsValid

        /// <summary>
        /// Number of points in the matrix.
        /// </summary>
        public int PointCount
        {
            get
            {
                if (!IsValid)
                    return 0;
                return matrix.PointCount;
            }
        } // PointCount

        /// <summary>
        /// Number of variables in the matrix.
        /// </summary>
        public int VariableCount
        {
            get
            {
                if (!IsValid)
                    return 0;
                return matrix.VariableCount;
            }
        } // VariableCount

        public int ProcedureType
        {
            get
            {
                if (!IsValid)
                    return 0;
                // Converts the zone's procedure type enum to its integer value; StepType casts it
                // back to the enum before looking up the step type.
                return ((int)Zone.ProcedureType);
            }
        } // ProcedureType

        public string ProcedureName
        {
            get
            {
                if (!IsValid)
                    return "";
                return Zone.ProcedureType.ToString();
            }
        } // ProcedureName

        public int RampType
        {
            get
            {
                if (!IsValid)
                    return 0;
                return (Zone.RampType);
            }
        } // RampType

        public Guid ZoneId
        {
            get
            {
                if (!IsValid)
                    return Guid.Empty;
                return Zone.Id;
            }
        } // ZoneId

        public Common.PyThunk.Instrument.RheologyProcedure.RheologyStepType StepType
        {
            get
            {
                // The step type is derived from the procedure type and ramp type together; an
                // invalid matrix yields None rather than a lookup.
                if (IsValid)
                    return Common.PyThunk.Instrument.RheologyProcedure.procStepCrossRef.FromProcRampType((ResultsHandler.InstrumentGeneral.ProcedureType)(ProcedureType), RampType);
                return Common.PyThunk.Instrument.RheologyProcedure.RheologyStepType.None;
            }
        }
        #endregion
        #region Public Methods
        public bool HasVariable(string varName)
        {
            // A name resolves if it matches either a short name or a full name,
            // case-insensitively, as done in getVariableFromName.
            return (Guid.Empty != getVariableFromName(varName));
        } // HasVariable

        /// <summary>
        /// Set the number of rows in the matrix.
        /// </summary>
        /// <param name="nrows">number of rows to set</param>
        public void SetRowCount(int nrows)
        {
            // Does not check IsValid, so calling this on an invalid matrix dereferences the null
            // matrix.
            matrix.PointCount = nrows;
        } // SetRowCount

        /// <summary>
        /// Add a row onto the end of the matrix.
        /// <br />NOTE: in programatic use, use this to ensure any events or assocaited tasks are accomplished.
        /// </summary>
        /// <returns></returns>
        public int AddRow()
        {
            matrix.AddPoint();
            // Returns the zero-based index of the new row: with 5 rows before the call, PointCount
            // becomes 6 and 5 is returned.
            return (matrix.PointCount - 1);
        } // AddRow

        /// <summary>
        /// Return the list of variables (short names) tracked in this matrix.
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.List<string> GetVariables()
        {
            System.Collections.Generic.List<string> varList = new System.Collections.Generic.List<string>();

            if (IsValid)
            {
                foreach (Guid vId in matrix.GetVariables())
                {
                    CommonComponents.Variables.Variable v = CommonComponents.Variables.VariablesManager.Instance.FindVariable(vId);
                    if (null != v)
                    {
                        // Prefers the short name; when only a full name exists, spaces and
                        // brackets are replaced so the returned name can be used as an identifier
                        // in scripts.
                        if (0 < v.ShortName.Length)
                            varList.Add(v.ShortName);
                        else if (0 < v.Name.Length)
                            varList.Add(CommonComponents.Variables.UserDefinedVariable.ReplaceSpacesAndBrackets(v.Name));
                    }
                }
                // The list is sorted alphabetically, so its order does not match the matrix column
                // order; use GetVariableIds when column order matters.
                varList.Sort();
            }
            return varList;
        } // GetVariables

        public string[] GetExtendedVariables()
        {
            // Hard-coded display setting.
            if (IsValid)
            {
                int v_display = 109;
                // The display setting value is fixed here and passed as is; the second argument
                // asks the matrix for its extended variable set.
                System.Collections.Generic.List<Guid> vIds = matrix.GetVariables(v_display, true);
                System.Collections.Generic.List<string> vars = new System.Collections.Generic.List<string>();
                foreach (Guid vId in vIds)
                {
                    CommonComponents.Variables.Variable v = CommonComponents.Variables.VariablesManager.Instance.FindVariable(vId);
                    if ((null != v) && (0 < v.ShortName.Length))
                        vars.Add(v.ShortName);
                    else if (null != v)
                        vars.Add(v.Name);
                }
                vars.Sort();
                return vars.ToArray();
            }
            return new string[0];
        } // GetExtendedVariables

        /// <summary>
        /// Return the frozen variable ids of the given matrix.
        /// </summary>
        /// <returns>allocated array of Guids representing variable ids</returns>
        public Guid[] GetVariableIds()
        {
            if (IsValid)
                return matrix.GetVariables().ToArray();
            return new Guid[0];
        } // GetVariableIds
 
        public object GetScalarValue(string scalarName)
        {
            // A missing scalar is passed on as null, and DataUtils decides what value that yields.
            return DataUtils.GetScalarValue(getScalar(scalarName));
        } // GetScalarValue

        public System.Collections.Generic.List<string> GetScalars()
        {
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            CommonComponents.General.ScalarBucket sb = MatrixScalars;
            if (null != sb)
            {
                foreach(CommonComponents.General.Scalar s in sb)
                    names.Add(dataHelper.ScalarIdToName(s.Id));
            }
            return names;
        } // GetScalars

        public DataVector GetVector(string varName)
        {
            Guid varId = getVariableFromName(varName);
            // PostErrorAbort reports an unknown name; the empty-id branch below returns a default
            // DataVector only if that call returns.
            if (Guid.Empty == varId)
                PyNotify.PostErrorAbort(PyNotifyId.InvalidVarName);
            if (Guid.Empty != varId)
                return new DataVector(this, varId);
            return new DataVector();
        } // GetVector
        
        /// <summary>
        /// Return a datavector object for a particular variable of this matrix.
        /// </summary>
        /// <param name="variableId"></param>
        /// <returns></returns>
        public DataVector GetVector(Guid variableId)
        {
            // The id is not checked against the matrix here.
            return new DataVector(this, variableId);
        } // GetVector

        /// <summary>
        /// Return the display name of a particular variable to this matrix.
        /// </summary>
        /// <param name="variableId"></param>
        /// <returns></returns>
        public string GetVectorDisplayName(Guid variableId)
        {
            CommonComponents.Variables.Variable v = CommonComponents.Variables.VariablesManager.Instance.FindVariable(variableId);
            if (null == v)
                return string.Format("Unknown variable {0}", variableId);
            // The display name follows the user's current variable preferences, so the same id can
            // yield different text under different preferences.
            return v.GetCurrentName((Utils.MainApp.App as CommonComponents.Variables.IVariablesApp).VariablesHandler.VariablePreferences);
        } // GetVectorDisplayName

        /// <summary>
        /// Return the display unit of a particular variable to this matrix.
        /// </summary>
        /// <param name="variableId"></param>
        /// <returns></returns>
        public string GetVectorDisplayUnit(Guid variableId)
        {
            CommonComponents.Variables.Variable v = CommonComponents.Variables.VariablesManager.Instance.FindVariable(variableId);
            if (null == v)
                return "?";
            return v.GetCurrentUnits((Utils.MainApp.App as CommonComponents.Variables.IVariablesApp).VariablesHandler.VariablePreferences);
        } // GetVectorDisplayUnit

        /// <summary>
        /// Return the matrix of double data representing the given variable names.
        /// </summary>
        /// <param name="objList"></param>
        public double[,] GetMatrix(System.Collections.IList objList)
        {
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            foreach(object name in objList)
            {
                // Items are converted with ToString, so any objects supplied by the script
                // (numbers included) are matched by their text form.
                names.Add(name.ToString());
            }
            if (!IsValid)
                return new double[0,0];
            // Validate the incoming
            foreach (string n in names)
            {
                // If any single name is unknown, the whole result is an empty 0x0 array, not a
                // partial matrix.
                if (!HasVariable(n))
                    return new double[0,0];
            }

            int nvars = names.Count;
            // Result layout is rows by variables: for 100 points and 3 names, rtn is [100, 3], and
            // each column j holds the variable named at position j.
            int nrows = matrix.PointCount;
            // create return array
            double[,] rtn = new double[nrows, nvars];
            // fill the array
            for (int j = 0; j < names.Count; j++)
            {
                Guid vId = getVariableFromName(names[j]);
                double[] vals = resultMatrix.GetDoubles(vId, 0, nrows, true);
                for (int r = 0; r < nrows; r++)
                    rtn[r, j] = vals[r];
            }
            return rtn;
        } // GetMatrix

        /// <summary>
        /// Add the user scalar vector to the front of the matrix.
        /// <br/>
        /// <br />NOTE: in programatic use, use this to ensure any events or assocaited tasks are accomplished.
        /// <br />WARNING: obj can only be doubles or strings.  Doubles will be converted to float and handed to 
        ///  the matrix to add to compy.  Strings will translated to a create string equation and also handed to the 
        ///  matrix to add to compy.  Other types will result in NO VECTORS ADDED!  To create double based vectors
        ///  use the other version of this method.
        /// </summary>
        public DataVector xAddUserVector(string varName, string unitStr, object obj)
        {
            // Throws if obj is null. Any type other than string, float or double leaves dVal as
            // NaN and eqn empty.
            System.Type type = obj.GetType();
            double dVal = double.NaN;
            string eqn = "";

            Guid varId = Guid.Empty;
            if (type == typeof(string))
            {
                // Check if the incoming is a double
                string objString = obj as string;
                double fVal = double.NaN;
                // Is the value a raw double?
                if (double.TryParse(objString, out fVal))
                {
                    // A string that parses as a number is treated as a constant fill value and not
                    // as an equation; for example "2.5" fills every row with 2.5.
                    dVal = fVal;
                }
                else
                {
                    // Not a double, so hand off to compy to create the variable.
                    eqn = objString;
                }
            }
            else if (type == typeof(float))
                dVal = ((float)obj);
            else if (type == typeof(double))
                dVal = (double)obj;

            // Add a variable and fill it with a default value
            using(CommonComponents.General.Transaction t = CommonComponents.General.Transaction.On(matrix))
            {
                // Create-or-reuse and adding the column happen inside one transaction on the
                // matrix, so they are applied together.
                varId = createUserVariable(varName, unitStr, eqn);
                if (!double.IsNaN(dVal))
                {
                    if (!matrix.ContainsVariable(varId))
                        matrix.AddVariable(varId);
                    int vindex = matrix.GetVariableIndex(varId);
                    // The test is 0 <= vindex, so a variable at any column index, including 0,
                    // is filled.
                    if (0 <= vindex)
                    {
                        // Fills only the rows that already exist; rows added later are not set to
                        // this value.
                        for (int j = 0; j < matrix.PointCount; j++)
                            matrix.SetValue(vindex, j, dVal);
                    }
                }
                else
                {
                    // Add the new variable to the matrix for future calculations
                    if (!matrix.ContainsVariable(varId))
                        matrix.AddVariable(varId, CommonComponents.ResultsHandler.ResultsColumn.IsCalculated.Yes);
                }
            }
            return new DataVector(this, varId);
        } // xAddUserVector

        /// <summary>
        /// Add a user scalar vector onto the end of a matrix.  The vector is filled with doubles.
        /// <br/>
        /// <br />NOTE: in programatic use, use this to ensure any events or assocaited tasks are accomplished.
        /// </summary>
        public DataVector AddUserVector(string varName, string unitStr, double dVal=0)
        {
            Guid varId = Guid.Empty;
            // Add a variable and fill it with a default value
            using(CommonComponents.General.Transaction t = CommonComponents.General.Transaction.On(matrix))
            {
                // With no equation, the variable is created with an empty equation and only the
                // constant fill supplies its values.
                varId = createUserVariable(varName, unitStr);
                // Passing double.NaN explicitly makes this a calculated column with no fill.
                if (!double.IsNaN(dVal))
                {
                    if (!matrix.ContainsVariable(varId))
                        matrix.AddVariable(varId);
                    int vindex = matrix.GetVariableIndex(varId);
                    if (0 <= vindex)
                    {
                        for (int j = 0; j < matrix.PointCount; j++)
                            matrix.SetValue(vindex, j, dVal);
                    }
                }
                else
                {
                    // Add the new variable to the matrix for future calculations
                    if (!matrix.ContainsVariable(varId))
                        matrix.AddVariable(varId, CommonComponents.ResultsHandler.ResultsColumn.IsCalculated.Yes);
                }
            }

            return new DataVector(this, varId);
        }  // AddUserVector
        
        /// <summary>
        /// Add a user scalar vector that has an equation.
        /// <br/>
        /// <br />NOTE: in programatic use, use this to ensure any events or assocaited tasks are accomplished.
        /// </summary>
        public DataVector AddUserEquation(string varName, string unitStr, string eqnString)
        {
            Guid varId = Guid.Empty;
            using(CommonComponents.General.Transaction t = CommonComponents.General.Transaction.On(matrix))
            {
                // If the name already exists, the existing variable is reused and eqnString is
                // ignored; the equation is compiled only when a new variable is created.
                varId = createUserVariable(varName, unitStr, eqnString);
                if (!matrix.ContainsVariable(varId))
                    matrix.AddVariable(varId, CommonComponents.ResultsHandler.ResultsColumn.IsCalculated.Yes);
            }
            return new DataVector(this, varId);
        }  // AddUserEquation
        #endregion
        #region Internal Properties
        /// <summary>
        /// Indexes the parent file on every access; it throws when the DataMatrix was built without
        /// a parent.
        /// </summary>
        public CommonComponents.ResultsHandler.IResultsZone Zone { get { return ((IResultsFileMain)resultsParent)[zoneIndex]; } }

        public System.Collections.Generic.List<string> GetVariableShortNames()
        {
            System.Collections.Generic.List<string> varList = new System.Collections.Generic.List<string>();
            foreach (Guid vId in matrix.GetVariables())
            {
                CommonComponents.Variables.Variable v = CommonComponents.Variables.VariablesManager.Instance.FindVariable(vId);
                // Variables without a short name are left out, so the count can be lower than
                // VariableCount.
                if (null != v && (0 < v.ShortName.Length))
                    varList.Add(v.ShortName);
            }
            return varList;
        } // GetVariableShortNames

        public bool IsVectorNumeric(Guid variableId)
        {
            return matrix.IsColumnNumeric(variableId);
        } // IsVectorNumeric

        public int GetVectorStorageType(Guid variableId)
        {
            return (int)matrix.GetColumnStorageType(variableId);
        } // GetVectorStorageType
        #endregion
        #region Public Properties
        public CommonComponents.ResultsHandler.IResultsMatrix Matrix
        {
            get
            {
                if (IsValid)
                    return matrix;
                return null;
            }
        } // Matrix

        public bool HasAttachment(int pointIndex)
        {
            if (IsValid && matrix.PointHasAttachments(pointIndex))
                return true;
            return false;
        } // HasAttachment

        public System.Collections.Generic.List<object> GetAttachments(int pointIndex, CommonComponents.ResultsHandler.AttachmentType attType = CommonComponents.ResultsHandler.AttachmentType.None)
        {
            System.Collections.Generic.List<object> attachments = new System.Collections.Generic.List<object>();
            if (HasAttachment(pointIndex))
            {
                // The 'as' cast gives null if the matrix returns some other collection type, and
                // the foreach would then throw.
                System.Collections.Generic.List<CommonComponents.ResultsHandler.Attachment> atts = matrix.GetPointAttachments(pointIndex) as System.Collections.Generic.List<CommonComponents.ResultsHandler.Attachment>;
                foreach (CommonComponents.ResultsHandler.Attachment att in atts)
                {
                    // AttachmentType.None acts as "all types", not as a filter for untyped
                    // attachments.
                    if (attType == CommonComponents.ResultsHandler.AttachmentType.None)
                        attachments.Add(att.TheAttachment);
                    else if (attType == att.Type)
                        attachments.Add(att.TheAttachment);
                }
            }
            return attachments;
        } // GetAttachments
        #endregion
        #region Internal Methods
        private Guid getVariableFromName(string varName)
        {
            if (IsValid)
            {
                // Both names are compared lowercased. Short names are searched before full names,
                // so a short name wins over another variable's full name that is spelled the same.
                varName = varName.ToLower();
                // Search by short name
                System.Collections.Generic.List<Guid> vList = matrix.GetVariables();
                foreach(Guid vId in vList)
                {
                    CommonComponents.Variables.Variable v = CommonComponents.Variables.VariablesManager.Instance.FindVariable(vId);
                    if (null != v && (0 < v.ShortName.Length) && (v.ShortName.ToLower() == varName))
                        return v.Id;
                }
                foreach(Guid vId in vList)
                {
                    CommonComponents.Variables.Variable v = CommonComponents.Variables.VariablesManager.Instance.FindVariable(vId);
                    if (null != v && (v.Name.ToLower() == varName))
                        return v.Id;
                }
            }
            return Guid.Empty;
        } // getVariableFromName

        internal ResultsMatrix resultMatrix { get { return matrix; } }

        internal Guid createUserVariable(string varName, string unitsStr, string eqnStr="")
        {
            // A non-empty equation marks the variable as calculated when it is passed to the
            // UserDefinedVariable constructor.
            bool cmt = (0 < eqnStr.Length);
            // Search the variable list first because we don't want to create duplicate variable names (they can co-exist.)
            CommonComponents.Variables.VariableCollection vc = CommonComponents.Variables.VariablesManager.Instance.FindVariableExactMatchingName(varName, true);
            // An existing variable with exactly this name is reused instead of creating a
            // duplicate, even if it has different units or a different equation.
            if (0 == vc.Count)
            {
                var varDict = DataUtils.BuildMatrixDictionary(matrix);
                System.Collections.Generic.List<string> shortNames = new System.Collections.Generic.List<string>(varDict.Keys.ToArray());
                // The matrix's current short names and ids are passed in so that the equation can
                // refer to existing columns.
                System.Collections.Generic.List<Guid> ids = new System.Collections.Generic.List<Guid>(varDict.Values.ToArray());

                CommonComponents.Variables.UserDefinedVariable __uservariable = new CommonComponents.Variables.UserDefinedVariable(varName, eqnStr, cmt,
                                                                                     CommonComponents.General.ValueStorageType.Double, true,
                                                                                     shortNames, ids);
                if (!__uservariable.Compiled)
                {
                    PyNotify.PostErrorAbort(PyNotifyId.UserVarParse);
                    // Returns an empty id after PostErrorAbort, in case that call returns to the
                    // caller.
                    return Guid.Empty;
                } // if

                // Units and short name are set only after a successful compile, and before the
                // variable is registered with the manager.
                __uservariable.Units = unitsStr;

                // tag the short name
                __uservariable.ShortName = varName;

                // Place the new variable in the variable manager.
                CommonComponents.Variables.VariablesManager.Instance.AddVariable(__uservariable);
                return __uservariable.Id;

            } // if
            // Just return the first matching variable name
            return vc.VariableIds[0];
        } // createUserVariable

        internal CommonComponents.General.ScalarBucket MatrixScalars
        {
            get
            {
                if (!IsValid)
                    return null;
                // Only the zone's main scalar bucket is used; the file-level user scalars held in
                // DataSet are not searched here.
                return matrix.Zone.ScalarPool.MainBucket;
            }
        } // MatrixScalars

        private Common.RenmeDor.PyThunk.IDataHelper dataHelper { get { return (Utils.MainApp.App as Common.RenmeDor.PyThunk.IHasPyThunkInterfaceFactory).PyThunkInterfaceFactory.DataHelper; } }

        internal CommonComponents.General.Scalar getScalar(string scalarName)
        {
            // Look in the main for plot scalars first
            CommonComponents.General.ScalarBucket sb = MatrixScalars;
            if (null != sb)
            {
                foreach (CommonComponents.General.Scalar s in sb)
                {
                    // Names are compared case-sensitively through the helper's id-to-name mapping,
                    // unlike variable names.
                    if (dataHelper.ScalarIdToName(s.Id) == scalarName)
                        return s;
                }
            }
            return null;
        } // getScalar
        #endregion
    } // DataMatrix
} // CalroVex.CommonComponents.PyThunk.Data
