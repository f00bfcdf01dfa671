/*
 * Acts as the ARES G3 control bucket, turning start, stop and next-step requests written to the
 * instrument database from the touch screen into application menu commands. The constructor takes
 * the database and preferences from the AresG3Instrument and then registers one change handler per
 * watched scalar. On each change, only the master instance acts: it drops the request if the
 * instrument is not initialised, and otherwise runs the mapped command when the instrument's run
 * state allows it. It then writes None back to the scalar and shows an info message. The explicit
 * ITartInstrControlBase members forward to the base class.
 */
using System;
using System.Collections.Generic;

using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using static CalroVex.Utils.MainApp;
using CalroVex.Utils;
using CalroVex.Common.RenmeDor.PyThunk;
using TartValueId = System.Guid;
using RheologyScalarIds = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;
using TartDBWrapperG3 = CalroVex.Rheology.ARES.TartDBWrapperG3;
using TDO = CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
	public class AresG3MainControl : InstrControlBase, ITartInstrControlBase, IAresG3MainControl
	{
		/// <summary>
		/// Fixed identifier for this control's scalar bucket, passed to the base constructor.
		/// </summary>
		public static TartValueId AresG3MainControlBucketGuid = new TartValueId("57942536-C666-4073-898B-27B7483C1A79");

        private readonly TartDBWrapperG3.ISuperTartDB tart;
		/// <summary>
		/// Holds the scalars from tdOptions that are also registered in tvsd.
		/// </summary>
		private readonly List<TartValueId> optionScalarSet = new List<TartValueId>();

		private TartDBWrapperG3.TocDef[] tdOptions = new TartDBWrapperG3.TocDef[] { };
		private TartValueScalarDictionary tvsd;
				
		private readonly AresG3Instrument ares;

		#region AresG3MainControl

        public AresG3MainControl(IInstrument instr)
            : base(instr, AresG3MainControlBucketGuid)
		{
			this.tart = (instr as AresG3Instrument).SuperTart;
			this.prefs = (instr as AresG3Instrument).Prefs;
			ares = (instr as AresG3Instrument);
			// Called last, after tart and ares are set, because the handlers it registers read
			// Tart.
			initScalars();

		}

		protected override void initScalars()
		{
			base.initScalars();
      tvsd = new TartValueScalarDictionary(this);
			// Each AppendScalar links a database entry to the handler called when that entry's
			// value changes.
			tvsd.AppendScalar(TDO.CTRL_StartStopFromTouchScreen, onStartStopFromTouchScreenChng);
      tvsd.AppendScalar(TDO.CTRL_HostCmds, onCmdsFromTouchScreenChng);
			mergeTocDefOptions(tdOptions);
		}

		public TartDBWrapperG3.ISuperTartDB Tart { get { return tart; } }

		public TartValueScalarDictionary TartScalarDic { get { return this.tvsd; } }

		#endregion //AresG3MainControl

		#region private

	  private void mergeTocDefOptions(TartDBWrapperG3.TocDef[] tds)
	  {
      // Definitions not registered in tvsd are skipped, so only known scalars become option
      // scalars.
      foreach (TartDBWrapperG3.TocDef t in tds)
      {
        if (tvsd.ContainsKey(t))
          optionScalarSet.Add(tvsd[t]);
      }
	  }

		

	
		private void onStartStopFromTouchScreenChng(TartDBWrapperG3.ITartWrap tw, TartDBWrapperG3.TocDef tdChng)
		{
			// The request is read again from the database as a bit set, not taken from the
			// handler's arguments.
			AresG3StartStopRemote request = (AresG3StartStopRemote)(Tart.TartDic.GetTV(TDO.CTRL_StartStopFromTouchScreen) as SuperValue).GetInt();
			// careful, should not respond to our own changes
			if (Instr.IsMaster && request != AresG3StartStopRemote.None)
			{
                if (!(Instr as ITartInstrument).InitFlag)
                {
                    // With the request cleared, no command runs, no message is shown and the
                    // scalar is not reset, so the database value stays as written.
                    request = AresG3StartStopRemote.None;
                }
				// Starts as NeedsAckFromHost and changes to a command-specific message only when
				// HandleCmd dispatches the command.
				AresInfoMsg messageId = request == AresG3StartStopRemote.None ? AresInfoMsg.None:AresInfoMsg.NeedsAckFromHost;
				
				try
				{
					// Stop is tested first, so a request with both Stop and Start bits set only
					// stops.
					if ((request & AresG3StartStopRemote.Stop) != 0)
						{if(HandleCmd("ControlStop")) messageId = AresInfoMsg.AresLcdStop;}
					else if ((request & AresG3StartStopRemote.Start) != 0)
						{if(HandleCmd("ControlStartRemote")) messageId = AresInfoMsg.AresLcdStart;}
				}
				catch (Exception)
				{ 
				}

				if (request != AresG3StartStopRemote.None)
				{
					// Writing None clears the request; if this write fires the handler again, the
					// None check at the top makes it return without action.
					Tart.PushIntObject(TDO.CTRL_StartStopFromTouchScreen,(int)AresG3StartStopRemote.None);

					if ((messageId != AresInfoMsg.None) && (request != AresG3StartStopRemote.None))
						(Instr as ITartInstrument).TartUI.InfoMsg(messageId);
				}
			}
		}

        private void onCmdsFromTouchScreenChng(TartDBWrapperG3.ITartWrap tw, TartDBWrapperG3.TocDef tdChng)
		{
            // We handle next step from the touch screen.
            HostOpCodes request = (HostOpCodes)(Tart.TartDic.GetTV(TDO.CTRL_HostCmds) as SuperValue).GetInt();
			// careful, should not respond to our own changes
			if (Instr.IsMaster && request != HostOpCodes.None)
			{
				if (!(Instr as ITartInstrument).InitFlag)
				{
					request = HostOpCodes.None;
				}
				AresInfoMsg messageId = request == HostOpCodes.None ? AresInfoMsg.None : AresInfoMsg.NeedsAckFromHost;
				// Only OP_HOSTNEXTSTEP maps to a command; any other non-None code is still cleared
				// and answered with NeedsAckFromHost.
				if(request == HostOpCodes.OP_HOSTNEXTSTEP)
				{
					// Next-step requests are handled only while a test runs.
					if(HandleCmd("GotoNext"))
					{
						messageId = AresInfoMsg.SendGotoNext;
					}
				}
				if (request != HostOpCodes.None)
				{
					Tart.PushIntObject(TDO.CTRL_HostCmds, (int)HostOpCodes.None);

					if ((messageId != AresInfoMsg.None) && (request != HostOpCodes.None))
						(Instr as ITartInstrument).TartUI.InfoMsg(messageId);
				}
			}
		}
        /// <summary>
        /// Gates each command on the instrument's run state: ControlStop and GotoNext go ahead only
        /// while CanRun is false, and ControlStartRemote only while it is true; unknown names
        /// return false.
        /// </summary>
        private bool HandleCmd(string cmdString)
        {
            ICmdConsumer cmdHandlr = MainApp.App as ICmdConsumer;
            bool didHandle = false;
            bool doHandle = false;
            MenuItemWrapper mi = new MenuItemWrapper(cmdString);
            if (cmdString.Equals("ControlStop"))
            {
                if (!Instr.CanRun)
                {
                    doHandle = true;
                }
            }
            else if (cmdString.Equals("ControlStartRemote"))
            {
                if (Instr.CanRun)
                {
                    doHandle = true;
                }
            }
            else if (cmdString.Equals("GotoNext"))
            {
                if (!Instr.CanRun)
                {
                    doHandle = true;
                }
            }
            if (doHandle)
            {
                // The result is true whenever the gate passed, whatever cmdHandlr.HandleCmd
                // reports on either path.
                if (App.InvokeRequiredForUI)
                {
                    App.InvokeForUI(new Action(() => {didHandle = cmdHandlr.HandleCmd(mi); }));
                }
                else
                {
                    cmdHandlr.HandleCmd(mi);
                }
                return true;
            }
            return false;
        }
		#endregion private

	  #region ITartInstrControlBase Members

    /// <summary>
    /// The explicit interface members below forward to the base class.
    /// </summary>
    InstrumentType ITartInstrControlBase.InstrType    { get { return base.InstrType; } }

    void ITartInstrControlBase.MergeOptions(ScalarBucket destBucket)  { base.MergeOptions(destBucket); }
    bool ITartInstrControlBase.IsOptionScalar(Guid id) { return base.IsOptionScalar(id); }

    #endregion
  }
}
