using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;
using System.IO;

using CalroVex;
using CalroVex.UIComponents;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.Misc.CustomControls;
using CalroVex.Thermal.Common;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.Utils;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PublicInterfaces;
using System.Linq;

namespace CalroVex.ThermalGeneral.TAMethodEditor
{
    public class TAMethodForm : Form, ITATableViewEvents
    {
        #region vars and properties
        public static SelectSignalForm selectSignalForm;
        iiAccessor accessor;
        ListViewItem[] col;
        bool cutClicked;
        bool copyClicked;
        bool editingMode;
        object procedure;
        List<ControlObj> orgLayout;
        Timer timerSegmentFocusViewCheck;
        private bool validating;
        private TAStringSet procedureStatus;
        private iiAccessor instEventSource;
        private iiAccessor designEventSource;
        private IAccessorEvents accessorEventsForm;

        private readonly IThermalInstrument instrument;
        private string lastMode = "";
        private string lastTestType = "";

        private System.ComponentModel.IContainer components = null;
        private CalroVex.UIComponents.TAPanel DesPanel;
        private System.Windows.Forms.Button btnSaveMethodToFile;
        private System.Windows.Forms.Button btOpenMethodFromFile;
        private System.Windows.Forms.TabControl methodTabCtrl;
        private System.Windows.Forms.TabPage tabMethod;
        internal TAEditableListView lvSegments;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.TabPage tabTemplate;
        private System.Windows.Forms.ImageList smallImages;
        private System.Windows.Forms.ContextMenuStrip lvMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem lvMenuItemInsert;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem lvMenuItemCut;
        private System.Windows.Forms.ToolStripMenuItem lvMenuItemCopy;
        private System.Windows.Forms.ToolStripMenuItem lvMenuItemPaste;
        private System.Windows.Forms.ToolStripMenuItem lvMenuItemDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem lvMenuItemSelectAll;
        private System.Windows.Forms.ToolStripMenuItem lvMenuItemDeleteAll;
        private System.Windows.Forms.Button btnSegMoveDown;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnSegMoveUp;
        private System.Windows.Forms.Button btnClearAll;
        private CalroVex.UIComponents.TAListView lvSegmentSource;
        private System.Windows.Forms.ColumnHeader segmentHd;
        private System.Windows.Forms.ImageList SegmentImages;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txMethodName;
        private System.Windows.Forms.Label lblTest;
        private TARpcDataLink TestInfoRpcDataLink;
        private System.Windows.Forms.SplitContainer methodSplitContainer;
        private System.Windows.Forms.Button btnSelectSignals;
        private TARpcDataLink MethodDataLink;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label2;
        internal System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton buttonGotoSelectedSegment;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton buttonGoToNext;
        private System.Windows.Forms.ToolStripButton buttonEditSegmentList;
        private System.Windows.Forms.Panel panelAdvanced;
        private CalroVex.Misc.CustomControls.ControlExpander advancedExpander;
        private System.Windows.Forms.Panel panelListViewControl;
        private System.Windows.Forms.ImageList imageList20;
        private System.Windows.Forms.Panel pnlTest;
        private System.Windows.Forms.TextBox txTemplateName;
        private System.Windows.Forms.TabPage tabTempSegments;
        internal TAMethodEditListView lvTemplateMethod;
        public System.Windows.Forms.ComboBox cmbTests;
        private System.Windows.Forms.Button btnSaveSignalLists;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button btnTest;
        internal System.Windows.Forms.Button btnEditMethod;
        public System.Windows.Forms.ComboBox cmbMode;
        private System.Windows.Forms.ContextMenuStrip lvCopyOnlyMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;

        public Panel PnlTest
        {
            get { return pnlTest; }//pnlTest - template layout from inst.
        }

        public ErrorProvider ErrorProvider
        {
            get { return errorProvider; }
        }

        public ToolTip ToolTip1
        {
            get { return toolTip1; }
        }

        public iiAccessor Accessor
        {
            get { return accessor; }
        }

        public string ErrorString { get; set; }

        public bool EditingMode
        {
            get { return editingMode; }
        }

        public object Procedure
        {
            get { return procedure; }
            set { procedure = value; }
        }

        public object Segments
        {
            get
            {
                if (accessor.CurrentProcedure == null) return null;

                object testOb = iiAccessor.GetObjectField("Test", accessor.CurrentProcedure);
                return iiAccessor.GetSegmentList(testOb);
            }
            set
            {
                object testOb = iiAccessor.GetObjectField("Test", accessor.CurrentProcedure);
                if (testOb != null)
                    iiAccessor.SetObjectField("Segments", testOb, new[] { value });//use default camel type mapping
            }
        }

        #endregion

        #region constructors

        public TAMethodForm(Control parent, Form mainForm, iiAccessor accessor, IThermalInstrument instrument)
        {
            this.accessor = accessor;
            this.instrument = instrument;
            InitializeComponent();

            pnlTest.ContextMenu = new ContextMenu();
            if (iiAccessor.GetUserLevel(accessor) == UserLevels.Operator || iiAccessor.GetUserLevel(accessor) == UserLevels.laboratory_technician)
            {
                btnEditMethod.Visible = false;//explicitly disable operator to edit/modify method parameters
            }

            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            if (parent != null)
            {
                SetTopLevel(false);//it must be called before the parent is set
                parent.Controls.Add(this);
                Parent = parent;
            }
            
            if (mainForm == null)
            {
                throw new ArgumentNullException(nameof(mainForm));
            }
            
            Visible = true;
            
            //monitor the procedure status of the instrument when an experiment is running
            if (accessor.IsInstAccessor())
            {
                if (iiAccessor.GetStatusObject("ProcedureStatus") is TAStringSet status)
                {
                    status.ValueChanged += status_ValueChanged;
                    procedureStatus = status;
                }
            }

            if (!accessor.IsDataFileAccessor())
            {
                iiAccessor iistend = iiAccessor.GetInstAccessor(accessor.Startup);
                if (iistend != null)
                {
                    iistend.SelectedSequenceChanged += OnSelectedSequenceChanged;
                    iistend.SelectedProcedureChanged += OnSelectedProcedureChanged;
                    iistend.ProcContentChanged += accessor_ProcContentChanged;
                    iistend.ProcedureListModified += AccessorProcedureListModified;
                    instEventSource = iistend;
                }
                iistend = iiAccessor.GetDesignAccessor(accessor.Startup);
                if (iistend != null)
                {
                    iistend.SelectedSequenceChanged += OnSelectedSequenceChanged;
                    iistend.SelectedProcedureChanged += OnSelectedProcedureChanged;
                    iistend.ProcContentChanged += accessor_ProcContentChanged;
                    designEventSource = iistend;
                }

                if (ParentForm is IAccessorEvents frm)
                {
                    frm.InstAccessorChanged += TAMethodForm_InstAccessorChanged;
                    accessorEventsForm = frm;
                }

            }

            pnlTest.Disposed += pnlTest_Disposed;
            panelAdvanced.Controls.Clear();
            instrument.LoadPostAdvancedForm(panelAdvanced);
        }

        private void AccessorProcedureListModified(object sender, ProcedureListEventArgs e)
        {
            // Update any post run actions in the template controls
            if (cmbTests.Tag is TATemplateListSet )
            {
                TATemplateListSet ts = (TATemplateListSet)cmbTests.Tag;
                if (ts.selections[0] >= 0 && (ts.items[ts.selections[0]] == "Trios.DSC.PostCalibrationAction" || ts.items[ts.selections[0]] == "Trios.TGA.PostCalibrationAction"))
                {
                    PostRunAction.UpdatePostActionRunNumbersInControls();
                }
            }
        }

        private void status_ValueChanged(object sender, TADataSet<string>.DataSetValueChangedEventArgs e)
        {
            SetFormControlsReadOnly();
        }

        private void pnlTest_Disposed(object sender, EventArgs e)
        {
        }

         void accessor_ProcContentChanged(object sender, ProcedureContentChangedEventArgs e)
        {
            if (sender == this) return;
            if (e.MethodName.IndexOf(".Test.Segments", StringComparison.Ordinal) > 0)
                fillSegmentListView(accessor.CurrentSegments);
            else if (e.MethodName.IndexOf(".TestInfo.InstrumentMode", StringComparison.Ordinal) > 0 || e.MethodName.IndexOf(".TestInfo.TestType", StringComparison.Ordinal) > 0)
            {
                resetLayout();
                TestInfoRpcDataLink.GetAllDataFromAccessor(accessor, accessor.CurrentTestInfo, true);
                if (e.MethodName.IndexOf("InstrumentMode", StringComparison.Ordinal) > 0)
                    OnSelectModeChanged(cmbMode, EventArgs.Empty);
                fillTestsCombo(cmbMode, ref lastMode, cmbTests, accessor);
                cmbTests.SelectedIndex = cmbTests.FindStringExact(accessor.GetInstString(txTemplateName.Text));
                OnSelectTestsChanged(cmbTests, EventArgs.Empty);
            }
        }

        void resetLayout()
        {
            if (txTemplateName.Text == "Common.Template.Custom")
            {
                if (methodTabCtrl.Controls.Contains(tabTemplate))
                    methodTabCtrl.Controls.Remove(tabTemplate);
                if (methodTabCtrl.Controls.Contains(tabTempSegments))
                    methodTabCtrl.Controls.Remove(tabTempSegments);
                if (!methodTabCtrl.Controls.Contains(tabMethod))
                    methodTabCtrl.Controls.Add(tabMethod);
                btnEditMethod.Visible = true;
            }
            if (orgLayout == null || orgLayout.Count == 0) return;
            foreach (var co in orgLayout)
            {
                string name = co.Name;
                Control c = Controls[name] as Control;
                if (c != null)
                {
                    c.Text = co.Text;
                    c.Location = co.Location;
                    c.Size = co.Size;
                    c.Visible = co.Visible;
                    if( c is TextBox )(c as TextBox).ReadOnly = co.ReadOnly;
                }
            }
            orgLayout.Clear();
            
        }

        void setLayout()
        {
            if (accessor.CurrentMethod == null || accessor.IsDataFileAccessor()) return;
            string layoutstr = ""; 
            TAStringSet ss = iiAccessor.GetObjectField("Layout", accessor.CurrentMethod) as TAStringSet;
            if( ss != null )
                layoutstr = ss.value.Trim();
            //Trios.DSC/TGA.Template.Custom
            if (string.IsNullOrEmpty(layoutstr) || (iiAccessor.GetObjectProperty("_TestType", accessor.CurrentTestInfo) as string) == "Common.Template.Custom")
            {
                if (methodTabCtrl.Controls.Contains(tabTemplate))
                    methodTabCtrl.Controls.Remove(tabTemplate);
                if (methodTabCtrl.Controls.Contains(tabTempSegments))
                    methodTabCtrl.Controls.Remove(tabTempSegments);
                if (!methodTabCtrl.Controls.Contains(tabMethod))
                    methodTabCtrl.Controls.Add(tabMethod);
                btnEditMethod.Visible = true;
                return;
            }

            if (methodTabCtrl.Controls.Contains(tabMethod))
                methodTabCtrl.Controls.Remove(tabMethod);
            if (!methodTabCtrl.Controls.Contains(tabTemplate))
                methodTabCtrl.Controls.Add(tabTemplate);

            if (pnlTest.IsDisposed)
                RecreatePnlTest();//we got it disposed after load a template from design view and then switch back to another 

            if (!methodTabCtrl.Controls.Contains(tabTempSegments))
                methodTabCtrl.Controls.Add(tabTempSegments);


            btnEditMethod.Visible = false;
            
            if( orgLayout != null && orgLayout.Count > 0 ) return;
            orgLayout = new List<ControlObj>();
            List<ControlObj> objs = iiAccessor.DeserializeXmlStringToObject(typeof(List<ControlObj>), layoutstr, accessor.Startup.InstType, false ) as List<ControlObj>;
            if (objs == null) return;

            UpdateMethodSegments();//load
            
            if (MainApp.App.Guardian == null || MainApp.App.Guardian != null && !MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.Modify_SaveProceduresSettingGuid))
            {
                foreach (Control c in tabTemplate.Controls)
                    c.Enabled = false;
                foreach (Control c in panelAdvanced.Controls)
                    c.Enabled = false;
                cmbMode.Enabled = false;
                cmbTests.Enabled = false;
                txMethodName.Enabled = false;
            }
            return;
        }

        void RecreatePnlTest()
        {
            pnlTest = new Panel();
            tabTemplate.Controls.Add(pnlTest);
            pnlTest.BackColor = SystemColors.Window;
            pnlTest.Location = new Point(16, 17);
            pnlTest.Name = "pnlTest";
            pnlTest.Padding = new Padding(5, 10, 5, 10);
            pnlTest.Size = new Size(499, 274);
            pnlTest.TabIndex = 23;
            pnlTest.ContextMenu = new ContextMenu();
        }

        #endregion

        #region method templates
        //two steps critical for accuracy - pass parameters to segments, reset layout(storageded resource) by orgLayout
        public void OnValidateData(object sender, CancelEventArgs e)
        {
            if (validating) return;
            validating = true;

            bool needToUpdateLayout = false;

            Control ctl = sender as Control;
            if (ctl != null && ctl.Tag == null )//a template's embeded action control
            {
                TAMethodHelper.ProcessControlEmbeddedAction(sender as Control);
            }
            else//a template control
            {
                string errString = "";
                bool hasErr = false;
                ErrorProvider errorProvider = this.errorProvider;
                Control c = sender as Control;
                if (c != null)
                {
                    ControlObj co = TAMethodHelper.GetAControlObject(c.Name, accessor.CurrentMethod);
                    TAMethodHelper.ValidateControlData(sender, errorProvider, co, ref errString, ref needToUpdateLayout, ref hasErr);
                }
            }

            //flickering when update layout sometimes
            if (needToUpdateLayout)
            {
                string controlsLayoutXml;
                var ctrlObjs = TAMethodHelper.SaveControlLayout(pnlTest, accessor.CurrentMethod, toolTip1, out controlsLayoutXml);
                UpdateSegmentsUponTemplateChanges(ctrlObjs);
                TAMethodHelper.FillSegmentList(Segments, false, false, null, lvTemplateMethod, tabTempSegments);//note: this mess the sorting order when clicking ok button
                
                //update the running methods if any
                if (!accessor.Startup.InstOffline)//it is not a data file accessor
                {
                    TARunningMethodForm rForm = System.Windows.Forms.Application.OpenForms["TARunningMethodForm"] as TARunningMethodForm;
                    if (rForm != null && rForm.Visible && accessor.ScheduledProcGuid == accessor.selectedProcedureGuid)
                        rForm.UpdateList(accessor);
                }
            }
            validating = false;
        }
        #endregion

        #region Methods/Procedures

