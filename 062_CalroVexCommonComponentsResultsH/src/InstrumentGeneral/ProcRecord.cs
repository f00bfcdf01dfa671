/*
 * A procedure summary that copies a procedure's type, ramp-type name and test name once at
 * construction and exposes them read-only through IProcRecord. Alongside it is an exception type
 * that carries a ProcFacExceptionType, plus an optional file name.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    #region Using

    using System.Diagnostics.CodeAnalysis;

    #endregion

    [SuppressMessage("Microsoft.Naming", "CA1708:IdentifiersShouldDifferByMoreThanCase")]
    public class ProcRecord : IProcRecord
	{
		#region static member variable

		public const int NoForm = 0;

		#endregion

		#region member variables

		private readonly ProcedureType procType;
		private int subNameInd;
		private readonly string subNameStr;
		private readonly int formId;
		public string testName;
		public bool IsValid;

		#endregion

		// Constructor
		public ProcRecord(IProcedure p)
		{
			// This constructor always sets formId to NoForm, so FormID reads 0 for every record
			// built here.
			this.formId = NoForm;
			this.procType = p.ProcedureType;
			this.subNameInd = p.RampType;
			this.testName = p.Name;
			this.subNameStr = p.RampTypeName;
			// Records start invalid; only a write to the public IsValid field changes what Valid
			// reports.
			IsValid = false;
		}
		public ProcedureType ProcType
		{
			get { return procType; }
		}
		public virtual string ProcName
		{
			// Indexes the TypeNames array by the enum's integer value, so a ProcType outside the
			// array's bounds throws IndexOutOfRangeException.
			get { return Procedure.TypeNames()[(int)ProcType]; }
		}
		public virtual string SubName
		{
			get { return this.subNameStr; }
		}
		public int FormID
		{
			get { return formId; }
		}
		public string TestName
		{
			get { return testName; }
		}
		public bool Valid => IsValid;
	    //************************END ****IProcRecord
	}

	[SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
	public class ProcFactoryException : System.Exception
	{
		private readonly ProcFacExceptionType pfe;
		private readonly string _fileName;
	    //*********************************
		public ProcFacExceptionType ExceptionType
		{
			get { return pfe; }
		}
        public string FileName
        {
            get { return _fileName; }
        }
        //*********************************

	// Constructor
	public ProcFactoryException(ProcFacExceptionType pfe)
		{
			// This constructor keeps the base exception's default message and leaves FileName
			// null.
			this.pfe = pfe;
		}

		public ProcFactoryException(ProcFacExceptionType pfe, string msg) : base(msg)
		{
			this.pfe = pfe;
		}

	    public ProcFactoryException(ProcFacExceptionType pfe, string msg, string fileName) : base(msg)
	    {
	        this.pfe = pfe;
            _fileName = fileName;
	    }
    }
}
