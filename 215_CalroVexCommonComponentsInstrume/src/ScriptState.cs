/*
 * Unpacks one 32-bit word of script flags into separate fields, each sitting at a fixed nibble
 * position and read by masking and then shifting right. Every getter works from the single stored
 * ScriptBits value, so a setter write changes all the derived states at once. The Can* flags
 * report whether the matching field is non-zero, and the typed properties cast the raw field to an
 * enum.
 */
using System.Linq;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    ///<summary>ScriptState holds a valid state of the scriptbits, which are communicated from the script to the UI.</summary>
    public class ScriptState
    {
        /// <summary>
        /// Layout from the low bits up: override is bits 0-3, skip 4-7, pause 8-11, resume 12-15
        /// and modifier 16-19. Jam test takes the top 12 bits, 20-31. For example, 0x00021310 reads
        /// as override 0, skip 1, pause 3, resume 1 and modifier 2.
        /// </summary>
        private const uint overrideBits = 0XF;
        private const uint skipBits = 0XF0;
        private const uint pauseBits = 0XF00;
        private const uint resumeBits = 0XF000;
        private const uint modifierBits = 0XF0000;
        private const uint jamTestBits = 0XFFF00000;

        public ScriptState(uint scriptBits = 0)
        {
            ScriptBits = scriptBits;
        }

        public uint ScriptBits { get; set; }

        public ScriptStateModifier ScriptModifier
        {
            get
            {
                return (ScriptStateModifier)((ScriptBits & modifierBits) >> 16);
            }
        }
        public uint JamTestBits
        {
            get
            {
                // The shift by 20 brings the 12-bit field down to a value from 0 to 4095.
                return (ScriptBits & jamTestBits) >> 20; 
            }
        }
        public uint OverrideState
        {
            get
            {
                return (ScriptBits & overrideBits);
            }
        }
        public uint SkipState
        {
            get
            {
                return (ScriptBits & skipBits) >> 4;
            }
        }
        public uint PauseState
        {
            get
            {
                return (ScriptBits & pauseBits) >> 8;
            }
        }
        public uint ResumeState
        {
            get
            {
                return (ScriptBits & resumeBits) >> 12;
            }
        }
        public OverrideTypeId OverrideType
        {
            get { return (OverrideTypeId)OverrideState; }
        }
        public SkipTypeId SkipType
        {
            get { return (SkipTypeId)SkipState; }
        }

        public bool CanOverride
        {
            get { return OverrideState != 0; }
        }
        public bool CanSkip
        {
            get { return SkipState != 0; }
        }
        public bool CanPause
        {
            get { return PauseState != 0; }
        }
        public bool CanResume
        {
            get { return ResumeState != 0; }
        }
        /// <summary>
        /// Reports only the modifier, override and skip fields. Pause, resume and jam-test bits do
        /// not appear in the text.
        /// </summary>
        public override string ToString()
        {
            return "Modifier: " + ScriptModifier.ToString() + " Override: " + OverrideType.ToString() + " Skip: " + SkipType.ToString();
        }
    }
}
