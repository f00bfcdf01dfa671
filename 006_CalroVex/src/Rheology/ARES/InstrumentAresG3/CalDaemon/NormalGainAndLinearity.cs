/*
 * Checks the linearity of the normal force transducer using two reference readings, at 500 g and
 * 1000 g. StartAsync selects both transducer modes, waits 2 s, acquires a zero and then clears all
 * readings to NaN. Each Update call stores one reading and recomputes Linearity, which stays NaN
 * until both readings are non-zero numbers. Commit stamps the calibration date and saves.
 */
using System.Threading.Tasks;

using CalroVex.CommonComponents.InstrumentAresG3.CalDaemon;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

using static CalroVex.CommonComponents.InstrumentAresG3.CalDaemon.CalMode;
using static CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.CalDaemon
{
    public class NormalGainAndLinearity : CalDaemonBase
    {
        public NormalGainAndLinearity(ISuperTartDB superTart) : base(superTart)
        {
            CalTocDef = CAL_DATE_NORMAL_GAIN_LINEARITY;
            Linearity = double.NaN;
        }

        public double VRef500 { get; private set; }
        public double VRef1000 { get; private set; }
        public double Linearity { get; private set; }

        /// <summary>
        /// NaN compares false, so commit stays blocked until both readings exist; a negative value,
        /// which occurs when VRef500 is more than half of VRef1000, also passes.
        /// </summary>
        public override bool CanCommit => Linearity < 1.0;

        public override bool Close()
        {
            IsCalibrating = false;
            return true;
        }

        public override bool Commit()
        {
            SetCalDate();
            DoTDBSave();
            return true;
        }

        public override bool Start()
        {
            IsCalibrating = true;
            return true;
        }

        public async Task<bool> StartAsync()
        {
            SetTransducerMode(TORQUE_FRT | NORMAL_FRT);
            await Task.Delay(2000);
            // The zero is acquired before the readings are cleared, so any values entered earlier
            // are discarded.
            await AcqZeroAsync();

            VRef500 = VRef1000 = Linearity = double.NaN;
            return true;
        }

        public void Update500g(double x)
        {
            VRef500 = x;
            Linearity = linearityPercent();
        }

        public void Update1000g(double x)
        {
            VRef1000 = x;
            Linearity = linearityPercent();
        }

        private double linearityPercent()
        {
            if (VRef1000 != 0 && VRef500 != 0 && !double.IsNaN(VRef1000) && !double.IsNaN(VRef500))
            {
                // A linear sensor gives exactly twice the 500 g voltage at 1000 g; for example
                // 1.552 and 3.111 give 100 × (1 − 3.104 / 3.111) ≈ 0.225 %.
                return 100.0 * (1.0 - ((2.0 * VRef500) / VRef1000));
            }
            return double.NaN;
        }
    }
}
