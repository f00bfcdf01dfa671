// Stand-in for the Discovery DSC instrument, a device this program does not connect to here. It
// reports the instrument it was opened for (name, serial number, address) and gives the DSC views,
// so the program's code runs; it creates no experiments and runs no tests.
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.XmlRpc;

namespace CalroVex.ElsaFen.NGDSC
{
	public class DSCInstrument : IInstrument
	{
		private readonly INST_ACCESS instAccess;
		private readonly IAppViewFactory appViewFactory = new DSCAppViewFactory();

		public DSCInstrument(INST_ACCESS instAccess)
		{
			this.instAccess = instAccess;
			UserLevel = UserLevels.Administrator;
		}

		public event EventHandler<NewResultsEventArgs> NewResults { add { } remove { } }
		public event EventHandler<RunStateEventArgs> RunStateChanged { add { } remove { } }
		public event EventHandler<EventArgs> MasterChanged { add { } remove { } }

		public IResultsFile Results { get { return null; } }
		public InstrumentType InstrumentType { get { return InstrumentType.DiscoveryDSC; } }
		public string InstrumentTypeName { get { return InstrumentType.DiscoveryDSC.ToString(); } }
		public string Name { get { return instAccess.name; } }
		public string SerialNumber { get { return instAccess.instSerialNo; } }
		public string ConnectionPoint { get { return instAccess.dotIP; } }
		public bool CanCreateExperiments { get { return false; } }
		public IAppViewFactory AppViewFactory { get { return appViewFactory; } }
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
