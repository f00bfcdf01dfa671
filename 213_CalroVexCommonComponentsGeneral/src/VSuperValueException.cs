/*
 * Carries an ExceptionType saying whether a super-value failure was Null, Conversion or Parse; the
 * parameterless constructor records Null.
 */
using System;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// Summary description for VSuperValueException.
	/// </summary>
	public class VSuperValueException : Exception
	{
		private ExceptionType exType;

		public enum ExceptionType
		{
			Null,
			Conversion,
			Parse
		}

		public ExceptionType ExType
		{
			get {return exType;}
		}

		public VSuperValueException()
		{
			exType = ExceptionType.Null;
		}

		public VSuperValueException(ExceptionType t)
		{
			exType = t;
		}
	}
}
