/*
 * Holds a progress bit field and turns it into status text. isSet tests one flag against the
 * stored bits. The two text methods walk the same flags in the same order: ToStringSingleValue
 * returns the label of the first match, and ToString joins the labels of all matches. The bits are
 * fixed at construction and only readable afterwards. The State alias names the localized
 * Resources class, so every label is a resource string.
 */
using State = CalroVex.ThermalResources.Properties.Resources;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public class MercuryProgressMode
    {
        /// <summary>
        /// Only the constructor writes this field, so an instance describes one fixed set of bits.
        /// </summary>
        private ushort _bits = 0;

        /// <summary>
        /// For any flag but kHBNone, every bit of the flag's value must be set. Example: with _bits
        /// 5, a flag of value 4 tests 5 &amp; 4 = 4 and counts as set, while a flag of value 6
        /// tests 5 &amp; 6 = 4 and does not.
        /// </summary>
        public bool isSet(MercuryProgressModeEnum which)
        {
            if (which == MercuryProgressModeEnum.kHBNone)
                return _bits == 0; /// yes, kHBNone yields true when value is actually zero.

            return ((_bits & (int)which) == (int)which);
        }

        /// <summary>
        /// Exposes the raw bits widened to int, so values stay in the ushort range 0 to 65535.
        /// </summary>
        public int bits
        {
            get { return _bits; }
        }

        public MercuryProgressMode(ushort bits)
        {
            _bits = bits;
        }

        //important for factory
        public string ToStringSingleValue()
        {
            // Flags are tested in priority order and the first match wins. With both
            // ending-sequence and procedure bits set, the result is the ending-sequence text
            // alone.
            string _result = State.Idle;
            if (bits == 0) return _result;

            // These early returns keep the trailing space after the label. Only the Idle and
            // Drying paths reach the Trim below.
            if (isSet(MercuryProgressModeEnum.kHBEndOfSequenceInProgress)) return State.EndingSequence + " ";
            if (isSet(MercuryProgressModeEnum.kHBFirmwareUpdateInProgress)) return State.StatusChangeFirmwareUpgradeTitle + " ";
            if (isSet(MercuryProgressModeEnum.kHBFurnaceInMotion)) return State.Moving + " ";
            if (isSet(MercuryProgressModeEnum.kHBMotionActive)) return State.Moving + " ";
            // This case returns the same localized resource as ToString does.
            if (isSet(MercuryProgressModeEnum.kHBNegPathExpTermInProgress)) return State.StoppingExperiment + " ";
            if (isSet(MercuryProgressModeEnum.kHBPositionCalibration)) return State.PositionCalibration + " ";
            if (isSet(MercuryProgressModeEnum.kHBPreWeighInProgress)) return State.TGAPreweighItemName + " ";
            if (isSet(MercuryProgressModeEnum.kHBProcedureInProgress)) return State.Running + " ";
            if (isSet(MercuryProgressModeEnum.kHBTareInProgress)) return State.Taring + " ";
            if (isSet(MercuryProgressModeEnum.kHBWeightCalInProgress)) return State.WeightCalibration + " ";
            if (isSet(MercuryProgressModeEnum.kHBCalibrationInProgress)) return State.Calibration + " ";
            // If nonzero bits match none of the flags, _result still holds the Idle text and is
            // returned as such.
            if (isSet(MercuryProgressModeEnum.kHBDryingInProgress)) _result = State.Drying;
     
            _result = _result.Trim();
            return _result; 
        }
        // overrides object's ToString method
        public override string ToString()
        {
            // Unlike ToStringSingleValue, nonzero bits that match no flag give Unknown rather than
            // Idle.
            string _result = State.Idle;
            if (bits != 0)
            {
                _result = "";
                if (isSet(MercuryProgressModeEnum.kHBEndOfSequenceInProgress)) 
                    _result += State.EndingSequence + " ";
                if (isSet(MercuryProgressModeEnum.kHBFirmwareUpdateInProgress))
                    _result += State.StatusChangeFirmwareUpgradeTitle + " ";
                // FurnaceInMotion and MotionActive both add the Moving label, so with both bits
                // set it appears twice.
                if (isSet(MercuryProgressModeEnum.kHBFurnaceInMotion))
                    _result += State.Moving + " ";
                if (isSet(MercuryProgressModeEnum.kHBMotionActive))
                    _result += State.Moving + " ";
                if (isSet(MercuryProgressModeEnum.kHBNegPathExpTermInProgress))
                    _result += State.StoppingExperiment + " ";
                if (isSet(MercuryProgressModeEnum.kHBPositionCalibration))
                    _result += State.PositionCalibration + " ";
                if (isSet(MercuryProgressModeEnum.kHBPreWeighInProgress))
                    _result += State.TGAPreweighItemName + " ";
                if (isSet(MercuryProgressModeEnum.kHBProcedureInProgress))
                    _result += State.Running + " ";
                if (isSet(MercuryProgressModeEnum.kHBTareInProgress))
                    _result += State.Taring + " ";
                if (isSet(MercuryProgressModeEnum.kHBWeightCalInProgress))
                    _result += State.WeightCalibration + " ";
                if (isSet(MercuryProgressModeEnum.kHBCalibrationInProgress))
                    _result += State.Calibration + " ";
                if (isSet(MercuryProgressModeEnum.kHBDryingInProgress))
                    _result += State.Drying + " ";
                if (_result == "")
                    _result = State.Unknown;
            }
            // Removes the space left after the last label. Idle passes through unchanged.
            _result = _result.Trim();
            return _result; 
        }


    }

}
