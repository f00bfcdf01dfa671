using System.Collections.Generic;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Vmb.ToolFactory;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.Utils;


namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Common base interface across Ares & RSA for procedure script linker builder:
    /// 
    /// Project         : Ares
    /// 
    /// File            : IScriptLinker.cs
    /// </summary>

    public interface IScriptLinker : IIslLinker, IIslRecordList
    {

        // Build AF & proc script

        BinOpList BuildProcScript(Procedure proc, IGeometry geom, Sample sample, ITartInstrument tartInstr);


        // object creation inside a COM dll must have external scope

        int BaseAddr { get; set; }

        /// <summary>
        /// VMT files gathered for the build.
        /// </summary>
        List<IVMTFile> VMTFiles { get; }

        // not sure we need this..

        ISuperTartDB SuperTart { set; }

        // copy matching sec & vmt vars from proc to scalars

        void UpdateProcScalars(Procedure p);

        /// <summary>
        /// Collects messages from BuildProcScript; check it after a build.
        /// </summary>
        List<string> ErrorStrings { get; }

        /// <summary>
        /// Step sequence numbers built with the script.
        /// </summary>
        List<int> StepSeqList { get; }

    };

}
