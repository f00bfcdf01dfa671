namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Represents a Procedure Provided by a driver, with the name of the procedure and the sub procedure type.
    /// </summary>
    public class ProcRecord:IProcRecord
    {
        /// <summary>
        /// no form.
        /// </summary>
        public const int NoForm = 0;
        /// <summary>
        /// Fixed at construction; ProcName indexes Procedure.TypeNames() by this value's integer,
        /// so the enum and that name array must stay in the same order.
        /// </summary>
        private readonly ProcedureType procType;
        /// <summary>
        /// Set from the procedure's ramp type but never read by any member of this class; SubName
        /// returns subNameStr instead.
        /// </summary>
        private int subNameInd;
        private readonly string subNameStr;
        private readonly int formId;
        /// <summary>
        /// Public and writable so callers can fill in the name after construction; the default
        /// constructor leaves it null.
        /// </summary>
        public string testName;
        /// <summary>
        /// Both constructors start this at false; it only becomes true when a caller sets it, and
        /// Valid just reports it.
        /// </summary>
        public bool IsValid;

        /// <summary>
        /// Standard constructor
        /// </summary>
        public ProcRecord()
        {
            procType = ProcedureType.Undefined;
            subNameInd = 0;
            formId = NoForm;
            IsValid=false;
            // Asks the factory for the undefined type's sub-type name, so SubName has a value even
            // when no procedure is supplied.
            subNameStr = ProcedureFactoryGeneral.GetSubTypeNameStatic(ProcedureType.Undefined, NoForm);

        }

        /// <summary>
        /// Constructor base on Procedure object
        /// </summary>
        /// <param name="p">Procedure object </param>
        public ProcRecord(Procedure p)
        {
            // Records built from a procedure never carry a form, so FormID is always NoForm here.
            formId = NoForm;
            procType = p.ProcedureType;
            subNameInd = p.RampType;
            testName = p.Name;
            // The ramp type name is copied once; later changes to the procedure's ramp type do not
            // reach this record.
            subNameStr = p.RampTypeName;
            IsValid = false;
        }



        /// <summary>
        /// Return Procedure Type
        /// </summary>
        public ProcedureType ProcType
        {
            get
            {
                return procType;
            }
        }

        /// <summary>
        /// representation of an enum ProcedureType
        /// </summary>
        public virtual string ProcName
        {
            // Casting the enum to an int and using it as an index throws if the type has no
            // matching entry in the names array.
            get { return Procedure.TypeNames()[(int)ProcType]; }
        }
        
        /// <summary>
        /// Representation of an int that identifies the ramp type 
        /// </summary>
        public virtual string SubName
        {
            get { return subNameStr; }
        }

        /// <summary>
        /// FormID Associated with test
        /// </summary>
        public int FormID
        {
            get { return formId; }
        }

        /// <summary>
        /// Return Test Name of associated Procedure 
        /// </summary>
        public string TestName
        {
            get
            {
                return testName;
            }
        }
        /// <summary>
        /// Indicates that it is a valid Proc
        /// </summary>
        public bool Valid
        {
            get
            {
                return IsValid;
            }
        }                
    }
}
