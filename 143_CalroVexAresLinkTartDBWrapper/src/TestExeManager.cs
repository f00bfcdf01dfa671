/*
 * Sends a test procedure to an instrument's Tart database as display zones: one text list of step
 * summaries plus per-step arrays of times, point counts, zone indexes and option bits. The
 * constructor checks whether the zone entries exist; that result is stored in CanManage, which
 * gates every write, and the zone-time quantity sets MaxSteps, which sizes the arrays.
 * HandleProcedure resets and fills the arrays and then pushes each one to the server, waiting for
 * each transfer in turn. Sample details, geometry file names and command-handler enabling are
 * forwarded separately. resetArrays clears all of this state together.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;

namespace CalroVex.AresLink.TartDBWrapper
{
	public class TestExeManager : ITestExeManager
	{
		#region Members
		readonly ISuperTartDB tart;
		readonly TartActionCmdHandler actionCmdHdlr;
		int _maxSteps;
		/// <summary>
		/// Checksum of the last step-summary text sent by SetProcedureList, used to skip resending
		/// unchanged text; it starts at 0.
		/// </summary>
		uint lastProcHash;
		const UInt32 SkipFlag = 0x00010000;
		const UInt32 EnableFlag = 0x0000001;
		const UInt32 RepeatMask = 0x00000FF0;
		const int masterID = 1;
		#endregion Members
		#region Properties
		public IProcedure CurrProc { get; set; }
		public bool CanManage { get; private set; }
		public string StatusString { get; set; }
		private List<string> ProcStrings { get; set; }
		private List<string> GeomStrings { get; set; }
		private Single[] StepTimes { get; set; }
		private int[] ZoneIndex { get; set; }
		private uint[] ZoneOptions { get; set; }
        private int[] StepPoints { get; set; }
		/// <summary>
		/// Setting the step count also reallocates all per-step arrays to the new size and clears
		/// the string lists.
		/// </summary>
		private int MaxSteps
		{
			get { return _maxSteps; }
			set {_maxSteps = value; resetArrays(); }
		}
		#endregion

		#region Construction
		public TestExeManager(ISuperTartDB tartWrapper, IAppActionCmd cmdHandler)
		{
			tart = tartWrapper;
			actionCmdHdlr = new TartActionCmdHandler(tartWrapper, cmdHandler);
			bool isMaster = tart.UID == masterID;
			CanManage = tart.HasTocDef(TocDef.DISP_TEST_ZONE_INDEX);
			// The instrument's zone-time quantity caps how many steps can be described; without
			// zone support no arrays are allocated.
			MaxSteps = CanManage ? tart.GetObjQty(TocDef.DISP_TEST_ZONE_TIME) : 0;
		}

		/// <summary>
		/// Leaves the database and command handler unset, so HandleProcedure does nothing and
		/// HandleSample returns early.
		/// </summary>
		public TestExeManager()
		{
			CanManage = false;
			MaxSteps = 0;
		}

		#endregion
		#region Public Methods

		#region ITestExeManager
		public void HandleProcedure(IProcedure proc)
		{
			if (!CanManage) return;
			Stopwatch sw = new Stopwatch();
			sw.Start();

			CurrProc = proc;
			resetArrays();
			// The summary list covers every step, although the arrays below stop at MaxSteps.
			setProcedureList();

			// Steps beyond MaxSteps have no zone on the instrument and are not written.
			for (int i = 0; i < CurrProc.StepCount && i < MaxSteps; i++)
			{
				IProcedure step = CurrProc.GetStep(i);
				ZoneIndex[i] = i;
				float st = 0;
				if (step.ScalarPool.ContainsScalar(ProcedureStepTimeEstimate))
					st = (float)step.ScalarPool[ProcedureStepTimeEstimate].GetNumericValue();
				StepTimes[i] = st;
				int sp = 0;
				if (step.ScalarPool.ContainsScalar(ProcedureStepPointEstimate))
					sp = step.ScalarPool[ProcedureStepPointEstimate].GetInt();
				StepPoints[i] = sp;
				uint tp = 1;
					bool enabled = !step.Disabled;
					// The enable bit is set to 1 only for steps that are not disabled.
					uint en = enabled ? 1u : 0u;
				uint skip = (uint)(canSkip(step) ? 0x00010000 : 0);
				// Option word example: tp is always 1, giving 0x10; an enabled temperature step
				// gives 0x10011 and a disabled step of another type gives 0x10.
				uint zips = (uint)((tp << 4) | skip | en); // bits 4 thru 'B'
				ZoneOptions[i] = zips;
			}
			setTestInfo();
			sw.Stop();
		}

		public void HandleSample(Sample sample)
		{
			if (tart == null) return;
			tart.PushStringObject(TocDef.INFO_SAMPLE, sample.Name);
			tart.PushStringObject(TocDef.INFO_OPERATOR, sample.Operator);
		}

		static Guid ProcedureStepTimeEstimate = new Guid("33143843-7A2A-4772-BDA4-4542911B43FB");
        static Guid ProcedureStepPointEstimate = new Guid("EEAD4C14-26FA-4140-B6D1-40FE29896824");

		public void SetProcedureList(IProcedure proc)
		{
			if (proc != null)
			{
				CurrProc = proc;
				ProcStrings = new List<string>();
				setProcedureList();
				if (CanManage)
				{
					byte[] stringBytes = getStringBytes(ProcStrings);
					uint hash = CheckSum(stringBytes);
					// The text is pushed only when its checksum differs from the last one sent
					// here.
					if (hash != lastProcHash)
					{
						lastProcHash = hash;
						tart.PushStringObject(TocDef.DISP_TEST_ZONE_TXT, stringBytes);
					}

				}
			}
		}

		public void SetGeometryList(List<string> geometryFiles)
		{
			// Resetting clears the procedure strings and zone arrays as well as the geometry list.
			resetArrays();
			foreach(string s in geometryFiles)
				GeomStrings.Add(s);
			if (CanManage)
			{
				byte[] stringBytes = getStringBytes(GeomStrings);
				tart.PushStringObject(TocDef.DISP_CONFIG_GEOM_TXT, stringBytes);

			}
		}

		public void EnableCommandHandler(bool bEnable)
		{
			// The handler is flushed only when enabling, and before commands are turned back on.
			if(bEnable)
				actionCmdHdlr.FlushCommandHandler();
			actionCmdHdlr.EnableCommands = bEnable;
		}
		#endregion

		#endregion

		#region Private Methods
		private void setProcedureList()
		{
			for (int i = 0; i < CurrProc.StepCount; i++)
			{
				IProcedure step = CurrProc.GetStep(i);
				string s = "Unknown Summary";
				if (step.ScalarPool.ContainsScalar(ScalarIds.Summary))
					s = string.Format("{0}: {1}", step.RampTypeName, step.ScalarPool[ScalarIds.Summary].GetString());
				else
					s = string.Format("{0}: {1}", step.RampTypeName, "Missing Summary");
				if (step.Disabled)
					s += "(disabled)";
				ProcStrings.Add(s);
			}
		}
		private void setTestInfo()
		{
			if (CanManage)
			{
				// Each array is written locally, pushed for elements 0 to MaxSteps-1 and then
				// waited on before the next one starts.
				int lastIx = MaxSteps - 1;
				byte[] pStrings = getStringBytes(ProcStrings);
				tart.PushStringObject(TocDef.DISP_TEST_ZONE_TXT, pStrings);
				tart.SetObject(TocDef.DISP_TEST_ZONE_TIME, StepTimes);
				tart.PushObjectToServer(TocDef.DISP_TEST_ZONE_TIME, 0, lastIx);
				tart.WaitTx(TocDef.DISP_TEST_ZONE_TIME, 0, lastIx);

				tart.SetObject(TocDef.DISP_TEST_ZONE_POINTS, StepPoints);
				tart.PushObjectToServer(TocDef.DISP_TEST_ZONE_POINTS, 0, lastIx);
				tart.WaitTx(TocDef.DISP_TEST_ZONE_POINTS, 0, lastIx);

				tart.SetObject(TocDef.DISP_TEST_ZONE_INDEX, ZoneIndex);
				tart.PushObjectToServer(TocDef.DISP_TEST_ZONE_INDEX, 0, lastIx);
				tart.WaitTx(TocDef.DISP_TEST_ZONE_INDEX,0,lastIx);

				tart.SetObject(TocDef.DISP_TEST_ZONE_OPT, ZoneOptions);
				tart.PushObjectToServer(TocDef.DISP_TEST_ZONE_OPT, 0, lastIx);
				tart.WaitTx(TocDef.DISP_TEST_ZONE_OPT, 0, lastIx);
			}

		}

		private bool canSkip(IProcedure step)
		{
			if (step.ProcedureType == ProcedureType.Temperature) return true;
			return false;
		}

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
			StringBuilder sb = new StringBuilder();
			foreach (string s in items)
				sb.Append(s + "|");
			sb.Append("|");
			byte[] arrB = Encoding.UTF8.GetBytes(sb.ToString());
			arrB[arrB.Length - 1] = 0;
			return arrB;
		}

		/// <summary>
		/// Sums each byte XORed with its index, so {0x41, 0x00} gives 65 + 1 = 66; the index is not
		/// masked to a byte.
		/// </summary>
		public static UInt32 CheckSum(byte[] data)
		{
			UInt32 cs = 0;
			for (int i = 0; i < data.Length; i++)
				cs += (UInt32)(data[i] ^ i);
			return cs;
		}
		#endregion
	}
}
