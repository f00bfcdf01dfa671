using CalroVex.AresLink.Toc09Def;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using OpId = CalroVex.ISLCode.BaseOp.OpId;

namespace CalroVex.AresLink.TartDBWrapper
{
	/// <summary>
	/// Runs a calibration save or check on a background thread, chosen by the mode given to Init,
	/// which must be called before RunWorkerAsync.
	/// </summary>
	public class CalFileWorker : BackgroundWorker, ICalValidate
	{
		ISuperTartDB tart;
		CalModeTypes calMode;
		CalStateTypes calState;

		/// <summary>
		/// Gives up to 11 rounds of checks in total, since the counter is tested before it is
		/// incremented.
		/// </summary>
		const int maxTries = 10;

		// list of TocDef defining the cal section to read. Assigned to appropriate enum in Save4 file
		static readonly TocDef[] tdUpdate =
		{
			TocDef.INFO_TBL,
			TocDef.STAT_TBL,
			TocDef.TEMP_TBL,
			TocDef.GAP_TBL,
			TocDef.MOT_TBL,
			TocDef.ACQ_TBL,
			TocDef.SP_TABLE,
			TocDef.OPTION_TBL,
		};


		List<CalCheckItem> calChkList = new List<CalCheckItem>();

		public CalFileWorker()
		{
			calMode = CalModeTypes.Undefined;
		}

		public void Init(ISuperTartDB tartIn, CalModeTypes calModeIn)
		{
			tart = tartIn;
			calMode  = calModeIn;
		}

		public void AddValidate(TocDef td, float fltNew)
		{
			calChkList.Add(new CalCheckItem(td, fltNew));
		}

		public void AddValidate(TocDef td, float[] fltArrayNew)
		{
			calChkList.Add(new CalCheckItem(td, fltArrayNew));
		}

		public void AddValidate(TocDef td, int intNew)
		{
			calChkList.Add(new CalCheckItem(td, intNew));
		}

		public void AddValidate(TocDef td, uint uIntNew)
		{
			calChkList.Add(new CalCheckItem(td, uIntNew));
		}


		/// <summary>
		/// Setting the state also reports progress as its fraction of ValidateError; for example, a
		/// state value of 3 out of 6 reports 50.
		/// </summary>
		public CalStateTypes CalState
		{
			get
			{
				return calState;
			}
			set
			{
				calState = value;
				if (WorkerReportsProgress)
				{
					int pct = 100*(int)calState / (int)CalStateTypes.ValidateFail;
					ProgressChangedEventArgs args = new ProgressChangedEventArgs(pct, calState);
					ReportProgress(pct, args);
				}
			}

		}

		public List<CalCheckItem> CalCheckList {
			get
			{
				return calChkList;
			}
		}


		protected override void OnDoWork(DoWorkEventArgs e)
		{
			base.OnDoWork(e);
			switch (calMode) {
			case CalModeTypes.AresSave:
				aresSave ();
				break;
			case CalModeTypes.TriosSave:
				// not implemented
				break;

			case CalModeTypes.AresToTriosSave:
				aresToTrios ();
				break;

			case CalModeTypes.TriosToAresSave:
				triosToAres ();
				break;

			case CalModeTypes.ValidateAndSave:
				if (validateDictionary ())
					aresSave ();
				break;


			default:
				// Assigns the field directly, so no progress is reported for an unknown mode.
				calState = CalStateTypes.Error;
				break;
			}


		}

		void aresToTrios()
		{
			CalState = CalStateTypes.Init;
			foreach (TocDef td in tdUpdate)
			{
				(tart as ITartWrap).PullObjectFromServer(td, -1, -1);
				(tart as ITartWrap).WaitTx(td);
			}

			// now emulate trios
			CalState = CalStateTypes.PutSettings;
			triosSave();
		}

		void triosToAres()
		{
			// for convenience replace Emulator parameters with the ones from tart
			CalState = CalStateTypes.Init;
			foreach (TocDef td in tdUpdate)
			{
				(tart as ITartWrap).PushObjectToServer(td, -1, -1);
				(tart as ITartWrap).WaitTx(td);
			}

			// now save what we have
			CalState = CalStateTypes.PutSettings;
			aresSave();
		}


		/// <summary>
		/// Save calibration for this Ares
		/// </summary>
		void aresSave()
		{
			// Stays Error unless both remote commands succeed, giving Done.
			CalStateTypes calFSMState = CalStateTypes.Error;

			System.Threading.Thread.Sleep(2000);
			if ((tart as ITartWrap).SetCmdOpRemote(OpId.SAVE_CAL_VALUES))
			{
				CalState = CalStateTypes.PutSettings;
				// emulate a delay to give the impression of the app really "doing" this
				System.Threading.Thread.Sleep(2000);
				CalState = CalStateTypes.Serialize;
				if ((tart as ITartWrap).SetCmdOpRemote(OpId.SERIALIZE_CAL_DATA))
					calFSMState = CalStateTypes.Done;
			}

			// The final state goes to the field, not the property, so the last state is not
			// reported as progress.
			calState = calFSMState;

		}

		void triosSave()
		{
			// emulate delay
			System.Threading.Thread.Sleep(2000);
			(tart as ITartWrap).SetCmdOpLocal(OpId.SAVE_CAL_VALUES);

			// delay to give the appearance of work
			CalState = CalStateTypes.PutSettings;
			System.Threading.Thread.Sleep(2000);
			CalState = CalStateTypes.Serialize;

			// These are probably not needed in this emulations but don't hurt
			(tart as ITartWrap).SetCmdOpLocal(OpId.SERIALIZE_CAL_DATA);

			CalState = CalStateTypes.Done;
		}


		/// <summary>
		/// Repeats every unchecked item until all pass or the tries run out; items that already
		/// passed are not read again.
		/// </summary>
		bool validateDictionary()
		{
			// increase delay here to avoid cal error
			System.Threading.Thread.Sleep(2000);
			int count = 0;

			bool isOk;
			bool needsSave;
			do
			{
				isOk = true;

				// try this up to some number of times
				// if it is invalid, assume the file was not sufficiently up to date yet
				// if fails, this must abort the read because not in sync
				foreach (CalCheckItem item in calChkList)
				{
					if (!item.Check(tart))
						isOk=false;
				}

				needsSave = (count++ < maxTries) && !isOk;
			}
			while (needsSave);


			CalState = isOk ? CalStateTypes.Done : CalStateTypes.ValidateFail;
			return isOk;
		}
	}


}
