using System;
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
	/// <summary>
	/// Central class for enabling the interface between the Procedure Editor of the App and the Tart Database
	/// to allow for rapid computation of the Execution Manager DB Class.
	/// </summary>
	public class TestExeManager : ITestExeManager
	{
		#region Consts
		//--------------------------------------------------------------------
		//				Instrument Step Information
		private static Guid ProcedureStepTimeEstimate =
			new Guid("33143843-7A2A-4772-BDA4-4542911B43FB");
		private static Guid ProcedureStepPointEstimate =
			new Guid("EEAD4C14-26FA-4140-B6D1-40FE29896824");
		// END
		private const uint SkipFlag = 0x010000;
		/// <summary>
		/// Zone option layout: bit 0 is enable, the repeat count sits in bits 4 to 11 (RepeatMask),
		/// and bit 16 is skip. An enabled, skippable step repeated once gives 0x10011.
		/// </summary>
		private const uint EnableFlag = 0x0001;
		private const uint RepeatMask = 0x0FF0;
		private const int masterID = 1;
		//--------------------------------------------------------------------
		private readonly ISuperTartDB tart;
		private readonly TartActionCmdHandler actionCmdHdlr;
		#endregion

		#region Properties
		//--------------------------------------------------------------------
		public IProcedure CurrProc { get; set; }
		public bool CanManage { get; private set; }
		public string StatusString { get; set; }

		private List<string> ProcStrings
		{
			get;
			set;
		}
		private List<string> GeomStrings
		{
			get;
			set;
		}
		private float[] StepTimes
		{
			get;
			set;
		}
		private int[] ZoneIndex
		{
			get;
			set;
		}
		private uint[] ZoneOptions
		{
			get;
			set;
		}
		private int[] StepPoints
		{
			get;
			set;
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Create a test execution manager from a Tart Database
		/// </summary>
		/// <param name="tartWrapper"></param>
		/// <param name="cmdHandler"></param>
		public TestExeManager(ISuperTartDB tartWrapper, IAppActionCmd cmdHandler)
		{
			tart = tartWrapper;
			actionCmdHdlr = new TartActionCmdHandler(tartWrapper, cmdHandler);
			//--------------------------------
			bool isMaster = (tart.UID == masterID);
			CanManage = tart.HasTocDef(TocDef.DISP_TEST_ZONE_INDEX);
			// Assigning MaxSteps also resizes every step array through its setter, so the
			// instrument's zone capacity fixes the array length.
			MaxSteps = (CanManage ? tart.GetObjQty(TocDef.DISP_TEST_ZONE_TIME) : 0);
			//--------------------------------
		}

		/// <summary>
		/// Create A test execution manager that is not connected to a tart rheometer
		/// </summary>
		public TestExeManager()
		{
			CanManage = false;
			MaxSteps = 0; // initialization.  This will call reset arrays for the first time.
		}
		#endregion

		#region Local Methods
		/// <summary>
		/// Handle updated procedure information
		/// </summary>
		/// <param name="proc"></param>
		public void HandleProcedure(IProcedure proc)
		{
			if (!CanManage) return;
			//--------------------------------------------------
			CurrProc = proc;
			// Clearing first stops setProcedureList from appending to the previous procedure's
			// strings and leaves unused zones at zero.
			resetArrays();
			setProcedureList();
			var totalPoints = 0;
			var totalTime = 0f;
			var enabledProcedureSteps = 0;
			// Steps beyond MaxSteps have no zone on the instrument and are not written.
			for (var i = 0; i < CurrProc.StepCount && i < MaxSteps; i++)
			{
				var stp = CurrProc.GetStep(i);

				ZoneIndex[i] = i;
				float tEst = 0f;
				if (stp.ScalarPool.ContainsScalar(ProcedureStepTimeEstimate)) tEst =
					(float)((SuperValue)stp.ScalarPool[ProcedureStepTimeEstimate]).GetNumericValue();
				StepTimes[i] = tEst;

				int pEst = 0;
				if (stp.ScalarPool.ContainsScalar(ProcedureStepPointEstimate)) pEst =
					(int)((SuperValue)stp.ScalarPool[ProcedureStepPointEstimate]).GetInt();
				StepPoints[i] = pEst;
				//--------------------------------
				var repeat = (uint)1;
				var isEnabled = !stp.Disabled;
				if (isEnabled) enabledProcedureSteps++;
				var enableVal = (uint)(isEnabled ? 1 : 0);
				var skipVal = (uint)(canSkip(stp) ? SkipFlag : 0);
				var opt = (repeat << 4) | skipVal | enableVal;
				ZoneOptions[i] = opt;
				//--------------------------------
				totalPoints = totalPoints + pEst;
				totalTime = totalTime + tEst;
			}
			setTestInfo();
			MainAppNotify.NotifyNoDialogDebug($"HandleProcedure() TotalPoints: {totalPoints:N0} Time: {totalTime} Enabled: {enabledProcedureSteps}/{CurrProc.StepCount}");
		}

		/// <summary>
		/// Send the sample information to Tart data base
		/// </summary>
		/// <param name="sample"></param>
		public void HandleSample(Sample sample)
		{
			if (tart == null) return;
			var pgLen = tart.GetObjQty(TocDef.INFO_PAGENAME);
			// The page name is sent only when it is strictly shorter than the database capacity;
			// otherwise the old value is left in place.
			if (sample.FileName.Length < pgLen)
				tart.PushStringObject(TocDef.INFO_PAGENAME, sample.FileName);

			tart.PushStringObject(TocDef.INFO_TESTNAME, sample.FileName);
			tart.PushStringObject(TocDef.INFO_SAMPLE, sample.Name);
			tart.PushStringObject(TocDef.INFO_OPERATOR, sample.Operator);
		}

		/// <summary>
		/// Set the display procedure in STAC2 display
		/// </summary>
		/// <param name="proc"></param>
		public void SetProcedureList(IProcedure proc)
		{
			if (proc != null)
			{
				CurrProc = proc;
				ProcStrings = new List<string>();
				setProcedureList();
				if (CanManage)
				{
					var newStringBytes = getStringBytes(ProcStrings);
					// The text is pushed only when its checksum differs from the last one sent, so
					// repeated calls with the same procedure cause no traffic.
					var newChkSum = CheckSum(newStringBytes);
					if (newChkSum != lastProcHash)
					{
						lastProcHash = newChkSum;
						tart.PushStringObject(TocDef.DISP_TEST_ZONE_TXT, newStringBytes);
					}
				}
			}
		}
		/// <summary>
		/// This starts at 0 and is not updated by setTestInfo, so the next SetProcedureList after
		/// HandleProcedure may resend the same text.
		/// </summary>
		private uint lastProcHash;

		/// <summary>
		/// Set the geometry options viewed in the instrument status window
		/// </summary>
		/// <param name="geometryFiles"></param>
		public void SetGeometryList(List<string> geometryFiles)
		{
			// This also clears ProcStrings and zeroes all step arrays, not only the geometry list.
			resetArrays();
			foreach (var geomFile in geometryFiles) GeomStrings.Add(geomFile);
			if (CanManage)
			{
				var geomBytes = getStringBytes(GeomStrings);
				tart.PushStringObject(TocDef.DISP_CONFIG_GEOM_TXT, geomBytes);
			}
		}

		/// <summary>
		/// Enable or disable the power of command switch. Also flushes the command handler if bEnable is
		/// passed true.
		/// </summary>
		/// <param name="bEnable"></param>
		public void EnableCommandHandler(bool bEnable)
		{
			if (bEnable) actionCmdHdlr.FlushCommandHandler();
			actionCmdHdlr.EnableCommands = bEnable;
		}
		/// <summary>
		/// This will be required with a new STAC software module
		/// that registers for commands from the user.
		/// </summary>
		public bool HandleCommand()
		{
			return false;
		}
		#endregion

		#region Private Methods
		private void setProcedureList()
		{

			for (var i = 0; i < CurrProc.StepCount; i++)
			{
				var stp = CurrProc.GetStep(i);
				var strg = "Unknown Summary";
				if (stp.ScalarPool.ContainsScalar(ScalarIds.Summary))
					strg = $"{stp.RampTypeName}: {((SuperValue)stp.ScalarPool[ScalarIds.Summary]).GetString()}";
				else strg = $"{stp.RampTypeName}: {"Missing Summary"}";
				if (stp.Disabled) strg = strg + "(disabled)";
				ProcStrings.Add(strg);
			}
		}

		private void setTestInfo()
		{
			if (CanManage)
			{
				// innd is the last zone index; the full capacity is always sent, and unused zones
				// are zero.
				var innd = (MaxSteps - 1);
				var progStrB = getStringBytes(ProcStrings);
				tart.PushStringObject(TocDef.DISP_TEST_ZONE_TXT, progStrB);
				//------------------
				tart.SetObject(TocDef.DISP_TEST_ZONE_TIME, StepTimes);
				tart.PushObjectToServer(TocDef.DISP_TEST_ZONE_TIME, 0, innd);
				// Each array is confirmed before the next is sent, so the display never pairs new
				// times with old indexes mid-update.
				tart.WaitTx(TocDef.DISP_TEST_ZONE_TIME, 0, innd);
				//------------------
				tart.SetObject(TocDef.DISP_TEST_ZONE_POINTS, StepPoints);
				tart.PushObjectToServer(TocDef.DISP_TEST_ZONE_POINTS, 0, innd);
				tart.WaitTx(TocDef.DISP_TEST_ZONE_POINTS, 0, innd);
				//------------------
				tart.SetObject(TocDef.DISP_TEST_ZONE_INDEX, ZoneIndex);
				tart.PushObjectToServer(TocDef.DISP_TEST_ZONE_INDEX, 0, innd);
				tart.WaitTx(TocDef.DISP_TEST_ZONE_INDEX, 0, innd);
				//------------------
				tart.SetObject(TocDef.DISP_TEST_ZONE_OPT, ZoneOptions);
				tart.PushObjectToServer(TocDef.DISP_TEST_ZONE_OPT, 0, innd);
				tart.WaitTx(TocDef.DISP_TEST_ZONE_OPT, 0, innd);
				//------------------
			}
		}

		/// <summary>
		/// Determine if a given test step can skipped
		/// </summary>
		/// <param name="step"></param>
		/// <returns></returns>
		private bool canSkip(IProcedure step)
		{
			// Only Run steps carry the skip flag.
			if (step.ProcedureType == ProcedureType.Run) return true;
			return false;
		}

		private int _maxSteps;

		/// <summary>
		/// Gives length of procedure
		/// </summary>
		private int MaxSteps
		{
			get => _maxSteps;
			set
			{
				_maxSteps = value;
				resetArrays();
			}
		}

		/// <summary>
		/// Can be called at construction or when something went wrong to
		/// setup arrays for normal operation.
		/// </summary>
		private void resetArrays()
		{
			ProcStrings = new List<string>();
			GeomStrings = new List<string>();
			StepTimes = new float[_maxSteps];
			ZoneIndex = new int[_maxSteps];
			ZoneOptions = new uint[_maxSteps];
			StepPoints = new int[_maxSteps];
		}

		private byte[] getStringBytes(List<string> items)
		{
			var strg = new StringBuilder();
			// Each item is terminated with '|', and one more '|' is added. For example, ["A","B"]
			// becomes "A|B||".
			foreach (var item in items) strg.Append(item + "|");
			strg.Append("|");
			var barray = Encoding.UTF8.GetBytes(strg.ToString());
			// The final '|' is one byte in UTF-8 and is overwritten with a zero terminator, so
			// ["A","B"] is sent as "A|B|\0". An empty list gives a single zero byte.
			barray[barray.Length - 1] = 0;
			return barray;
		}
		// Quick checksum algorithm
		public static uint CheckSum(byte[] data)
		{
			uint csum = 0;
			for (var i = 0; i < data.Length; i++)
				csum += (uint)(data[i] ^ i);
			return csum;
		}

		// Writes a test-execution message to the debug notification log.
		public static void Notify(string message)
		{
			MainAppNotify.NotifyNoDialogDebug(message);
		}


		#endregion
	}
}
