/*
 * Groups the DHCP subtree: the constructor builds one STATe wrapper from the same source, and the
 * STATe property returns that same instance on every read.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;


namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.DHCP
{
    public class DHCPClass
    {
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.DHCP.STATe.STATeClass _STATeField;
        
        internal DHCPClass(ISource rh)
        {
            // Built eagerly, so the STATe node lookup happens while this object is constructed.
            _STATeField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.DHCP.STATe.STATeClass(rh);
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.DHCP.STATe.STATeClass STATe
        {
            get
            {
                return _STATeField;
            }
        }
    }
}
