/*
 * Supplies the file-name tokens offered for multi-sample DSC files. The getter starts from
 * MercuryTokenList. When the application user level, cast to int, is 2 or lower, it appends the
 * cell serial number token; otherwise it returns MercuryTokenList as it stands.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.Mercury.General;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
namespace CalroVex.InstrumentTriosMercuryDSC
{
    public class MercuryDSCMultiSampleFileTokenHelper : MercuryDSCFileTokenHelper
    {
        public override List<FileNameToken> Tokens
        {
            get
            {
                List<FileNameToken> tokenList = MercuryFileTokenHelper.MercuryTokenList;
                if ((int)App.UserLevel <= 2)
                {
                    tokenList.Add(MercuryDSCFileTokenHelper.CellSerialNumberToken);
                    return tokenList;
                }
                return MercuryFileTokenHelper.MercuryTokenList;
            }
        }
    }
}
