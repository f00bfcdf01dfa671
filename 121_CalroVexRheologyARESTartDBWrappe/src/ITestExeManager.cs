/*
 * Declares a manager that receives procedures and samples, holds the current procedure, a geometry
 * file list and a status string, and lets its command handler be switched on or off.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{

    public interface ITestExeManager
    {
        bool CanManage { get; }
        IProcedure CurrProc { get; set; }
        void HandleProcedure(IProcedure proc);
        void HandleSample(Sample sample);
        void SetProcedureList(IProcedure proc);
        void SetGeometryList(List<string> geometryFiles);
        void EnableCommandHandler(bool bEnable);
        string StatusString { get; set; }

    }

}
