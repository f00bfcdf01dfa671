/*
 * Handles post-calibration action runs in an instrument's sequence queue. A queued procedure
 * counts as such a run when its TestInfo _TestType starts with "Trios." and ends with
 * ".PostCalibrationAction". When one is found after a run completes, a separate thread hands it to
 * the open TAMethodForm. DoPostActionUI then auto-calibrates the data files taken from queued run
 * GUIDs and a file list, picks an IF or ELSE branch from the result, and has DoPostAnalysisAction
 * change the queue and restart it over XML-RPC. State shared across these calls is the static
 * ExpectPostActionGuid and the accessor's procedureGUIDs array, whose index 0 is the head of the
 * running queue; a small dialog that checks typed text against a fixed string sits alongside.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalGeneral.ExperimentHistory;
using CalroVex.ThermalGeneral.TAMethodEditor;
using CalroVex.Utils;
//TA
using CalroVex.XmlRpc;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using ThermalResourceProperties = CalroVex.ThermalResources.Properties;

namespace CalroVex.ThermalGeneral
{
  public class PostRunAction
  {
     /// <summary>
     /// Static, so one value is shared by every caller and thread. DoPostAnalysisAction deletes
     /// this GUID from the queue in its stop case, and DoPostActionUI resets it to empty on its
     /// failure paths and after the chosen action runs.
     /// </summary>
     private static string _expectPostActionGuid;
     public static string ExpectPostActionGuid
     {
        get
        {
           return _expectPostActionGuid;
        }
        set
        {
           _expectPostActionGuid = value;
        }
     }
     /// <summary>
     /// Returns a GUID rather than a flag. Only when the scheduled procedure is the head of the
     /// queue and the second entry is a post-calibration action does it return that second GUID;
     /// otherwise it returns an empty string. Example: procedureGUIDs = [A, B], ScheduledProcGuid
     /// == A, and B's type is "Trios.X.PostCalibrationAction", so the result is B.
     /// </summary>
     public static string IsPostActionRunNext
     {
        get
        {
           iiAccessor instAcc = iiAccessor.GetInstAccessor();
           if (instAcc == null)
              return string.Empty;

           if (instAcc.procedureGUIDs.Length >= 2 && instAcc.ScheduledProcGuid == instAcc.procedureGUIDs[0])
           {
              // Looks the next procedure up by GUID first and falls back to a lookup within the
              // current sequence.
              var nextProc = instAcc.GetProcedureByGuid(instAcc.procedureGUIDs[1]) ?? instAcc.GetProcedure(instAcc.procedureGUIDs[1], instAcc.CurrentSequence);
              if (nextProc != null)
              {
                 var testInfo = iiAccessor.GetObjectField("TestInfo", nextProc);
                 string testType = iiAccessor.GetObjectProperty("_TestType", testInfo) as string;
                 if (!string.IsNullOrEmpty(testType) && testType.StartsWith("Trios.") && testType.EndsWith(".PostCalibrationAction"))
                    return instAcc.procedureGUIDs[1];
              }
              else
                 MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1157, ThermalResourceProperties.Resources.PostRunAction_IsPostActionRunNext_Cannot_get_procedure_object_from_current_sequence_, null, false);
           }

           return string.Empty;
        }
     }
     /// <summary>
     /// True only when the head of the queue (index 0) is a post-calibration action, and false when
     /// there is no accessor or the queue is empty. Each read re-fetches the head, which is why
     /// DoPostAnalysisAction can use it as a loop condition while deleting entries.
     /// </summary>
     public static bool IsCurrentRunAPostAction
     {
        get
        {
           var instAcc = iiAccessor.GetInstAccessor();
           if (instAcc == null || instAcc.procedureGUIDs.Length == 0)
              return false;
           var currentProc = instAcc.GetProcedureByGuid(instAcc.procedureGUIDs[0]);
           return IsProcedureAPostRunAction(currentProc);
        }
     }
     
     /// <summary>
     /// Reads the procedure's TestInfo field and that object's _TestType value by name through
     /// iiAccessor helpers. A missing TestInfo or an empty type gives false.
     /// </summary>
     public static bool IsProcedureAPostRunAction(object currentProc)
     {
        var testInfo = iiAccessor.GetObjectField("TestInfo", currentProc);
        if (testInfo != null)
        {
           string testType = iiAccessor.GetObjectProperty("_TestType", testInfo) as string;
           if (!string.IsNullOrEmpty(testType))
           {
              if (testType.StartsWith("Trios.") && testType.EndsWith(".PostCalibrationAction"))
                 return true;
           }
        }
        return false;
     }
     
     /// <summary>
     /// Finds the post-action procedure to run after procGuid has completed. A current procedure
     /// that is a post action wins. Otherwise the position to check depends on whether the
     /// completed run is still queued.
     /// </summary>
     public static object GetActivePostActionRun(string procGuid)
     {
        var instAcc = iiAccessor.GetInstAccessor();
        object currentProc;
        if (IsProcedureAPostRunAction(instAcc.CurrentProcedure))
           currentProc = instAcc.CurrentProcedure;
        else
        {
           int index = iiAccessor.GetIndexFromStringArray(instAcc.procedureGUIDs, procGuid);
           if (index == 0)
              Trace.WriteLine("The completed run has not been removed from the running queue!!!"); 
           // If procGuid is gone from a non-empty queue, the head (position 0) is checked; in
           // every other case position 1 is checked. Example: [done, P] gives index 0, which
           // traces a warning and then checks P at position 1. [P] with procGuid absent gives
           // index -1 and checks P at position 0.
           int pos = (index < 0 && instAcc.procedureGUIDs.Length != 0) ? 0 : 1;
           // An empty queue with procGuid absent yields position 1, and a one-entry queue that
           // still holds procGuid also yields position 1, so both return null here.
           if (pos >= instAcc.procedureGUIDs.Length)
              return null;
           currentProc = instAcc.GetProcedureByGuid(instAcc.procedureGUIDs[pos]);
        }
        if (IsProcedureAPostRunAction(currentProc))
           return currentProc;
        return null;
     }

     /// <summary>
     /// Returns true as soon as the thread has started, without waiting for the post action to
     /// finish. The object array order [accessor, procedure] must match what PostActionThread
     /// unpacks.
     /// </summary>
     public static bool ExecutePostRunTasks(string procID)
     {
        bool executePostRun = false;
        var instAcc = iiAccessor.GetInstAccessor();
        object currentProc = GetActivePostActionRun(procID);
        if (currentProc != null)
        {
           var newTh = new Thread(PostActionThread) { Name = "PostActionThread" };
           newTh.Start(new object[] { instAcc, currentProc });
           executePostRun = true;
        }
        return executePostRun;
     }

     /// <summary>
     /// Finds the method editor by its form name in Application.OpenForms. If that form is not
     /// open, only the Info notification happens and the post action is not run.
     /// </summary>
     private static void PostActionThread(object paramObjs)
     {
        var objs = paramObjs as object[];
        if (objs != null)
        {
           iiAccessor instAcc = objs[0] as iiAccessor;
           object proc = objs[1];
           TAMethodForm mainForm = Application.OpenForms["TAMethodForm"] as TAMethodForm;
           MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 1067, ThermalResourceProperties.Resources.PostRunAction_PostActionThread_Post_action_thread_has_started_);
           if (mainForm != null)
              mainForm.DoPostAction(instAcc, proc);
        }
     }

     /// <summary>
     /// After the calibration file has passed (or failed) the prescribed tests, do the appropriate response 
     /// </summary>
     public static string DoPostAnalysisAction(ControlObj selectedAction, ControlObj actionValue, iiAccessor instAcc, string postActGuid)
     {
        // Nothing below assigns this value, so an empty string comes back on every path.
        // DoPostActionUI therefore reports success whenever this method returns without throwing.
        string ret = string.Empty;

        // -1 when no action control or no choices exist, or when the selected text is not among
        // its choices.
        int selectedActionIndex = GetSelecteIndex(selectedAction);
        // The queue is changed only while the instrument is Idle or Paused; in any other state the
        // call does nothing.
        if (instAcc.Startup.InstrumentState == XmlRpc.BaseInterface.ProcedureState.Idle || instAcc.Startup.InstrumentState == XmlRpc.BaseInterface.ProcedureState.Paused)
        {
           int selValIndex;
           string strVal;
           switch (selectedActionIndex)
           {
              // No selection and choices 0 and 1 leave the queue untouched.
              case -1:
              case 0: // Go to selected run
                 break;
              case 1: // Close data file without saving (silent save)
                 break;
              case 2: // Stop sequence execution after calibration
                 // Loops because DeleteProcedure returns the new GUID list and the GUID may appear
                 // more than once. Leading post-action runs are then popped one at a time.
                 while (iiAccessor.GetIndexFromStringArray(instAcc.procedureGUIDs, postActGuid) >= 0)
                 {
                    instAcc.procedureGUIDs = instAcc.DeleteProcedure(postActGuid, instAcc.selectedSequenceGuid);
                 }
                 // Delete all the post action runs from the running queue
                 while (instAcc.procedureGUIDs.Length != 0 && IsCurrentRunAPostAction)
                    instAcc.procedureGUIDs = instAcc.DeleteProcedure(instAcc.procedureGUIDs[0], instAcc.selectedSequenceGuid);
                 // The queue is restarted remotely only when an ordinary run is left at its head.
                 if (instAcc.procedureGUIDs.Length != 0 && !IsCurrentRunAPostAction)
                 {
                    string cmd = "Instrument.Sequences.ExperimentQueue.Start";
                    TAXmlRpcProxyBase.CallRemoteMethod(cmd, typeof(bool), instAcc.Startup);
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 10710, ThermalResourceProperties.Resources.PostActionResumeSequence);
                 }
                 break;
              case 3: // Restart with specific run
                 // The shown run number is 1-based and counted while the post-action run still
                 // occupied the queue. Example: the user entered "5", giving index 3. The restart
                 // goes ahead only if the GUID stored in Items sits at index 3 now; otherwise
                 // nothing happens.
                 selValIndex = Convert.ToInt32(actionValue.Text) - 1 - 1; // 1 for human index, and 1 to negate the post action run. 
                 if (selValIndex == iiAccessor.GetIndexFromStringArray(instAcc.procedureGUIDs, actionValue.Items))
                 {
                    // Deletes every run ahead of the target and stops at it. The returned lists
                    // are ignored here, and the queue is re-read from the sequence afterwards.
                    foreach (string guid in instAcc.procedureGUIDs)
                    {
                       if (actionValue.Items == guid)
                          break;
                       instAcc.DeleteProcedure(guid, instAcc.SelectedSequenceGuid);
                    }
                    instAcc.procedureGUIDs = instAcc.GetProcedureGuidList(instAcc.selectedSequenceGuid);
                    if (instAcc.procedureGUIDs.Length != 0 && !IsCurrentRunAPostAction)
                    {
                       string cmd = "Instrument.Sequences.ExperimentQueue.Start";
                       TAXmlRpcProxyBase.CallRemoteMethod(cmd, typeof(bool), instAcc.Startup);
                       MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 10710, ThermalResourceProperties.Resources.PostActionRestartSpecificRun);
                    }
                 }
                 break;
              case 4: // Restart with a new sequnce
                 // The value text is a sequence file path, and nothing happens if that file does
                 // not exist. The wait cursor covers the load, and the old GUID list is kept when
                 // the load returns null.
                 strVal = actionValue.Text;
                 if (File.Exists(strVal))
                 {
                    MainApp.App.MainForm.Update();
                    MainApp.App.MainForm.Cursor = Cursors.WaitCursor;
                    var guids = instAcc.LoadFromASequenceFile(strVal, instAcc.selectedSequenceGuid, true);
                    if (guids != null)
                       instAcc.procedureGUIDs = guids;
                    MainApp.App.MainForm.Cursor = Cursors.Default;
                    if (instAcc.procedureGUIDs.Length != 0 && !IsCurrentRunAPostAction)
                    {
                       string cmd = "Instrument.Sequences.ExperimentQueue.Start";
                       TAXmlRpcProxyBase.CallRemoteMethod(cmd, typeof(bool), instAcc.Startup);
                       MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 10710, ThermalResourceProperties.Resources.PostActionRestartNewSequnce);
                    }
                 }
                 break;
              default:
                 // Any choice index above 4 throws.
                 throw new NotImplementedException(ThermalResourceProperties.Resources.PostRunAction_DoPostAnalysisAction_The_action_type_is_not_recognized_or_implemented_);
           }
        }

        return ret;
     }

     /// <summary>
     /// Reads the named control objects from the procedure's Test field. The calibration files are
     /// the history paths of the runs listed in C_FromRunningQueue plus the non-blank entries of
     /// C_FromFileList. ret receives the calibration outcome and is also the return value; false
     /// comes back early when the transformation is refused or throws. When the queue control or
     /// the action control is missing, nothing runs and ret comes back unchanged.
     /// </summary>
     public static bool DoPostActionUI(iiAccessor instAccessor, object postActionProc, TAMethodForm mform, ref bool ret)
     {
        var instance = iiAccessor.GetObjectField("Test", postActionProc);
        ControlObj queueObj = TAMethodHelper.GetAControlObject("C_FromRunningQueue", instance);
        ControlObj fileListObj = TAMethodHelper.GetAControlObject("C_FromFileList", instance);
        string[] fileList = fileListObj.Items.Trim().Split(';');
        ControlObj calaction = TAMethodHelper.GetAControlObject("C_Action", instance);
        if (queueObj != null && calaction != null)
        {
           var filePaths = GetDataFilePaths(queueObj.Items);
           for (int i = 0; i < fileList.Length; i++)
           {
              if (string.IsNullOrEmpty(fileList[i].Trim()))
                 continue;
              filePaths.Add(fileList[i]);
           }
           try
           {
              Trace.WriteLine("Do auto calibration with " + ListToString(filePaths));
              MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 1068, "Do auto calibration with " + ListToString(filePaths));
              // A refused transformation stops the post action: the expected GUID is cleared and
              // neither the IF nor the ELSE branch runs.
              if (AutoCalThermalFactory.CanTransform(filePaths))
              {
                 // The transformation name follows the C_Action selection.
                 string index = GetCalTransformationName(calaction, instAccessor);
                 mform.Cursor = Cursors.WaitCursor;
                 ret = AutoCalThermalFactory.AutoTransform(filePaths, index);
                 mform.Cursor = Cursors.Default;
              }
              else
              {
                 string errMsg = string.Format(ThermalResourceProperties.Resources.PostRunAction_DoPostActionUI_The_auto_calibration_s_Transformation_test_has_failed__The_running_sequence_therefore_will_be_stopped__File_name___0__, ListToString(filePaths));
                 MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10707, errMsg);
                 ExpectPostActionGuid = string.Empty;
                 return false;
              }
           }
           catch (Exception ex)
           {
              // The cursor is restored here because an exception skips the normal reset.
              mform.Cursor = Cursors.Default;
              string msg = string.Format(ThermalResourceProperties.Resources.PostRunAction_DoPostActionUI_, ex.Message);
              MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10707, msg, ex);
              ExpectPostActionGuid = string.Empty;
              return false;
           }

           //
           // check what to perform after the calibration test is finished.
           //
           var result = TAMethodHelper.GetAControlObject("C_Result", instance);
           // Index 0 of C_Result makes the IF branch fire on a passing calibration, and index 1
           // makes it fire on a failing one; the opposite outcome takes the ELSE branch. Example:
           // index 1 with ret false takes IF, and index 1 with ret true takes ELSE. Any other
           // index, such as -1 for no selection, throws.
           int selectedValue = GetSelecteIndex(result);

           string alert = string.Empty;
           ControlObj actionObj = null;
           ControlObj valueObj = null; 

           if ((selectedValue == 0 && ret == true) || (selectedValue == 1 && ret == false)) // Only do this when the calibration passes or fails.
           {
              var ifAction = TAMethodHelper.GetAControlObject("C_IfAction", instance);
              var ifVal = TAMethodHelper.GetAControlObject("C_IfValue", instance);
              if (ifAction != null && ifVal != null)
              {
                 // Builds message text such as "IF <action> <result> THEN <ifAction> <value>",
                 // leaving out the value when it is empty.
                 alert = string.Format("\"IF {0} {1} THEN {2}{3}\" ", calaction.Text, result.Text, ifAction.Text, string.IsNullOrEmpty(ifVal.Text) ? "" : " " + ifVal.Text);
                 actionObj = ifAction;
                 valueObj = ifVal;
              }
           }
           else if ((selectedValue == 0 && ret == false) || (selectedValue == 1 && ret == true))// Only do this when the calibration passes or fails.
           {
              var ifAction = TAMethodHelper.GetAControlObject("C_ElseAction", instance);
              var ifVal = TAMethodHelper.GetAControlObject("C_ElseValue", instance);
              if (ifAction != null && ifVal != null)
              {
                 alert = string.Format("\"IF {0} {1} THEN {2}{3}\" ", calaction.Text, result.Text, ifAction.Text, string.IsNullOrEmpty(ifVal.Text) ? "" : " " + ifVal.Text);
                 actionObj = ifAction;
                 valueObj = ifVal;
              }
           }
           else
           {
              throw new NotSupportedException(ThermalResourceProperties.Resources.PostRunAction_DoPostActionUI_The_post_action_does_not_supported_);
           }

           // If the branch's controls were missing, actionObj is null. That gives index -1, so the
           // queue is left alone.
           string coment = PostRunAction.DoPostAnalysisAction(actionObj, valueObj, instAccessor, PostRunAction.ExpectPostActionGuid);

           // Cleared whatever the action did.
           PostRunAction.ExpectPostActionGuid = string.Empty;

           if (string.IsNullOrEmpty(coment))
           {
              string msg = string.Format(ThermalResourceProperties.Resources.PostRunAction_DoPostActionUI_The_post_action___0___has_successfully_completed_, alert.ToUpper());
              MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 10707, msg);
           }
           else
           {
              string msg = string.Format(ThermalResourceProperties.Resources.PostRunAction_DoPostActionUI_The_post_action___0___has_failed, alert);
              MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10707, msg);
           }
        }
        return ret;
     }

     

     /// <summary>
     /// Example: ["a", "b"] gives "a;b", and null or an empty list gives "". TrimEnd removes every
     /// trailing ';', including any that ended the last name itself.
     /// </summary>
     public static string ListToString(List<string> fileNames)
     {
        string str = string.Empty;
        if (fileNames == null)
           return str;
        foreach(string name in fileNames)
           str = str + name + ";";
        str = str.TrimEnd(';');
        return str;
     }

     /// <summary>
     /// Position of the control's Text among its ';'-separated Items. Example: Items "Pass;Fail"
     /// with Text "Fail" gives 1.
     /// </summary>
     private static int GetSelecteIndex(ControlObj obj)
     {
        if (obj != null && !string.IsNullOrEmpty(obj.Items))
        {
           string[] postAction = obj.Items.Split(';');
           int index = iiAccessor.GetIndexFromStringArray(postAction, obj.Text);
           return index;
        }
        return -1;
     }

     /// <summary>
     /// Returns an empty list when there are no GUIDs or when ProcedureHistoryAccessor reports
     /// BadOleDBDriver. Otherwise it returns the paths that the location table holds for the GUIDs.
     /// </summary>
     private static List<string> GetDataFilePaths(string procGuids)
     {
        List<string> filePaths = new List<string>();
        if (string.IsNullOrEmpty(procGuids) || ProcedureHistoryAccessor.BadOleDBDriver)
           return filePaths;
        string[] procIds = procGuids.Split(';');
        var procs = ProcedureHistoryAccessor.GetPathFromLocationTable(procIds);
        if (procs != null)
           filePaths = new List<string>(procs);
        return filePaths;
     }

     /// <summary>
     /// Choice 0 depends on the instrument type: "NGDSC" gets the TZero transformation and any
     /// other type gets the TGA temperature one. Choices 1 and 2 are fixed names, and any other
     /// index throws.
     /// </summary>
     private static string GetCalTransformationName(ControlObj obj, iiAccessor accessor)
     {
        int index = GetSelecteIndex(obj);
        switch (index)
        {
           case 0:
              return accessor.Startup.InstType == "NGDSC" ? "TZeroCalibrationTransformation" : "TGATempCalSetTransformation";
           case 1:
              return "TempCalSetTransformation";
           case 2:
              return "HeatCapCalTransformation";
           default:
              throw new NotSupportedException(ThermalResourceProperties.Resources.PostRunAction_GetCalTransformationName_The_calibration_type_does_not_supported_);
        }
     }

     /// <summary>
     /// Brings the post-action controls in line with the queue after it changes. index is the
     /// position of the selected procedure, that is, the post-action run being edited.
     /// </summary>
     public static void UpdatePostActionRunNumbersInControls()
     {
        var mainForm = Application.OpenForms["TAMethodForm"] as TAMethodForm;
        if (mainForm != null)
        {
           var queueCtrl = mainForm.PnlTest.Controls["C_FromRunningQueue"] as ListView;
           var fileList = mainForm.PnlTest.Controls["C_FromFileList"] as ListView;

           List<ControlObj> objs = TAMethodHelper.GetControlObjects(mainForm.Accessor.CurrentMethod);
           if (objs == null)
              return;
           ControlObj queueObj = TAMethodHelper.GetAControlObject("C_FromRunningQueue", objs);
           ControlObj fileListObj = TAMethodHelper.GetAControlObject("C_FromFileList", objs);

           if (queueObj == null || queueCtrl == null || fileList == null)
              return;

           bool updatedSelection = false;
           int index = iiAccessor.GetIndexFromStringArray(mainForm.Accessor.procedureGUIDs, mainForm.Accessor.selectedProcedureGuid);
           queueCtrl.Items.Clear();
           string intalGuids = string.Empty;
           if (!string.IsNullOrEmpty(queueObj.Items))
           {
              string[] items = queueObj.Items.Split(';');
              for (int i = 0; i < items.Length; i++)
              {
                 int cIndex = iiAccessor.GetIndexFromStringArray(mainForm.Accessor.procedureGUIDs, items[i]);
                 // Example: queue [A, B, C, D] with C selected gives index 2. A at 0 is relisted
                 // as "Run 1", while D at 3 is dropped and marks the selection as changed.
                 if (cIndex >= index)
                 {
                    updatedSelection = true;
                    continue;
                 }
                 // A GUID no longer in the queue moves to the file list, using its history path
                 // when one is found and the GUID text when it is not.
                 if (cIndex < 0)
                 {
                    string path = ProcedureHistoryAccessor.GetPathFromLocationTable(items[i]);
                    ListViewItem lstItm = fileList.Items.Add(string.IsNullOrEmpty(path) ? items[i] : path);
                    lstItm.Tag = path;
                    // Appends to the stored ';'-separated file list, even when the looked-up path
                    // is empty.
                    fileListObj.Items = fileListObj.Items + ";" + path;
                    mainForm.OnValidateData(fileList, new System.ComponentModel.CancelEventArgs());
                    continue;
                 }
                 ListViewItem listViewItem = queueCtrl.Items.Add(string.Format(ThermalResourceProperties.Resources.PostRunAction_UpdatePostActionRunNumbersInControls_Run__0_, (cIndex + 1)));
                 listViewItem.Tag = items[i];
                 intalGuids += items[i] + ";";
              }
              // Rebuilt from only the GUIDs still queued ahead of the selected run.
              queueObj.Items = intalGuids.TrimEnd(';');
           }

           ControlObj ifValueObj = TAMethodHelper.GetAControlObject("C_IfValue", objs);
           Control ifCtrl = mainForm.PnlTest.Controls["C_IfValue"];
           // The IF target survives only when it is queued after the selected run. Its text
           // becomes the 1-based run number, and otherwise the stored value and the control are
           // cleared.
           int selectedIndex = iiAccessor.GetIndexFromStringArray(mainForm.Accessor.procedureGUIDs, ifValueObj.Items);
           if (!string.IsNullOrEmpty(ifValueObj.Items) && selectedIndex > index)
           {
              ifCtrl.Text = Convert.ToString(selectedIndex + 1);
              ifCtrl.Tag = ifValueObj.Items;
           }
           else
           {
              ifCtrl.Text = string.Empty;
              ifValueObj.Text = string.Empty;
              ifCtrl.Tag = null;
              updatedSelection = true;
           }

           ControlObj elseValueObj = TAMethodHelper.GetAControlObject("C_ElseValue", objs);
           Control elseCtrl = mainForm.PnlTest.Controls["C_ElseValue"];
           selectedIndex = iiAccessor.GetIndexFromStringArray(mainForm.Accessor.procedureGUIDs, elseValueObj.Items);
           if (!string.IsNullOrEmpty(elseValueObj.Items) && selectedIndex > index)
           {
              elseCtrl.Text = Convert.ToString(selectedIndex + 1);
              elseCtrl.Tag = elseValueObj.Items;
           }
           else
           {
              elseValueObj.Text = string.Empty;
              elseCtrl.Text = string.Empty;
              elseCtrl.Tag = null;
              updatedSelection = true;
           }
           // Revalidation runs only when a queue entry was dropped or a branch target was cleared.
           if (updatedSelection)
              mainForm.OnValidateData(queueCtrl, new System.ComponentModel.CancelEventArgs());
        }
     }
  }

   /// <summary>
   /// A fixed dialog whose button is also the AcceptButton, so pressing Enter triggers it. The
   /// texts and layout come from the form's resources.
   /// </summary>
   public class RestoreAuthentication : Form
   {
      private Label label1;
      private TextBox textBox1;
      private Button button1;
      private Panel panelContent;
      private Panel panelHeader;
      private PictureBox pictureHeader;
      private Label labelHeader;
      private FlowLayoutPanel flowLayoutPanel1;
      private System.ComponentModel.IContainer components = null;
      public RestoreAuthentication()
      {
         InitializeComponent();
      }
      private void Button1Click(object sender, EventArgs e)
      {
         // The typed text is compared exactly with a fixed string; a match returns OK and anything
         // else returns Cancel before the dialog closes.
         this.DialogResult = textBox1.Text == "<service-password>" ? DialogResult.OK : DialogResult.Cancel;
         this.Close();
      }
      /// <summary> 
      /// 清理所有正在使用的资源。
      /// </summary>
      /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// 设计器支持所需的方法 - 不要
      /// 使用代码编辑器修改此方法的内容。
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RestoreAuthentication));
         this.label1 = new System.Windows.Forms.Label();
         this.textBox1 = new System.Windows.Forms.TextBox();
         this.button1 = new System.Windows.Forms.Button();
         this.panelContent = new System.Windows.Forms.Panel();
         this.panelHeader = new System.Windows.Forms.Panel();
         this.pictureHeader = new System.Windows.Forms.PictureBox();
         this.labelHeader = new System.Windows.Forms.Label();
         this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
         this.panelContent.SuspendLayout();
         this.panelHeader.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
         this.flowLayoutPanel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // label1
         // 
         resources.ApplyResources(this.label1, "label1");
         this.label1.Name = "label1";
         // 
         // textBox1
         // 
         resources.ApplyResources(this.textBox1, "textBox1");
         this.textBox1.Name = "textBox1";
         // 
         // button1
         // 
         resources.ApplyResources(this.button1, "button1");
         this.button1.Name = "button1";
         this.button1.UseVisualStyleBackColor = true;
         this.button1.Click += new System.EventHandler(this.Button1Click);
         // 
         // panelContent
         // 
         resources.ApplyResources(this.panelContent, "panelContent");
         this.panelContent.BackColor = System.Drawing.SystemColors.Window;
         this.panelContent.Controls.Add(this.label1);
         this.panelContent.Controls.Add(this.textBox1);
         this.panelContent.Name = "panelContent";
         // 
         // panelHeader
         // 
         resources.ApplyResources(this.panelHeader, "panelHeader");
         this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
         this.panelHeader.Controls.Add(this.pictureHeader);
         this.panelHeader.Controls.Add(this.labelHeader);
         this.panelHeader.Name = "panelHeader";
         // 
         // pictureHeader
         // 
         this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
         resources.ApplyResources(this.pictureHeader, "pictureHeader");
         this.pictureHeader.Name = "pictureHeader";
         this.pictureHeader.TabStop = false;
         // 
         // labelHeader
         // 
         resources.ApplyResources(this.labelHeader, "labelHeader");
         this.labelHeader.BackColor = System.Drawing.Color.Transparent;
         this.labelHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
         this.labelHeader.Name = "labelHeader";
         // 
         // flowLayoutPanel1
         // 
         resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
         this.flowLayoutPanel1.Controls.Add(this.panelHeader);
         this.flowLayoutPanel1.Controls.Add(this.panelContent);
         this.flowLayoutPanel1.Name = "flowLayoutPanel1";
         // 
         // RestoreAuthentication
         // 
         this.AcceptButton = this.button1;
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = System.Drawing.SystemColors.Control;
         this.Controls.Add(this.flowLayoutPanel1);
         this.Controls.Add(this.button1);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "RestoreAuthentication";
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
         this.panelContent.ResumeLayout(false);
         this.panelContent.PerformLayout();
         this.panelHeader.ResumeLayout(false);
         this.panelHeader.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
         this.flowLayoutPanel1.ResumeLayout(false);
         this.flowLayoutPanel1.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();
      }
      #endregion
   }
}
