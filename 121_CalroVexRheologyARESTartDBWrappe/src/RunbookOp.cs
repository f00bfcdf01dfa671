using CalroVex.ISLCode.BaseOp;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    /// <summary>
    /// Runbook commands of the G3 controller (transducer set-up, scaling, filter set-up and
    /// acquisition, sequence start), sent as command opcodes.
    /// </summary>
    public static class RunbookOp
    {
        /// <summary>
        /// Opcode values of our own choosing, in a block above the highest OpId (524).
        /// </summary>
        public static class CmdOp
        {
            public const OpId CmdOp_Start = (OpId)600;
            public const OpId Seq_Init = (OpId)601;
            public const OpId XdcrSetup = (OpId)602;
            public const OpId XdcrScale = (OpId)603;
            public const OpId XdcrFilterSetup = (OpId)604;
            public const OpId XdcrAcq = (OpId)605;
            public const OpId MyCmd0 = (OpId)606;
        }
    }
}
