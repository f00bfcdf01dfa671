/*
 * Base for calibration routines that write values into instrument registers through the tart
 * database. Subclasses implement the init, reset, end and commit steps. The register helpers
 * forward to RegValueHelper, taking values either directly or from bucket scalars.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Rheology.ARES.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public abstract class AresCalWrapper : InstrControlBase, IAresCal, ITartInstrControlBase
    {


        protected ISuperTartDB tart;
        protected TartValueScalarDictionary tvsd;

        public abstract void InitCal();
        public abstract void ResetCal();
        public abstract void EndCal();
        public abstract void CommitCal();

        protected AresCalWrapper(IInstrument instr, Guid id) :
            base(instr, id)
        {
        }

        /// <summary>
        /// Calibration is allowed only when an instrument is attached and that instrument is the
        /// master.
        /// </summary>
        public virtual bool CanCalibrate
        {
            get
            {
                if (instr == null) return false;
                return instr.IsMaster;
            }
        }

        protected void setIntReg(int regInd, int iVal)
        {
            RegValueHelper.SetIntReg(Tart, regInd, iVal);
        }

        protected void setDblReg(int regInd, double dVal)
        {
            RegValueHelper.setDblReg(Tart, regInd, dVal);
        }

        /// <summary>
        /// The scalar id must be in Bucket. Its numeric value is written as is here, and multiplied
        /// by scaleFactor in the overload below.
        /// </summary>
        protected void setDblReg(Guid id, int regInd)
        {
            RegValueHelper.setDblReg(Tart, regInd, Bucket[id].GetNumericValue());
        }

        protected void setDblReg(Guid id, int regInd, double scaleFactor)
        {
            RegValueHelper.setDblReg(Tart, regInd, Bucket[id].GetNumericValue() * scaleFactor);
        }

        /// <summary>
        /// Resolved from the instrument on every read, so the instrument must implement
        /// ITartInstrument; all the register helpers go through this property.
        /// </summary>
        public ISuperTartDB Tart
        {
            get { return (instr as ITartInstrument).SuperTart; }
        }

        public TartValueScalarDictionary TartScalarDic
        {
            get { return tvsd; }
        }
    }
}
