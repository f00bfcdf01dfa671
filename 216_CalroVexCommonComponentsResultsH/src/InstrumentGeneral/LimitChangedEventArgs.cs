/*
 * Event data identifying a changed limit by its id and LimitCheck type; both are set once in the
 * constructor and exposed read-only.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public class LimitChangedEventArgs : SingleEventArgs
    {
        private Guid limitId;
        private LimitCheck limitType;

        /// <summary>
        /// The constant passed to the SingleEventArgs base is the same for every instance of this
        /// class.
        /// </summary>
        public LimitChangedEventArgs(Guid limitId, LimitCheck limitType) : base(12288)
        {
            this.limitId = limitId;
            this.limitType = limitType;
        }

        public Guid LimitId
        {
            get
            {
                return limitId;
            }
        }

        public LimitCheck LimitType
        {
            get
            {
                return limitType;
            }
        }
    }    
}
