namespace CalroVex.XmlRpc.BaseInterface
{
    #region Using Directives
    using System.Xml.Serialization;
    using System.Xml.Schema;
    #endregion

    /// <summary>
    /// Customized dictionary to support XmlSerializable interface.
    /// </summary>
    public class StartupInfoDictionary : DictionarySr<string, InstStartupInfo>
    {
        /// <summary>
        /// Closes the generic type so it can be named directly for XML serialization.
        /// </summary>
        public StartupInfoDictionary()
            : base()
        {
        }
    }
}
