/*
 * Declares the state the other partial parts share: vmtFiles, the machine-file cache that
 * addVmtFile fills and getVMT searches, and instrType, which loadResources passes to the VMB
 * build.
 */
using System.Collections.Generic;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.Vmb.ToolFactory;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	partial class ScriptLinkerBase : IslLinker
	{
		protected readonly List<IVMTFile> vmtFiles = new List<IVMTFile>();
		protected ResultsHandler.InstrumentGeneral.InstrumentType instrType;
		
		private const int repeatOpNone = 0;
		private const int repeatOpAdd = 1;
		private const int repeatOpMult = 2;
	}
}
