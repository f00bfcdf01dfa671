/*
 * Defines the thermal instrument contract by combining six shared interfaces: instrument, owner
 * draw, command consumer, tool window, real-time and notification query. It adds thermal members:
 * the method form, a settable accessor and a dictionary of sample standards. It also adds
 * operations that load, fetch, clear and validate-and-save post-advanced controls in a panel, and
 * a call to load user standards.
 */
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using CalroVex.Utils;

using CalroVex.XmlRpc.BaseInterface;

using CalroVex.CommonComponents.General;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


using CalroVex.CommonComponents.Analysis;

using CalroVex.ThermalGeneral.TAMethodEditor;

using System.Runtime.Serialization.Json;
using System.Resources;
using CalroVex.ThermalGeneral.Calibrations;
using CalroVex.Common.ApplicationSupport;

using CalroVex.CommonComponents.Variables;
using System.Security.AccessControl;
using static CalroVex.ThermalGeneral.Analysis.TZUtils;
using static System.Net.WebRequestMethods;
using File = System.IO.File;
using Directory = System.IO.Directory;
using System.Net;
using System.Net.NetworkInformation;
using InstType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType;
using CalroVex.ThermalCommon;


namespace CalroVex.ThermalGeneral
{
  //=====================================================
  //=====================================================
  //=====================================================
  //=====================================================
  public interface IThermalInstrument : IInstrument, IOwnerDrawInstrument,
                                        ICmdConsumer, IToolWindowProvider,
                                        IRealTimeProvider, IQueryNotifications
  {
    TAMethodForm MethodForm { get; }
    iiAccessor Accessor { get; set; }

    DictionarySr<string, SampleStandardItem> StandardsItems { get; }

    void LoadPostAdvancedForm(Panel container);
    /// <summary>
    /// Takes the accessor as a parameter instead of reading the Accessor property.
    /// </summary>
    void GetAllPostAdvancedData(iiAccessor accessor);
    void ClearAllPostAdvancedData();
    void ValidateAndSaveAllPostAdvancedControls();
    /// <summary>
    /// Loading user standards is a separate call from the StandardsItems getter.
    /// </summary>
    void LoadUserStandards();
  }
}
