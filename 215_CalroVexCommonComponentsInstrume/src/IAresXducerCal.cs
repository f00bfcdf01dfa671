namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Normalized transducer calibration states for Ares (HW must support)
    /// 
    /// states as they can occur, but operation is not strictly sequential
    /// 
    /// Project         : Ares
    /// 
    /// File            : IAresXducerCal.cs
    /// 
    /// Created         : 2012 02
    /// </summary>

    public interface IAresXducerCal
    {

        // normalized cal state control:   state must be AXCS_CheckReady
        //                                 or AXCS_OffsetDone or AXCS_ApplyDone
        //                                 or AXCS_MeasValid

        bool DoCmd( AresXducerCalState cmd );

        // current cal state

        AresXducerCalState CalState { get; }

        // determines legal command in current state

        bool IsValidCmd(AresXducerCalState cs);

        // cached current active cal factors

        double CurrTqFactor { get; }

        /// <summary>
        /// Paired with CurrTqFactor; each calibration value comes as a torque and a normal force
        /// pair.
        /// </summary>
        double CurrNormFactor { get; }

        // input cal weights on check:  pause

        double TqApplied { get; set; }

        /// <summary>
        /// Read back by the check step; set both applied weights before the measurement uses them.
        /// </summary>
        double NormApplied { get; set; }

        // measured weight values using Tq and Norm factors

        double TqMeasured { get; set; }

        /// <summary>
        /// Results of the weights above, read back through the current cal factors.
        /// </summary>
        double NormMeasured { get; set; }

        // zeroed values using normalized zero point

        double TqZerod { get; set; }

        /// <summary>
        /// Zeroed readings that later averages and variability are taken against.
        /// </summary>
        double NormZerod { get; set; }

        // measured averages at zeroed points

        double TqAvg { get; set; }

        /// <summary>
        /// Averages over the samples taken at the zeroed points.
        /// </summary>
        double NormAvg { get; set; }

        // measured variablility of samples

        double TqRSD { get; set; }

        /// <summary>
        /// Relative standard deviation of the samples, compared against RSDGoal.
        /// </summary>
        double NormRSD { get; set; }

        // RSD goal set by cal check action

        double RSDGoal { get; set; }

        // total time so far in this measurement

        double MeasureTime { get; }

        // new (clamped) calibration values upon completion

        double NewTqFactor { get; }

        /// <summary>
        /// Paired with NewTqFactor; the values reported when calibration completes.
        /// </summary>
        double NewNormFactor { get; }

        // instrument type MCR vs RSA Standard vs RSA High

        bool IsRSA { get; }

        // fast redraw support running marquie in state readout vs normal once per second

        int TickCnt { get; }

        // final correction factor after MeasDone state (<= this.RSDGoal)

        double CorrectionFactor { get; set; }

        // set if no commit (better/worse cal readings than prev)

        bool CommitWarningFlag { get; }

        /// <summary>
        /// True while samples are being taken; MeasureTime and the averages change only during this
        /// time.
        /// </summary>
        bool IsAcqOn { get; }

    };


}
