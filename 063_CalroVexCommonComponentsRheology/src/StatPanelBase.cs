using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// Pop routines don't have their constructors called.  So we are responsible for implementing an Initialize member.
    /// </summary>
    public class StatPanelBase
    {
        #region Public Attributes/Properties
        public IInstrument Instrument { get; set; }
        #endregion

        #region Public Methods/Indexers
        /// <summary>
        /// Called at the end of each tick so panels can refresh while idle; the base does nothing.
        /// </summary>
        public virtual void Tick()
        {
            //
            //Derived classes may implement this.  It is called at the end of each tick, in case
            //panel updates are needed during idle.
            //
        }
        #endregion
    }
}
