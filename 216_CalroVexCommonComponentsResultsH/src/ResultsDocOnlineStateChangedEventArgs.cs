/*
 * Immutable event payload holding one online flag, set in the constructor and tagged with the
 * ResultsDocOnlineStateChanged identifier for its base.
 */
using System;
using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.ResultsHandler
{
    public class ResultsDocOnlineStateChangedEventArgs : SingleEventArgs
    {
        private readonly bool _isOnline;
        
        public ResultsDocOnlineStateChangedEventArgs( bool isOnline)
            : base( (Int16)SingleEventArgsIdentifier.ResultsDocOnlineStateChanged)
        {
            _isOnline = isOnline;
        }

        public bool IsOnline
        {
            get { return _isOnline; }
        }
    }
}
