/*
 * Unpacks one 32-bit word into fields: the low four nibbles hold override, skip, pause and resume
 * states, bits 16–19 a modifier, and bits 20–31 a separate value. Each getter masks ScriptBits and
 * shifts it right, so setting ScriptBits changes every derived property at once. Each Can* flag is
 * true for any nonzero nibble.
 */
namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public class ScriptState
    {
        private const uint overrideBits = 0x0000000F;  
        private const uint skipBits     = 0x000000F0;    
        private const uint pauseBits    = 0x00000F00;   
        private const uint resumeBits   = 0x0000F000;  
        private const uint modifierBits = 0x000F0000;
        /// <summary>
        /// Covers bits 20–31, so JamTestBits ranges from 0 to 4095.
        /// </summary>
        private const uint jamTestBits = 0xFFF00000;

        public ScriptState(uint scriptBits = 0)
        {
            ScriptBits = scriptBits;
        }




        public override string ToString()
        {
            // Pause, resume and the top twelve bits are left out of this text.
            return "Modifier: " + this.ScriptModifier.ToString() + " Override: " + this.OverrideType.ToString() + " Skip: " + this.SkipType.ToString();
        }
        public uint ScriptBits { get; set; }
        /// <summary>
        /// Example: ScriptBits 0x00321005 gives override 5, resume 1, modifier 2 and JamTestBits 3.
        /// </summary>
        public ScriptStateModifier ScriptModifier => (ScriptStateModifier)((this.ScriptBits & modifierBits) >> 16);

        public uint JamTestBits
        {
           get
           {
              return (uint)((this.ScriptBits & jamTestBits) >> 20);
           }
        }
        public uint OverrideState
        {
            get
            {
                return this.ScriptBits & overrideBits;
            }
        }
        public uint SkipState
        {
            get
            {
                return (this.ScriptBits & skipBits) >> 4;
            }
        }
        public uint PauseState
        {
            get
            {
                return (this.ScriptBits & pauseBits) >> 8;
            }
        }
        public uint ResumeState
        {
            get
            {
                return (this.ScriptBits & resumeBits) >> 12;
            }
        }

        /// <summary>
        /// The cast does no checking, so a nibble with no matching enum member comes through as an
        /// unnamed value.
        /// </summary>
        public OverrideTypeId OverrideType => (OverrideTypeId)this.OverrideState;
        public SkipTypeId SkipType => (SkipTypeId)this.SkipState;
        public bool CanOverride
        {
            get
            {
                return this.OverrideState != 0;
            }
        }

        public bool CanSkip
        {
            get
            {
                return this.SkipState != 0;
            }
        }

        public bool CanPause
        {
            get
            {
                return this.PauseState != 0;
            }
        }

        public bool CanResume
        {
            get
            {
                return this.ResumeState != 0;
            }
        }
    }
}
