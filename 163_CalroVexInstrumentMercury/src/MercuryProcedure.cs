using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.MercuryDeviceSupport;
namespace CalroVex.InstrumentMercury
{
    /// <summary>
    /// Base class of all procedures. Procedures control the instrument. Its job is to
    /// store information on how the instrument is programmed and how the test was run. It
    /// cannot be changed when the instrument is running. It is the same set of instructions
    /// executed for both a curve and a corresponding baseline.
    /// 
    /// This class delegates to a set of instruction configuration directives for constructing.
    /// </summary>
    public abstract class MercuryProcedure : InstrumentItemSegmentList, IMercuryProcedure
    {
        #region Member
        /// <summary>
        /// The instrument this procedure belongs to.
        /// </summary>
        private IMercuryInstrument _instrument;

        /// <summary>
        /// Flag indicating whether the procedure is for a calibration
        /// </summary>
        private bool _isCalibration;

        /// <summary>
        /// Template type for the procedure.
        /// </summary>
        MercuryProcedureType _procedureType;

        /// <summary>
        /// A flag indicating whether notifications should be sent
        /// for failed instrument communications
        /// </summary>
        public bool NotifyCommunicationsFailure { get; set; }

        /// <summary>
        /// A list of instruction ids for instructions that should be ignored
        /// when Instructions.Enabled = true
        /// </summary>
        public List<uint> IgnoreList { get; set; }

        #endregion Member

        #region Constructors

        /// <summary>
        /// Constructor for starting a new procedure out of nothing and splicing in
        /// other instructions
        /// 
        /// PRECONDITION: 'segmentFactory' supports creating all possible items for this procedure,
        /// otherwise an exception will be thrown on initial set
        /// </summary>
        public MercuryProcedure(IMercuryInstrument instrument, uint id, InstrumentCommandType type, string name, IInstrumentItemSegmentFactory segmentFactory)
            :base(id, type, name, segmentFactory)
        {
            // Communication failures are reported unless a caller turns this off.
            NotifyCommunicationsFailure = true;

            // The list starts empty rather than null, so callers can add ids without a null check.
            IgnoreList = new List<uint>();
            // The instrument may be null when the constructor without an instrument is used.
            // Members that rely on Instrument then have nothing to work with.
            _instrument = instrument;
        }

        /// <summary>
        /// Constructor for starting a new procedure out of nothing,
        /// Need to initialize all members to use extra methods
        /// 
        /// PRECONDITION: 'segmentFactory' supports creating all possible items for this procedure,
        /// otherwise an exception will be thrown on initial set
        /// </summary>
        public MercuryProcedure(uint id, InstrumentCommandType type, string name, IInstrumentItemSegmentFactory segmentFactory)
            : this(null, id, type, name, segmentFactory)
        {
        }

        #endregion Constructors

        #region IMercuryProcedure ============================================================

        /// <summary>
        /// Gets/sets a guid assigned to the template
        /// needs to be overridden
        /// </summary>
        public abstract Guid ProcedureGuid { get; set; }

        /// <summary>
        /// Gets the Instrument this Procedure belongs to
        /// </summary>
        public IMercuryInstrument Instrument { get { return _instrument; } }        

        /// <summary>
        /// A flag indicating procedures are checked to run on the
        /// instrument or to upload to the instrument
        /// </summary>
        public virtual bool IsValid { get { return true; } }

        /// <summary>
        /// A flag indicating procedures are for a calibration or test
        /// </summary>
        public virtual bool IsCalibration { get { return _isCalibration; } set { _isCalibration = value; } }

        /// <summary>
        /// Gets/sets the template type which lets the user select the 'template'
        /// </summary>
        public virtual MercuryProcedureType TemplateType { get { return _procedureType; } set { _procedureType = value; } }

        /// <summary>
        /// Gets/sets signal section data
        /// </summary>
        public SignalSectionData SignalSection { get; set; }

        /// <summary>
        /// Gets/sets setup section data
        /// </summary>
        public IInstrumentItem SetupSection { get; set; }

        /// <summary>
        /// Gets the segment carrying the specified unique tag
        /// </summary>
        IMercurySegment IMercuryProcedure.GetSegmentFromUniqueTag(uint uniqueTag)
        {
            // This makes the base lookup visible through the interface, typed as IMercurySegment.
            return base.GetSegmentFromUniqueTag(uniqueTag);
        }
        #endregion IMercuryProcedure

        #region Static methods

