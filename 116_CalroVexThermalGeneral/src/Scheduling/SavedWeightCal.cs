/*
 * Holds one set of weight-calibration settings as six plain settable properties, with no
 * validation or logic. An instance can be built empty and filled property by property, or filled
 * in one step through the six-argument constructor.
 */
using System.Windows.Forms;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral.Scheduling
{
    public class SavedWeightCal
    {
        /// <summary>
        /// Leaves every property at its default: both flags false and all numbers zero.
        /// </summary>
        public SavedWeightCal() { }
        public SavedWeightCal(bool calibrate, 
                              bool verify, 
                              double verifyCriteria, 
                              int panFixture1, 
                              int panFixture2, 
                              double weightDifferential)
        {
            this.Calibrate = calibrate;
            this.Verify = verify;
            this.VerifyCriteria = verifyCriteria;
            this.PanFixture1 = panFixture1;
            this.PanFixture2 = panFixture2;
            this.WeightDifferential = weightDifferential;
        }
        public bool Calibrate { get; set; }
        public bool Verify { get; set; }
        public double VerifyCriteria { get; set; }
        public int PanFixture1 { get; set; }
        public int PanFixture2 { get; set; }
        public double WeightDifferential { get; set; }
    }
}
