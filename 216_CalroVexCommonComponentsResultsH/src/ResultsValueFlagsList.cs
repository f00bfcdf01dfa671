using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    ///   A list of ResultsValueFlags
    /// </summary>
    public class ResultsValueFlagsList : SuperList<ResultsValueFlags>
    {
        /// <summary>
        /// Constructs an empty ResultsValueFlags list.
        /// </summary>
        public ResultsValueFlagsList() : base( (Int16)8464 )
        {
        }
    }
}
