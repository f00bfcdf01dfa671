/*
 * Provides the rheology set of file-name tokens: a shared list of ten base-helper tokens that the
 * Tokens override returns.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    public class RheologyFileTokenHelper : FileTokenHelper
    {
        /// <summary>
        /// Public and static, so a change to this list is seen through Tokens on every instance.
        /// </summary>
        public static List<FileNameToken> DmaTokenList = new List<FileNameToken>
            {
                InstrumentSerialNumberToken,
                InstrumentTypeToken,
                InstrumentNameToken,
                GeometryToken, // cone, parallel plate, etc
                OperatorToken,
                ProjectToken,
                SampleNameToken,
                ProcedureNameToken,
                RunDateToken,
                RunNumberToken
            };

        public override List<FileNameToken> Tokens => DmaTokenList;
    }
}
