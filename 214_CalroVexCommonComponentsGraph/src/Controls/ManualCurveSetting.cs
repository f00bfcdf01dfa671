using System.Text;
using System.Globalization;
using System.Drawing;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Graph.Properties;

namespace CalroVex.CommonComponents.Graph.Controls
{
    ///<summary>
    /// A manual curve setting class.
    /// You can make curves out of variables from results
    /// or made from two numerical columns (our XY curve).
    /// </summary>
    internal class ManualCurveSetting : IManualCurveSetting
    {
        private readonly IGraphResultsMatrix _resultsMatrix;
        private readonly VariableWrapper _variable;
        private CurveSettings _curveSettings;
        private int _fileCount;

        #region Constructors and Finalization
        /// <summary>
        /// Builds a curve from one results file and zone. Throws when either the results matrix or
        /// the variable is null, so a curve built here is never a placeholder.
        /// </summary>
        public ManualCurveSetting(IGraphResultsMatrix resultsMatrix, VariableWrapper variable,
                                    CurveSettings curveSettings, int fileCount)
        {
            // Make sure we got something to graph
            CheckParameter.ForNull(resultsMatrix, null);
            CheckParameter.ForNull(variable, null);

            _resultsMatrix = resultsMatrix;
            _variable = variable;
            _curveSettings = curveSettings;
            _fileCount = fileCount;
        }

        /// <summary>
        /// Builds a numbered placeholder. The results matrix and variable stay null, so
        /// IsPlaceHolder is true and Name and FileAndStepName return LocalName.
        /// </summary>
        public ManualCurveSetting(int curveIndex, CurveSettings curveSettings)
        {
            // The current culture formats the index, so curveIndex 3 gives the resource text with
            // 3 filled into its placeholder.
            LocalName = string.Format(CultureInfo.CurrentCulture, Resources.ManualCurveName, curveIndex);
            _curveSettings = curveSettings;
        }

        #region Unused constructors
        /// <summary>
        /// No empty initialization for this one.
        /// </summary>
        protected ManualCurveSetting() { }
        #endregion // Unused constructors

        #endregion // Constructors and Finalization

        #region Public properties

        ///<summary>
        /// The name.
        ///</summary>
        public string Name
        {
            get { return MakeCurveName(); }
        }

        /// <summary>
        /// Returns the name of the file(s) used to make this curve.
        /// </summary>
        public string FileAndStepName
        {
            get
            {
                return MakeFileAndStepLabel();
            }
        }

        /// <summary>
        /// Returns the full variable name.
        /// </summary>
        public string VariableName
        {
            get
            {
                // Only the results matrix is checked. On a placeholder the variable is also null,
                // so the null matrix is what keeps ToString from being called on it.
                return (_resultsMatrix != null) ? _variable.ToString() : string.Empty;
            }
        }

        /// <summary>
        /// Returns the variable name without its symbol.
        /// </summary>
        public string VariableNameNoSymbol
        {
            get
            {
                return (_resultsMatrix != null && _variable != null) ? _variable.VariableNameNoSymbol : string.Empty;
            }
        }

        /// <summary>
        /// Get/Set the local name.
        /// </summary>
        private string LocalName { get; set; }

        ///<summary>
        /// The color.
        ///</summary>
        public System.Drawing.Color Color
        {
            get
            {
                // Color, SymbolId, ExtraSymbolId and LineStyle read and write the shared
                // CurveSettings object directly. A change here shows in every holder of that
                // object, and none of them tolerates a null CurveSettings.
                return _curveSettings.Color;
            }
            set
            {
                _curveSettings.Color = value;
            }
        }

        ///<summary>
        /// The symbol ID.
        ///</summary>
        public int SymbolId
        {
            get
            {
                return _curveSettings.SymbolId;
            }
            set
            {
                _curveSettings.SymbolId = value;
            }
        }

        ///<summary>
        /// The extra symbol associated with the first.
        ///</summary>
        public int ExtraSymbolId
        {
            get
            {
                return _curveSettings.ExtraSymbolId;
            }
            set
            {
                _curveSettings.ExtraSymbolId = value;
            }
        }

        ///<summary>
        /// The line style of the curve.
        ///</summary>
        public LineSettings LineStyle
        {
            get
            {
                return _curveSettings.LineStyle;
            }
            set
            {
                _curveSettings.LineStyle = value; 
            }
        }

        /// <summary>
        /// CurveSettings object associated with this ManualCurveSetting
        /// </summary>
        public CurveSettings CurveSettings
        {
            // Replacing this object detaches the style properties above from the old settings.
            get=>this._curveSettings;
            set => this._curveSettings = value;
        }

        /// <summary>
        /// Determines if this curve setting is a place holder.
        /// </summary>
        public bool IsPlaceHolder => _resultsMatrix == null;
        #endregion // Public properties

        #region Private methods and properties

        //----------------------------------------------------------------------
        private string MakeCurveName()
        {
            if (_resultsMatrix != null)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(_resultsMatrix.ResultsFile.Name);
                // The current culture's list separator joins file, zone and variable, so the name
                // looks like "file,zone,variable" under a culture whose separator is a comma. The
                // text changes with the culture, so it should not be parsed back.
                sb.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                sb.Append(_resultsMatrix.Zone.Name);
                sb.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                sb.Append(_variable.ToString());
                return sb.ToString();
            }
            return LocalName;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Create the formatted filename and zone label
        /// </summary>
        /// <returns></returns>
        private string MakeFileAndStepLabel()
        {
            if (_resultsMatrix != null)
            {
                StringBuilder sb = new StringBuilder();

                // Add the prefix of "FileName, StepName" if
                // we are graphing more than 1 file.
                if (_fileCount > 1)
                {
 
                    sb.Append(_resultsMatrix.ResultsFile.Name);
                    sb.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                }

                sb.Append(_resultsMatrix.Zone.Name);

                return sb.ToString();
            }

            return LocalName;
        }

        #endregion // Private methods and properties

        #region Implementation of ToString()

        ///<summary>
        /// To save in a fair format.
        ///</summary>
        public override string ToString()
        {
            // Gives the same text as Name, which includes the placeholder's LocalName.
            return Name;
        }

        #endregion // Implementation of ToString()
    }
}
