using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Argument for the LimitChanged event.
    /// </summary>
    public class LimitChangedEventArgs : SingleEventArgs
    {
        private Guid limitId;
        private LimitCheck limitType;

        /// <summary>
        /// Creates a new instance of <see cref="T:CalroVex.CommonComponents.ResultsHandler.LimitChangedEventArgs"/>
        /// </summary>
        public LimitChangedEventArgs(Guid limitId, LimitCheck limitType) :
            base(12288)
        {
            // The id and type are assigned once here, and the properties only read them back.
            this.limitId = limitId;
            this.limitType = limitType;
        }

        /// <summary>
        /// Gets the ID of the limit which was changed.
        /// </summary>
        public Guid LimitId
        {
            get
            {
                return this.limitId;
            }
        }

        /// <summary>
        /// Gets the type of the limit which was changed.
        /// </summary>
        public LimitCheck LimitType
        {
            get
            {
                return this.limitType;
            }
        }
    }
}
