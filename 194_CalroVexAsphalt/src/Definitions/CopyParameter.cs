namespace CalroVex.Asphalt.Definitions {
    /// <summary>
    /// Where a test parameter's value is also written: the scalar named by CopyTo, in the procedure
    /// step StepNumber (steps outside the procedure are skipped by the callers).
    /// </summary>
    public class CopyParameter {
        public string CopyTo { get; set; }
        public int StepNumber { get; set; }
    }
}
