using System;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
	/// <summary>
    /// Exception class used by ProcedureFactoryBase
	/// </summary>
	public class ProcFactoryException : Exception 
    {
        /// <summary>
        /// Set only through the constructors and readonly, so the category cannot change after the
        /// exception is thrown.
        /// </summary>
        private readonly ProcFacExceptionType pfe;
        /// <summary>
        /// Only the three-argument constructor sets this; the other two leave FileName null.
        /// </summary>
        private readonly string _fileName;

        /// <summary>
        /// Exception Type Arising out of ProcedureFactoryBase
        /// </summary>
        public ProcFacExceptionType ExceptionType
        {
            get { return pfe; }
        }

        /// <summary>
        /// Name of the File this Mess Involves
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
        }

        /// <summary>
        /// Standard Exeption as in args array problems
        /// </summary>
        public ProcFactoryException(ProcFacExceptionType pfe):base()
		{
            // No message is passed to the base, so Message falls back to the default Exception
            // text and callers must rely on ExceptionType.
            this.pfe = pfe;
		}
        /// <summary>
        /// Standard Exception as in a General or User Exception 
        /// </summary>
		public ProcFactoryException(ProcFacExceptionType pfe, string msg):base(msg)
		{
            this.pfe = pfe;
		}


        /// <summary>
        /// Exception thrown with a message and a file name
        /// </summary>
        /// <param name="pfe">A Procfacexception type</param>
        /// <param name="msg">User message</param>
        /// <param name="fileName">a filename (AntiquatedProperty)</param>
        public ProcFactoryException(ProcFacExceptionType pfe, string msg, string fileName)
            : base(msg)
        {
            this.pfe = pfe;
            // The file name is kept apart from the message, so callers read it through FileName
            // rather than by parsing the text.
            _fileName = fileName;
        }
    }
}
