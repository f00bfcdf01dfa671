/*
 * Base options page for an ARES G2 instrument. The instrument constructor stores the instrument,
 * copies its two calibration permissions and builds a ScalarVariableHelper over its control
 * scalars. Subclasses use that helper in InitFields to load their controls and in SaveDataChanges
 * to write them back. A layout handler that subclasses attach to their panel decides when
 * InitFields runs again. The combo text, header base and form members throw until a subclass
 * overrides them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.Options
{
     public partial class AresOptionsBase : UserControl, IOptionSubForm, IAresPanelParent
    {
		protected AresG2Instrument ares;
        protected ScalarVariableHelper svh;

        /// <summary>
        /// Copied once from the instrument at construction, so later changes on the instrument are
        /// not seen here.
        /// </summary>
        protected bool canCalibrate { get; set; }
        protected bool canServiceCalibrate { get; set; }
        protected bool InUpdate { get; set; }

        protected ErrorProvider errorProvider = null;

        public AresOptionsBase()
		{
			InitializeComponent();
            InUpdate = false;
        }

        public AresOptionsBase(AresG2Instrument ares)
        {
			this.ares = ares;
            canCalibrate = ares.CanUserCalibrate;
            canServiceCalibrate = ares.CanServiceCalibrate;
            svh = new ScalarVariableHelper(ares.ControlScalars);
        }

        public virtual void InitFields()
        {
        }

		public virtual void SaveDataChanges()
		{
		}

        public virtual ScalarPool AresScalars
        {
            get
            {
                return ares.ControlScalars;
            }
        }

        /// <summary>
        /// The sender is the panel whose Layout fired. A panel named "ARESInfoOptions" refreshes
        /// only when the layout came from Visible changing while this control is visible. Any other
        /// sender, including one that fails the cast, refreshes on every layout pass.
        /// </summary>
        protected void AresOptionsBase_Layout(object sender, LayoutEventArgs e)
        {
            AresOptionsPanel pnl = sender as AresOptionsPanel;
            if (pnl != null && pnl.PanelName == "ARESInfoOptions")
            {
                if (e.AffectedProperty == "Visible" && this.Visible)
                {
                    InitFields();
                }
            }
            else
            {
                InitFields();
            }
        }

        #region IOptionSubForm Members
        public virtual string ComboListString
        {
            get 
            {
                throw new NotImplementedException();
            }
        }

        public virtual System.Drawing.Image PictureHeader
        {
            get { return TartUI.Properties.Resources.Computer; }
        }

        /// <summary>
        /// Puts the instrument name in front: a name "A" and a labelHeaderBase of "B" give "A: B".
        /// </summary>
        public virtual string LabelHeader
        {
            get { return ares.TartUI.InstrumentName + ": " + labelHeaderBase; }
        }
        public virtual string labelHeaderBase
        {
            get 
            {
                throw new NotImplementedException();
            }
        }

        public virtual Panel OptionForm 
        {
            get
            {
                throw new NotImplementedException();
            }
        }
        #endregion

        public virtual void DialogClosed()
        {
        }

    }
}
