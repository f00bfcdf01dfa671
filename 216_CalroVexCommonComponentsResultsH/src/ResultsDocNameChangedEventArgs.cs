/*
 * Immutable event payload carrying a short and a long name, stored once in the constructor and
 * tagged with the ResultsDocNameChanged identifier.
 */
using System;
using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.ResultsHandler
{
    public class ResultsDocNameChangedEventArgs : SingleEventArgs
    {
        private readonly string _shortName;
        private readonly string _longName;

        /// <summary>
        /// Neither string is checked, so null or empty names reach the getters unchanged.
        /// </summary>
        public ResultsDocNameChangedEventArgs( string shortName, string longName) 
            : base( (Int16)SingleEventArgsIdentifier.ResultsDocNameChanged)
        {
            _shortName = shortName;
            _longName = longName;
        }

        public string ShortName
        {
            get { return _shortName; }
        }

        public string LongName
        {
            get { return _longName; }
        }
    }
}
