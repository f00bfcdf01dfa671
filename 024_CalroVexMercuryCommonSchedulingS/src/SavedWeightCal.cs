using System;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.MercuryCommonSchedulingService
{
    /// <summary>
    /// Saved Weight Cal
    /// </summary>
    public class SavedWeightCal : IVeryFastSerializableWithVersioning
    {
        public bool Calibrate { get; set; }

        public bool Verify { get; set; }

        public double VerifyCriteria { get; set; }

        public int PanFixture1 { get; set; }

        public int PanFixture2 { get; set; }

        public int PanFixture3 { get; set; }

        public double PanFixture1Weight { get; set; }

        public double PanFixture2Weight { get; set; }

        public double PanFixture3Weight { get; set; }

        private int _version = 1;


        /// <summary>
        /// Create a SavedWeightCal instance
        /// </summary>
        /// <param name="panFixture1">Id of the Pan Fixture assigned to slot 1</param>
        /// <param name="panFixture2">Id of the Pan Fixture assigned to slot 2</param>
        /// <param name="panFixture3">Id of the Pan Fixture assigned to slot 3</param>
        /// <param name="panFixture1Weight">Weight value of Pan Fix 1 at time of schedule persistence</param>
        /// <param name="panFixture2Weight">Weight value of Pan Fix 2 at time of schedule persistence</param>
        /// <param name="panFixture3Weight">Weight value of Pan Fix 3 at time of schedule persistence</param>
        public SavedWeightCal(bool calibrate, bool verify, double verifyCriteria, int panFixture1, int panFixture2, int panFixture3, double panFixture1Weight, double panFixture2Weight, double panFixture3Weight)
        {
            Calibrate = calibrate;
            Verify = verify;
            VerifyCriteria = verifyCriteria;
            PanFixture1 = panFixture1;
            PanFixture2 = panFixture2;
            PanFixture3 = panFixture3;
            PanFixture1Weight = panFixture1Weight;
            PanFixture2Weight = panFixture2Weight;
            PanFixture3Weight = panFixture3Weight;
        }

        /// <summary>
        /// IVeryFastSerializable Constructor
        /// </summary>
        /// <param name="reader">BinaryReader containing data to recreate the SavedWeightCal</param>
        public SavedWeightCal(BinaryReader reader) : base()
        {
            // Fields are filled only from the stream; a read failure leaves the remaining
            // properties at their defaults, because the bool result is dropped here.
            FastRead(reader, null, null);
        }

        /// <summary>
        /// Writes version, two bools, one double, three ints and three doubles in that order.
        /// FastRead must consume exactly the same sequence, so any added field must go at the end
        /// of both methods.
        /// </summary>
        public void FastWrite(BinaryWriter writer, object o)
        {
            //save Version
            writer.Write(Version);
            //save calibrate
            writer.Write(Calibrate);
            //save verify
            writer.Write(Verify);
            //save verifyCriteria
            writer.Write(VerifyCriteria);
            //save panFixture1
            writer.Write(PanFixture1);
            //save panFixture2
            writer.Write(PanFixture2);
            //save panFixture3
            writer.Write(PanFixture3);
            //save panFixture1Weight
            writer.Write(PanFixture1Weight);
            //save panFixture2Weight
            writer.Write(PanFixture2Weight);
            //save panFixture3Weight
            writer.Write(PanFixture3Weight);
        }

        /// <summary>
        /// Returns false on any exception, such as a truncated stream. Fields read before the
        /// failure keep their new values, so the object can be left half updated.
        /// </summary>
        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            try
            {
                //read Version
                _version = reader.ReadInt32();
                //read calibrate
                Calibrate = reader.ReadBoolean();
                //read verify
                Verify = reader.ReadBoolean();
                //read verifyCriteria
                VerifyCriteria = reader.ReadDouble();
                //read panFixture1
                PanFixture1 = reader.ReadInt32();
                //read panFixture2
                PanFixture2 = reader.ReadInt32();
                //read panFixture3
                PanFixture3 = reader.ReadInt32();
                //read panFixture1Weight
                PanFixture1Weight = reader.ReadDouble();
                //read panFixture2Weight
                PanFixture2Weight = reader.ReadDouble();
                //read panFixture3Weight
                PanFixture3Weight = reader.ReadDouble();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Version of a IVeryFastSerializableWithVersioning class
        /// </summary>
        public int Version { get { return _version; } }

        /// <summary>
        /// IVeryFastSerializableWithVersioning: Flags the serialization export of this class as being versioned.
        /// </summary>
        public bool IsVersioned { get { return true; } }
    }
}
