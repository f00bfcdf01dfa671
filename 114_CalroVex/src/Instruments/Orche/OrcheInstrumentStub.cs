// Stand-in for the Orchestrator instrument, a device this program does not connect to: Orchestrator
// data come in through results files only. It reports the instrument it was opened for and lets
// the program's code run; it creates no experiments and runs no tests.
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.XmlRpc;

namespace CalroVex.Instruments.Orche
{
	public class OrcheInstrumentStub : IInstrument
	{
		private readonly INST_ACCESS instAccess;

		public OrcheInstrumentStub(INST_ACCESS instAccess)
		{
			this.instAccess = instAccess;
			UserLevel = UserLevels.Administrator;
		}

		public event EventHandler<NewResultsEventArgs> NewResults { add { } remove { } }
		public event EventHandler<RunStateEventArgs> RunStateChanged { add { } remove { } }
		public event EventHandler<EventArgs> MasterChanged { add { } remove { } }

		public IResultsFile Results { get { return null; } }
		public InstrumentType InstrumentType { get { return InstrumentType.Orche; } }
		public string InstrumentTypeName { get { return InstrumentType.Orche.ToString(); } }
		public string Name { get { return instAccess.name; } }
		public string SerialNumber { get { return instAccess.instSerialNo; } }
		public string ConnectionPoint { get { return instAccess.dotIP; } }
		public bool CanCreateExperiments { get { return false; } }
		public IAppViewFactory AppViewFactory { get { return null; } }
		public bool CanRun { get { return false; } }
		public bool IsRunning { get { return false; } }
		public bool IsOnline { get { return false; } }
		public bool IsMaster { get { return instAccess.beMaster; } }
		public UserLevels UserLevel { get; set; }
		public RunState RunState { get { return RunState.Idle; } }
		public bool IsBusy { get { return false; } set { } }
		public bool SingleInstanceOnly { get { return false; } }

		public object GetUIRequest()
		{
			return null;
		}

		public IResultsFile CreateExperiment()
		{
			return null;
		}

		public void CloseConnection()
		{
		}

		public bool RunTest(IAppDoc runDoc)
		{
			return false;
		}

		public bool StopTest(bool stopOnError = false)
		{
			return false;
		}
	}
}
