/*
 * Watches the display test and config command objects in the TOC database and dispatches test
 * commands. The constructor wires this up only when DISP_TEST_CMD exists. init hooks trigger
 * callbacks to two TUR indices, subscribes to and pulls all ten command objects, and binds the two
 * command objects to those triggers. It then starts a background loop that re-pulls the test
 * command and string every second. Triggers act only while EnableCommands is true, and it starts
 * false.
 */
using System;
using CalroVex.AresLink;
using CalroVex.ISLCode;
using System.Threading.Tasks;
using System.Text;
using System.Threading;
using OpId = CalroVex.ISLCode.BaseOp.OpId;

namespace CalroVex.AresLink.TartDBWrapper
{
	using TocDef = Toc09Def.TocDef;

	internal partial class TartActionCmdHandler
	{
		private readonly ISuperTartDB tart;
		private readonly IAppActionCmd appCmdHandler;

		const ushort DebugNotifyCode = 29583;

		internal TartActionCmdHandler(ISuperTartDB tartWrapper, IAppActionCmd cmdHdlr)
		{
			tart = tartWrapper;
			appCmdHandler = cmdHdlr;
			EnableCommands = false;

			CanManage = tart.HasTocDef(TocDef.DISP_TEST_CMD);
			if (CanManage)
				init();
		}

		public bool CanManage { get; private set; }

		internal bool EnableCommands { get; set; }


		readonly TocDef[] tdConfigCmds = {TocDef.DISP_CONFIG_CMD, TocDef.DISP_CONFIG_OPT, TocDef.DISP_CONFIG_PARAM, 
			TocDef.DISP_CONFIG_STAT,TocDef.DISP_CONFIG_STR};

		readonly TocDef[] tdTestCmds = {TocDef.DISP_TEST_CMD, TocDef.DISP_TEST_OPT, TocDef.DISP_TEST_PARAM,   
			TocDef.DISP_TEST_STAT, TocDef.DISP_TEST_STR};

		internal void FlushCommandHandler()
		{
			// empty with no utf8 data
			string emptyStr = "----";

			// Resets the test command, status and string, and the config command and status; the
			// config option, parameter and string are left alone.
			tart.PushIntObject(TocDef.DISP_TEST_CMD, (int)OpId.OP_NONE);
			tart.PushUIntObject(TocDef.DISP_TEST_STAT, 0);
			tart.PushStringObject(TocDef.DISP_TEST_STR, emptyStr);

			tart.PushIntObject(TocDef.DISP_CONFIG_CMD, (int)OpId.OP_NONE);
			tart.PushUIntObject(TocDef.DISP_CONFIG_STAT, 0);
		}

		void init()
		{

			//Create functions to handle the triggers
			TartWrap.UpdTrig trigTestCmd = ActionTestCmdTrigger;
			tart.SetUpdTrig(TURIndex.ApplicationTestCmdChange, trigTestCmd);  // TUR=19 , 

			TartWrap.UpdTrig trigConfigCmd = ActionConfigCmdTrigger;
			tart.SetUpdTrig(TURIndex.ApplicationConfigCmdChange, trigConfigCmd);  // TUR=20 , 

			// set sub and get initial data for all command infos
			foreach (TocDef td in tdConfigCmds)
				subscribe(td);

			foreach (TocDef td in tdTestCmds)
				subscribe(td);


			// Binds the command object to the trigger index whose callback was set above.
			tart.RegisterUpdTrig(TocDef.DISP_TEST_CMD, TURIndex.ApplicationTestCmdChange);

			tart.RegisterUpdTrig(TocDef.DISP_CONFIG_CMD, TURIndex.ApplicationConfigCmdChange);

			Task.Run(() => { forceUpdate(); });
		}



		void subscribe(TocDef td)
		{
			// Subscribes with a value of 4, then pulls once so current data is there before any
			// trigger fires.
			tart.SetTimedSubscribe(td, 4);
			tart.PullObjectFromServer(td);
		}

		int ActionTestCmdTrigger(IntPtr TcxPtr, int objId, int iStart, int iEnd)
		{
			// Reads the current DISP_TEST_CMD value from the database wrapper and casts it to
			// OpId.
			OpId testCmd = (OpId)tart.GetObject(TocDef.DISP_TEST_CMD);
			if ((testCmd != OpId.OP_NONE) && EnableCommands)
				handleTestCmd(testCmd);
			
			// Returns 1 whether or not a command was handled.
			return 1;
		}

		int ActionConfigCmdTrigger(IntPtr TcxPtr, int objId, int iStart, int iEnd)
		{
			OpId cfgCmd = (OpId)tart.GetObject(TocDef.DISP_CONFIG_CMD);
			if ((cfgCmd != OpId.OP_NONE) && EnableCommands)
			{

			}

			return 1;
		}


		void forceUpdate()
		{
			// Runs with no exit; each pass pulls the string across its full quantity from
			// GetObjQty.
			while (true)
			{
				tart.PullObjectFromServer(TocDef.DISP_TEST_CMD);
				tart.PullObjectFromServer(TocDef.DISP_TEST_STR, 0, tart.GetObjQty(TocDef.DISP_TEST_STR));
				Thread.Sleep(1000);
			}
		}


		public string formatUtf8Obj(object obj)
		{
			// Array test is mostly to ensure not reading a non character array as utf8 out of bond string
			string retStr = null;
			if (obj is byte[])
			{
				byte[] buf = obj as byte[];
				// Text ends at the first zero byte or at the array end, so bytes 65, 66, 0, 67
				// give "AB". An empty result becomes --empty--, and anything not a byte array
				// gives --undefined--.
				int ix = Array.FindIndex(buf, c => c==0);
				if (ix < 0)
					ix = buf.Length;
				retStr = Encoding.UTF8.GetString(buf, 0, ix);

				if ((retStr==null) || (retStr.Length==0))
					retStr = "--empty--";
			}
			else
				retStr = "--undefined--";

			return retStr;
		}
	}
}
