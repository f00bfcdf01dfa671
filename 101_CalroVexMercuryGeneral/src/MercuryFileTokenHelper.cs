/*
 * Supplies a fixed set of file-name tokens: Tokens returns one static list of eleven tokens
 * covering instrument, holder, operator, project, sample, procedure and run details.
 */
using System.Collections.Generic;

using CalroVex.CommonComponents.General;

namespace CalroVex.Mercury.General
{
    public class MercuryFileTokenHelper : FileTokenHelper
    {
        public override List<FileNameToken> Tokens { get { return MercuryTokenList; } }

        /// <summary>
        /// Static, so every instance shares this one list and any change to it affects all of them.
        /// </summary>
        protected static List<FileNameToken> MercuryTokenList = new List<FileNameToken>
        {
            InstrumentSerialNumberToken,
            InstrumentTypeToken,
            InstrumentNameToken,
            HolderToken,
            OperatorToken,
            ProjectToken,
            SampleNameToken,
            ProcedureNameToken,
            RunDateToken,
            RunNumberToken,
            RunTimeToken,
        };
    }
}
