using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.FormHelper.ScalarView;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.Utils;
using CalroVex.Common.LightListView;

namespace CalroVex.CommonComponents.TartUI.G3.ControlPanels
    {
    /// <summary>
    /// List view of the instrument's jam vector scalars, with an icon on each row whose scalar is
    /// overridden.
    /// </summary>
    public class JamScalarListView : ScalarListView
        {
        #region Private Members

        private readonly ITartInstrument instr;

        private JamScalarList jamList;

        #endregion Private Members

        public JamScalarListView(ITartInstrument instr)
            {
            AllowEditingValueColumn = true;
            ICE_enabled = true;

            this.instr = instr;
            // Requires MainApp.App to implement IVariablesApp; the cast fails at construction
            // otherwise.
            Preferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;

            DisableSort = true;

            // Limits are only set when the instrument supports instrument data; otherwise they are
            // left as the base class provides.
            if(instr is IInstrumentDataSupport)
                {
                this.Limits = new List<ILimitsPool>();
                this.Limits.Add((this.instr as IInstrumentDataSupport).Limits);
            }


            SmallImageList.Images.Add(Resources.override_16);
            
            // JamVector reads instr.JamVector, so instr must be assigned above before this line
            // runs.
            Scalars = (IScalarsViewable)JamVector;
            jamList = (JamVector as JamScalarList);
            jamList.OnScalarEditDone += new JamScalarList.ScalarEditDone(jsl_OnScalarEditDone);


            UseTreeExpanders = false;

            }

        private void jsl_OnScalarEditDone(JamTestId jti, Scalar s)
            {
            SetVis();
            }

        protected override void Dispose(bool disposing)
            {
            if (disposing && jamList != null)
                {
                jamList.OnScalarEditDone -= new JamScalarList.ScalarEditDone(jsl_OnScalarEditDone);
                jamList = null;
                }
            base.Dispose(disposing);
            }



        public void InitializeControl()
            {
            InitializeControl(true, true, false, false, StringAlignment.Center);
            ShowIcons = true;
            }


        public IJamVector JamVector
            {
            get
                {
                return instr.JamVector;
                }
            }

        /// <summary>
        /// Syncs each row's visibility with its scalar and shows the override icon, then relayouts
        /// once at the end.
        /// </summary>
        public void SetVis()
        {
            foreach (object d in LightData)
                {
                IObjectList olist = d as IObjectList;
                ScalarWrapper wrapper = olist as ScalarWrapper;
                if (wrapper != null)
                    {

                    wrapper.Visible = wrapper.Scalar.Visible;

                    JamState state = JamVector.GetScalarJamState(wrapper.Scalar);
                    // Index 2 is the override icon; it relies on the image list already holding
                    // two images before the one added in the constructor.
                    olist.ImageIndex = state == JamState.Override ? (2) : -1;
                    }
                }
            AdjustAndUpdate();
        }

        private void clearImages()
        {
            foreach (object d in LightData)
            {
                IObjectList olist = d as IObjectList;
                olist.ImageIndex = -1;
            }
            AdjustAndUpdate();
        }

        }
    }
