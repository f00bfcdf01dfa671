/*
 * Exposes an instrument's transducer state as typed properties over a scalar bucket: status,
 * measured torque and normal, power, transducer ID, and torque and normal maxima kept per
 * transducer. initScalars registers the three IDs defined here with the shared scalar manager,
 * then adds them and the shared status and power scalars to the bucket. Every property reads and
 * writes only through that bucket. Capability flags and DoCmd return false here, and derived
 * controllers override them.
 */
using System;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.AresLink.Toc09Def;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public class TransducerControlBase : InstrControlBase, ITransducerControl
    {
        public static Guid TransducerBucketGuid = new Guid("1E81BB7F-204B-4027-B8C6-DC188B497364");
        /// <summary>
        /// These IDs come from Guid.NewGuid when the class is first used, so they differ on each
        /// run of the process and name their scalars only within that run.
        /// </summary>
        public static Guid CntrlXducerTqMaxG = Guid.NewGuid();
        public static Guid CntrlXducerNormMaxG = Guid.NewGuid();
        public static Guid CntrlXducerIdG = Guid.NewGuid();

        /// <summary>
        /// Constructor
        /// </summary>
        public TransducerControlBase(IInstrument instr) : base(instr, TransducerBucketGuid) { }

        /// <summary>
        /// Initialize Scalars for subclass
        /// </summary>
        protected override void initScalars()
        {
            base.initScalars();

            // The scalar manager is a shared singleton, so the Contains check keeps a second
            // controller instance from appending the same static ID again.
            if (!ScalarManager2.Instance.Contains(CntrlXducerTqMaxG))
                ScalarManager2.Instance.Append(CntrlXducerTqMaxG, ValueStorageType.Float,
                                              SuperValueType.Value, true);

            if (!ScalarManager2.Instance.Contains(CntrlXducerNormMaxG))
                ScalarManager2.Instance.Append(CntrlXducerNormMaxG, ValueStorageType.Float,
                                               SuperValueType.Value, true);

            if (!ScalarManager2.Instance.Contains(CntrlXducerIdG))
                ScalarManager2.Instance.Append(CntrlXducerIdG, ValueStorageType.Int,
                                               SuperValueType.Value, true);

            //Shared
            Bucket.Add(TartScalarIds.CntrlXducerStatG);
            Bucket.Add(CntrlXducerTqMaxG);
            Bucket.Add(CntrlXducerNormMaxG);
            Bucket.Add(CntrlXducerIdG);
            Bucket.Add(TartScalarIds.CntrlXducerPowerG);
            // The torque and normal measurement scalars are not added here, only made visible, so
            // this lookup expects the bucket to hold them already.
            Bucket[TartScalarIds.CntrlXducerTorqueMeasG].Visible = true;
            Bucket[TartScalarIds.CntrlXducerNormalMeaseG].Visible = true;
        }

        /// <summary>
        /// Does an Xducer Command
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public virtual bool DoCmd(XDucerCommand cmd)
        {
            return false;
        }

        /// <summary>
        /// Get/Set for Current Torque
        /// </summary>
        public double CurrentTq
        {
            get { return Bucket[TartScalarIds.CntrlXducerTorqueMeasG].GetDouble(); }
            set { Bucket[TartScalarIds.CntrlXducerTorqueMeasG].SetNumericValue(value); }
        }

        /// <summary>
        /// Get/Set for Current Normal
        /// </summary>
        public double CurrentNorm
        {
            get { return Bucket[TartScalarIds.CntrlXducerNormalMeaseG].GetDouble(); }
            set { Bucket[TartScalarIds.CntrlXducerNormalMeaseG].SetNumericValue(value); }
        }

        /// <summary>
        /// Get/Set for Xducer Status
        /// </summary>
        public XDucerStatusDef XducerStatus
        {
            get { return (XDucerStatusDef)Bucket[TartScalarIds.CntrlXducerStatG].GetInt(); }
            set { Bucket[TartScalarIds.CntrlXducerStatG].SetValue((int)value); }
        }

        /// <summary>
        /// Get/Set for the XDucer ID
        /// </summary>
        public int XDucerID
        {
            get { return Bucket[CntrlXducerIdG].GetInt(); }
            set { Bucket[CntrlXducerIdG].SetValue(value); }
        }

        public double TqMax
        {
            // The maximum is stored per transducer and indexed by the current XDucerID, so setting
            // XDucerID first changes which stored maximum TqMax and NormMax read and write.
            get { return Bucket[CntrlXducerTqMaxG].GetDouble(XDucerID); }
            set { Bucket[CntrlXducerTqMaxG].SetValue(XDucerID, value); }
        }

        public double NormMax
        {
            get { return Bucket[CntrlXducerNormMaxG].GetDouble(XDucerID); }
            set { Bucket[CntrlXducerNormMaxG].SetValue(XDucerID, value); }
        }

        /// <summary>
        /// State of the Transducer Power
        /// </summary>
        public bool XducerPower
        {
            // Power is kept as an int: true is stored as 1 and false as 0, and any nonzero value
            // reads back as true.
            get { return Bucket[TartScalarIds.CntrlXducerPowerG].GetInt() != 0; }
            set { Bucket[TartScalarIds.CntrlXducerPowerG].SetValue(value ? 1 : 0); }
        }

        /// <summary>
        /// Has Torque capability
        /// </summary>
        public virtual bool HasTorque
        {
            get { return false; }
        }

        /// <summary>
        /// Has Normal capability
        /// </summary>
        public virtual bool HasNormal
        {
            get { return false; }
        }
    }
}
