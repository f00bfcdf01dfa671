using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.Variables.Properties;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Variables.Data
{
    /// <summary>
    /// An exception that indicates that a variable added to the <see cref="VariablesManager"/> has an Id that already exists
    /// in the currently registered variables collection (from a previous set of variables).
    /// </summary>
    public class DuplicateVariableIdException : System.Exception
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DuplicateVariableIdException"/> class.
        /// </summary>
        /// <param name="duplicateVariable">The first duplicate variable.</param>
        /// <param name="originalVariable">The original variable.</param>
        public DuplicateVariableIdException(Variable duplicateVariable, Variable originalVariable)
        {
            // The lists are parallel: index i pairs a duplicate with its original.
            _duplicateVariables = new List<Variable>{duplicateVariable};
            _originalVariables = new List<Variable>{originalVariable};
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DuplicateVariableIdException"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <exception cref="System.ArgumentNullException">source is null</exception>
        public DuplicateVariableIdException(IEnumerable<DuplicateVariableIdException> source)
        {
            // Merges several exceptions into one, keeping the order of the source and the pairing
            // of duplicate and original at each index.
            CheckParameter.ForNull(source, null);
            _duplicateVariables = new List<Variable>();
            _originalVariables = new List<Variable>();
            foreach (DuplicateVariableIdException ex in source)
            {
                _duplicateVariables.AddRange(ex._duplicateVariables);
                _originalVariables.AddRange(ex._originalVariables);
            }
        }

        #endregion

        #region override members

        public override string Message
        {
            get
            {
                // The message is the resource header followed by one line per pair, giving the
                // original's id, then the original, then the duplicate.
                StringBuilder builder = new StringBuilder(VariablesResources.DuplicateVariableIdException_Message_);
                for (int i = 0; i < _duplicateVariables.Count; i++)
                {
                    Variable duplicateVariable = _duplicateVariables[i];
                    Variable originalVariable = _originalVariables[i];
                    builder.Append(string.Format(VariablesResources.DuplicateVariableIdException_Message_Id__0___original__1____duplicate__2__,
                                                 originalVariable.Id,
                                                 originalVariable,
                                                 duplicateVariable));
                    builder.Append("\r\n");
                }
                return builder.ToString();
            }
        }

        #endregion
        #region Private members

        private readonly List<Variable> _duplicateVariables;
        private readonly List<Variable> _originalVariables;

        #endregion
    }
}
