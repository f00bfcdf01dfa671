namespace CalroVex.CommonComponents.InstrumentAresG2
{
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.RheologyGeneral;

    /// <summary>
    /// AresG2 focused calculator for results
    /// </summary>
    public partial class ResultsMatrixCalculatorAresG2 : ResultsMatrixCalculatorRheologyGeneral
    {
        protected override void OnZoneScalarsChanged(object sender, SingleEventArgs e)
        {
            // Base handling runs first, then the cached recovery values are reset so the next read
            // reflects the changed zone scalars.
            base.OnZoneScalarsChanged(sender, e);

            ResetZoneScalarValues();
        }

        /// <summary>
        /// Get a calculated value from a ResultsMatrix based on an ID
        /// </summary>
        /// <param name="scalarId">Id of the scalar</param>
        /// <returns>Value from the scalar</returns>
        public override double GetCalculatedScalarValue(System.Guid scalarId)
        {
            // Any id other than the two recovery scalars yields NaN rather than an exception.
            double scalarValue = double.NaN;

            if (scalarId == ScalarIds.RecoveryStress)
            {
                scalarValue = RecoveryStress;
            }
            else if (scalarId == ScalarIds.RecoveryStrain)
            {
                scalarValue = RecoveryStrain;
            }
            
            return scalarValue;
        }
    }
}
