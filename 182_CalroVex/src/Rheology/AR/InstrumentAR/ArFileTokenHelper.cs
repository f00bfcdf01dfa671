/*
 * Supplies the file-name tokens for this instrument family: the DMA token list with the
 * method-name token added at the end. The list is rebuilt on every read of AugmentedTokens.
 */
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.Rheology.AR.InstrumentAR
{
    /// <summary>
    /// Class that provides the Ar specific RheologyFileTokenHelper
    /// </summary>
    public class ArFileTokenHelper : RheologyFileTokenHelper
    {
        private static List<FileNameToken> _augmentedTokens
        {
            get { return DmaTokenList.Append(FileTokenHelper.MethodNameToken).ToList(); }
        }
        public override IEnumerable<FileNameToken> AugmentedTokens { get { return _augmentedTokens; } }
    }
}
