using CalroVex.ISLCode.BaseOp;

namespace CalroVex.AresLink.TartDBWrapper
{
	using TocDef = Toc09Def.TocDef;

	internal partial class TartActionCmdHandler
	{
		// Command status words pushed to DISP_TEST_STAT, numbered as the G3 wrapper's
		// actionCmdStatus numbers them.
		const uint StatusIdle = 0;
		const uint StatusRunning = 2;
		const uint StatusBadCmd = 16;
		const uint StatusCmdError = 32;
		const uint StatusStop = 128;

		/// <summary>
		/// Carries out a test command the controller's display sent: begin test runs the test when
		/// the application can run one, test abort stops it, and the geometry command selects the
		/// geometry named in DISP_TEST_STR. The outcome goes to DISP_TEST_STAT and the command is
		/// reset to OP_NONE.
		/// </summary>
		void handleTestCmd(OpId testCmd)
		{
			uint status;
			switch (testCmd)
			{
				case OpId.BEGTEST:
					status = (appCmdHandler.CanRunTest && appCmdHandler.RunTest()) ? StatusRunning : StatusCmdError;
					break;
				case OpId.TESTABORT:
					status = appCmdHandler.StopTest() ? StatusStop : StatusCmdError;
					break;
				case OpId.AG2_GEOMETRY:
					string geomName = formatUtf8Obj(tart.GetObject(TocDef.DISP_TEST_STR));
					status = appCmdHandler.SetGeometry(geomName) ? StatusIdle : StatusCmdError;
					break;
				default:
					status = StatusBadCmd;
					break;
			}
			tart.PushUIntObject(TocDef.DISP_TEST_STAT, status);
			tart.PushIntObject(TocDef.DISP_TEST_CMD, (int)OpId.OP_NONE);
		}
	}
}
