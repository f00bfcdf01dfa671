using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// In the course of the ResultsFile iterating over its documents to do calculations, it may encounter the same calculation needed 
    /// for more than one of those documents.  Currently the general command of running that function then runs it once for  each document.  
    /// This class is an attempt to make that into a single call to the function, retaining the results of that function for use with all the 
    /// documents.  It is highly specialized for the results file and its internal RunCalculation function, so that it can easily access the documents in the
    /// file in order to retrieve the needed information before and after each calculation is run.
    /// </summary>
    public class ResultsCalculationDictionary : Dictionary<Guid, Delegate>
    {
        #region Member Functions

        /// <summary>
        /// We want this to behave more like a collection than a map so changing this here.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public new void Add(Guid key, Delegate value)
        {
            // Unlike Dictionary.Add, a duplicate key is ignored instead of throwing, so the first
            // delegate registered for a key is kept. Base-class callers and the indexer bypass
            // this check.
            if (!ContainsKey(key))
            {
                base.Add(key, value);
            }
        }

        #endregion
    }
}
