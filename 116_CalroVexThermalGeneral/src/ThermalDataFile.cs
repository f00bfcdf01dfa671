using CalroVex.XmlRpc.BaseInterface;

using CalroVex.Utils;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;

namespace CalroVex.ThermalGeneral
{
}
