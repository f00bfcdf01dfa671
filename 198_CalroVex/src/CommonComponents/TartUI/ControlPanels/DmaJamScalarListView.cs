using System.Collections.Generic;
using System.Drawing;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.FormHelper.ScalarView;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.Utils;
using CalroVex.Common.LightListView;

namespace CalroVex.CommonComponents.TartUI.ControlPanels
    {
    /// <summary>
    /// List view of the DMA manual-oscillation scalars (JamDMAScalar): edits made in the value
    /// column are collected in the jam scalars' edit list, and each edited row shows the override
    /// icon until the instrument reports the value again.
    /// </summary>
    public class DmaJamScalarListView : ScalarListView
        {
        private readonly JamDMAScalar jamScalars;

        public DmaJamScalarListView(ITartInstrument instr)
            {
            AllowEditingValueColumn = true;
            ICE_enabled = true;

            Preferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;

            DisableSort = true;

            if (instr is IInstrumentDataSupport)
                {
                this.Limits = new List<ILimitsPool>();
                this.Limits.Add((instr as IInstrumentDataSupport).Limits);
                }

            SmallImageList.Images.Add(Resources.override_16);

            jamScalars = new JamDMAScalar(instr);
            Scalars = jamScalars;

            UseTreeExpanders = false;

            EditCompleted += onEditCompleted;
            }

        /// <summary>
        /// The DMA jam scalars shown in the list.
        /// </summary>
        public JamDMAScalar JamScalars
            {
            get { return jamScalars; }
            }

        /// <summary>
        /// Set when the scalars changed and the panel has to refresh.
        /// </summary>
        public bool ChangeFlag
            {
            get { return jamScalars.ChangeFlag; }
            set { jamScalars.ChangeFlag = value; }
            }

        /// <summary>
        /// True while the instrument's manual oscillation is on.
        /// </summary>
        public bool EnabledFlag
            {
            get { return jamScalars.EnabledFlag; }
            }

        /// <summary>
        /// The temperature zone (step) the instrument reports; empty when it reports none.
        /// </summary>
        public string StepString
            {
            get { return jamScalars.ZoneIndex > 0 ? jamScalars.ZoneIndex.ToString() : string.Empty; }
            }

        public void InitializeControl()
            {
            InitializeControl(true, true, false, false, StringAlignment.Center);
            ShowIcons = true;
            }

        /// <summary>
        /// Syncs each row's visibility with its scalar and shows the override icon on the edited
        /// rows, then relayouts once at the end.
        /// </summary>
        public void SetVis()
            {
            List<System.Guid> edited = jamScalars.EditedScalars;
            foreach (object d in LightData)
                {
                IObjectList olist = d as IObjectList;
                ScalarWrapper wrapper = olist as ScalarWrapper;
                if (wrapper != null)
                    {
                    wrapper.Visible = wrapper.Scalar.Visible;
                    olist.ImageIndex = edited.Contains(wrapper.Scalar.Id) ? (2) : -1;
                    }
                }
            AdjustAndUpdate();
            }

        private void onEditCompleted(IObjectList item, int columnChanged, int itemIndex)
            {
            ScalarWrapper wrapper = item as ScalarWrapper;
            if (wrapper != null && !jamScalars.EditedScalars.Contains(wrapper.Scalar.Id))
                {
                jamScalars.EditedScalars.Add(wrapper.Scalar.Id);
                }
            }
        }
    }
