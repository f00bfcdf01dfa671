namespace CalroVex.InstrumentMercuryTypesTga.Statuses {

#region PCU
    ///=<summary>
    /// This enumeration defines PCU modes
    ///</summary>
    public enum PCUModes : int {
        /// <summary>
        /// Normal is zero and is therefore the default mode. Advanced and Service follow by
        /// position as one and two.
        /// </summary>
        Normal = 0,
        Advanced,
        Service
    }


    /// <summary>
    /// Specify the status of Pan movement
    /// </summary>
    public enum PanMoveStatuses : int {
        /// <summary>
        /// None, as zero, is the default before any pan movement starts. Loading and Unloading are
        /// in-progress states, and Done marks the end of either one.
        /// </summary>
        None = 0,
        Loading,
        Unloading,
        Done
    }
        #endregion //PCU
}
