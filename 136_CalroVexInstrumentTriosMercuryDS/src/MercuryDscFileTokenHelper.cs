/*
 * Supplies the file-name tokens offered for DSC files: the inherited Mercury token list, plus a
 * cell serial number token when the application user level compares at or below
 * ResearchAndDevelopment.
 */
using System.Collections.Generic;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDSCTestService;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.Mercury.General;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    public class MercuryDSCFileTokenHelper : MercuryFileTokenHelper
    {
        /// <summary>
        /// Token bound to the cellserialnumber metadata name, with its alternative display name
        /// taken from FileTokenHelper.HolderDisplayName.
        /// </summary>
        protected static FileNameToken CellSerialNumberToken = new FileNameToken
        {
            MetadataName = "cellserialnumber", //refer to ContainerMetadataNameExtensions
            DisplayName = Resources.Token_cellserialnumber,
            AlternativeDisplayName = FileTokenHelper.HolderDisplayName
        };

        public override List<FileNameToken> Tokens
        {
            get
            {
                // This relies on the enum's ordering, so any level whose value is not above
                // ResearchAndDevelopment gets the extra token appended at the end.
                if (App.UserLevel <= Utils.UserLevels.ResearchAndDevelopment)
                {
                    var tokens = MercuryTokenList;
                    tokens.Add(CellSerialNumberToken);
                    return tokens;
                }
                return MercuryTokenList;
            }
        }
    }
}
