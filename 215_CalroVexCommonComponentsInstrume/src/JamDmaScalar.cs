using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.AresLink.TartDBWrapper;
using CommonComponentsDef = CalroVex.AresLink.Toc09Def.TocDef;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	/// <summary>
	/// Handle all active manual oscillation dma tests from Jam, and provide standard Scalar View
	/// </summary>
	public class JamDMAScalar : IScalarsViewable, ITransactionable
	{
		#region Private Variables
		private readonly ITartInstrument tartInstr;
		private readonly ISuperTartDB tart;
		private readonly ITartScalarPool tartScalars;
		private ScalarPool jamPool;

		private bool _changeFlag = false;
		private static readonly Guid JamBucketId = new Guid("F8C495C5-A78C-4CEB-A74C-125CB4429A94");

		private readonly Object lockObj = new Object();
		private Dictionary<ScriptDblScalar, double> manOscDblDict = new Dictionary<ScriptDblScalar, double>();
		private Dictionary<ScriptIntScalar, int> manOscIntDict = new Dictionary<ScriptIntScalar, int>();
		private List<Guid> _editedScalars = new List<Guid>();
		/// <summary>
		/// Negative infinity marks a double that has not yet been received from the instrument.
		/// </summary>
		private const double blankValue = Double.NegativeInfinity;
		#endregion

		/// <summary>
		/// Constructor for JamDMAScalar
		/// </summary>
		/// <param name="tartInstr"></param>
		public JamDMAScalar(ITartInstrument tartInstr)
		{
			this.tartInstr = tartInstr;
			tart = tartInstr.SuperTart;

			// check for temp ramp update status change from script
			tart.TartDic[CommonComponentsDef.RAM_TEMP_STATUS].OnValueChanged += onTempRampUpdStatusChng;

			//Setting up pool for Jam scalar group
			jamPool = new ScalarPool(JamBucketId)
			{
				TransactionManager = new TransactionManager()
			};

			initDicts();
			tartScalars = tartInstr.SuperTart.TartScalars;
			tartScalars.OnTartScalarIntChng += TartScalars_OnTartScalarIntChng;
			tartScalars.OnTartScalarDblChng += TartScalars_OnTartScalarDblChng;
		}

		// Non-zero status from RAM_TEMP_STATUS indicates big trouble on script side
		private void onTempRampUpdStatusChng(ITartWrap tw, CommonComponentsDef tdChng)
		{
			// Zero reports success; any other status is logged in hex at debug level after a
			// warning.
			Int32 status = (tart.TartDic[CommonComponentsDef.RAM_TEMP_STATUS] as TartValue).GetInt();
			if (status == 0)
				MainAppNotify.NotifyNoDialog(PublicInterfaces.Utils.Enums.NotificationLevel.Information, (ushort)(RheologyErrorCodes.ModifyTempRampError), Resources.ModifyTempRampSuccess);
			else
			{
				MainAppNotify.NotifyNoDialog(PublicInterfaces.Utils.Enums.NotificationLevel.Warning, (ushort)(RheologyErrorCodes.ModifyTempRampError), Resources.ModifyTempRampFailed);
				string tartMessage = string.Format(Resources.ModifyTempRampStatus, status.ToString("X"));
				MainAppNotify.NotifyNoDialog(PublicInterfaces.Utils.Enums.NotificationLevel.Debug, (ushort)(RheologyErrorCodes.ModifyTempRampError), tartMessage);
			}
		}

		/// <summary>
		/// Gets or sets ChangeFlag
		/// </summary>
		public bool ChangeFlag
		{
			get
			{
				lock (lockObj)
				{
					return _changeFlag;
				}
			}
			set
			{
				lock (lockObj)
				{
					_changeFlag = value;
				}
			}
		}

		/// <summary>
		/// Returns true if Manual Osc is active.  Active scalars from Manual Osc will update UI, however
		/// scalar changes done in Manual Osc will not be written back to the UI
		/// </summary>
		public bool EnabledFlag
		{
			get
			{
				bool flag = false;
				// initDicts seeds every int key with 0, so Manual Osc reads as inactive until the
				// instrument sends a status.
				if (manOscIntDict.ContainsKey(ScriptIntScalar.MAN_OSC_STATUS))  // ManOscStatus
					flag = manOscIntDict[ScriptIntScalar.MAN_OSC_STATUS] != 0 ? true : false;
				return flag;
			}
		}

		/// <summary>
		/// Gets or sets EditedScalars
		/// </summary>
		public List<Guid> EditedScalars
		{
			get
			{
				lock (lockObj)
				{
					// The lock covers only the reference swap; callers use the returned list
					// without the lock.
					return _editedScalars;
				}
			}
			set
			{
				lock (lockObj)
				{
					_editedScalars = value;
				}
			}
		}

		/// <summary>
		/// Event
		/// </summary>
		public event ScalarEditDone OnScalarEditDone;
		/// <summary>
		/// Delegate for a completed scalar edit
		/// </summary>
		/// <param name="jti"></param>
		/// <param name="s"></param>
		public delegate void ScalarEditDone(JamTestId jti, Scalar s);

		/// <summary>
		/// Zone Index
		/// </summary>
		public int ZoneIndex
		{
			get
			{
				int val = 0;
				if (manOscIntDict.ContainsKey(ScriptIntScalar.MAN_OSC_ZONE_INDEX))  // ManOscZoneIndex
					val = (Int32)manOscIntDict[ScriptIntScalar.MAN_OSC_ZONE_INDEX];
				return val;
			}
		}

		/// <summary>
		/// Sends edited end temperature and equilibration time to the running temperature ramp.
		/// </summary>
		/// <returns>true: input valid; false otherwise</returns>
		public bool ModifyTempRamp()
		{
			// Both values are read and sent together, even when only one of them was edited.
			if( EditedScalars.Contains(RheologyScalarIds.ProcedureEndTemperature) ||
				EditedScalars.Contains(RheologyScalarIds.ProcedureEquilibrationTimeAtEnd) )
			{
				double step_temp = jamPool.MainBucket[RheologyScalarIds.ProcedureEndTemperature].GetNumericValue();
				double step_eqt = jamPool.MainBucket[RheologyScalarIds.ProcedureEquilibrationTimeAtEnd].GetNumericValue();

				return TempRampHandler.ModifyRamp( this.tartInstr.SuperTart, step_temp, step_eqt ); 

			}
			else
			{
				// clear obsolete scalar IDs in case it comes from other script like ALC
				EditedScalars.Clear();
				// With neither scalar edited, nothing is sent and false is returned.
				return false;
			}
		}

		/// <summary>
		/// This function gets called from facility and UI to updates scalars with values from 
		/// the instrument.
		/// </summary>
		public void Refresh()
		{
			// Only doubles with a mapped scalar Id are written into the pool; the rest are read
			// and dropped.
			Array scriptids = Enum.GetValues(typeof(ScriptDblScalar));
			foreach (ScriptDblScalar key in scriptids)
			{
				double val = tartScalars.GetDouble((Int32)key);
				Guid scalarId = getScalarId(key);
				if (scalarId != Guid.Empty)
				{
					jamPool.MainBucket[scalarId].SetNumericValue(val);
				}
			}
		}

		private void TartScalars_OnTartScalarDblChng(TartScalarPoolDoubleEventArgs args)
		{
			if( Enum.IsDefined( typeof(ScriptDblScalar), args.ID ) ) 
			{
				lock (lockObj)
				{
					ScriptDblScalar scriptId = (ScriptDblScalar)args.ID;
					manOscDblDict[scriptId] = args.DVal;
					Guid scalarId = getScalarId(scriptId);
					if (scalarId != Guid.Empty)
					{
						if (jamPool.MainBucket.Contains(scalarId))
						{
							Scalar s = jamPool.MainBucket[scalarId];
							s.SetNumericValue(args.DVal);
							s.Visible = true;
							// A value from the instrument overrides a pending user edit, so the
							// scalar stops counting as edited.
							if (EditedScalars.Contains(s.Id))
								EditedScalars.Remove(s.Id);
						}
					}
					ChangeFlag = true; //to indicate that some scalar values were updated
				}
			}
		}

		private void TartScalars_OnTartScalarIntChng(TartScalarPoolIntEventArgs args)
		{
			if( Enum.IsDefined( typeof(ScriptIntScalar), args.ID ) ) 
			{			
				lock (lockObj)
				{
					ScriptIntScalar scriptId = (ScriptIntScalar)args.ID;
					manOscIntDict[scriptId] = args.IVal;
					// Among the int scalars, only the status change raises ChangeFlag.
					if (scriptId == ScriptIntScalar.MAN_OSC_STATUS)
						ChangeFlag = true; //to indicate that a scalar values was updated
				}
			}
		}

		#region IScalarViewable
		/// <summary>
		/// Visible scalars in Jam Pool
		/// </summary>
		public List<ScalarLocation> VisibleScalars
		{
			get
			{
				return jamPool.VisibleScalars;
			}
		}

		/// <summary>
		/// Returns Scalar when given a location
		/// </summary>
		/// <param name="location"></param>
		/// <returns></returns>
		public Scalar GetScalar(ScalarLocation location)
		{
			return jamPool.GetScalar(location);
		}
		#endregion

		#region ITransactionable
		/// <summary>
		/// Gets Events from JamPool
		/// </summary>
		public TransactedEventsManager Events
		{
			get { return jamPool.Events; }
		}

		/// <summary>
		/// Starts transaction
		/// </summary>
		/// <returns></returns>
		public int StartTransaction()
		{
			return jamPool.TransactionManager.StartTransaction();
		}
		/// <summary>
		/// Starts transaction
		/// </summary>
		/// <param name="exceptionOnTimeout"></param>
		/// <param name="milliSeconds"></param>
		/// <returns></returns>
		public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
		{
			return jamPool.TransactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
		}
		/// <summary>
		/// Ends transaction
		/// </summary>
		/// <returns></returns>
		public int EndTransaction()
		{
			return jamPool.TransactionManager.EndTransaction();
		}
		#endregion

		#region Init
		/// <summary>
		/// Creating Initial Dictionaries for scalar typed Man Osc scripts
		/// </summary>
		void initDicts()
		{
			// The dictionaries are rebuilt so that every enum member has a key, and later indexing
			// cannot throw.
			manOscIntDict = new Dictionary<ScriptIntScalar, Int32>();
			Array advval = Enum.GetValues(typeof(ScriptIntScalar));
			foreach (ScriptIntScalar key in advval)
				manOscIntDict.Add(key, 0);

			manOscDblDict = new Dictionary<ScriptDblScalar, double>();
			Array dblval = Enum.GetValues(typeof(ScriptDblScalar));
			foreach (ScriptDblScalar key in dblval)
				manOscDblDict.Add(key, blankValue);

			//Populating Jam pool with scalars			
			foreach (ScriptDblScalar key in manOscDblDict.Keys)
			{
				Guid scalarId = getScalarId(key);
				if (scalarId != Guid.Empty)
				{
					// Only doubles that map to a global scalar Id become pool scalars, currently
					// end temperature and equilibration time.
					jamPool.MainBucket.Add(scalarId);
					jamPool.MainBucket[scalarId].Visible = true;
				}
			}

			//Looping through all the scalars to set editable attribute and SuperValue Event Handler
			foreach (Scalar s in jamPool.MainBucket)
			{
				s.Editable = true;
				// Every pool scalar reports edits through one handler, which records its Id for
				// ModifyTempRamp.
				s.SuperValueChanged += s_SuperValueChanged;
			}
		}

		/// <summary>
		/// Listener Event for all scalars in Jam pool
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void s_SuperValueChanged(object sender, SuperValueChangedEventArgs e)
		{
			Scalar s = sender as Scalar;
			// Every edit is reported with TotalTime, whatever scalar changed.
			JamTestId JtdId = JamTestId.TotalTime;

			if (OnScalarEditDone != null)
				OnScalarEditDone(JtdId, s);

			//Don't add the same scalar Id twice to the list
			lock (lockObj)
			{
				if (!EditedScalars.Contains(s.Id))
					EditedScalars.Add(s.Id);
			}
		}

		/// <summary>
		/// Returns Global id for given Script Id
		/// </summary>
		/// <param name="scriptId"></param>
		/// <returns></returns>
		static Guid getScalarId(ScriptDblScalar scriptId)
		{
			switch (scriptId)
			{
				case (ScriptDblScalar)JamLib.EndTemperature:
					return RheologyScalarIds.ProcedureEndTemperature;
				case (ScriptDblScalar)JamLib.EQT_AT_END_OF_RAMP:
					return RheologyScalarIds.ProcedureEquilibrationTimeAtEnd;
				default:
					break;
			}
			return Guid.Empty;
		}
		#endregion

	}
}
