/*
 * Collects pairs of variables that share an Id, each duplicate kept at the same index as the
 * original it clashes with. One constructor records a single pair, and the other merges the pairs
 * of several such exceptions into one, keeping their order. Message renders the header text
 * followed by one line per pair.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Exceções que tratam o caso de duplicações de variáveis
    /// </summary>
    public class DuplicateVariableIdException : Exception
    {
        /// <summary>
        /// Parallel to _originalVariables: both lists are always filled together, so index i in
        /// each refers to the same clash.
        /// </summary>
        private readonly List<Variable> _duplicateVariables;
        private readonly List<Variable> _originalVariables;

        /// <summary>
        /// Construtor da classe
        /// </summary>
        /// <param name="duplicateVariable">Guid Duplicado</param>
        /// <param name="originalVariable">Variável Original</param>
        public DuplicateVariableIdException(Variable duplicateVariable, Variable originalVariable)
        {
            _duplicateVariables = new List<Variable> { duplicateVariable };
            _originalVariables = new List<Variable> { originalVariable };
        }

        /// <summary>
        /// Construtor da classe
        /// </summary>
        /// <param name="source">Source</param>
        public DuplicateVariableIdException(IEnumerable<DuplicateVariableIdException> source)
        {
            CheckParameter.ForNull(source);

            _duplicateVariables = new List<Variable>();
            _originalVariables = new List<Variable>();

            // An empty source leaves both lists empty, so Message then holds only the header text.
            foreach (DuplicateVariableIdException exc in source)
            {
                _duplicateVariables.AddRange(exc._duplicateVariables);
                _originalVariables.AddRange(exc._originalVariables);
            }
        }

        /// <summary>
        /// Gets the message
        /// </summary>
        public override string Message
        {
            get
            {
                StringBuilder messageBuilder = new StringBuilder(VariablesResources.DuplicateVariableIdException_Message_);
                // Reads both lists by the same index, and each line shows the shared Id, the
                // original and the duplicate, ending in CRLF.
                for (int i = 0; i < _duplicateVariables.Count; i++)
                {
                    Variable duplicateVariable = _duplicateVariables[i];
                    Variable originalVariable = _originalVariables[i];
                    messageBuilder.Append(String.Format(VariablesResources.DuplicateVariableIdException_Message_Id__0___original__1____duplicate__2__, originalVariable.Id, originalVariable, duplicateVariable));
                    messageBuilder.Append("\r\n");
                }

                return messageBuilder.ToString();
            }
        }
    }
}
