/*
 * An exception for ISL code failures that carries an ISLExceptionCode; the constructors that take
 * only a message record Unknown.
 */
using System;

namespace CalroVex.ISLCode.BaseOp
{
    /// <summary>Base exception class</summary>
    public class ISLCodeException : Exception
    {
        public ISLExceptionCode ExCode { get; set; }

        public ISLCodeException(string s) : base(s) { ExCode = ISLExceptionCode.Unknown; }
        public ISLCodeException(string s, Exception ex) : base(s, ex) { ExCode = ISLExceptionCode.Unknown; }

        /// <summary>invoke with ISL Specific Exception Code</summary>
        public ISLCodeException(ISLExceptionCode exCode) { ExCode = exCode; }
        public ISLCodeException(ISLExceptionCode exCode, string s) : base(s) { ExCode = exCode; }
    }


}
