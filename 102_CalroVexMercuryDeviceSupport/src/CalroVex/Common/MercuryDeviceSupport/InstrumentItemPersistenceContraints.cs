/*
 * Holds the two protocol version numbers used to decode instrument items;
 * InstrumentItemBase.FromBinary picks one of them for each item.
 */
namespace CalroVex.Common.MercuryDeviceSupport
{
    public class InstrumentItemPersistenceContraints
    {
        public InstrumentItemPersistenceContraints(int commonIDDVersion, int instrumentProtocolVersion)
        {
            CommonIDDVersion = commonIDDVersion;
            InstrumentProtocolVersion = instrumentProtocolVersion;
        }
        /// <summary>
        /// Copies both versions from another instance; a null argument throws when its properties
        /// are read.
        /// </summary>
        public InstrumentItemPersistenceContraints(InstrumentItemPersistenceContraints constraints) : this(constraints.CommonIDDVersion, constraints.InstrumentProtocolVersion) { }

        public int InstrumentProtocolVersion{ get; set; }
        public int CommonIDDVersion { get; set; }
    }
}
