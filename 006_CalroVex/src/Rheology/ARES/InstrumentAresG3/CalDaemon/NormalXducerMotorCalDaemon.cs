/*
 * Computes the normal transducer motor constant from a 1000 g reference voltage and an offset
 * voltage, and stores it when it falls inside a fixed range. Start loads the stored constant from
 * the database as the current value, zeroes both voltages and sets the transducer mode and torque
 * range. Each Update or UpdateOffset call stores one voltage and recomputes the constant, which
 * becomes NaN until both voltages are finite and non-zero. Commit writes the constant only when
 * CanCommit accepts it and returns the database save result. Close only clears the calibrating
 * flag.
 */
using MathNet.Numerics;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentAresG3.CalDaemon;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

using static CalroVex.CommonComponents.InstrumentAresG3.CalDaemon.CalMode;
using static CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.CalDaemon
{
    public class NormalXducerMotorCalDaemon : CalDaemonBase
    {
        /// <summary>
        /// Accepted range for the computed constant; since the constant is 250 / (VRef1000 −
        /// VRefOffset), it corresponds to a voltage difference of about 0.198 to 0.229 V.
        /// </summary>
        private const double CONST_MIN = 1090.0;
        private const double CONST_MAX = 1262.0;
        private const double CAL_XDUCER_MOTOR_FORCE = 0.25;

        private double previousCalValue = double.NaN;
        public NormalXducerMotorCalDaemon(ISuperTartDB superTart) : base(superTart)
        {
            CalTocDef = CAL_STATUS_XDUCER_NORMAL_VALID;
        }

        public double VRef1000 { get; private set; }
        public double VRefOffset { get; private set; }

        public override bool Start()
        {

            VRef1000 = VRefOffset = 0;

            IsCalibrating = true;

            // The key is added to the dictionary before it is read, so that the lookup has an
            // entry to read from.
            tart.TartDic.Add(CAL_XDUCER_NORMAL_CONST);
            previousCalValue = tart.TartDic[CAL_XDUCER_NORMAL_CONST].GetDouble();

            // Until both voltages are entered, CanCommit judges the stored value, so an in-range
            // stored constant can be committed again unchanged.
            NormalTransducerMotorConstant = previousCalValue;

            DebugNotify($"CAL_XDUCER_NORMAL_CONST previousCalValue = {previousCalValue}");

            SetTransducerMode(TORQUE_FRT | NORMAL_FRT);

            SetTorqueXducerRange((int)TorqueXducerRange.TORQUE_XDUCER_100MIL);

            return true;
        }

        public override bool Close()
        {
            IsCalibrating = false;
            return true;
        }

        public override bool CanCommit 
        {
            get
            {
                return NormalTransducerMotorConstant >= CONST_MIN && NormalTransducerMotorConstant <= CONST_MAX;
            }
        }

        public override bool Commit()
        {
            if (CanCommit)
            {
                // previousCalValue is updated only after the staged save succeeds; the returned
                // result is that of the database save.
                if (SaveCalConstant(CAL_XDUCER_NORMAL_CONST, NormalTransducerMotorConstant))
                {
                    DebugNotify($"Commit CAL_XDUCER_NORMAL_CONST previousCalValue = {NormalTransducerMotorConstant}");
                    previousCalValue = NormalTransducerMotorConstant;
                    return DoTDBSave();
                }
            }

            return false;
        }

        public bool IsValidVoltage(double volts)
        {
            // Inclusive 0.001–1.0 V bounds; IsValidOffset applies the same range to the offset.
            return volts >= 0.001 && volts <= 1.0;
        }

        public bool IsValidOffset(double volts)
        {
            return volts >= 0.001 && volts <= 1.0;
        }

        public override void Update(double x)
        {
            VRef1000 = x;
            calculateCalValue();
        }

        public void UpdateOffset(double x)
        {
            VRefOffset = x;
            calculateCalValue();
        }

        public double NormalTransducerMotorConstant { get; private set; }

        private void calculateCalValue()
        {
            if(VRef1000.IsFinite() && !VRef1000.IsZeroish() && VRefOffset.IsFinite() && !VRefOffset.IsZeroish())
            {
                // The voltage difference is divided by the 0.25 force constant and 1000 is divided
                // by the result; for example 0.35 and 0.125 give 0.9, then 1000 / 0.9 ≈ 1111.1,
                // inside the accepted range.
                double val = (VRef1000 - VRefOffset) / CAL_XDUCER_MOTOR_FORCE;
                NormalTransducerMotorConstant = 1000 / val;
            }
            else
            {
                // NaN fails both range comparisons, so Commit is refused until both voltages are
                // valid.
                NormalTransducerMotorConstant = double.NaN;
            }

            DebugNotify($"calculateCalValue NormalTransducerMotorConstant = {NormalTransducerMotorConstant}");
        }
    }
}