        /// <summary>
        /// Converts an instrument procedure error code to a readable string
        /// </summary>        
        public static string ErrorCodeToString(uint errorCode)
        {
            //Response error, extended error, Invalid segment index
            //  LO        HI          LO      HI                    
            //  01 02     03 04       05      06
            //  -----     -----       ---     --
            //  260       512         4       0
            //          0x0200       0x4     0x0

            string output = string.Empty;

            //split the code
            uint error = (errorCode & 0xFFFF);
            // The low 16 bits hold the NAK error. The high 16 bits are split again below.
            uint index = (errorCode >> 16);
            // Bits 24 to 31 hold the extended error, and bits 16 to 23 hold the segment index. For
            // example, 0x02040005 gives error 0x0005, extended error 0x02 and index 0x04.
            uint extended = (index >> 8);
            uint invalid = (index & 0xFF);

            // An error value without a case falls to the default branch, so the result is an empty
            // string rather than an exception.
            switch ((MercuryProcedureNakError)error)
            {
                case MercuryProcedureNakError.ProcedureTable:
                    output += MercuryProcedureNakError.ProcedureTable.ToString();
                    break;
                case MercuryProcedureNakError.ProcedureOverflow:
                    output += MercuryProcedureNakError.ProcedureOverflow.ToString();
                    break;
                case MercuryProcedureNakError.ProcedureNoHeader:
                    output += MercuryProcedureNakError.ProcedureNoHeader.ToString();
                    break;
                case MercuryProcedureNakError.ProcedureMoreInfo:
                    output += MercuryProcedureNakError.ProcedureMoreInfo.ToString();
                    break;
                case MercuryProcedureNakError.ProcedureFileFormat:
                    output += MercuryProcedureNakError.ProcedureFileFormat.ToString();
                    break;
                case MercuryProcedureNakError.ProcedureFileOpen:
                    output += MercuryProcedureNakError.ProcedureFileOpen.ToString();
                    break;
                case MercuryProcedureNakError.ProcedureTemperature:
                    output += MercuryProcedureNakError.ProcedureTemperature.ToString();
                    break;
                case MercuryProcedureNakError.ProcedureMassProduct:
                    output += MercuryProcedureNakError.ProcedureMassProduct.ToString();
                    break;
                case MercuryProcedureNakError.ProcedureTga:
                    output += MercuryProcedureNakError.ProcedureTga.ToString();
                    break;
                case MercuryProcedureNakError.ProcedureIndexOutOfRange:
                    output += MercuryProcedureNakError.ProcedureIndexOutOfRange.ToString();
                    break;
                // Only the invalid parameter error appends the extended error and the segment
                // index, separated by spaces. Every other error uses just the error name.
                case MercuryProcedureNakError.ProcedureInvalidParameter:
                    output += MercuryProcedureNakError.ProcedureInvalidParameter.ToString() + " ";
                    // An extended value that is not defined in the enum prints as its number,
                    // because Enum.ToString falls back to the numeric value.
                    output += ((MercuryProcedureExtendedError)extended).ToString() + " ";
                    output += invalid.ToString();
                    break;
                case MercuryProcedureNakError.ProcedureUnsupported:
                    output += MercuryProcedureNakError.ProcedureUnsupported.ToString();
                    break;
                default:
                    break;
            }

            return output;
        }

        /// <summary>
        ///  Converts an error code into pieces. Used by consumers to show
        ///  detailed error information if they desire it
        /// </summary>
        public static SetProcedureError DecodeError(uint errorCode)
        {
            //Response error, extended error, Invalid segment index
            //  LO        HI          LO      HI                    
            //  01 02     03 04       05      06
            //  -----     -----       ---     --
            //  260       512         4       0
            //          0x0200       0x4     0x0

            //split the code
            uint error = (errorCode & 0xFFFF);
            // This uses the same bit split as ErrorCodeToString, and the two must be changed
            // together. For example, 0x02040005 gives Error 5, ExtendedError 2 and
            // InvalidSegmentIndex 4.
            uint index = (errorCode >> 16);
            uint extendedError = (index >> 8);
            uint invalidSegmentIndex = (index & 0xFF);

            // All three parts are returned as raw numbers whatever the error value, so callers
            // decide which parts are meaningful.
            SetProcedureError procedureError = new SetProcedureError() 
            { 
                Error               = error, 
                ExtendedError       = extendedError, 
                InvalidSegmentIndex = invalidSegmentIndex 
            };

            return procedureError;
        }
        #endregion Static methods

        #region Overrides ============================================================

        /// <summary>
        /// Allows copying instance properties from another
        /// PRECONDITION: 'o' is a compatible type
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(object o)
        {
            // The segment list and base fields are copied first, and then the sections are copied
            // below.
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            IMercuryProcedure copyFrom = o as IMercuryProcedure;

            // The source must implement IMercuryProcedure. The check applies only after the base
            // copy has already run.
            CheckParameter.ForAsFailure(copyFrom);

            // The sections are cloned rather than assigned, so later edits to either procedure do
            // not reach the other. SetupSection must implement ICloneable for this cast to
            // succeed.
            SetupSection = copyFrom.SetupSection == null ? null : ((ICloneable)copyFrom.SetupSection).Clone() as IInstrumentItem;
            SignalSection = copyFrom.SignalSection == null ? null : copyFrom.SignalSection.Clone() as SignalSectionData;
            
        }
        #endregion Overrides

        #region Misc Classes
        /// <summary>
        /// This holds the three parts produced by DecodeError: Error from the low 16 bits,
        /// ExtendedError from the top byte, and InvalidSegmentIndex from bits 16 to 23.
        /// </summary>
        public class SetProcedureError
        {
            public uint Error { get; set; }
            public uint ExtendedError { get; set; }
            public uint InvalidSegmentIndex { get; set; }
        }
        #endregion Misc Classes
    }
}
