using System;
using System.Drawing;
using System.Globalization;
using System.Text;

using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Curves;

namespace CalroVex.CommonComponents.Graph.Controls
{
    /// <summary>
    /// Holds all the pieces of the curve settings, and the variable used
    /// Used mostly to keep track of manually added curves
    /// </summary>
    internal class ManualCurveSetting : IManualCurveSetting
    {
        /// <summary>
        /// Null only for place holders made by the index constructor or the protected one. Every
        /// name member branches on it.
        /// </summary>
        private readonly IGraphResultsMatrix _resultsMatrix;
        private readonly VariableWrapper _variable;
        private CurveSettings _curveSettings;
        private int _fileCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManualCurveSetting"/> class.
        /// </summary>
        /// <param name="resultsMatrix">The results matrix.</param>
        /// <param name="variable">The variable.</param>
        /// <param name="curveSettings">Curve settings.</param>
        /// <param name="fileCount">The file count.</param>
        public ManualCurveSetting(IGraphResultsMatrix resultsMatrix, VariableWrapper variable, CurveSettings curveSettings, int fileCount)
        {
            // Matrix and variable are rejected if null, so an instance made here is never a place
            // holder.
            CheckParameter.ForNull(resultsMatrix, "resultsMatrix");
            CheckParameter.ForNull(variable, "variable");
            _resultsMatrix = resultsMatrix;
            _variable = variable;
            _curveSettings = curveSettings;
            // More than one file puts the file name into FileAndStepName.
            _fileCount = fileCount;
        }

        /// <summary>
        /// Special constructor used to construct a manual curve that has no IGraphResultsMatrix
        /// and VariableWrapper, used for things like standard deviation, etc
        /// </summary>
        /// <param name="curveIndex">Index of the curve.</param>
        /// <param name="curveSettings">The curve settings.</param>
        public ManualCurveSetting(int curveIndex, CurveSettings curveSettings)
        {
            // Only place holders get LocalName; the curve index fills the resource format.
            LocalName = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ManualCurveName, curveIndex);
            _curveSettings = curveSettings;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManualCurveSetting"/> class.
        /// </summary>
        protected ManualCurveSetting()
        {
        }

        #region IManualCurveSetting Members

        /// <summary>
        /// Gets the name. This returns the name as none of the parameters will change after construction
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            // Rebuilt on each read, so it reflects the names the matrix reports now.
            get { return MakeCurveName(); }
        }

        /// <summary>
        /// Gets the name of the file as step as none of the parameters will change after construction
        /// </summary>
        /// <value>The name.</value>
        public string FileAndStepName
        {
            get { return MakeFileAndStepLabel(); }
        }

        /// <summary>
        /// Gets the name of the variable as none of the parameters will change after construction
        /// </summary>
        /// <value>The name of the variable.</value>
        public string VariableName
        {
            // Tests the matrix, not the variable. Both are set together or both left null, so
            // either test gives the same answer.
            get { return _resultsMatrix != null ? _variable.ToString() : string.Empty; }
        }


        public string VariableNameNoSymbol
        {
            get
            {
                if ((_resultsMatrix != null) && (_variable != default(VariableWrapper)))
                {
                    return _variable.VariableNameNoSymbol;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the local name.
        /// </summary>
        /// <value>The name of the local.</value>
        private string LocalName { get; set; }

        /// <summary>
        /// Gets or sets the color the curve should be.
        /// </summary>
        /// <value>The color.</value>
        public Color Color
        {
            get { return _curveSettings.Color; }
            set { _curveSettings.Color = value; }
        }

        /// <summary>
        /// The Symbol ID
        /// </summary>
        public int SymbolId
        {
            get { return _curveSettings.SymbolId; }
            set { _curveSettings.SymbolId = value; }
        }

        /// <summary>
        /// The Secondary Symbol ID
        /// </summary>
        public int ExtraSymbolId 
        {
            get { return _curveSettings.ExtraSymbolId; } 
            set { _curveSettings.ExtraSymbolId = value; }
        }

        /// <summary>
        /// Gets or sets the line style the curve should have.
        /// </summary>
        public LineSettings LineStyle
        {
            get { return _curveSettings.LineStyle; }
            set { _curveSettings.LineStyle = value; }
        }

        /// <summary>
        /// Get or Sets the Curve Settings, holder for symbol ID, line type etc
        /// </summary>
        public CurveSettings CurveSettings
        {
            get { return _curveSettings; }
            // Replacing this changes what Color, SymbolId, ExtraSymbolId and LineStyle read and
            // write.
            set { _curveSettings = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is place holder, with a null IGraphResultsMatrix.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is place holder; otherwise, <c>false</c>.
        /// </value>
        public bool IsPlaceHolder
        {
            get { return _resultsMatrix == null; }
        }

        #endregion

        /// <summary>
        /// Makes the name of the curve. Includes file, zone, and variable.
        /// </summary>
        private string MakeCurveName()
        {
            if (_resultsMatrix != null)
            {
                StringBuilder curveName = new StringBuilder();
                curveName.Append(_resultsMatrix.ResultsFile.Name);
                // The separator is the current culture's list separator, with no spaces. With ","
                // file "a", zone "b" and variable "v" give "a,b,v".
                curveName.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                curveName.Append(_resultsMatrix.Zone.Name);
                curveName.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                // The variable goes in through its ToString, the same text VariableName returns.
                curveName.Append(_variable);

                return curveName.ToString();
            }

            return LocalName;
        }

        /// <summary>
        /// Makes the name of the file and step curve label. Includes file and zone.
        /// </summary>
        private string MakeFileAndStepLabel()
        {
            if (_resultsMatrix != null)
            {
                StringBuilder curveFileName = new StringBuilder();
                // A count of 1 or less, including 0 or negative, gives the zone name alone. Count
                // 2 gives "a,b" and count 1 gives "b".
                if (_fileCount > 1)
                {
                    curveFileName.Append(_resultsMatrix.ResultsFile.Name);
                    curveFileName.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                }
                curveFileName.Append(_resultsMatrix.Zone.Name);

                return curveFileName.ToString();
            }

            return LocalName;
        }

        /// <summary>
        /// Overridden to display the curve name
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // List and legend controls that call ToString show the full curve name.
            return Name;
        }
    }
}
