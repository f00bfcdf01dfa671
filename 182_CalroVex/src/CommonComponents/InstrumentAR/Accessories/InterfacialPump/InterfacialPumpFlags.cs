/*
 * Parses the pump's fixed-position status characters into booleans and a limit-switch state; the
 * parameterless form stands for an idle pump with nothing else set. The accessory polls these
 * flags and turns them into its status text.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.InterfacialPump
{
    public class InterfacialPumpFlags
    {
        public InterfacialPumpFlags()
        {
            IsIdle = true;
        }

        /// <summary>
        /// Reads only the first six characters, each at a fixed position and case-sensitive; the
        /// length is checked against a minimum of 6 through CheckParameter.ForMinimum before any
        /// index is read.
        /// </summary>
        public InterfacialPumpFlags(string flags)
        {
            CheckParameter.ForMinimum(flags.Length, 6, "The flags from the pump must be at least 6 characters long");
            
            // Position 0 sets two flags: 'I' gives infusing and not idle, 'i' infusing and idle,
            // 'w' idle only, and 'W' or any other character neither.
            char f = flags[0];
            IsInfusing = f == 'I' || f == 'i';
            IsIdle = f == 'w' || f == 'i';

            f = flags[1];
            // Position 1: 'I' means infuse limit hit and 'W' withdraw limit hit; anything else,
            // including lowercase letters, means no limit.
            switch (f)
            {
                case 'I':
                    LimitSwitchStatus = InterfacialPumpLimitSwitchStatus.InfuseLimitHit;
                    break;
                case 'W':
                    LimitSwitchStatus = InterfacialPumpLimitSwitchStatus.WithdrawLimitHit;
                    break;
                default:
                    LimitSwitchStatus = InterfacialPumpLimitSwitchStatus.NoLimitHit;
                    break;
            }

            // Positions 2 to 5 each test one uppercase letter, so a lowercase 's' at position 2
            // does not count as stalled.
            HasStalled = flags[2] == 'S';
            TriggerInputHigh = flags[3] == 'T';
            DirectionPortInfuse = flags[4] == 'I';
            TargetReached = flags[5] == 'T';
        }

        public bool IsInfusing { get; private set; }
        public bool IsIdle { get; private set; }
        public InterfacialPumpLimitSwitchStatus LimitSwitchStatus { get; private set; }
        public bool HasStalled { get; private set; }
        public bool TriggerInputHigh { get; private set; }
        public bool DirectionPortInfuse { get; private set; }
        public bool TargetReached { get; private set; }

        public override string ToString()
        {
            //  IsIdle is the default state of the flags
            return "IsIdle=" + IsIdle.ToString() + 
                    " IsInfusing=" + IsInfusing.ToString() + 
                    " LimitSwitch=" + LimitSwitchStatus.ToString() + 
                    " Stalled=" + HasStalled.ToString() + 
                    " TargetReached=" + TargetReached.ToString() + 
                    " TriggerInputHigh=" + TriggerInputHigh.ToString() + 
                    " DirectionPortInfuse=" + DirectionPortInfuse.ToString();
        }
    }
}
