/*
 * Presents a list of named parameter values as a two-column report table of name and value, with
 * no header row or title. NameAndKey pairs a column's display name with the key used to match
 * parameter values to that column. ParameterListTableAdapter reads rows straight from its
 * read-only Parameters list, so row count and cell text follow that list as it stands when
 * queried. ParametersAdapter reuses the same table but fills Parameters itself through the
 * protected constructor, after checking the results document and its results for null.
 */
using System;
using System.Collections.Generic;

using Trios.Reports.Enums;
using Trios.Reports.Classes.ViewSupport;
using Trios.Properties;

using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using CalroVex.Common.RenmeDor;

namespace Trios.Reports.Classes.Adapters
{
    /// <summary>
    /// Keeping name and key in one object keeps each column's key aligned with its header, so
    /// columns can be added or read without the two drifting apart.
    /// </summary>
    internal class NameAndKey
    {
        public string Name { get; set; }

        public string Key { get; set; }

        public override string ToString()
        {
            return "Name=" + Name + ", Key=" + Key;
        }
    }

    internal class ParameterListTableAdapter : AbstractTableAdapterBase
    {
        readonly ElementType _elementType;
        readonly string _displayName;

        /// <summary>
        /// Backs NumRows and Cell, so it must be assigned before either is read; the protected
        /// constructor leaves it unset for derived classes to fill.
        /// </summary>
        protected IReadOnlyList<ParameterInformation> Parameters { get; set; }

        /// <summary>
        /// Chains to the protected constructor first, so the null check on parameters runs only
        /// after the base adapter has been built.
        /// </summary>
        public ParameterListTableAdapter(ViewInformation viewInformation, string displayName, ElementType elementType, IParameterInformationList parameters) : this(viewInformation, displayName, elementType)
        {
            CheckParameter.ForNull(parameters, "Caller passed bad argument. The parameters list must not be null");

            Parameters = parameters;
        }

        protected ParameterListTableAdapter(ViewInformation viewInformation, string displayName, ElementType elementType) : base(viewInformation)
        {
            _displayName = displayName;
            _elementType = elementType;
        }

        public override ElementType ElementType
        {
            get { return _elementType; }
        }

        public override string Name
        {
            get { return _displayName; }
        }

        public override int NumRows
        {
            get { return Parameters.Count; }
        }

        public override int NumColumns
        {
            get { return 2; }
        }

        public override IList<string> ColumnNames
        {
            get { return new string[] { "Parameter", "Value" }; }
        }

        /// <summary>
        /// Column 0 gives the parameter name and column 1 its value; a row or column past the end
        /// yields an empty string, while a null value is returned as null.
        /// </summary>
        public override string Cell(int row, int column)
        {
            string retVal = string.Empty;
            if (row < Parameters.Count && column < 2)
            {
                if (column == 0)
                {
                    retVal = Parameters[row].Name;
                }
                else
                {
                    retVal = Parameters[row].Value;
                    if (retVal != null) // Remove tabs from parameter's value
                    {
                        // Outer whitespace is trimmed and inner tabs become spaces, so " 1.5\tPa "
                        // becomes "1.5 Pa".
                        retVal = retVal.Trim().Replace("\t", " ");
                    }
                }
            }
            return retVal;
        }

        public override bool IncludeTableHeader
        {
            get
            {
                return false;
            }
        }

        public override bool IncludeTitle
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Overridden to filter out notifications not related to this kind of report.
        /// </summary>
        /// <param name="propertyName">The notification property</param>
        protected override void OnViewPropertyChanged(string propertyName)
        {
            // Notifications may carry a "Type:Name" prefix, which is split at the first colon into
            // the type and the notification name.
            int index = propertyName.IndexOf(':');
            if (index >= 0) // Filter by type
            {
                string type = propertyName.Substring(0, index);
                string notificationName = propertyName.Substring(index + 1);
                if (type == ElementType.ToString())
                {
                }
            }
            // Every notification reaches the base handler, whether or not it carries a type prefix
            // or the prefix matches.
            base.OnViewPropertyChanged(propertyName);
        }
    }


    /// <summary>
    /// adapter for testing method report...
    /// </summary>
    class ParametersAdapter : ParameterListTableAdapter
    {

        /// <summary>
        /// Uses the protected constructor, so Parameters is assigned here only after all three null
        /// checks pass.
        /// </summary>
        public ParametersAdapter(ViewInformation viewInformation, IParameterInformationList parameters) : base(viewInformation, Resources.ParametersTitle, ElementType.Parameters)
        {
            CheckParameter.ForNull(viewInformation.ResultsDoc, "Caller passed bad argument. The resultsDoc must not be null");
            CheckParameter.ForNull(viewInformation.ResultsDoc.Results, "Caller passed bad argument. The resultsDoc.Results (file) must not be null");
            CheckParameter.ForNull(parameters, "Caller passed bad argument. The parameters must not be null");

            Parameters = parameters;
            
        }
    }
}