        void lvSegments_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender == null)
            {
                throw new ArgumentNullException("sender");
            }

            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            UpdateButtonsStates();
        }

        // Drag drop code...
        void OnItemDrag(object sender, ItemDragEventArgs e)
        {
            lvSegments.DoDragDrop(lvSegments.SelectedItems, DragDropEffects.All);
        }

        //From 'lvSegments'(list) to 'lvSegmentSource'
        void OnDragEnter(object sender, DragEventArgs e)
        {
            TAMethodHelper.CallOnDragEnter(e, lvSegments);
        }

        //From 'lvSegments'(list) to 'lvSegmentSource' by drop
        void OnDragDrop(object sender, DragEventArgs e)
        {
            if (Segments == null)
            {
                Type type = iiAccessor.GetInstObjecTypeByName("Segments", accessor.CurrentMethod);
                Segments = Activator.CreateInstance(type, null);//use default camel type mapping
            }

            TAMethodHelper.CallOnDragDrop(e, lvSegments, accessor, Segments);
            UpdateButtonsStates();
        }

        void OnSoruceItemDrag(object sender, ItemDragEventArgs e)
        {
            lvSegmentSource.DoDragDrop(lvSegmentSource.SelectedItems, DragDropEffects.All);
        }

        void OnSourceDragEnter(object sender, DragEventArgs e)
        {
            string[] formatlist = e.Data.GetFormats();
            if (e.Data.GetDataPresent(formatlist[0]))
            {
                e.Effect = e.KeyState == 9 ? DragDropEffects.Copy : DragDropEffects.Move;
            }
            else
                e.Effect = DragDropEffects.None;
        }

        void OnSourceColumnclicked(object sender, ColumnClickEventArgs e)
        {
            // Determine which columns is clicked and do the sort.
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            var view = sender as ListView;
            if (view != null)
            {
                if (view.View == View.Details)
                    view.View = View.LargeIcon;
                else if (view.View == View.LargeIcon)
                    view.View = View.List;
                else if (view.View == View.List)
                    view.View = View.SmallIcon;
                else view.View = View.Details;
            }
        }
        void OnSourceMenuItemClick(object sender, EventArgs e)
        {
            // Determine which item was invoked.

            var item = sender as ToolStripDropDownItem;
            if (item != null)
            {
                lvSegmentSource.View = (View)Enum.Parse(typeof(View), (string)item.Tag, true);
            }
        }

        void OnSourceDragDrop(object sender, DragEventArgs e)
        {
           //not used currently
            if (sender == null)
            {
                throw new ArgumentNullException("sender");
            }
        }

        void OnAddInsert(object sender, EventArgs e)
        {
            OnEdit(btnEditMethod, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        }

        void OnCut(object sender, EventArgs e)
        {
            cutClicked = true;
            copyClicked = false;
            col = new ListViewItem[lvSegments.SelectedIndices.Count];
            for (int i = 0; i < lvSegments.SelectedIndices.Count; ++i)
                col[i] = lvSegments.Items[lvSegments.SelectedIndices[i]];
        }

        void OnCopy(object sender, EventArgs e)
        {
            copyClicked = true;
            cutClicked = false;
            col = new ListViewItem[lvSegments.SelectedIndices.Count];
            for (int i = 0; i < lvSegments.SelectedIndices.Count; ++i)
                col[i] = lvSegments.Items[lvSegments.SelectedIndices[i]];
        }

        void OnPaste(object sender, EventArgs e)
        {
            TAMethodHelper.CallOnPaste(lvSegments, accessor, Segments, col, cutClicked, copyClicked);
        }

        void OnDelete(object sender, EventArgs e)
        {
            foreach (ListViewItem selectedItem in lvSegments.SelectedItems)
            {
                int index = selectedItem.Index;
                var segID = (string)iiAccessor.GetObjectProperty("Id", selectedItem.Tag);
                lvSegments.Items.Remove(selectedItem);
                lvSegments.ClearControlsOfAnItem(segID);

                iiAccessor.CollectionRemoveItemAt(Segments, index);
            }
            if (copyClicked || cutClicked)
            {
                if (col != null)
                {
                    if (col.Length != 0)
                    {
                        for (int i = 0; i < col.Length; ++i)
                        {
                            if (col[i].Index < 0)
                            {
                                copyClicked = false;
                                cutClicked = false;
                                col = new ListViewItem[0];
                            }
                        }
                    }
                }
            }
            fillSegmentListView(Segments);
            UpdateButtonsStates();
            lvSegments.RedrawListViewItems(0);
        }

        void OnSelectAll(object sender, EventArgs e)
        {
            lvSegments.SelectedIndices.Clear();
            foreach (ListViewItem item in lvSegments.Items)
                lvSegments.SelectedIndices.Add(item.Index);
        }

        void OnDeleteAll(object sender, EventArgs e)
        {
            lvSegments.Items.Clear();//+OnItemChecked to update data
            lvSegments.ClearEmbeddedObjects();

            //Still need 'Clear()' when not offline
            iiAccessor.CallObjectMethod("Clear", Segments, null);

            UpdateButtonsStates();
        }

        void updateContextMenuItems()
        {
            lvMenuItemInsert.Text = (editingMode ? ThermalResources.Properties.Resources.TAMethodForm_updateContextMenuItems_Apply_Changes : ThermalResources.Properties.Resources.TAMethodForm_updateContextMenuItems_Add_or_Insert_Items);
            lvMenuItemPaste.Visible = (((col != null) && (col.GetLength(0) > 0)));
            lvMenuItemCut.Visible = (lvSegments.SelectedIndices.Count > 0);
            lvMenuItemCopy.Visible = (lvSegments.SelectedIndices.Count > 0);
            lvMenuItemDelete.Visible = (lvSegments.SelectedIndices.Count > 0);
            lvMenuItemSelectAll.Visible = (lvSegments.Items.Count > 0);
            lvMenuItemDeleteAll.Visible = (lvSegments.Items.Count > 0);
            toolStripSeparator2.Visible = (lvSegments.SelectedIndices.Count > 0);
        }

        void OnMenuOpening(object sender, CancelEventArgs e)
        {
            updateContextMenuItems();
        }

        //mode or sequence
        void cmbMode_TextChanged(object sender, EventArgs e)
        {
            TATemplateListSet ts = GetTemplateListSet(cmbMode, ref lastMode, cmbTests, accessor);
            iiAccessor.SetObjectField("_testType", accessor.CurrentTestInfo, new object[] { ts });
        }
        #endregion

        #region Methods/Procedures Template

        void UpdateMethodSegments()
        {
            if (pnlTest.Parent == null)
                pnlTest.Parent = tabTemplate;

            //test type update the test template name which affecting layout(need it for deserialization when load)
            pnlTest.Tag = iiAccessor.GetObjectProperty("_TestType", accessor.CurrentTestInfo);

            //gets the layout and generate segments
            List<ControlObj> ctrl = TAMethodHelper.GetLayoutObjects(pnlTest, accessor.CurrentMethod);
            UpdateSegmentsUponTemplateChanges(ctrl);
            TAMethodHelper.FillSegmentList(Segments, false, false, null, lvTemplateMethod, tabTempSegments);

            if (txTemplateName.Text == "DSC.CalibrationTypes.KCell" || txTemplateName.Text == "DSC.CalibrationTypes.Temperature" || txTemplateName.Text == "DSC.StandardTypes.VerifyTemp" || txTemplateName.Text == "TGA.StandardTypes.CuriePoint" || txTemplateName.Text == "TGA.CalibrationTypes.CuriePoint" || txTemplateName.Text == "DSC.CalibrationTypes.StdHeatCapacity" || txTemplateName.Text == "DSC.ModulatedTypes.RevHeatCapacity")
            {
                Form frm = Application.OpenForms["SampleInfoForm"];
                ComboBox cmbStandard = iiAccessor.GetObjectProperty("CmbStandard", frm) as ComboBox;
                if (cmbStandard != null)
                {
                    cmbStandard.SelectionChangeCommitted -= CmbStandardSelectionChangeCommitted;
                    cmbStandard.SelectionChangeCommitted += CmbStandardSelectionChangeCommitted;
                }
            }
        }

        void UpdateSegmentsUponTemplateChanges(List<ControlObj> ctrlObjs)
        {
            if (TAMethodHelper.BlockFillSegments) return;
            pnlTest.SuspendLayout();
            Segments = TAMethodHelper.GetTemplateSegments(accessor, txTemplateName.Text);
            TAMethodHelper.LoadControlLayout(pnlTest, ctrlObjs, toolTip1);
            foreach (Control c in pnlTest.Controls)
            {
                //Hide the following controls inside the panel.
                if ((c.Name.Contains("V_")
                     || c.Name.Contains("C_CalibrateCheckBox")
                     || c.Name.Contains("C_VerifyCheckBox")
                     || c.Name.Contains("C_VerifyRadio")
                     || c.Name.Contains("C_CalibrateRadio")
                     || c.Name.Contains("L_Grid1Label")
                     || c.Name.Contains("L_Grid2Label"))
                    || c.Name.Contains("C_AddExperiment"))
                    c.Hide();
            }

            TAMethodHelper.BlockFillSegments = true;
            TAMethodHelper.BindControlToSegmentsObject(Segments, pnlTest, this);
            TAMethodHelper.UpdateSegmentValues(pnlTest, ctrlObjs, accessor, Segments);
            TAMethodHelper.BlockFillSegments = false;
            Segments = TAMethodHelper.RemoveTemplateSegments(Segments, ctrlObjs);
            Segments = accessor.SaveSegList(Segments,accessor.SelectedSequenceGuid, accessor.SelectedProcedureGuid,false);
            pnlTest.ResumeLayout();
        }

        //used only for the calibration standard test,calibration stand or heat capacity standard changed by user directly, then modify the correlation parameter.
        void CmbStandardSelectionChangeCommitted(object sender, EventArgs e)
        {
            var cmbTestStandard = sender as ComboBox;
            object standards = iiAccessor.GetObjectProperty(((txTemplateName.Text == "DSC.CalibrationTypes.StdHeatCapacity" || txTemplateName.Text == "DSC.ModulatedTypes.RevHeatCapacity") ? "HeatCapacityStandards" : "Standards"), instrument);
            object standardsDic = iiAccessor.CallObjectMethod("GetStandardsDic", standards);//Dictionary<string, SampleStandardItem
            object iiMaterialDic = iiAccessor.CallObjectMethod("GetMaterialDic", standards) as Dictionary<string, string>;//Dictionary<string, string>

            if(cmbTestStandard != null && iiMaterialDic != null && !((Dictionary<string, string>)iiMaterialDic).ContainsKey(cmbTestStandard.Text))
            {
                return;
            }

            if (iiMaterialDic != null)
            {
                if (cmbTestStandard != null)
                {
                    string sampleMatKey = ((Dictionary<string, string>)iiMaterialDic)[cmbTestStandard.Text];//item's value

                    float up = 0;
                    float low = 0;
                    if (txTemplateName.Text == "DSC.CalibrationTypes.StdHeatCapacity" || txTemplateName.Text == "DSC.ModulatedTypes.RevHeatCapacity")
                    {
                        if (standardsDic is Dictionary<string, HeatCapacityItem>)
                        {
                            var sampleStand = ((Dictionary<string, HeatCapacityItem>)standardsDic)[sampleMatKey];
                            up = sampleStand.UserHighLimit;
                            low = sampleStand.UserLowLimit;
                        }
                        SetHeatCapacityLowerLimit(low);
                        SetHeatCapacityUpperLimit(up);
                    }
                    else
                    {
                        if (standardsDic is Dictionary<string, SampleStandardItem>)
                        {
                            float uth = ((Dictionary<string, SampleStandardItem>)standardsDic)[sampleMatKey].UserTemperature;//getValueFromStandard
                            Control row1_cr;
                            float max, min;
                            string defaultRate = "10.00";

                            if (accessor.Startup.InstType == "NGDSC")
                            {
                                //row1_cr
                                row1_cr = pnlTest.Controls["C_3_0"];//temp. rate 
                                min = -180;
                                max = 725;
                            }
                            else if (accessor.Startup.InstType == "NGTGA" || accessor.Startup.InstType == "NGSA")
                            {
                                row1_cr = pnlTest.Controls["C_3_0"];//temp. rate 
                                defaultRate = "20.00";
                                min = 20;
                                max = 1200;
                            }
                            else
                            { throw new NotSupportedException(ThermalResources.Properties.Resources.TAMethodForm_CmbStandardSelectionChangeCommitted_The_instrument_type_is_not_support_); }

                            if (row1_cr != null)//requires to have material selected(if test standard is still 'final')
                            {
                                if (string.IsNullOrEmpty(row1_cr.Text))
                                {
                                    row1_cr.Text = defaultRate;
                                }

                                float rate = Convert.ToSingle(row1_cr.Text);
                                if (accessor.Startup.InstType == "NGTGA" || accessor.Startup.InstType == "NGSA")
                                {
                                    up = uth + 5 * rate;
                                }
                                else
                                {
                                    up = uth + 3 * rate;
                                }
                                low = uth - 5 * rate;

                                //round up, if over max, set it to max
                                up = (int)((up + 2.5) / 5) * 5;
                                low = (int)((low + 2.5) / 5) * 5;
                                if (up > max)
                                    up = max;
                                if (low < min)
                                    low = min;

                                TAMethodHelper.BlockFillSegments = true;
                                SetLowerLimit(low);
                                SetUpperLimit(up);
                                TAMethodHelper.BlockFillSegments = false;
                            }
                        }
                    }
                }
            }
            if (cmbTestStandard != null)
            {
                cmbTestStandard.Focus();
            }

            // Update the current display
            TAMethodHelper.FillSegmentList(Segments, false, false, null, lvTemplateMethod, tabTempSegments);
        }
        void SetUpperLimit(float upperLimit)
        {
            string controlname;
            if (accessor.Startup.InstType == "NGDSC") controlname = "C_3_1";
            else if (accessor.Startup.InstType == "NGTGA" || accessor.Startup.InstType == "NGSA") controlname = "C_3_1";
            else throw new NotSupportedException(ThermalResources.Properties.Resources.TAMethodForm_CmbStandardSelectionChangeCommitted_The_instrument_type_is_not_support_);
            
            int index = pnlTest.Controls.IndexOfKey(controlname);
            Control control = pnlTest.Controls[index];
            //Do not allow upperLimit to go above the max value of the control

            var d = control.Tag as TADoubleSet;
            if (d != null && (control.Tag != null && d.max < upperLimit))//TATemperatureSet / ColumnarControl's TextBox4(Time)
            {
                upperLimit = (float)((TADoubleSet)(control.Tag as TADoubleSet)).max;
            }
            control.Text = upperLimit.ToString("F2");
            control.Focus();
            OnValidateData(control, EventArgs.Empty as CancelEventArgs);
        }

        void SetLowerLimit(float lowerLimit)
        {
            string controlname;
            if (accessor.Startup.InstType == "NGDSC") controlname = "C_1_0";
            else if (accessor.Startup.InstType == "NGTGA" || accessor.Startup.InstType == "NGSA") controlname = "C_0_0";
            else throw new NotSupportedException(ThermalResources.Properties.Resources.TAMethodForm_CmbStandardSelectionChangeCommitted_The_instrument_type_is_not_support_);
            int index = pnlTest.Controls.IndexOfKey(controlname);
            Control control = pnlTest.Controls[index];
            control.Text = Convert.ToString(lowerLimit);
            OnValidateData(control, EventArgs.Empty as CancelEventArgs);
        }

        //Heat Capacity
        void SetHeatCapacityUpperLimit(float upperLimit)
        {
            string controlname;
            switch (txTemplateName.Text)
            {
                case "DSC.CalibrationTypes.StdHeatCapacity":
                    controlname = "C_3_1";
                    break;
                case "DSC.ModulatedTypes.RevHeatCapacity":
                    controlname = "C_7_1";
                    break;
                default:
                    throw new NotSupportedException(ThermalResources.Properties.Resources.TAMethodForm_SetHeatCapacityUpperLimit_The_template_is_not_supported_);
            }
            int index = pnlTest.Controls.IndexOfKey(controlname);
            Control control = pnlTest.Controls[index];
            var d = control.Tag as TADoubleSet;
            //Do not allow upperLimit to go above the max value of the control
            if (d != null && d.max < upperLimit)//TATemperatureSet / ColumnarControl's TextBox4(Time)
            {
                upperLimit = (float)((TADoubleSet)(control.Tag as TADoubleSet)).max;
            }
            control.Text = upperLimit.ToString("F2");
            control.Focus();
            OnValidateData(control, EventArgs.Empty as CancelEventArgs);
        }

        void SetHeatCapacityLowerLimit(float lowerLimit)
        {
            string controlname;
            switch (txTemplateName.Text)
            {
                case "DSC.CalibrationTypes.StdHeatCapacity":
                    controlname = "C_0_0";
                    break;
                case "DSC.ModulatedTypes.RevHeatCapacity":
                    controlname = "C_1_0";
                    break;
                default:
                    throw new NotSupportedException(ThermalResources.Properties.Resources.TAMethodForm_SetHeatCapacityUpperLimit_The_template_is_not_supported_);
            }
            int index = pnlTest.Controls.IndexOfKey(controlname);
            Control control = pnlTest.Controls[index];

            control.Text = Convert.ToString(lowerLimit);
            OnValidateData(control, EventArgs.Empty as CancelEventArgs);
        }

        #endregion

        void txTemplateName_TextChanged(object sender, EventArgs e)
        {
            cmbTests.Text = accessor.GetInstString(txTemplateName.Text);
        }

        #region Methods/Procedures - Class 'TAMethodForm'
        void OnTableViewDataChanged(object sender, ProcedureContentChangedEventArgs e)
        {
            if (sender is iiAccessor && !Equals(accessor, sender as iiAccessor))
                accessor = (iiAccessor)sender;

            if (e.ProcGuid != accessor.SelectedProcedureGuid)
                return;


            // don't need to worry refresh GUI, it's one-way updates
            if (e.MethodName.IndexOf(".Test.Segments", StringComparison.Ordinal) > 0)
            {
                iiAccessor iidesign = accessor;
                if (iidesign != null)
                {
                    fillSegmentListView(iidesign.CurrentSegments);
                }
            }
            else if (e.MethodName.IndexOf(".TestInfo.InstrumentMode", StringComparison.Ordinal) > 0 ||
                     e.MethodName.IndexOf(".TestInfo.TemplateName", StringComparison.Ordinal) > 0)
            {
                resetLayout();//clear layout 
                TestInfoRpcDataLink.GetAllDataFromAccessor(accessor, accessor.CurrentTestInfo, true);
                fillTestsCombo(cmbMode, ref lastMode, cmbTests, accessor);
                cmbTests.SelectedIndex = cmbTests.FindStringExact(accessor.GetInstString(txTemplateName.Text));
                OnSelectTestsChanged(cmbTests, EventArgs.Empty);
                setLayout();//load templateName's
            }
                
            iiAccessor iistend = accessor;
            if (iistend != null)
            {
                MethodDataLink.GetAllDataFromAccessor(iistend, iistend.CurrentMethod, true);

                //Put the advanced field and signal look up tables into the accessor for AnalysisSegDescription.cs
                //Every time the accessor updates, re-populate the accessor so that segment descriptions are correct
                instrument.GetAllPostAdvancedData(iistend);
            }

            UpdateButtonsStates();
        }

        void OnSelectedSequenceChanged(object sender, GUIDChangedEventArgs e)
        {
            if (!Equals(accessor, sender as iiAccessor))
                accessor = (sender as iiAccessor);
            if (string.IsNullOrEmpty(e.currentGuid))
                return;

            iiAccessor iidesign = accessor;
            if (iidesign != null)
            {
                iidesign.GetSequence(e.currentGuid, false);
                if (procedure != iidesign.CurrentProcedure && iidesign.CurrentProcedure != null)
                    OnSelectedProcedureChanged(iidesign, new GUIDChangedEventArgs(iidesign.SelectedProcedureGuid, iidesign.SelectedProcedureGuid));
            }
        }

        void OnSelectedProcedureChanged(object sender, GUIDChangedEventArgs e)
        {
            // read-only XML from DIFile
            if (!accessor.IsDataFileAccessor())
                SetFormControlsReadOnly();

            if (!Equals(accessor, sender as iiAccessor))
                accessor = (sender as iiAccessor);

            if (string.IsNullOrEmpty(e.currentGuid))
            {
                lvSegments.Items.Clear();
                TestInfoRpcDataLink.ClearAllData();
                MethodDataLink.ClearAllData();
                instrument.ClearAllPostAdvancedData();
                UpdateButtonsStates();
                return;
            }

            Cursor = Cursors.WaitCursor;
            iiAccessor iidesign = accessor;

            if (iidesign != null)
            {
                procedure = iidesign.GetProcedure(e.currentGuid, iidesign.CurrentSequence, false);
            }
            if (procedure == null)
            {
                Cursor = Cursors.Default;
                return;
            }

            if (iidesign != null && string.IsNullOrEmpty(iidesign.SelectedProcedureGuid))
                iidesign.SelectedProcedureGuid = e.currentGuid;

            if (iidesign != null)
            {
                fillSegmentListView(iidesign.CurrentSegments);
            }

            resetLayout();
            TestInfoRpcDataLink.GetAllDataFromAccessor(accessor, accessor.CurrentTestInfo, true);
            fillTestsCombo(cmbMode, ref lastMode, cmbTests, accessor );

            setLayout();//load templateName's design

            MethodDataLink.GetAllDataFromAccessor(accessor, accessor.CurrentMethod, true);

            //Put the advanced field and signal look up tables into the accessor for AnalysisSegDescription.cs
            //Every time the accessor updates, re-populate the accessor so that segment descriptions are correct
            instrument.GetAllPostAdvancedData(accessor);

            UpdateButtonsStates();

            PostRunAction.UpdatePostActionRunNumbersInControls();

            Cursor = Cursors.Default;
        }

        void OnScheduledProcedureChanged(object sender, GUIDChangedEventArgs e)
        {
            if (!Equals(accessor, sender as iiAccessor))
                accessor = (sender as iiAccessor);

            iiAccessor iistend = accessor;
            if (iistend != null && (!iistend.IsInstAccessor() || iistend.SelectedSequenceGuid != "ExperimentQueue")) return;

            if (string.IsNullOrEmpty(e.currentGuid)) return;

            iiAccessor iidesign = accessor;
            if (iidesign != null)
            {
                procedure = iidesign.GetProcedure(e.currentGuid, iidesign.CurrentSequence, false);
                fillSegmentListView(iidesign.ScheduledSegments);
            }
            UpdateButtonsStates();
        }

        public void OpenEditOfSegment()
        {
            if (!editingMode)
                ToggleSegmentView(false);
        }

        internal void OnEdit(object sender, EventArgs e)
        {
            if (sender is Button)
                ToggleSegmentView(sender == btnCancel);
        }

        // toggle between view/edit
        void ToggleSegmentView(bool cancel)
        {
            if (cancel)
                ErrorString = "";
            // check accessor to ensure having correct HID when 'TATableViewForm' + 'TAMethodForm' used in the app
            TASequenceViewForm f = Application.OpenForms["TASequenceViewForm"] as TASequenceViewForm;
            if (f != null && !Equals(f.Accessor, accessor)) accessor = f.Accessor;

            if (timerSegmentFocusViewCheck != null)
            {
                timerSegmentFocusViewCheck.Stop();
            }
            else
            {
                timerSegmentFocusViewCheck = new Timer { Interval = 1000 };
                timerSegmentFocusViewCheck.Tick += timerSegmentFocusViewCheck_Tick;
            }
            ErrorString = "";

            foreach (Control ctrl in lvSegments.Controls)
            {
                if (ctrl is TextBox)
                {
                    lvSegments.OnValidateData(ctrl, new CancelEventArgs());
                    if (!string.IsNullOrEmpty(ErrorString))
                    {
                        
                        break;
                    }
                }
            }
            
            if (editingMode && !string.IsNullOrEmpty(ErrorString))
            {
                if (TAMessageBox.Show(MainApp.App.MainForm, ThermalResources.Properties.Resources.BadSegmentDataTitle, ThermalResources.Properties.Resources.BadSegmentData, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ThermalGeneral_TAMethodEditor_TAMethodForm_BadSegmentData()) == DialogResult.Cancel)
                {
                    editingMode = false;
                    fillSegmentListView(accessor.CurrentSegments);
                }
            }
            else
            {
                    col = null;
                    this.Cursor = Cursors.WaitCursor;
                    editingMode = (btnEditMethod.Text == ThermalResources.Properties.Resources.editMethod);
                    lvSegments.Editing = editingMode;
                    btnEditMethod.Text = (editingMode ?  ThermalResources.Properties.Resources.Apply :  ThermalResources.Properties.Resources.editMethod);
                    toolTip1.SetToolTip(btnEditMethod, (editingMode ?  ThermalResources.Properties.Resources.applychenges :  ThermalResources.Properties.Resources.editingMethod));
                    lvSegments.ContextMenuStrip = (editingMode ? lvMenuStrip : lvCopyOnlyMenuStrip);
                    btnCancel.Visible = editingMode;
                    lvSegments.AllowDrop = editingMode;
                    if (lvSegments.AllowDrop) lvSegments.InitialDropGuideLine();
                    lvSegmentSource.Visible = editingMode;

                    if (!editingMode)
                    {
                        // the RPC to the network XML is expensive; try to save mass data as well as edits only

                        if (!cancel) lvSegments.SaveEditedItems();


                        if (!accessor.Startup.InstOffline) // real instrument, local data file is different!
                        {
                            if (!cancel)
                            {
                                if (accessor.procedureGUIDs.Length != 0 && !string.IsNullOrEmpty(accessor.SelectedProcedureGuid))
                                {
                                    Segments = accessor.SaveSegList(Segments, accessor.SelectedSequenceGuid, accessor.SelectedProcedureGuid, false);//save to instrument or data file

                                    //update the running methods if any
                                    if (!accessor.Startup.InstOffline)
                                    {
                                        TARunningMethodForm rForm = System.Windows.Forms.Application.OpenForms["TARunningMethodForm"] as TARunningMethodForm;
                                        if (rForm != null && rForm.Visible && accessor.ScheduledProcGuid == accessor.selectedProcedureGuid)
                                            rForm.UpdateList(accessor);
                                    }
                                }
                                else
                                {
                                    if (f != null)
                                    {
                                        f.ActiveSeqName = accessor.selectedSequenceGuid;//methods/procedures
                                    }
                                }
                            }
                            else
                            {
                                Segments = LoadSegList();
                            }
                        }



                        methodSplitContainer.Panel2Collapsed = true;
                    }
                    else
                    {
                        if (lvSegmentSource.Items.Count == 0)
                            fillSourceSegmentListView();
                        lvSegmentSource.BringToFront();
                        methodTabCtrl.Width = txMethodName.Right - methodTabCtrl.Left;
                        methodSplitContainer.Panel2Collapsed = false;
                    }

                    fillSegmentListView(accessor.CurrentSegments);


                    if (!editingMode)
                        accessor.InformProcedureContentChanged(this, "Instrument.Sequences.{0}.Procedures.{1}.Test.Segments", accessor.SelectedSequenceGuid, accessor.SelectedProcedureGuid, null);
                    UpdateButtonsStates();

                    if (editingMode)
                        timerSegmentFocusViewCheck.Start();
                    // unlock exp. view's layout objects, passed to exp. view
                    TASequenceViewForm ff = Application.OpenForms["TASequenceViewForm"] as TASequenceViewForm;
                    if (ff != null) ff.Enabled = !editingMode;//to hide warning messages when editing
                    this.Cursor = Cursors.Default;
                }
        }                                            

        void lvSegmentSource_VisibleChanged(object sender, EventArgs e)
        {
            if (lvSegmentSource.Visible) lvSegmentSource.Focus();
        }

        void timerSegmentFocusViewCheck_Tick(object sender, EventArgs e)
        {
            timerSegmentFocusViewCheck.Stop();
            if ( !panelListViewControl.ContainsFocus)//validator not triggered
            {
                ToggleSegmentView(!Visible);
            }//if still focused, restart it
            else
            {
                timerSegmentFocusViewCheck.Start();
            }
        }
        //Source to Segment Double click
        void OnMouseDoubleClickSourceList(object sender, MouseEventArgs e)
        {
            TAMethodHelper.CallOnDoubleClickSourceList(lvSegments, lvSegmentSource, accessor, Segments);
        }
        //Move current segment up 1 level
        void OnMoveUp(object sender, EventArgs e)
        {
            TAMethodHelper.CallOnMoveUp(lvSegments, accessor, Segments);
            updateMoveUpDownButtonStatuse();
        }

        //Move current segment down 1 level
        void OnMoveDown(object sender, EventArgs e)
        {
            TAMethodHelper.CallOnMoveDown(lvSegments, accessor, Segments);
            updateMoveUpDownButtonStatuse();
        }

        void OnItemSelectionchanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            updateMoveUpDownButtonStatuse();
            UpdateButtonsStates();
        }                                            

        void OnFormShown(object sender, EventArgs e)
        {
            lvSegments.Columns[1].Width = lvSegments.ClientRectangle.Width - lvSegments.Columns[0].Width;
            OnSelectedProcedureChanged(accessor, new GUIDChangedEventArgs("", accessor.SelectedProcedureGuid));
            advancedExpander.ExpandedState = false;
            UpdateButtonsStates();
            SetFormControlsReadOnly();
        }

        void TAMethodForm_InstAccessorChanged(object sender, EventArgs e)
        {
            accessor = sender as iiAccessor;
            iiAccessor iidesign = accessor;

            if (iidesign != null && iidesign.CurrentSequence == null && iidesign.sequenceGUIDs.Length != 0)
                iidesign.SelectedSequenceGuid = iidesign.sequenceGUIDs[0];

            if (iidesign != null && iidesign.procedureGUIDs.Length == 0)
            {
                lvSegments.Items.Clear();
                MethodDataLink.ClearAllData();
                instrument.ClearAllPostAdvancedData();
                UpdateButtonsStates();
                SetFormControlsReadOnly();
            }
            else
            {
                SetFormControlsReadOnly();//switch back to design view
                OnTableViewDataChanged(accessor, new ProcedureContentChangedEventArgs("", accessor.selectedSequenceGuid, accessor.SelectedProcedureGuid, null));
                fillSegmentListView(accessor.CurrentSegments);
            }
        }
        
        //Keep the column widths of the segment lists in sync with the size of the page
        void OnPageResize(object sender, EventArgs e)
        {
            lvSegments.MaximumSize = new Size(0, 0);
            lvSegments.Size = new Size(lvSegments.Width, tabMethod.Height);
            lvSegmentSource.Size = new Size(lvSegmentSource.Width, tabMethod.Height);
            lvSegmentSource.Location = new Point(lvSegmentSource.Left, 0);
            lvSegments.Columns[1].Width = lvSegments.ClientRectangle.Width - lvSegments.Columns[0].Width;
            if (lvSegmentSource.View == View.Details)
                lvSegmentSource.Columns[0].Width = lvSegmentSource.ClientRectangle.Width;
        }

        void OnSegmentSelChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            UpdateButtonsStates();
            if (lvSegments.Editing) lvSegments.RedrawListViewItems(0);
        }

        void InstrumentProcedureSaveOrLoad()
        {
            using (InstrumentProcedureFiles dlg = 
                new InstrumentProcedureFiles(accessor.Startup.InstDotIP, accessor))//instru progam files
            {
                dlg.ShowDialog();
            }
        }

        //window-based procedures
        void OnSaveProcedureToFile(object sender, EventArgs e)
        {
            if (accessor.CurrentProcedure == null) return;
            string initialDirectory = iiAccessor.LocalProcedurePath;
            using (var dlgWrapper = DialogWrapper.CreateFromCommonDialog(new SaveFileDialog
            {
                Filter = ThermalResources.Properties.Resources.ProcedureDialogFilter,
                DefaultExt = "tprc",
                InitialDirectory = initialDirectory,
                FileName = "*.tprc",
                Title = ThermalResources.Properties.Resources.ProcedureSaveTitle,
                CheckFileExists = false
            }))
            {
                (System.Windows.Forms.DialogResult res, string selectedPath) =  dlgWrapper.ShowDialog(
                    (dlgResult, dialog) => dialog.FileName,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ElsaFen_ThermalGeneral_TAMethodEditor_TAMethodForm_PromptFileNameToSaveProcedureToFile(initialDirectory));

                if (res == DialogResult.OK)
                {
                    if (selectedPath.EndsWith(".tmp"))
                    {
                        //save a temp to data file
                        iiAccessor.SaveProcedureToXmlDoc(selectedPath, accessor.CurrentProcedure, accessor.Startup.InstType);
                    }
                    else
                    {
                        //do not save a procedure user(name) or date stamp in it
                        object acawhere = iiAccessor.CreateProcedureInfoObject(accessor.CurrentProcedure, true, accessor);
                        iiAccessor.SaveProcedureToXmlDoc(selectedPath, acawhere, accessor.Startup.InstType);
                    }
                    CalroVex.Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Normal, 10702, string.Format(ThermalResources.Properties.Resources.NotifyProcedureSaveSuccessfully, selectedPath));//update System Events
                }
            }
        }
        //window-based procedures 
        void OnLoadProcedureFromFile(object sender, EventArgs e)
        {

            if (accessor.IsDesignAccessor() && accessor.sequenceGUIDs.Length == 0 )
            {
                TAMessageBox.Show(MainApp.App.MainForm, ThermalResources.Properties.Resources.FailedToLoadProcedure, ThermalResources.Properties.Resources.CannotLoadProcedureInDesignView, MessageBoxIcon.Stop);
                MainApp.App.MainForm.Cursor = Cursors.Default;
                return;
            }

            string initialDirectory = iiAccessor.LocalProcedurePath;
            OpenFileDialog dlg = new OpenFileDialog
            {
                Filter = ThermalResources.Properties.Resources.ProcedureDialogFilter,
                DefaultExt = "tprc",
                InitialDirectory = initialDirectory,
                FileName = "*.tprc",
                Title = ThermalResources.Properties.Resources.ProcedureLoadTitle
            };
            
            using (var dlgWrapper = DialogWrapper.CreateFromCommonDialog(dlg))
            {
                (System.Windows.Forms.DialogResult res, string selectedFile) = dlgWrapper.ShowDialog(
                    (dlgResult, dialog) => dialog.FileName,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ElsaFen_ThermalGeneral_TAMethodEditor_TAMethodForm_PromptFileNameToLoadProcedureFromFile(initialDirectory));
                if (res == DialogResult.OK)
                {
                    if (!iiAccessor.CheckFileType(selectedFile, "Procedure", accessor))
                    {
                        return;
                    }

                    string strXml;
                    using (StreamReader reader = new StreamReader(selectedFile))
                    {
                        strXml = reader.ReadToEnd();
                    }

                    iiAccessor.UpdateProcedureByXml(accessor, strXml);


                    CalroVex.Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Normal, 10700, string.Format(ThermalResources.Properties.Resources.NotifyProcedureLoadedSuccessfully, selectedFile));
                }
            }
            SetFormControlsReadOnly();
        }

        //Save to local machine
        void OnSaveMethodToFile(object sender, EventArgs e)
        {
            string initialDirectory = MainApp.App.Prefs.DataPath + Path.DirectorySeparatorChar + instrument.InstrumentTypeName + @"\Procedures";
            using (var dlgWrapper = DialogWrapper.CreateFromCommonDialog(new SaveFileDialog
            {
                Filter = ThermalResources.Properties.Resources.ProcedureFileFilterString,
                DefaultExt = "xml",
                InitialDirectory = initialDirectory,
                FileName = "*.xml",
                Title = ThermalResources.Properties.Resources.PleaseEnterProcedureFileName,
                CheckFileExists = false
            }))
            {
                (System.Windows.Forms.DialogResult res, string selectedPath) = dlgWrapper.ShowDialog(
                    (dlgResult, dialog) => dialog.FileName,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ElsaFen_ThermalGeneral_TAMethodEditor_TAMethodForm_PromptFileNameToSaveMethodToFile(initialDirectory));

                if (res == DialogResult.OK)
                {
                    object o = iiAccessor.GetObjectField("Test", procedure);
                    if (o == null) return;
                    accessor.SaveMethodToXmlDoc(selectedPath, o);
                }
            }
        }

        void OnLoadMethodFromFile(object sender, EventArgs e)
        {
            string initialDirectory = MainApp.App.Prefs.DataPath + @"\" + instrument.InstrumentTypeName.ToString(System.Globalization.CultureInfo.InvariantCulture) + @"\Procedures";

            OpenFileDialog dlg = new OpenFileDialog
            {
                Filter = ThermalResources.Properties.Resources.ProcedureFileFilterString,
                DefaultExt = "xml",
                InitialDirectory = initialDirectory,
                FileName = "*.xml",
                Title = ThermalResources.Properties.Resources.SelectMethodXmlFile
            };

            using (var dlgWrapper = DialogWrapper.CreateFromCommonDialog(dlg))
            {
                (System.Windows.Forms.DialogResult res, string selectedPath) = dlgWrapper.ShowDialog(
                (dlgResult, dialog) => dialog.FileName, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ElsaFen_ThermalGeneral_TAMethodEditor_TAMethodForm_PromptFileNameToLoadMethodFromFile(initialDirectory));

                if (res == DialogResult.OK)
                {
                    object test = iiAccessor.GetObjectField("Test", procedure);
                    object segs = iiAccessor.GetSegmentList(test);
                    object segs_in_file;
                    using (StreamReader reader = new StreamReader(selectedPath))
                    {
                        segs_in_file = accessor.GetSegmentsFromXmlMethodString(reader.ReadToEnd());
                    }


                    if (segs_in_file == null)
                    {
                        CalroVex.Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10704, string.Format(ThermalResources.Properties.Resources.NotifyMethodFailedToLoad, selectedPath));
                        TAMessageBox.Show(MainApp.App.MainForm, ThermalResources.Properties.Resources.LoadMethod, ThermalResources.Properties.Resources.FailedLoadingMethodFile, MessageBoxIcon.Stop);

                        return;
                    }

                    if (segs != null && iiAccessor.CollectionGetCount(segs) > 0)
                        iiAccessor.CallObjectMethod("Clear", segs, null);
                    CalroVex.Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Normal, 10703, string.Format(ThermalResources.Properties.Resources.NotifyMethodLoadedSuccessfully, selectedPath));
                    int count = iiAccessor.CollectionGetCount(segs_in_file);
                    for (int i = 0; i < count; ++i)
                    {
                        iiAccessor.CollectionAddItem(accessor.CurrentSegments, iiAccessor.CollectionGetItem(segs_in_file, i));
                    }

                    Segments = accessor.SaveSegList(segs, accessor.SelectedSequenceGuid, accessor.SelectedProcedureGuid,false);
                    fillSegmentListView(accessor.CurrentSegments);
                }
            }
        }

        void OnMouseDubleClickSegmentList(object sender, MouseEventArgs e)
        {
            if (!editingMode && ( MainApp.App.Guardian == null || MainApp.App.Guardian != null && MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.Modify_SaveProceduresSettingGuid)))
                OnEdit(btnEditMethod, EventArgs.Empty);
        }
        #endregion

        #region mode/test types calibration or custom - technicaly using 2 combo-boxes to form a linkage between instrument and user intension
        void OnSelectModeChanged(object sender, EventArgs e)
        {
            TAListSet<String> modes = cmbMode.Tag as TAListSet<String>;
            if (modes == null || modes.items == null
                || iiAccessor.GetTemplateNameArray(modes.items[cmbMode.SelectedIndex]).Length == 0)
            {
                string errinfo = string.Format(ThermalResources.Properties.Resources.TemplateNotAvailableError, cmbMode.Text);
                if (modes != null) cmbMode.SelectedIndex = modes.selections[0];
                TAMessageBox.Show(MainApp.App.MainForm, ThermalResources.Properties.Resources.TemplateNotAvailableTitle, errinfo, MessageBoxIcon.Stop);

            }
            else
            {
                //We need the latest mac/internal selection before to fill the combo box!
                if (TestInfoRpcDataLink.ControlInfoDic.ContainsKey(cmbMode))
                {
                    TestInfoRpcDataLink.ControlInfoDic[cmbMode].RpcMethodResult = iiAccessor.GetObjectField("InstrumentMode", accessor.CurrentTestInfo);
                    TestInfoRpcDataLink.ValidateAndSave(sender as Control, false);
                }

                string tempMode = lastMode;
                fillTestsCombo(cmbMode, ref tempMode, cmbTests, accessor);
                
                // Changes the template combo box to the new 
                if (tempMode.EndsWith(".InstrumentMode.Calibration"))
                {
                    if (accessor.Startup.InstType == "NGDSC")
                    {
                        cmbTests.Text = accessor.GetInstString("DSC.CalibrationTypes.TZero");
                    }
                    else if (accessor.Startup.InstType == "NGTGA")
                    {
                        cmbTests.Text = accessor.GetInstString("TGA.CalibrationTypes.CuriePoint");
                    }
                    else throw new NotSupportedException(ThermalResources.Properties.Resources.TAMethodForm_OnSelectModeChanged_Not_implemented_for_the_current_instrument_type_);
                }
                else
                {
                    cmbTests.Text = accessor.GetInstString("Common.Template.Custom");
                    if ((iiAccessor.GetObjectField("Name", accessor.CurrentSampleInfo) as TAStringSet) is
                        TAStringSet si && (si.value.Contains("Trios.DSC.Standard") || si.value.Contains("Trios.TGA.Standard")))
                    {
                        si.value = "";
                        iiAccessor.SetObjectField("Name", accessor.CurrentSampleInfo, new object[] { si });
                    }

                }

                //when select boxes were dis/enabled, the need of setting indices
                var ts = cmbTests.Tag as TATemplateListSet;
                if (ts != null)
                {
                    ts.selections = new[] { cmbTests.SelectedIndex };
                }
                OnSelectTestsChanged(cmbTests, EventArgs.Empty);//takes cares of layout/TemplateName display
                lastMode = tempMode;
                // update the sample name to make a connection with sample form
                TAStringSet name = iiAccessor.GetObjectField("Name", accessor.CurrentSampleInfo) as TAStringSet;
                var address = string.Format("Instrument.Sequences.{0}.Procedures.{1}.SampleInfo.Name", accessor.SelectedSequenceGuid, accessor.SelectedProcedureGuid);
                TAStringSet name2 = accessor.Startup.InstOffline ? name : TAXmlRpcProxyBase.CallRemoteMethod(address, typeof(TAStringSet), accessor.Startup, new object[] { TACommandType.PropSet, name }) as TAStringSet;

                string tstt = iiAccessor.GetObjectProperty("_TestType", accessor.CurrentTestInfo) as string;
                if (tempMode.EndsWith(".InstrumentMode.Calibration") || tstt == "DSC.ModulatedTypes.RevHeatCapacity")
                {
                    iiAccessor.SetObjectField("Name", accessor.CurrentSampleInfo, new object[] { name2 });
                }

                //synchronize data binding between its design type and CurrentSampleInfo
                object ws = System.Windows.Forms.Application.OpenForms["SampleInfoForm"];
                if (accessor.IsInstAccessor())
                {
                    //when SampleInfo's updated, all signal property set to default value including None Selected
                    object TestInfoOb = iiAccessor.GetObjectField("TestInfo", procedure);
                    iiAccessor.SetObjectField("BasicSignalList", TestInfoOb, new object[] { iiAccessor.GetSignalList("BasicSignalList", accessor) });
                    iiAccessor.SetObjectField("SignalList", TestInfoOb, new object[] { iiAccessor.GetSignalList("SignalList", accessor) });
                }
                else if (accessor.IsDesignAccessor())
                    accessor.LoadOfflineSignalListToProcedure(procedure, accessor.Startup);//same for Calibration Test, use Offline signal list file
                iiAccessor.CallObjectMethod("SetFormControlsReadOnly", ws);
            }
        }

        public void OnSelectTestsChanged(object sender, EventArgs e)
        {
            TestInfoRpcDataLink.ValidateAndSave(sender as Control, false);
            TATemplateListSet toolBoxTest = cmbTests.Tag as TATemplateListSet;
            if (toolBoxTest == null || toolBoxTest.items.Length == 0) return;

            if (pnlTest.IsDisposed)
                RecreatePnlTest();//whenever user changed a template but not 'DialogResult' of the 'TAMethodEditForm'

            string old_template_name = txTemplateName.Text;
            string oldLastMode = lastMode;
            if (cmbTests.SelectedIndex >= 0 && cmbTests.SelectedIndex < toolBoxTest.items.Length)
                txTemplateName.Text = toolBoxTest.items[cmbTests.SelectedIndex];//DSC.CalibrationTypes.KCell...

            Form frm = Application.OpenForms["SampleInfoForm"];
            if (frm != null && txTemplateName.Text != old_template_name)
            {
                resetLayout();
                
                if (txTemplateName.Text == "Common.Template.Custom" )
                {
                    iiAccessor.CallObjectMethod("ResetLayout", frm);
                    iiAccessor.SetObjectField("Layout", accessor.CurrentSampleInfo, new object[1]);//clear custom method layout precisely by the movement order
                    resetLayout();
                    iiAccessor.SetObjectField("Layout", accessor.CurrentMethod, new object[1]);
                    fillSegmentListView(accessor.CurrentSegments);
                }
                else if (txTemplateName.Text != "")
                {
                    methodTabCtrl.SelectedTab = tabTemplate;
                    object procedure = iiAccessor.GetTemplateProcedure(accessor, txTemplateName.Text);

                    if (procedure != null)
                        iiAccessor.UpdateProcedureByTemplateObject(accessor, procedure);
                }
               
                if (txTemplateName.Text != "DSC.CalibrationTypes.Temperature" && txTemplateName.Text != "DSC.CalibrationTypes.KCell" && txTemplateName.Text != "DSC.ModulatedTypes.RevHeatCapacity"  && txTemplateName.Text != "DSC.CalibrationTypes.StdHeatCapacity" && txTemplateName.Text != "DSC.StandardTypes.VerifyTemp" && txTemplateName.Text != "TGA.CalibrationTypes.CuriePoint" && txTemplateName.Text != "TGA.StandardTypes.CuriePoint")
                {
                    //reset sample info status
                    if (iiAccessor.GetObjectField("Name", accessor.CurrentSampleInfo) as TAStringSet is TAStringSet si && (si.value.Contains("Trios.DSC.Standard") || si.value.Contains("Trios.TGA.Standard")))
                    {
                        si.value = "";//clear this
                        iiAccessor.SetObjectField("Name", accessor.CurrentSampleInfo, new object[] { si });
                    }
                }

                // Reset the layout controls to match the currently loaded procedures correct values
                TARpcDataLink rpcDataLink = iiAccessor.GetObjectField("SampleInfoRpcDataLink", frm) as TARpcDataLink;
                if (rpcDataLink != null)
                {
                    rpcDataLink.GetAllDataFromAccessor(accessor, accessor.CurrentSampleInfo, true);
                }

                setLayout();
            }

            //update TestInfo
            object obj_TestInfo = iiAccessor.GetObjectField("TestInfo", procedure);

            object rpcMethodResult_TestInfo_TemplateName = iiAccessor.GetObjectField("TemplateName", obj_TestInfo);
            TestInfoRpcDataLink.ControlInfoDic[txTemplateName].RpcMethodResult = rpcMethodResult_TestInfo_TemplateName;
            if (TestInfoRpcDataLink.ValidateAndSave(txTemplateName, false))
            {
                object item = TestInfoRpcDataLink.ControlInfoDic[txTemplateName].RpcMethodResult;
                if (item != null)
                    TestInfoRpcDataLink.SetDataToInstrument(txTemplateName, ref item, "value", item, false);//third option is memberName
            }

            object obj_Test = iiAccessor.GetObjectField("Test", procedure);
            object obj_Name = iiAccessor.GetObjectField("Name", obj_Test);

            //update Method's name which had not been updated synchronously with TestInfo(rpcMethodResult_TestInfo_TemplateName)
            MethodDataLink.ControlInfoDic[txMethodName].RpcMethodResult = obj_Name;
            if (rpcMethodResult_TestInfo_TemplateName is TAStringSet && !((TAStringSet)(rpcMethodResult_TestInfo_TemplateName as TAStringSet)).value.Contains(ThermalResources.Properties.Resources.TAMethodForm_OnSelectTestsChanged_Custom) && MethodDataLink.ControlInfoDic.ContainsKey(txMethodName))
            {
                txMethodName.Text = accessor.GetInstString(txTemplateName.Text);
                if (MethodDataLink.ValidateAndSave(txMethodName, false))
                {
                    object item = MethodDataLink.ControlInfoDic[txMethodName].RpcMethodResult;
                    if (item != null)
                        MethodDataLink.SetDataToInstrument(txMethodName, ref item, "value", item, false);
                }
            }

            //Sync the name of method to procedure
            if (!accessor.Startup.InstOffline)
            {
                TARunningMethodForm rForm = Application.OpenForms["TARunningMethodForm"] as TARunningMethodForm;
                if (rForm != null && rForm.Visible && accessor.ScheduledProcGuid == accessor.selectedProcedureGuid)
                    rForm.UpdateList(accessor);
            }
            
            //save calibration settings in Analysis setting in procedure
            string strmode = iiAccessor.GetProcedureMode(procedure);
            string txTestType = iiAccessor.GetProcedureTestType(procedure);
            //explicitly generate related calibration under some condition, this creates a linkage between calibration-sample-analysis
            if (txTestType == "Common.Template.Custom" &&
                (
                oldLastMode != strmode
                || old_template_name == "DSC.ModulatedTypes.RevHeatCapacity"
                || old_template_name == "DSC.StandardTypes.VerifyTemp"
                || strmode.EndsWith(".InstrumentMode.Calibration"))
               )
                accessor.SetCalibrationSetInProcedure(procedure);
            //update Standard for calibration and default data for test modules not using template
            if (frm != null)
            {
                if (txTemplateName.Text != "Common.Template.Custom")
                {
                    if (txTemplateName.Text == "DSC.CalibrationTypes.KCell" || txTemplateName.Text == "DSC.CalibrationTypes.Temperature" || txTemplateName.Text == "DSC.ModulatedTypes.RevHeatCapacity" || txTemplateName.Text == "TGA.StandardTypes.CuriePoint" || txTemplateName.Text == "DSC.StandardTypes.VerifyTemp" || txTemplateName.Text == "TGA.CalibrationTypes.CuriePoint" )   
                    {
                        ComboBox cmbStandard = iiAccessor.GetObjectProperty("CmbStandard", frm) as ComboBox;
                        iiAccessor.CallObjectMethod("cmbStandard_DropDown", frm, new object[] { cmbStandard, EventArgs.Empty });//getStandardFromTemplate
                        cmbStandard.SelectedIndex = 0;
                        CmbStandardSelectionChangeCommitted(cmbStandard, EventArgs.Empty);
                    }
                }

                iiAccessor.CallObjectMethod("SetFormControlsReadOnly", frm);//SampleInfoForm
            }

            TAMethodEditForm f = Application.OpenForms["TAMethodEditForm"] as TAMethodEditForm;

            if (f != null)
            {
                f.lvSegments.OnSelectedProcedureChanged(f.lvSegments.Accessor, new GUIDChangedEventArgs("", f.lvSegments.Accessor.SelectedProcedureGuid));
            }

            SetFormControlsReadOnly();
            lastTestType = txTemplateName.Text;
        }

        public static void fillTestsCombo(ComboBox cmbMode, ref string lastMode, ComboBox cmbTests, iiAccessor accessor)
        {
            TATemplateListSet ts = GetTemplateListSet(cmbMode, ref lastMode, cmbTests, accessor);
            if (ts == null || ts.items.Length == 0) return;

            if (ts.selections.Length == 0 || ts.selections[0] == -1)
                ts.selections = new int[1];

            string selectedTest = ts.items[ts.selections[0]];
            cmbTests.Items.Clear();
            foreach (string test in ts.items)
                cmbTests.Items.Add(accessor.GetInstString(test));

            if (lastMode.EndsWith("InstrumentMode.Calibration"))
            {
                cmbTests.Text = accessor.GetInstString(selectedTest);
                if (cmbTests.SelectedIndex < 0)
                {
                    string defaultTest;
                    if (accessor.Startup.InstType == "NGDSC") defaultTest = "DSC.CalibrationTypes.TZero";
                    else if (accessor.Startup.InstType == "NGTGA") defaultTest = "TGA.CalibrationTypes.CuriePoint";
                    else throw new NotSupportedException(ThermalResources.Properties.Resources.TAMethodForm_fillTestsCombo_The_default_calibration_type_has_not_been_set_for_the_current_instrument_type_);
                    iiAccessor.SetObjectProperty("_TestType", accessor.CurrentTestInfo, new object[] { defaultTest });
                }
            }

            string testType = iiAccessor.GetObjectProperty("_TestType", accessor.CurrentTestInfo) as string;
            cmbTests.Text = accessor.GetInstString(testType);
            ts.selections = new[] { cmbTests.SelectedIndex };
        }

        static TATemplateListSet GetTemplateListSet(ComboBox cmbMode, ref string lastMode, ComboBox cmbTests, iiAccessor accessor)
        {
            if (cmbMode.SelectedIndex < 0 || cmbMode.Tag == null) return null;

            TAListSet<string> modes = cmbMode.Tag as TAListSet<string>;
            if (modes == null) return null;

            string modeId = modes.items[cmbMode.SelectedIndex];
            TATemplateListSet testList = iiAccessor.GetTestListSetByModeID(accessor, modeId);
            cmbTests.Tag = testList;
            if (accessor.IsDataFileAccessor() && testList.items.Length == 0)
            {
                testList.items = new[] { iiAccessor.GetObjectProperty("_TestType", accessor.CurrentTestInfo) as string };
                testList.selections = new int[1];
            }
            iiAccessor.SetObjectField("_testType", accessor.CurrentTestInfo, new object[] { testList });

            if (lastMode == modeId && cmbTests.Tag != null && (cmbTests.Tag as TATemplateListSet).items.Length != 0)
                return cmbTests.Tag as TATemplateListSet;

            lastMode = modeId;
            cmbTests.Tag = testList;
            return testList;
        }
        #endregion 


        void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == 46 && editingMode)
            {
                OnDelete(sender, EventArgs.Empty);
            }
        }

        #region template method specific
        //eunsure 'method label' synchronized with current 'method (ControlObj, Examples)
        void txMethodName_Validated(object sender, EventArgs e)
        {
            Form frm = Application.OpenForms["SampleInfoForm"];
            if (frm != null)
            {
                iiAccessor.CallObjectMethod("ResolveFileName", frm, null);
            }
        }


        public void OnSelectSignals(object sender, EventArgs e)
        {
            if (!accessor.IsDataFileAccessor() && accessor.CurrentProcedure == null) return;
            Cursor = Cursors.WaitCursor;
            if (selectSignalForm == null)
            {
                selectSignalForm = new SelectSignalForm(accessor, ParentForm);
                selectSignalForm.Show(ParentForm);
            }
            else
                selectSignalForm.BringToFront();
            Cursor = Cursors.Default;
        }

        private void TabTemplateOnVisibleChanged(object sender, EventArgs eventArgs)
        {
            if (panelListViewControl.Visible)//机器页面
            {
                if (accessor != null)
                {
                    if (accessor.CurrentProcedure != null)//机器上有方法
                    {
                        txTemplateName.Text = "";//有方法在调整模版为默认值
                        OnSelectTestsChanged(cmbTests, EventArgs.Empty);
                    }                    
                }
            }
        }
        #endregion

        private void OnModifyRunningMethod(object sender, EventArgs e)
        {
            //Modifying a running method can clash with instrument code when it tries to read segment values.
            //If running always use the method editor, otherwise use the single-action window

            if (accessor.Startup.InstrumentState != ProcedureState.Start_Up_Error)
            {
                ICmdConsumer cmdConsumer = MainApp.App as ICmdConsumer;
                cmdConsumer?.HandleCmd(new MenuItemWrapper(sender));
            }
        }

        private void OnGotoNextSegment(object sender, EventArgs e)
        {
            if (accessor.Startup.InstrumentState == ProcedureState.Start_Up_Error)
            {
                var cmd = $"Instrument.Sequences.ExperimentQueue.Procedures.{accessor.ScheduledProcGuid}.Run.NextSegment";
                TAXmlRpcProxyBase.CallRemoteMethod(cmd, accessor.Startup);
            }
        }

        private void OnGotoProcedure(object sender, EventArgs e)
        {
            if (accessor.Startup.InstrumentState == ProcedureState.Start_Up_Error)
            {
                if (lvSegments.SelectedInstIndex > -1 && lvSegments.SelectedInstIndex < lvSegments.Items.Count)
                {
                    MenuItemWrapper mi =
                        new MenuItemWrapper(sender)
                        {
                            Tag = iiAccessor.GetObjectProperty("Id",
                                lvSegments.Items[lvSegments.SelectedInstIndex].Tag)
                        };
                    ICmdConsumer cmdConsumer = MainApp.App as ICmdConsumer;
                    cmdConsumer?.HandleCmd(mi);
                }
            }
        }

        private void OnSetServerDataCompleted(object sender, EventArgs e)
        {
            //after saving a new sample info or changing tests or changing calibration(when select a mode), always want 'Test Procedure' Status has latest properties
            accessor.InformProcedureContentChanged(this, "", accessor.SelectedSequenceGuid, accessor.SelectedProcedureGuid, null);
        }

        private void OnAdvancedExpanderChanged(object sender, EventArgs e)
        {
            panelAdvanced.Visible = !advancedExpander.ExpandedState;
        }

        private void OnSaveSignalLists(object sender, EventArgs e)
        {
            iiAccessor.SaveOfflineSignalListToXmlDoc(procedure, accessor.Startup);
        }
        #region GUI
        public void HookTableViewEvent(TATableViewForm tableView)
        {
            if (tableView != null)
                tableView.TableViewDataChanged += OnTableViewDataChanged;
        }

        public void UnhookTableViewEvent(TATableViewForm tableView)
        {
            if (tableView != null)
                tableView.TableViewDataChanged -= OnTableViewDataChanged;
        }

        public void BarButtonClicked(int indexOfButton)
        {
            if (indexOfButton == 0)
            {
                OnLoadProcedureFromFile(null, EventArgs.Empty);
            }
            else if (indexOfButton == 1)
            {
                OnSaveProcedureToFile(null, EventArgs.Empty);
            }
            else if (indexOfButton == 2 && (!accessor.Startup.InstOffline))
            {
                InstrumentProcedureSaveOrLoad();
            }
        }

        public void BarButtonTip(object sender, int indexOfButton)
        {
            string tip = "";
            switch (indexOfButton)
            {
                case 0:
                    tip = ThermalResources.Properties.Resources.TAMethodForm_BarButtonTip_Load_Procedure;
                    break;
                case 1:
                    tip = ThermalResources.Properties.Resources.TAMethodForm_BarButtonTip_Save_Procedure;
                    break;
                case 2:
                    tip = ThermalResources.Properties.Resources.TAMethodForm_BarButtonTip_Save___Load_from_Instrument;
                    break;
            }
            FormButton button = sender as FormButton;
            if (button != null)
            {
                button.BarToolTip.SetToolTip(sender as Control, tip);
            }
        }

        public void SetFormControlsReadOnly()
        {
            if (!Enabled)
                Enabled=true;

            bool shouldReadOnly = accessor.ShouldFormReadOnly();

            if (shouldReadOnly && lvSegments.ContextMenuStrip != null)
            {
                lvSegments.MouseDoubleClick -= OnMouseDubleClickSegmentList;
                lvSegments.ContextMenuStrip = lvCopyOnlyMenuStrip;
                lvSegments.AllowDrop = false;
            }
            else if (!shouldReadOnly && lvSegments.ContextMenuStrip == null)
            {
                lvSegments.MouseDoubleClick += OnMouseDubleClickSegmentList;
                lvSegments.ContextMenuStrip = (editingMode ? lvMenuStrip : lvCopyOnlyMenuStrip);
                lvSegments.AllowDrop = false;
            }

            pnlTest.Enabled = !shouldReadOnly;
            panelAdvanced.Enabled = !shouldReadOnly && (MainApp.App.Guardian == null || MainApp.App.Guardian != null && MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.Modify_SaveProceduresSettingGuid));

            cmbMode.Enabled = !shouldReadOnly && (MainApp.App.Guardian == null || MainApp.App.Guardian != null && MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.Modify_SaveProceduresSettingGuid));
            cmbTests.Enabled = !shouldReadOnly && (MainApp.App.Guardian == null || MainApp.App.Guardian != null && MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.Modify_SaveProceduresSettingGuid));
            btnEditMethod.Enabled = !shouldReadOnly && (MainApp.App.Guardian == null ||
                                                        MainApp.App.Guardian != null &&
                                                        MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.Modify_SaveProceduresSettingGuid));

            txMethodName.Enabled = !shouldReadOnly && (MainApp.App.Guardian == null || MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.Modify_SaveProceduresSettingGuid));
            btnSelectSignals.Enabled = !shouldReadOnly && (MainApp.App.Guardian == null || MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.Modify_SaveProceduresSettingGuid));

            if ((MainApp.App.Guardian == null || MainApp.App.Guardian != null && !MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.Modify_SaveProceduresSettingGuid)))
            {
                // and test configuration
                foreach (Control c in tabTemplate.Controls)
                    c.Enabled = false;
                // miscellaneous and custom steps
                foreach (Control c in panelAdvanced.Controls)
                    c.Enabled = false;


            }

            if (accessor.IsDataFileAccessor())
            {
                while (methodTabCtrl.TabCount > 1)
                {
                    methodTabCtrl.TabPages.RemoveAt(methodTabCtrl.TabCount-1);
                }
            }
        }


        public void fillSegmentListView(object segments)
        {
            lvSegments.SuspendLayout();//prevent  flick!
            lvSegments.Items.Clear();
            lvSegments.ClearEmbeddedObjects();
            if (procedure == null || segments == null)
            {
                lvSegments.ResumeLayout();
                return;
            }
            object segs = segments;
            int index = 0;
            int count = iiAccessor.CollectionGetCount(segs);
            ListViewItem[] items = new ListViewItem[count];
            for (int i = 0; i < count; ++i)
            {
                object sg = iiAccessor.CollectionGetItem(segs, i);
                string title = iiAccessor.GetFormatedSegmentString(sg);
                items[index] = new ListViewItem(new[] { (index + 1).ToString(System.Globalization.CultureInfo.InvariantCulture), title })
                                   {
                                       Tag = sg,//AnalysisSeg's Temperature is field, not DoubleSet
                                       ImageKey = (string)iiAccessor.GetObjectField("type", sg)
                                   };
                index++;
            }

            lvSegments.Items.AddRange(items);

            if (lvSegments.Editing)
            {
                lvSegments.RedrawListViewItems(0);
                if (lvSegments.Controls.Count > 1) lvSegments.Controls[1].Focus();

            }
            lvSegments.ResumeLayout();//prevent  flick!
        }

        public void fillSourceSegmentListView()
        {
            if (lvSegmentSource.Items.Count > 0 && lvSegmentSource.Items[0].Tag != null) return;
            Form seqForm = this.ParentForm;
            if (seqForm != null)
            {
                seqForm.Cursor = Cursors.WaitCursor;//non-static
            }
            ListViewItem[] segList = iiAccessor.GetSourceSegmentCollection(accessor);
            lvSegmentSource.Items.AddRange(segList);
            if (seqForm != null)
            {
                seqForm.Cursor = Cursors.Default;//non-static
            }
        }

        public void UpdateButtonsStates()
        {
            btnSegMoveUp.Visible = editingMode;
            btnSegMoveDown.Visible = editingMode;
            btnClearAll.Visible = editingMode;
            btnDelete.Visible = editingMode;
            btnClearAll.Enabled = (lvSegments.Items.Count > 0);
            btnDelete.Enabled = (lvSegments.SelectedIndices.Count > 0);
            btnEditMethod.Enabled = !accessor.ShouldFormReadOnly() && accessor.CurrentProcedure != null && ( MainApp.App.Guardian == null || MainApp.App.Guardian != null && MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.Modify_SaveProceduresSettingGuid));
            
            //Users without modify permission only get the 'Copy' context menu
            if (MainApp.App.Guardian != null && !MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.Modify_SaveProceduresSettingGuid))
            {
                if (lvSegments.ContextMenuStrip != null)
                    lvSegments.ContextMenuStrip = lvCopyOnlyMenuStrip;
            }
        }
        
        void updateMoveUpDownButtonStatuse()
        {
            
            btnSegMoveUp.Enabled = lvSegments.SelectedIndices.Count > 0 && lvSegments.SelectedIndices[0] > 0;
            btnSegMoveDown.Enabled = lvSegments.SelectedIndices.Count > 0 && lvSegments.SelectedIndices[lvSegments.SelectedIndices.Count - 1] < lvSegments.Items.Count - 1;

        }

        object SaveSegList(object segList)
        {
            
            object retList = null;
            string rpcPath = $"Instrument.Sequences.{accessor.SelectedSequenceGuid}.Procedures.{accessor.SelectedProcedureGuid}.Test.Segments.xml";
            if (iiAccessor.CollectionGetCount(segList) > 0)
            {
                string xml = iiAccessor.SerializeObjectToXmlString(segList, accessor.Startup.InstType, accessor.IsDataFileAccessor());
                if (!string.IsNullOrEmpty(xml))
                {
                    string xml2;
                    xml2 = (string) (object) TAXmlRpcProxyBase.CallRemoteMethod(rpcPath, typeof(string), accessor.Startup,
                        new object[] {TACommandType.PropSet, Convert.ToString(xml)});
                    if (xml2 != null)
                        retList = iiAccessor.DeserializeXmlStringToObject(Segments.GetType(), xml2, accessor.Startup.InstType, accessor.IsDataFileAccessor());
                }
            }

            //Don't know why there is sometimes that PropSet blocked by the instrument itself so call 'Clear()' again
            if (retList == null && !accessor.Startup.InstOffline)
            {
                rpcPath = $"Instrument.Sequences.{accessor.SelectedSequenceGuid}.Procedures.{accessor.SelectedProcedureGuid}.Test.Segments.Clear";
                retList = TAXmlRpcProxyBase.CallRemoteMethod(rpcPath, typeof(string[]), accessor.Startup);
                if(retList == null && iiAccessor.CollectionGetCount(segList) == 0)
                    retList = segList;
            }
            
           return retList;
        }

        object LoadSegList()
        {
            if (Segments == null) return null;

            string rpcPath = $"Instrument.Sequences.{accessor.SelectedSequenceGuid}.Procedures.{accessor.SelectedProcedureGuid}.Test.Segments.xml";
            string xml2 = (string)(object)TAXmlRpcProxyBase.CallRemoteMethod(rpcPath, typeof(string), accessor.Startup, new object[] { TACommandType.PropGet, null });
            object retList = iiAccessor.DeserializeXmlStringToObject(Segments.GetType(), xml2, accessor.Startup.InstType, accessor.IsDataFileAccessor());
            return retList;
        }
        #endregion

        void methodTabCtrl_DoubleClick(object sender, EventArgs e)
        {
            if (sender is TabControl && (Control.ModifierKeys & Keys.Alt) == Keys.Alt)
            {
                Type type;
                if (instrument.InstrumentType == InstrumentType.NGDSC)//11
                    type = instrument.GetType().Assembly.GetType("CalroVex.ElsaFen.NGDSC.ProcedureTemplate");
                else if (instrument.InstrumentType == InstrumentType.NGTGA)//13
                    type = instrument.GetType().Assembly.GetType("CalroVex.ElsaFen.NGTGA.ProcedureTemplate");
                else throw new NotSupportedException(ThermalResources.Properties.Resources.TAMethodForm_methodTabCtrl_DoubleClick_The_current_instrument_type_is_not_support_for_the_template_designer_);



                object procedureTemplate = Activator.CreateInstance(type, new object[] { accessor.CurrentProcedure, "", accessor, null });
                Form editorForm = procedureTemplate as Form;
                if (editorForm != null)
                {
                    editorForm.ShowDialog();
                }
            }
        }

        public bool DoPostAction(iiAccessor instAccessor, object postActionProc)
        {
            if (InvokeRequired)
            {
                dAutoCalibration d;
                d = DoPostAction;
                return (bool)Invoke(d, instAccessor, postActionProc);
            }
            bool orgPostActionEnable = false;

            if (instAccessor.Startup.InstOffline)
            {
                PostRunAction.ExpectPostActionGuid = String.Empty;//non-static
                return false;
            }

            return PostRunAction.DoPostActionUI(instAccessor, postActionProc, this, ref orgPostActionEnable);
        }

        static void StopHoldingSequence(iiAccessor accessor)
        {
            if (accessor.Startup.InstrumentState != ProcedureState.Time_Out_Error) //not is hold
            {
                return;
            }

            string cmd = "Instrument.Cmd.Resume";
            TAXmlRpcProxyBase.CallRemoteMethod(cmd, typeof(bool), accessor.Startup);

            iiAccessor.autoCalProcList.Clear();
            cmd = "Instrument.Sequences.ExperimentQueue.Stop";
            TAXmlRpcProxyBase.CallRemoteMethod(cmd, typeof(bool), accessor.Startup);

            int waitTime = 6;//give it 6 secs to stop...our AutoCal runs right after this...unusual, but...
            while (waitTime-- > 0)
            {
                System.Threading.Thread.Sleep(1000);
            }
        }

        #region test

        void btnTest_Click(object sender, EventArgs e)
        {
            DoPostAction(accessor, accessor.CurrentProcedure);
        }
        #endregion

        #region Test
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lvSegments.SelectedIndices.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (ListViewItem myItem in lvSegments.SelectedItems)
                {
                    int colInd = 0;
                    int colCount = myItem.SubItems.Count;
                    foreach (ListViewItem.ListViewSubItem mySub in myItem.SubItems)
                    {
                        sb.Append(mySub.Text);
                        if (colInd != colCount - 1)
                        {
                            sb.Append("\t");
                        }
                        ++colInd;
                    }
                    sb.AppendLine();
                }
                if (sb.Length > 0)
                {
                    Clipboard.SetText(sb.ToString());
                }
            }
        }

        //Panel Test tooltips
        private void PnlTestOnVisibleChanged(object sender, EventArgs eventArgs)
        {
            if (pnlTest.Visible)
            {
                TAMethodHelper.AdjustTemplateControls(pnlTest);
            }
        }

        private void lvCopyOnlyMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            copyToolStripMenuItem.Enabled = (lvSegments.SelectedIndices.Count > 0);
        }             

        protected override void Dispose( bool disposing )
		{
            if (disposing)
            {
                if (procedureStatus != null)
                    procedureStatus.ValueChanged -= status_ValueChanged;
                if (instEventSource != null)
                {
                    instEventSource.SelectedSequenceChanged -= OnSelectedSequenceChanged;
                    instEventSource.SelectedProcedureChanged -= OnSelectedProcedureChanged;
                    instEventSource.ProcContentChanged -= accessor_ProcContentChanged;
                    instEventSource.ProcedureListModified -= AccessorProcedureListModified;
                }
                if (designEventSource != null)
                {
                    designEventSource.SelectedSequenceChanged -= OnSelectedSequenceChanged;
                    designEventSource.SelectedProcedureChanged -= OnSelectedProcedureChanged;
                    designEventSource.ProcContentChanged -= accessor_ProcContentChanged;
                }
                if (accessorEventsForm != null)
                    accessorEventsForm.InstAccessorChanged -= TAMethodForm_InstAccessorChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
		}                             
        
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TAMethodForm));
            System.Drawing.StringFormat stringFormat6 = new System.Drawing.StringFormat();
            CalroVex.UIComponents.ListViewColumnSorter listViewColumnSorter5 = new CalroVex.UIComponents.ListViewColumnSorter();
            System.Drawing.StringFormat stringFormat7 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat8 = new System.Drawing.StringFormat();
            CalroVex.UIComponents.ListViewColumnSorter listViewColumnSorter6 = new CalroVex.UIComponents.ListViewColumnSorter();
            System.Drawing.StringFormat stringFormat9 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat10 = new System.Drawing.StringFormat();
            CalroVex.UIComponents.ListViewColumnSorter listViewColumnSorter7 = new CalroVex.UIComponents.ListViewColumnSorter();
            this.btnSaveSignalLists = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lvCopyOnlyMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label2 = new System.Windows.Forms.Label();
            this.lblTest = new System.Windows.Forms.Label();
            this.btnSaveMethodToFile = new System.Windows.Forms.Button();
            this.btOpenMethodFromFile = new System.Windows.Forms.Button();
            this.methodTabCtrl = new System.Windows.Forms.TabControl();
            this.tabMethod = new System.Windows.Forms.TabPage();
            this.methodSplitContainer = new System.Windows.Forms.SplitContainer();
            this.lvMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.lvMenuItemInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.lvMenuItemCut = new System.Windows.Forms.ToolStripMenuItem();
            this.lvMenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.lvMenuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.lvMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.lvMenuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.lvMenuItemDeleteAll = new System.Windows.Forms.ToolStripMenuItem();
            this.SegmentImages = new System.Windows.Forms.ImageList(this.components);
            this.imageList20 = new System.Windows.Forms.ImageList(this.components);
            this.lvSegmentSource = new CalroVex.UIComponents.TAListView();
            this.segmentHd = new System.Windows.Forms.ColumnHeader();
            this.tabTemplate = new System.Windows.Forms.TabPage();
            this.pnlTest = new System.Windows.Forms.Panel();
            this.tabTempSegments = new System.Windows.Forms.TabPage();
            this.smallImages = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnSegMoveDown = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnSegMoveUp = new System.Windows.Forms.Button();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.btnEditMethod = new System.Windows.Forms.Button();
            this.cmbTests = new System.Windows.Forms.ComboBox();
            this.cmbMode = new System.Windows.Forms.ComboBox();
            this.txMethodName = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSelectSignals = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.buttonGotoSelectedSegment = new System.Windows.Forms.ToolStripButton();
            this.buttonGoToNext = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonEditSegmentList = new System.Windows.Forms.ToolStripButton();
            this.panelAdvanced = new System.Windows.Forms.Panel();
            this.panelListViewControl = new System.Windows.Forms.Panel();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.txTemplateName = new System.Windows.Forms.TextBox();
            this.advancedExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.btnTest = new System.Windows.Forms.Button();
            this.DesPanel = new CalroVex.UIComponents.TAPanel();
            this.lvSegments = new CalroVex.ThermalGeneral.TAMethodEditor.TAEditableListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.lvTemplateMethod = new CalroVex.ThermalGeneral.TAMethodEditor.TAMethodEditListView();
            this.TestInfoRpcDataLink = new CalroVex.ThermalGeneral.TARpcDataLink(this.components);
            this.MethodDataLink = new CalroVex.ThermalGeneral.TARpcDataLink(this.components);
            this.lvCopyOnlyMenuStrip.SuspendLayout();
            this.methodTabCtrl.SuspendLayout();
            this.tabMethod.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.methodSplitContainer)).BeginInit();
            this.methodSplitContainer.Panel1.SuspendLayout();
            this.methodSplitContainer.Panel2.SuspendLayout();
            this.methodSplitContainer.SuspendLayout();
            this.lvMenuStrip.SuspendLayout();
            this.tabTemplate.SuspendLayout();
            this.tabTempSegments.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.panelListViewControl.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSaveSignalLists
            // 
            this.btnSaveSignalLists.Image = global::CalroVex.ThermalResources.Properties.Resources.text_rich_colored;
            resources.ApplyResources(this.btnSaveSignalLists, "btnSaveSignalLists");
            this.btnSaveSignalLists.Name = "btnSaveSignalLists";
            this.btnSaveSignalLists.UseVisualStyleBackColor = true;
            this.btnSaveSignalLists.Click += new System.EventHandler(this.OnSaveSignalLists);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lvCopyOnlyMenuStrip
            // 
            this.lvCopyOnlyMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem});
            this.lvCopyOnlyMenuStrip.Name = "lvCopyOnlyMenuStrip";
            resources.ApplyResources(this.lvCopyOnlyMenuStrip, "lvCopyOnlyMenuStrip");
            this.lvCopyOnlyMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.lvCopyOnlyMenuStrip_Opening);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblTest
            // 
            resources.ApplyResources(this.lblTest, "lblTest");
            this.lblTest.Name = "lblTest";
            // 
            // btnSaveMethodToFile
            // 
            this.btnSaveMethodToFile.Image = global::CalroVex.ThermalResources.Properties.Resources.disk_yellow;
            resources.ApplyResources(this.btnSaveMethodToFile, "btnSaveMethodToFile");
            this.btnSaveMethodToFile.Name = "btnSaveMethodToFile";
            this.btnSaveMethodToFile.UseVisualStyleBackColor = true;
            this.btnSaveMethodToFile.Click += new System.EventHandler(this.OnSaveMethodToFile);
            // 
            // btOpenMethodFromFile
            // 
            this.btOpenMethodFromFile.Image = global::CalroVex.ThermalResources.Properties.Resources.folder_out;
            resources.ApplyResources(this.btOpenMethodFromFile, "btOpenMethodFromFile");
            this.btOpenMethodFromFile.Name = "btOpenMethodFromFile";
            this.btOpenMethodFromFile.UseVisualStyleBackColor = true;
            this.btOpenMethodFromFile.Click += new System.EventHandler(this.OnLoadMethodFromFile);
            // 
            // methodTabCtrl
            // 
            this.methodTabCtrl.Controls.Add(this.tabMethod);
            this.methodTabCtrl.Controls.Add(this.tabTemplate);
            this.methodTabCtrl.Controls.Add(this.tabTempSegments);
            resources.ApplyResources(this.methodTabCtrl, "methodTabCtrl");
            this.methodTabCtrl.ImageList = this.smallImages;
            this.methodTabCtrl.Name = "methodTabCtrl";
            this.methodTabCtrl.SelectedIndex = 0;
            this.methodTabCtrl.DoubleClick += new System.EventHandler(this.methodTabCtrl_DoubleClick);
            // 
            // tabMethod
            // 
            this.tabMethod.Controls.Add(this.methodSplitContainer);
            resources.ApplyResources(this.tabMethod, "tabMethod");
            this.tabMethod.Name = "tabMethod";
            this.tabMethod.UseVisualStyleBackColor = true;
            this.tabMethod.Resize += new System.EventHandler(this.OnPageResize);
            // 
            // methodSplitContainer
            // 
            resources.ApplyResources(this.methodSplitContainer, "methodSplitContainer");
            this.methodSplitContainer.Name = "methodSplitContainer";
            // 
            // methodSplitContainer.Panel1
            // 
            this.methodSplitContainer.Panel1.Controls.Add(this.lvSegments);
            // 
            // methodSplitContainer.Panel2
            // 
            this.methodSplitContainer.Panel2.Controls.Add(this.lvSegmentSource);
            this.methodSplitContainer.Panel2Collapsed = true;
            // 
            // lvMenuStrip
            // 
            this.lvMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lvMenuItemInsert,
            this.toolStripSeparator1,
            this.lvMenuItemCut,
            this.lvMenuItemCopy,
            this.lvMenuItemPaste,
            this.lvMenuItemDelete,
            this.toolStripSeparator2,
            this.lvMenuItemSelectAll,
            this.lvMenuItemDeleteAll});
            this.lvMenuStrip.Name = "lvMenuStrip";
            resources.ApplyResources(this.lvMenuStrip, "lvMenuStrip");
            this.lvMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.OnMenuOpening);
            // 
            // lvMenuItemInsert
            // 
            this.lvMenuItemInsert.Image = global::CalroVex.ThermalResources.Properties.Resources.row_add;
            this.lvMenuItemInsert.Name = "lvMenuItemInsert";
            resources.ApplyResources(this.lvMenuItemInsert, "lvMenuItemInsert");
            this.lvMenuItemInsert.Click += new System.EventHandler(this.OnAddInsert);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // lvMenuItemCut
            // 
            this.lvMenuItemCut.Image = global::CalroVex.ThermalResources.Properties.Resources.cut;
            this.lvMenuItemCut.Name = "lvMenuItemCut";
            resources.ApplyResources(this.lvMenuItemCut, "lvMenuItemCut");
            this.lvMenuItemCut.Click += new System.EventHandler(this.OnCut);
            // 
            // lvMenuItemCopy
            // 
            this.lvMenuItemCopy.Image = global::CalroVex.ThermalResources.Properties.Resources.copy;
            this.lvMenuItemCopy.Name = "lvMenuItemCopy";
            resources.ApplyResources(this.lvMenuItemCopy, "lvMenuItemCopy");
            this.lvMenuItemCopy.Click += new System.EventHandler(this.OnCopy);
            // 
            // lvMenuItemPaste
            // 
            this.lvMenuItemPaste.Image = global::CalroVex.ThermalResources.Properties.Resources.paste;
            this.lvMenuItemPaste.Name = "lvMenuItemPaste";
            resources.ApplyResources(this.lvMenuItemPaste, "lvMenuItemPaste");
            this.lvMenuItemPaste.Click += new System.EventHandler(this.OnPaste);
            // 
            // lvMenuItemDelete
            // 
            this.lvMenuItemDelete.Image = global::CalroVex.ThermalResources.Properties.Resources.delete21;
            this.lvMenuItemDelete.Name = "lvMenuItemDelete";
            resources.ApplyResources(this.lvMenuItemDelete, "lvMenuItemDelete");
            this.lvMenuItemDelete.Click += new System.EventHandler(this.OnDelete);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // lvMenuItemSelectAll
            // 
            this.lvMenuItemSelectAll.Image = global::CalroVex.ThermalResources.Properties.Resources.selection;
            this.lvMenuItemSelectAll.Name = "lvMenuItemSelectAll";
            resources.ApplyResources(this.lvMenuItemSelectAll, "lvMenuItemSelectAll");
            this.lvMenuItemSelectAll.Click += new System.EventHandler(this.OnSelectAll);
            // 
            // lvMenuItemDeleteAll
            // 
            this.lvMenuItemDeleteAll.Image = global::CalroVex.ThermalResources.Properties.Resources.document_plain_new1;
            this.lvMenuItemDeleteAll.Name = "lvMenuItemDeleteAll";
            resources.ApplyResources(this.lvMenuItemDeleteAll, "lvMenuItemDeleteAll");
            this.lvMenuItemDeleteAll.Click += new System.EventHandler(this.OnDeleteAll);
            // 
            // SegmentImages
            // 
            this.SegmentImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SegmentImages.ImageStream")));
            this.SegmentImages.TransparentColor = System.Drawing.Color.Transparent;
            this.SegmentImages.Images.SetKeyName(0, "DataStorage");
            this.SegmentImages.Images.SetKeyName(1, "AirCool");
            this.SegmentImages.Images.SetKeyName(2, "HubEvent1");
            this.SegmentImages.Images.SetKeyName(3, "Equilibrate");
            this.SegmentImages.Images.SetKeyName(4, "GasFlowRate");
            this.SegmentImages.Images.SetKeyName(5, "HeaterPID");
            this.SegmentImages.Images.SetKeyName(6, "InitialTemperature");
            this.SegmentImages.Images.SetKeyName(7, "Isothermal");
            this.SegmentImages.Images.SetKeyName(8, "Jump");
            this.SegmentImages.Images.SetKeyName(9, "ModulateTemperature");
            this.SegmentImages.Images.SetKeyName(10, "Ramp");
            this.SegmentImages.Images.SetKeyName(11, "LnpControl");
            this.SegmentImages.Images.SetKeyName(12, "DataMark");
            this.SegmentImages.Images.SetKeyName(13, "Repeat");
            this.SegmentImages.Images.SetKeyName(14, "ACHeater");
            this.SegmentImages.Images.SetKeyName(15, "RepeatUntil");
            this.SegmentImages.Images.SetKeyName(16, "GasSelection");
            this.SegmentImages.Images.SetKeyName(17, "AbortNext");
            this.SegmentImages.Images.SetKeyName(18, "Step");
            this.SegmentImages.Images.SetKeyName(19, "DataCollectionRate");
            this.SegmentImages.Images.SetKeyName(20, "Park");
            this.SegmentImages.Images.SetKeyName(21, "FixedPower");
            this.SegmentImages.Images.SetKeyName(22, "FixedPwm");
            this.SegmentImages.Images.SetKeyName(23, "Standby");
            this.SegmentImages.Images.SetKeyName(24, "LidControl");
            this.SegmentImages.Images.SetKeyName(25, "LoadPan");
            this.SegmentImages.Images.SetKeyName(26, "UnloadPan");
            this.SegmentImages.Images.SetKeyName(27, "MarkEnd");
            this.SegmentImages.Images.SetKeyName(28, "IncrementTemperature");
            this.SegmentImages.Images.SetKeyName(29, "ZeroHeatFlow");
            this.SegmentImages.Images.SetKeyName(30, "FillLNP");
            this.SegmentImages.Images.SetKeyName(31, "Delay");
            this.SegmentImages.Images.SetKeyName(32, "Output24V");
            this.SegmentImages.Images.SetKeyName(33, "Hub");
            this.SegmentImages.Images.SetKeyName(34, "running");
            this.SegmentImages.Images.SetKeyName(35, "completed");
            this.SegmentImages.Images.SetKeyName(36, "electromagnet");
            this.SegmentImages.Images.SetKeyName(37, "balanceflowrate");
            this.SegmentImages.Images.SetKeyName(38, "hiresramp");
            this.SegmentImages.Images.SetKeyName(39, "hiressensitivity");
            this.SegmentImages.Images.SetKeyName(40, "HubEvent2");
            this.SegmentImages.Images.SetKeyName(41, "BlendGas");
            this.SegmentImages.Images.SetKeyName(42, "RampGasBlend");
            this.SegmentImages.Images.SetKeyName(43, "StepGasBlend");
            this.SegmentImages.Images.SetKeyName(44, "IncrementGasBlend");
            // 
            // imageList20
            // 
            this.imageList20.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList20.ImageStream")));
            this.imageList20.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList20.Images.SetKeyName(0, "blank4x20.png");
            // 
            // lvSegmentSource
            // 
            this.lvSegmentSource.AllowDrop = true;
            this.lvSegmentSource.AlterColor = System.Drawing.Color.Linen;
            this.lvSegmentSource.Column0ExtraPoints = 11;
            this.lvSegmentSource.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.segmentHd});
            resources.ApplyResources(this.lvSegmentSource, "lvSegmentSource");
            this.lvSegmentSource.Editing = false;
            this.lvSegmentSource.FullRowSelect = true;
            this.lvSegmentSource.GridLines = true;
            this.lvSegmentSource.HeaderBackgroundColor = System.Drawing.SystemColors.Control;
            this.lvSegmentSource.HeaderBackImage = null;
            this.lvSegmentSource.HeaderEndGradientColor = System.Drawing.Color.Empty;
            this.lvSegmentSource.HideSelection = false;
            this.lvSegmentSource.InitialSortOrder = System.Windows.Forms.SortOrder.None;
            this.lvSegmentSource.IsDragging = false;
            stringFormat6.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat6.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat6.LineAlignment = System.Drawing.StringAlignment.Near;
            stringFormat6.Trimming = System.Drawing.StringTrimming.Character;
            this.lvSegmentSource.ItemFormats = new System.Drawing.StringFormat[] {
        stringFormat6};
            this.lvSegmentSource.LastSelectedIndex = -1;
            this.lvSegmentSource.LastTopIndex = -1;
            listViewColumnSorter5.Order = System.Windows.Forms.SortOrder.Ascending;
            listViewColumnSorter5.SortColumn = 0;
            listViewColumnSorter5.SortTypes = null;
            this.lvSegmentSource.LvColumnSorter = listViewColumnSorter5;
            this.lvSegmentSource.Name = "lvSegmentSource";
            this.lvSegmentSource.OwnerDraw = true;
            this.lvSegmentSource.ParentForm = this;
            this.lvSegmentSource.PbDropGuidLine = null;
            this.lvSegmentSource.SelectedInstIndex = -1;
            this.lvSegmentSource.SelectedRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(128)))));
            this.lvSegmentSource.SelectedTextColor = System.Drawing.Color.Black;
            this.lvSegmentSource.ShowItemToolTips = true;
            this.lvSegmentSource.SmallImageList = this.SegmentImages;
            this.lvSegmentSource.SortIndicatorColor = System.Drawing.Color.Empty;
            this.lvSegmentSource.StateImageList = this.imageList20;
            this.lvSegmentSource.UseCompatibleStateImageBehavior = false;
            this.lvSegmentSource.View = System.Windows.Forms.View.Details;
            this.lvSegmentSource.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.OnSoruceItemDrag);
            this.lvSegmentSource.SizeChanged += new System.EventHandler(this.OnPageResize);
            this.lvSegmentSource.VisibleChanged += new System.EventHandler(this.lvSegmentSource_VisibleChanged);
            this.lvSegmentSource.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnSourceDragEnter);
            this.lvSegmentSource.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDoubleClickSourceList);
            // 
            // segmentHd
            // 
            resources.ApplyResources(this.segmentHd, "segmentHd");
            // 
            // tabTemplate
            // 
            this.tabTemplate.Controls.Add(this.pnlTest);
            resources.ApplyResources(this.tabTemplate, "tabTemplate");
            this.tabTemplate.Name = "tabTemplate";
            this.tabTemplate.UseVisualStyleBackColor = true;
            // 
            // pnlTest
            // 
            this.pnlTest.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.pnlTest, "pnlTest");
            this.pnlTest.Name = "pnlTest";
            this.pnlTest.TabStop = true;
            this.pnlTest.VisibleChanged += new System.EventHandler(this.PnlTestOnVisibleChanged);
            // 
            // tabTempSegments
            // 
            this.tabTempSegments.Controls.Add(this.lvTemplateMethod);
            resources.ApplyResources(this.tabTempSegments, "tabTempSegments");
            this.tabTempSegments.Name = "tabTempSegments";
            this.tabTempSegments.UseVisualStyleBackColor = true;
            // 
            // smallImages
            // 
            this.smallImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImages.ImageStream")));
            this.smallImages.TransparentColor = System.Drawing.Color.Transparent;
            this.smallImages.Images.SetKeyName(0, "data_down.png");
            this.smallImages.Images.SetKeyName(1, "data_gear.png");
            this.smallImages.Images.SetKeyName(2, "data_edit.png");
            this.smallImages.Images.SetKeyName(3, "navigate_down2.png");
            this.smallImages.Images.SetKeyName(4, "navigate_up2.png");
            // 
            // toolTip1
            // 
            this.toolTip1.Active = false;
            // 
            // btnSegMoveDown
            // 
            this.btnSegMoveDown.Image = global::CalroVex.ThermalResources.Properties.Resources.arrow_down_green1;
            resources.ApplyResources(this.btnSegMoveDown, "btnSegMoveDown");
            this.btnSegMoveDown.Name = "btnSegMoveDown";
            this.toolTip1.SetToolTip(this.btnSegMoveDown, resources.GetString("btnSegMoveDown.ToolTip"));
            this.btnSegMoveDown.UseVisualStyleBackColor = true;
            this.btnSegMoveDown.Click += new System.EventHandler(this.OnMoveDown);
            // 
            // btnDelete
            // 
            this.btnDelete.Image = global::CalroVex.ThermalResources.Properties.Resources.delete21;
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.toolTip1.SetToolTip(this.btnDelete, resources.GetString("btnDelete.ToolTip"));
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.OnDelete);
            // 
            // btnSegMoveUp
            // 
            this.btnSegMoveUp.Image = global::CalroVex.ThermalResources.Properties.Resources.arrow_up_green1;
            resources.ApplyResources(this.btnSegMoveUp, "btnSegMoveUp");
            this.btnSegMoveUp.Name = "btnSegMoveUp";
            this.toolTip1.SetToolTip(this.btnSegMoveUp, resources.GetString("btnSegMoveUp.ToolTip"));
            this.btnSegMoveUp.UseVisualStyleBackColor = true;
            this.btnSegMoveUp.Click += new System.EventHandler(this.OnMoveUp);
            // 
            // btnClearAll
            // 
            this.btnClearAll.Image = global::CalroVex.ThermalResources.Properties.Resources.document_plain_new1;
            resources.ApplyResources(this.btnClearAll, "btnClearAll");
            this.btnClearAll.Name = "btnClearAll";
            this.toolTip1.SetToolTip(this.btnClearAll, resources.GetString("btnClearAll.ToolTip"));
            this.btnClearAll.UseVisualStyleBackColor = true;
            this.btnClearAll.Click += new System.EventHandler(this.OnDeleteAll);
            // 
            // btnEditMethod
            // 
            resources.ApplyResources(this.btnEditMethod, "btnEditMethod");
            this.btnEditMethod.ImageList = this.smallImages;
            this.btnEditMethod.Name = "btnEditMethod";
            this.toolTip1.SetToolTip(this.btnEditMethod, resources.GetString("btnEditMethod.ToolTip"));
            this.btnEditMethod.UseVisualStyleBackColor = true;
            this.btnEditMethod.Click += new System.EventHandler(this.OnEdit);
            // 
            // cmbTests
            // 
            this.cmbTests.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTests.FormattingEnabled = true;
            resources.ApplyResources(this.cmbTests, "cmbTests");
            this.cmbTests.Name = "cmbTests";
            this.TestInfoRpcDataLink.SetRpcFieldName(this.cmbTests, "Instrument.Sequences.Procedures.TestInfo._testType [TATemplateListSet]");
            this.toolTip1.SetToolTip(this.cmbTests, resources.GetString("cmbTests.ToolTip"));
            this.cmbTests.SelectionChangeCommitted += new System.EventHandler(this.OnSelectTestsChanged);
            // 
            // cmbMode
            // 
            this.cmbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMode.FormattingEnabled = true;
            resources.ApplyResources(this.cmbMode, "cmbMode");
            this.cmbMode.Name = "cmbMode";
            this.TestInfoRpcDataLink.SetRpcFieldName(this.cmbMode, "Instrument.Sequences.Procedures.TestInfo.InstrumentMode [TAListSet`1]");
            this.toolTip1.SetToolTip(this.cmbMode, resources.GetString("cmbMode.ToolTip"));
            this.TestInfoRpcDataLink.SetValidateClientData(this.cmbMode, false);
            this.cmbMode.SelectionChangeCommitted += new System.EventHandler(this.OnSelectModeChanged);
            this.cmbMode.TextChanged += new System.EventHandler(this.cmbMode_TextChanged);
            // 
            // txMethodName
            // 
            resources.ApplyResources(this.txMethodName, "txMethodName");
            this.txMethodName.Name = "txMethodName";
            this.MethodDataLink.SetRpcFieldName(this.txMethodName, "Instrument.Sequences.Procedures.Test.Name [TAStringSet]");
            this.toolTip1.SetToolTip(this.txMethodName, resources.GetString("txMethodName.ToolTip"));
            this.txMethodName.Validated += new System.EventHandler(this.txMethodName_Validated);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.OnEdit);
            // 
            // btnSelectSignals
            // 
            this.btnSelectSignals.Image = global::CalroVex.ThermalResources.Properties.Resources.branch_element_new;
            resources.ApplyResources(this.btnSelectSignals, "btnSelectSignals");
            this.btnSelectSignals.Name = "btnSelectSignals";
            this.btnSelectSignals.UseVisualStyleBackColor = true;
            this.btnSelectSignals.Click += new System.EventHandler(this.OnSelectSignals);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonGotoSelectedSegment,
            this.buttonGoToNext,
            this.toolStripSeparator3,
            this.buttonEditSegmentList});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // buttonGotoSelectedSegment
            // 
            this.buttonGotoSelectedSegment.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.buttonGotoSelectedSegment, "buttonGotoSelectedSegment");
            this.buttonGotoSelectedSegment.Name = "buttonGotoSelectedSegment";
            this.buttonGotoSelectedSegment.Tag = "ThermalGotoSegmentNumber";
            this.buttonGotoSelectedSegment.Click += new System.EventHandler(this.OnGotoProcedure);
            // 
            // buttonGoToNext
            // 
            this.buttonGoToNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonGoToNext.Image = global::CalroVex.ThermalResources.Properties.Resources.arrow_down_green1;
            resources.ApplyResources(this.buttonGoToNext, "buttonGoToNext");
            this.buttonGoToNext.Name = "buttonGoToNext";
            this.buttonGoToNext.Tag = "ThermalGotoNextSegment";
            this.buttonGoToNext.Click += new System.EventHandler(this.OnGotoNextSegment);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // buttonEditSegmentList
            // 
            this.buttonEditSegmentList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.buttonEditSegmentList, "buttonEditSegmentList");
            this.buttonEditSegmentList.Name = "buttonEditSegmentList";
            this.buttonEditSegmentList.Tag = "ThermalOpenEditor";
            this.buttonEditSegmentList.Click += new System.EventHandler(this.OnModifyRunningMethod);
            // 
            // panelAdvanced
            // 
            resources.ApplyResources(this.panelAdvanced, "panelAdvanced");
            this.panelAdvanced.Name = "panelAdvanced";
            // 
            // panelListViewControl
            // 
            resources.ApplyResources(this.panelListViewControl, "panelListViewControl");
            this.panelListViewControl.Controls.Add(this.txTemplateName);
            this.panelListViewControl.Controls.Add(this.methodTabCtrl);
            this.panelListViewControl.Name = "panelListViewControl";
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.flowLayoutPanel1);
            this.flowLayoutPanel3.Controls.Add(this.flowLayoutPanel2);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel1.Controls.Add(this.btnCancel);
            this.flowLayoutPanel1.Controls.Add(this.btnEditMethod);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.btOpenMethodFromFile);
            this.flowLayoutPanel2.Controls.Add(this.btnSaveMethodToFile);
            this.flowLayoutPanel2.Controls.Add(this.btnSegMoveUp);
            this.flowLayoutPanel2.Controls.Add(this.btnSegMoveDown);
            this.flowLayoutPanel2.Controls.Add(this.btnClearAll);
            this.flowLayoutPanel2.Controls.Add(this.btnDelete);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // txTemplateName
            // 
            resources.ApplyResources(this.txTemplateName, "txTemplateName");
            this.txTemplateName.Name = "txTemplateName";
            this.TestInfoRpcDataLink.SetRpcFieldName(this.txTemplateName, "Instrument.Sequences.Procedures.TestInfo.TemplateName [TAStringSet]");
            this.txTemplateName.TextChanged += new System.EventHandler(this.txTemplateName_TextChanged);
            // 
            // advancedExpander
            // 
            this.advancedExpander.AttachedPanel = this.panelAdvanced;
            resources.ApplyResources(this.advancedExpander, "advancedExpander");
            this.advancedExpander.BackColor = System.Drawing.Color.Transparent;
            this.advancedExpander.ExclusiveOpen = false;
            this.advancedExpander.ExpandedState = true;
            this.advancedExpander.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.advancedExpander.ForwardFocus = false;
            this.advancedExpander.Name = "advancedExpander";
            this.advancedExpander.SimpleExpander = true;
            this.advancedExpander.ExpandedStateChanged += new System.EventHandler(this.OnAdvancedExpanderChanged);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // btnTest
            // 
            resources.ApplyResources(this.btnTest, "btnTest");
            this.btnTest.Name = "btnTest";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // DesPanel
            // 
            this.DesPanel.BorderColor = System.Drawing.Color.Empty;
            this.DesPanel.BorderWidth = 0;
            this.DesPanel.GradientBeginColor = System.Drawing.Color.Empty;
            this.DesPanel.GradientEndColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.DesPanel, "DesPanel");
            this.DesPanel.Name = "DesPanel";
            // 
            // lvSegments
            // 
            this.lvSegments.AlterColor = System.Drawing.Color.Linen;
            this.lvSegments.Column0ExtraPoints = 11;
            this.lvSegments.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvSegments.ContextMenuStrip = this.lvMenuStrip;
            resources.ApplyResources(this.lvSegments, "lvSegments");
            this.lvSegments.Editing = false;
            this.lvSegments.FullRowSelect = true;
            this.lvSegments.GridLines = true;
            this.lvSegments.HeaderBackgroundColor = System.Drawing.Color.Empty;
            this.lvSegments.HeaderBackImage = null;
            this.lvSegments.HeaderEndGradientColor = System.Drawing.Color.Empty;
            this.lvSegments.HideSelection = false;
            this.lvSegments.InitialSortOrder = System.Windows.Forms.SortOrder.None;
            this.lvSegments.IsDragging = false;
            stringFormat7.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat7.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat7.LineAlignment = System.Drawing.StringAlignment.Near;
            stringFormat7.Trimming = System.Drawing.StringTrimming.Character;
            stringFormat8.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat8.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat8.LineAlignment = System.Drawing.StringAlignment.Near;
            stringFormat8.Trimming = System.Drawing.StringTrimming.Character;
            this.lvSegments.ItemFormats = new System.Drawing.StringFormat[] {
        stringFormat7,
        stringFormat8};
            this.lvSegments.LastSelectedIndex = -1;
            this.lvSegments.LastTopIndex = -1;
            listViewColumnSorter6.Order = System.Windows.Forms.SortOrder.Ascending;
            listViewColumnSorter6.SortColumn = 0;
            listViewColumnSorter6.SortTypes = null;
            this.lvSegments.LvColumnSorter = listViewColumnSorter6;
            this.lvSegments.Name = "lvSegments";
            this.lvSegments.OwnerDraw = true;
            this.lvSegments.ParentErrorString = "";
            this.lvSegments.ParentForm = this;
            this.lvSegments.PbDropGuidLine = null;
            this.lvSegments.SelectedInstIndex = -1;
            this.lvSegments.SelectedRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(128)))));
            this.lvSegments.SelectedTextColor = System.Drawing.Color.Black;
            this.lvSegments.ShowItemToolTips = true;
            this.lvSegments.SmallImageList = this.SegmentImages;
            this.lvSegments.SortIndicatorColor = System.Drawing.Color.Empty;
            this.lvSegments.StateImageList = this.imageList20;
            this.lvSegments.UseCompatibleStateImageBehavior = false;
            this.lvSegments.View = System.Windows.Forms.View.Details;
            this.lvSegments.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.OnItemDrag);
            this.lvSegments.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.OnSegmentSelChanged);
            this.lvSegments.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.lvSegments.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            this.lvSegments.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            this.lvSegments.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDubleClickSegmentList);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // lvTemplateMethod
            // 
            this.lvTemplateMethod.Accessor = null;
            this.lvTemplateMethod.AllowDrop = true;
            this.lvTemplateMethod.AlterColor = System.Drawing.Color.MistyRose;
            this.lvTemplateMethod.BoundedProcedure = null;
            this.lvTemplateMethod.Column0ExtraPoints = 11;
            resources.ApplyResources(this.lvTemplateMethod, "lvTemplateMethod");
            this.lvTemplateMethod.Editing = false;
            this.lvTemplateMethod.ErrorBoxShown = false;
            this.lvTemplateMethod.ErrorString = null;
            this.lvTemplateMethod.FullRowSelect = true;
            this.lvTemplateMethod.GridLines = true;
            this.lvTemplateMethod.HeaderBackgroundColor = System.Drawing.Color.Empty;
            this.lvTemplateMethod.HeaderBackImage = null;
            this.lvTemplateMethod.HeaderEndGradientColor = System.Drawing.Color.Empty;
            this.lvTemplateMethod.HideSelection = false;
            this.lvTemplateMethod.InitialSortOrder = System.Windows.Forms.SortOrder.None;
            this.lvTemplateMethod.IsDragging = false;
            stringFormat9.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat9.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat9.LineAlignment = System.Drawing.StringAlignment.Near;
            stringFormat9.Trimming = System.Drawing.StringTrimming.Character;
            stringFormat10.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat10.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat10.LineAlignment = System.Drawing.StringAlignment.Near;
            stringFormat10.Trimming = System.Drawing.StringTrimming.Character;
            this.lvTemplateMethod.ItemFormats = new System.Drawing.StringFormat[] {
        stringFormat9,
        stringFormat10};
            this.lvTemplateMethod.LastSelectedIndex = -1;
            this.lvTemplateMethod.LastTopIndex = -1;
            listViewColumnSorter7.Order = System.Windows.Forms.SortOrder.Ascending;
            listViewColumnSorter7.SortColumn = 0;
            listViewColumnSorter7.SortTypes = null;
            this.lvTemplateMethod.LvColumnSorter = listViewColumnSorter7;
            this.lvTemplateMethod.MethodModified = false;
            this.lvTemplateMethod.Name = "lvTemplateMethod";
            this.lvTemplateMethod.OwnerDraw = true;
            this.lvTemplateMethod.ParentForm = null;
            this.lvTemplateMethod.PbDropGuidLine = null;
            this.lvTemplateMethod.SelectedInstIndex = -1;
            this.lvTemplateMethod.SelectedRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.lvTemplateMethod.SelectedTextColor = System.Drawing.Color.Black;
            this.lvTemplateMethod.ShowItemToolTips = true;
            this.lvTemplateMethod.SortIndicatorColor = System.Drawing.Color.Empty;
            this.lvTemplateMethod.TemplateDesign = false;
            this.lvTemplateMethod.UseCompatibleStateImageBehavior = false;
            this.lvTemplateMethod.View = System.Windows.Forms.View.Details;
            // 
            // TestInfoRpcDataLink
            // 
            this.TestInfoRpcDataLink.accessor = null;
            this.TestInfoRpcDataLink.AutoApplyData = true;
            this.TestInfoRpcDataLink.AutoGetData = true;
            this.TestInfoRpcDataLink.ClientInterface = "TAInstInterface";
            this.TestInfoRpcDataLink.IncludeUnitInTextBox = true;
            this.TestInfoRpcDataLink.InstObjNamespace = "Instrument.Sequences.Procedures.TestInfo";
            this.TestInfoRpcDataLink.InstType = "NGDSC";
            this.TestInfoRpcDataLink.MainAssembly = "InstrumentControl";
            this.TestInfoRpcDataLink.ParentForm = this;
            this.TestInfoRpcDataLink.Tag = "";
            this.TestInfoRpcDataLink.SetServerDataCompleted += new System.EventHandler<System.EventArgs>(this.OnSetServerDataCompleted);
            // 
            // MethodDataLink
            // 
            this.MethodDataLink.accessor = null;
            this.MethodDataLink.AutoApplyData = true;
            this.MethodDataLink.AutoGetData = true;
            this.MethodDataLink.ClientInterface = "TAInstInterface";
            this.MethodDataLink.IncludeUnitInTextBox = true;
            this.MethodDataLink.InstObjNamespace = "Instrument.Sequences.Procedures.Test";
            this.MethodDataLink.InstType = "NGDSC";
            this.MethodDataLink.MainAssembly = "InstrumentControl";
            this.MethodDataLink.ParentForm = this;
            this.MethodDataLink.Tag = "";
            this.MethodDataLink.SetServerDataCompleted += new System.EventHandler<System.EventArgs>(this.OnSetServerDataCompleted);
            // 
            // TAMethodForm
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ControlBox = false;
            this.Controls.Add(this.flowLayoutPanel3);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.panelListViewControl);
            this.Controls.Add(this.panelAdvanced);
            this.Controls.Add(this.advancedExpander);
            this.Controls.Add(this.txMethodName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnSaveSignalLists);
            this.Controls.Add(this.cmbMode);
            this.Controls.Add(this.lblTest);
            this.Controls.Add(this.cmbTests);
            this.Controls.Add(this.btnSelectSignals);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TAMethodForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Shown += new System.EventHandler(this.OnFormShown);
            this.lvCopyOnlyMenuStrip.ResumeLayout(false);
            this.methodTabCtrl.ResumeLayout(false);
            this.tabMethod.ResumeLayout(false);
            this.methodSplitContainer.Panel1.ResumeLayout(false);
            this.methodSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.methodSplitContainer)).EndInit();
            this.methodSplitContainer.ResumeLayout(false);
            this.lvMenuStrip.ResumeLayout(false);
            this.tabTemplate.ResumeLayout(false);
            this.tabTemplate.PerformLayout();
            this.tabTempSegments.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panelListViewControl.ResumeLayout(false);
            this.panelListViewControl.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion

        private void OnMouseClick( object sender, MouseEventArgs mouseEventArgs )
        {
            if( !Focused ) Focus();
        }

        private delegate bool dAutoCalibration(iiAccessor accessor, object postActProc);
    }
}
