/*
 * Mirrors the instrument's script scalars into a local editable ScalarPool and tracks which ones
 * the user has edited. Double and integer values arrive through tartScalars change events. These
 * update the cached dictionaries and, for the two mapped doubles (ramp end temperature and
 * equilibration time at end), the matching local scalars. Both handlers run under lockObj and set
 * ChangeFlag. User edits are recorded in EditedScalars and announced through OnScalarEditDone, and
 * ModifyTempRamp sends the edited ramp-end values to the instrument. A value arriving from the
 * instrument removes its scalar from the edited list. Temperature ramp status changes are posted
 * as notifications.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using CalroVex.AresLink;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using Toc09Def = CalroVex.AresLink.Toc09Def;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public class JamDMAScalar : IScalarsViewable, ITransactionable
    {
        #region scalar edit code

        public delegate void ScalarEditDone ( JamTestId jti, Scalar s);

        /// <summary>
        /// Raised by s_SuperValueChanged for every change to a local scalar, always with
        /// JamTestId.TotalTime.
        /// </summary>
        public event ScalarEditDone OnScalarEditDone;

        #endregion scalar edit code

        #region private class methods and members

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="tartInstr"></param>
        public JamDMAScalar(ITartInstrument tartInstr)
        {
            this.tartInstr = tartInstr;
            tart = tartInstr.SuperTart;

            tart.TartDic[Toc09Def.TocDef.TEMP_RAMP_STATS].OnValueChanged += onTempRampUpdStatusChng;
            // Order matters: jamPool must exist before initDicts adds scalars to its bucket. The
            // tartScalars handlers are attached only after initDicts has rebuilt the dictionaries
            // they write to.
            jamPool = new ScalarPool(JamBucketId) {TransactionManager = new TransactionManager() };
            initDicts();

            tartScalars = tartInstr.SuperTart.TartScalars;
            tartScalars.OnTartScalarIntChng += TartScalars_OnTartScalarIntChng;
            tartScalars.OnTartScalarDblChng += TartScalars_OnTartScalarDblChng;
        }

        private void onTempRampUpdStatusChng(ITartWrap tw, Toc09Def.TocDef tdChng)
        {
            // The status is shown in hexadecimal, so 26 becomes "1A", and posted as an event with
            // no dialog.
            int xxx = tart.TartDic[Toc09Def.TocDef.TEMP_RAMP_STATS ].GetInt();
            string text = string.Format( Resources.ModifyTempRampStatus , xxx.ToString("X"));
            Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Event, (ushort)AppException.AppCommon_ScreenViews, text );
        }

        /// <summary>
        /// Set to true by both change handlers; nothing in this class clears it.
        /// </summary>
        public bool ChangeFlag
        {
            get 
            {
                lock(lockObj)
                {
                    return _changeFlag ;
                }
            }
            set 
            {
                lock(lockObj)
                {
                    _changeFlag = value;
                }
            }
        }

        public bool EnabledFlag
        {
            get
            {
                // ManOscState is seeded with 0 by initDicts, so this stays false until the
                // instrument reports a nonzero state.
                bool ret = false;
                if ( manOscIntDict.ContainsKey(ScriptIntScalar.ManOscState))
                    ret =  manOscIntDict[ ScriptIntScalar.ManOscState] != 0;  

                return ret;
            }
        }

        public List<Guid> EditedScalars
        {
            // The lock covers only fetching or replacing the list reference. Contains, Add, Remove
            // and Clear on the returned list run outside it.
            get 
            {
                lock(lockObj)
                {
                    return  _editedScalars;
                }
            }
            set 
            { 
                lock(lockObj)
                {
                    _editedScalars = value;
                }
            }
        }
        public int ZoneIndex 
        {
            get
            {
                // Cached ManOscTempZone; 0 until an integer change event arrives.
                int ret = 0;
                if ( manOscIntDict.ContainsKey(ScriptIntScalar.ManOscTempZone))
                    ret =  manOscIntDict[ ScriptIntScalar.ManOscTempZone];

                return ret;
            }
        }

        public bool ModifyTempRamp()
        {
            // Acts only when one of the two ramp-end scalars was edited. Both current values are
            // then sent together, so editing just the end temperature also resends the
            // equilibration time.
            if ( EditedScalars.Contains (RheologyScalarIds.ProcedureEndTemperature ) || 
                 EditedScalars.Contains ( RheologyScalarIds.ProcedureEquilibrationTimeAtEnd) )
            {
                double endTemp = jamPool.MainBucket [ RheologyScalarIds.ProcedureEndTemperature].GetNumericValue();
                double eqlTimeEnd = jamPool.MainBucket [ RheologyScalarIds.ProcedureEquilibrationTimeAtEnd].GetNumericValue();

                // The edited list is left as it is here. Entries drop out when the instrument
                // reports the new values through TartScalars_OnTartScalarDblChng.
                return TempRampHandler.ModifyRamp ( tartInstr.SuperTart, endTemp, eqlTimeEnd);
            }
            else
            {
                // With no ramp-end edit, any other recorded edits are discarded.
                EditedScalars.Clear();
                return false;
            }
        }

        #endregion private class methods and members

        #region interface methods

        public void Refresh()
        {
            // Reads every double script scalar from the instrument. Only those mapped by
            // getScalarId reach the local bucket.
            Array values = Enum.GetValues(typeof(ScriptDblScalar));

            foreach (ScriptDblScalar scriptScalarDef in values)
            {
                double val = tartScalars.GetDouble((int)scriptScalarDef, -1); // -1 indicates not a vector
                Guid guid = getScalarId ( scriptScalarDef);
                
                if (guid != System.Guid.Empty)
                {
                    jamPool.MainBucket[guid].SetNumericValue(val);
                }
            }
        }

        private void TartScalars_OnTartScalarDblChng(AresLink.TartDBWrapper.TartScalarPoolDoubleEventArgs args)
        {
            // IDs outside ScriptDblScalar are ignored before the cast.
            if ( Enum.IsDefined (typeof(ScriptDblScalar), args.ID) )
            {
                lock (lockObj)
                {
                    ScriptDblScalar scriptScalarDef = (ScriptDblScalar)args.ID;
                    // Every defined value is cached, including those with no local scalar.
                    manOscDblDict [ scriptScalarDef] = args.DVal;
                    Guid id = getScalarId ( scriptScalarDef);
                    if (id != System.Guid.Empty)
                    {
                        if (jamPool.MainBucket.Contains( id ) )
                        {
                            Scalar scalar = jamPool.MainBucket [ id ];
                            scalar.SetNumericValue(args.DVal);
                            scalar.Visible = true;
                            // A value from the instrument supersedes the user's edit, so the
                            // scalar is no longer pending.
                            if ( EditedScalars.Contains (scalar.Id) )
                                EditedScalars.Remove ( scalar.Id );
                        }
                    }
                    // The setter takes lockObj again. Monitor locks are reentrant on the same
                    // thread, so this does not block.
                    ChangeFlag = true;
                }
            }
        }

        private void TartScalars_OnTartScalarIntChng(AresLink.TartDBWrapper.TartScalarPoolIntEventArgs args)
        {
            if (  Enum.IsDefined (typeof(ScriptIntScalar), args.ID) )
            {
                lock (lockObj)
                {
                    ScriptIntScalar scriptScalarDef = (ScriptIntScalar)args.ID;
                    // This cache is what EnabledFlag and ZoneIndex read.
                    manOscIntDict[ scriptScalarDef ] = args.IVal;
                    
                    if ( scriptScalarDef == ScriptIntScalar.ManOscState  )
                    {
                        // this changes buckets a whole component levels higher so go ahead and set flag for that one where there is no collision
                        ChangeFlag = true;
                    }
                }
            }
        }

        public List<ScalarLocation> VisibleScalars
        {
            get 
            {
                return jamPool.VisibleScalars; 
            }
        }
        
        public Scalar GetScalar( ScalarLocation location)
        {
            return jamPool.GetScalar( location);
        }

        public TransactedEventsManager Events { get { return jamPool.Events; } }

        /// <summary>
        /// Transactions go straight to the TransactionManager created with jamPool in the
        /// constructor.
        /// </summary>
        public int StartTransaction()
        {
            return jamPool.TransactionManager.StartTransaction();
        }

        public int StartTransaction ( bool exceptionOnTimeout, int milliSeconds ) 
        {
            return jamPool.TransactionManager.StartTransaction ( exceptionOnTimeout, milliSeconds);
        }

        public int EndTransaction()
        {
            return jamPool.TransactionManager.EndTransaction();
        }

        #endregion interface methods

        #region private class methods and members

        private readonly ITartInstrument tartInstr;
        private readonly ISuperTartDB tart;

        private readonly ITartScalarPool tartScalars;

        private ScalarPool jamPool;

        private readonly object lockObj = new object();
        private bool _changeFlag;

        /// <summary>
        /// These initial instances are replaced by initDicts during construction.
        /// </summary>
        private Dictionary<ScriptDblScalar,double> manOscDblDict = new  Dictionary<ScriptDblScalar,double>();
        private Dictionary<ScriptIntScalar,int> manOscIntDict = new  Dictionary<ScriptIntScalar,int>();
        private List<Guid> _editedScalars = new List<Guid>();

        private void initDicts()
        {
            // Every enum member gets an entry, so later key lookups cannot miss. Integers start at
            // 0 and doubles at blankValue.
            manOscIntDict = new  Dictionary<ScriptIntScalar,int>();
            foreach ( var val in Enum.GetValues( typeof(ScriptIntScalar)))
                manOscIntDict.Add( (ScriptIntScalar)val, 0);
                
            manOscDblDict = new  Dictionary<ScriptDblScalar,double>();
            foreach ( var val in Enum.GetValues( typeof(ScriptDblScalar)))
                manOscDblDict.Add( (ScriptDblScalar)val, blankValue);

            // Only mapped keys get a scalar, so the bucket holds just the end temperature and
            // equilibration time.
            foreach(ScriptDblScalar  key in manOscDblDict.Keys )
            {
                Guid guid = getScalarId(key);
                if ( guid != Guid.Empty )
                {
                    jamPool.MainBucket.Add( guid );
                    jamPool.MainBucket[guid].Visible = true;
                }
            }
           

            // Every scalar in the bucket becomes editable and reports its changes to
            // s_SuperValueChanged.
            foreach (Scalar s in jamPool.MainBucket)
            {
                s.Editable = true;
                s.SuperValueChanged += s_SuperValueChanged; 
            }
        }

        private static Guid JamBucketId = new Guid("F8C495C5-A78C-4CEB-A74C-125CB4429A94");

        /// <summary>
        /// Negative infinity marks a double that has not yet been received from the instrument.
        /// </summary>
        private const double blankValue = Double.NegativeInfinity;

        private void s_SuperValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            Scalar s = sender as Scalar;

            JamTestId jti = JamTestId.TotalTime;
            // The event is raised before the edit is recorded, and outside lockObj.
            OnScalarEditDone?.Invoke( jti, s);

            lock (lockObj)
            {
                // Each id is recorded once, however many times it changes.
                if ( ! EditedScalars.Contains ( s.Id) )
                    EditedScalars.Add ( s.Id );
            }
        }

        private static Guid getScalarId ( ScriptDblScalar scriptId)
        {
            switch ( scriptId)
            {
                // these are from subset moved into procedure scalar bucket.  Start temp is TestArbyWaveSetp elsewhere
                case ScriptDblScalar.TemperatureRampEndValue:    
                    return RheologyScalarIds.ProcedureEndTemperature;

                case ScriptDblScalar.TemperatureEquilibrationTimeAtEnd:
                    return RheologyScalarIds.ProcedureEquilibrationTimeAtEnd;
            }

            // Guid.Empty means no local scalar, and every caller tests for it.
            return System.Guid.Empty;
        }
        #endregion private class methods and members

    }
}
