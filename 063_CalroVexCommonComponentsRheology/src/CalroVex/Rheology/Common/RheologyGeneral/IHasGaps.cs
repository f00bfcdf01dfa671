namespace CalroVex.Rheology.Common.RheologyGeneral
{
    public interface IHasGaps
    {
        /// <summary>
        ///     Returns the stage gap used during geometry calibration or preconditioning
        /// </summary>
        double Gap { get; }

        /// <summary>
        /// The stage retreat distance that goes together with Gap.
        /// </summary>
        double BackoffDistance { get; }
    }
}
