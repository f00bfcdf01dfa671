/*
 * Abstract base for instrument calibration controls. Subclasses implement the init, reset, end and
 * commit steps and use the helpers here to write integer and double registers to the instrument
 * database. Every register write goes through RegValueHelper with the database fetched from the
 * instrument at the time of the call.
 */
using System;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public abstract class AresCalWrapper : InstrControlBase, IAresCal, ITartInstrControlBase
    {
        #region Protected Data Members
        protected ISuperTartDB tart;
        protected TartValueScalarDictionary tvsd;
 
        #endregion

        #region IAresCal
        public abstract void InitCal();
        public abstract void ResetCal();
        public abstract void EndCal();
        public abstract void CommitCal();
        #endregion


        #region Constructor
        protected AresCalWrapper(IInstrument instr, Guid id)
            : base(instr, id)
        {
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Calibration is allowed only when an instrument is attached and it is the master.
        /// </summary>
        public virtual bool CanCalibrate
        {
            get 
            {
                if (instr == null) return false;
                return instr.IsMaster;
            }
        }

        #endregion

        #region Protected Methods
        protected void setIntReg(int regInd, int iVal)
        {
            RegValueHelper.SetIntReg(Tart, regInd, iVal);
        }

        protected void setDblReg(int regInd, double dVal)
        {
            RegValueHelper.setDblReg(Tart, regInd, dVal);
        }

        /// <summary>
        /// Writes the numeric value of the bucket scalar with this id; the id must exist in Bucket.
        /// </summary>
        protected void setDblReg(Guid id, int regInd)
        {
            RegValueHelper.setDblReg(Tart, regInd, ((SuperValue) Bucket[id]).GetNumericValue());
        }

        /// <summary>
        /// Scales before writing. Example: a scalar value of 2.5 with scaleFactor 1000 writes 2500.
        /// </summary>
        protected void setDblReg(Guid id, int regInd,double scaleFactor)
        {
            RegValueHelper.setDblReg(Tart, regInd, ((SuperValue)Bucket[id]).GetNumericValue()*scaleFactor);
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Read from the instrument on each access rather than from the protected tart field; instr
        /// must implement ITartInstrument.
        /// </summary>
        public ISuperTartDB Tart
        {
            get { return (instr as ITartInstrument).SuperTart; }
        }

        /// <summary>
        /// Returns tvsd as assigned by a subclass; it stays null if no subclass sets it.
        /// </summary>
        public TartValueScalarDictionary TartScalarDic
        {
            get { return tvsd; }
        }

        #endregion


        #region ITartInstrControlBase Members

        /// <summary>
        /// The explicit interface members forward to the base class implementations.
        /// </summary>
        InstrumentType ITartInstrControlBase.InstrType
        {
            get { return base.InstrType; }
        }


        void ITartInstrControlBase.MergeOptions(ScalarBucket destBucket)
        {
            base.MergeOptions(destBucket);
        }

        bool ITartInstrControlBase.IsOptionScalar(Guid id)
        {
            return base.IsOptionScalar(id);
        }

        #endregion
    }
}
