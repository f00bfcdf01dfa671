/*
 * Supplies the file-name tokens that DMA instruments offer. It returns a shared static list that
 * combines tokens inherited from FileTokenHelper with a clamp token whose metadata name is
 * "holder".
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;

namespace CalroVex.CommonComponents.InstrumentAresG2
    {
    /// <summary>
    /// File name tokens available for DMA instruments.
    /// </summary>
    [Serializable]
    internal class DmaFileTokenHelper : FileTokenHelper
        {
        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the <see cref="DmaFileTokenHelper"/> class.
        /// </summary>
        public DmaFileTokenHelper() { }

        #endregion Constructor(s)

        #region Overriden Methods

        /// <summary>
        /// Gets the tokens.
        /// </summary>
        public override List<FileNameToken> Tokens
            {
            get
                {
                // Returns the same static list object every time, so a change a caller makes to it
                // is seen by every instance.
                return DmaTokenList;
                }
            }

        #endregion

       #region Protected fields
        /// <summary>
        /// This token must be declared before DmaTokenList, because static field initializers run
        /// in textual order. Otherwise the list would capture null in its place.
        /// </summary>
        protected static FileNameToken ClampToken = new FileNameToken()
        {
            MetadataName = "holder",
            DisplayName = Resources.DMAFileToken_Clamp,
            AlternativeDisplayName = HolderDisplayName
        };
        
        /// <summary>
        /// The tokens are listed in this order, with the clamp token placed after the three
        /// instrument tokens.
        /// </summary>
        protected static List<FileNameToken> DmaTokenList = new List<FileNameToken>() 
            {
            InstrumentSerialNumberToken,
            InstrumentTypeToken,
            InstrumentNameToken,
            ClampToken,
            OperatorToken, 
            ProjectToken, 
            SampleNameToken, 
            ProcedureNameToken, 
            RunDateToken, 
            RunNumberToken,
            };
        #endregion

        }
    }
