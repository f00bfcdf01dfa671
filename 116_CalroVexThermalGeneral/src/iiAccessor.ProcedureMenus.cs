/*
 * Sets the visibility and enabled state of a form's procedure context menu and toolbar, then reads
 * instrument status values. Each control is found by its field name through reflection, and forms
 * that lack a given control are skipped. Visibility depends on the sequence key:
 * "ExperimentQueue", "IncompleteView" or any other key. Enabled state depends on the accessor's
 * instrument state and scheduled procedure, and IsRunningRunSelected and UpdateUpDownArrow work
 * this part out. The status helpers share one lookup chain, StatusBlock to StatusParameters to the
 * named entry: GetStatusObject walks it, GetStatusValue and GetActualStatusValue read values from
 * it, and GetTrioRunState maps the procedure status string to a RunState.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

using CalroVex.ThermalResources.Properties;

using CalroVex.UIComponents;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.XmlRpc.BaseInterface;
using System.ComponentModel;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// This is a helper class, all Accessors in Thermal ThermalCommon/UI should share one instance of this object.
    /// </summary>
    public partial class iiAccessor : IDisposable
    {
        #region Methods --------------------------------------------------------------------------------------
        #region UI for Show/Hide toolbar buttons and procedure context menu

        /// <summary>
        /// Control the Procedure contest menu items status.
        /// </summary>
        /// <param name="frm"> TA Procedure List or Detailed view </param>
        /// <param name="seqGuid"> Sequence guid </param>
        /// <param name="clickedProcGuid"> procedure guid </param>
        /// <param name="accessor"> Controller accessor </param>
        public static void ShowHideProcedureMenuItems(Form frm, [Localizable(false)] String seqGuid, string clickedProcGuid, iiAccessor accessor)
        {
            // ApplyProcedureChanges runs before any menu item is looked up or changed.
            ApplyProcedureChanges();
            ToolStripMenuItem item = null;
            ToolStripSeparator sep = null;
            // Type.GetField(string) only finds public fields, so each control must be a public
            // field of the form. When the field is missing or holds another type, that step does
            // nothing and the method goes on.
            FieldInfo finfo = frm.GetType().GetField("scheduleTheRunToolStripMenuItem");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripMenuItem;
                if (item != null)
                {
                    // Shown only in the experiment queue when it has procedures, unless the
                    // selected procedure and the scheduled one are both the first entry. Example:
                    // procedureGUIDs = [A, B] and ScheduledProcGuid = A. Selecting A hides the
                    // item; selecting B shows it.
                    item.Visible = seqGuid == "ExperimentQueue" && accessor.procedureGUIDs.Length > 0 && (accessor.selectedProcedureGuid != accessor.procedureGUIDs[0] || accessor.procedureGUIDs[0] != accessor.ScheduledProcGuid) ? true : false;
                }
            }
            finfo = frm.GetType().GetField("startToolStripMenuItem");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripMenuItem;
                if (item != null)
                {
                    // Start, stop and the separator after them share one rule: experiment queue
                    // with at least one procedure.
                    item.Visible = seqGuid == "ExperimentQueue" && accessor.procedureGUIDs.Length > 0 ? true : false;
                }
            }
            finfo = frm.GetType().GetField("stopToolStripMenuItem");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripMenuItem;
                if (item != null)
                {
                    item.Visible = seqGuid == "ExperimentQueue" && accessor.procedureGUIDs.Length > 0 ? true : false;
                }
            }
            finfo = frm.GetType().GetField("toolStripSeparator3");
            if (finfo != null)
            {
                sep = finfo.GetValue(frm) as ToolStripSeparator;
                if (sep != null)
                {
                    sep.Visible = seqGuid == "ExperimentQueue" && accessor.procedureGUIDs.Length > 0 ? true : false;
                }
            }
            finfo = frm.GetType().GetField("openSequenceFileToolStripMenuItem");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripMenuItem;
                if (item != null)
                {
                    // The incomplete view hides the file and run-editing items; every other
                    // sequence key shows them.
                    item.Visible = seqGuid != "IncompleteView" ? true : false;
                }
            }
            finfo = frm.GetType().GetField("saveToFileToolStripMenuItem");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripMenuItem;
                if (item != null)
                {
                    item.Visible = seqGuid != "IncompleteView" ? true : false;
                }
            }
            finfo = frm.GetType().GetField("appendARunToolStripMenuItem");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripMenuItem;
                if (item != null)
                {
                    item.Visible = seqGuid != "IncompleteView" ? true : false;
                }
            }
            finfo = frm.GetType().GetField("insertARunToolStripMenuItem");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripMenuItem;
                if (item != null)
                {
                    // Insert and delete are also hidden while the selected run is the one
                    // scheduled on an instrument that is not in the Running state.
                    item.Visible = seqGuid != "IncompleteView" && !IsRunningRunSelected(frm, accessor) ? true : false;
                }
            }
            finfo = frm.GetType().GetField("deleteARunToolStripMenuItem");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripMenuItem;
                if (item != null)
                {
                    item.Visible = seqGuid != "IncompleteView" && !IsRunningRunSelected(frm, accessor) ? true : false;
                }
            }
            finfo = frm.GetType().GetField("moveUpToolStripMenuItem");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripMenuItem;
                if (item != null)
                {
                    item.Visible = seqGuid != "IncompleteView" ? true : false;
                }
            }

            // The up-arrow rules apply because the item's Name matches "moveUpToolStripMenuItem";
            // the result only sets Enabled and leaves Visible as set above.
            if (item != null)
            {
                item.Enabled = UpdateUpDownArrow(frm, clickedProcGuid, accessor, item.Name == "moveUpToolStripMenuItem");
            }

            finfo = frm.GetType().GetField("moveDownToolStripMenuItem");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripMenuItem;
                if (item != null)
                {
                    item.Visible = seqGuid != "IncompleteView" ? true : false;
                }
            }

            // This item's Name is not "moveUpToolStripMenuItem", so the comparison passes false
            // and UpdateUpDownArrow uses the down-arrow rules.
            if (item != null)
            {
                item.Enabled = UpdateUpDownArrow(frm, clickedProcGuid, accessor, item.Name == "moveUpToolStripMenuItem");
            }

            finfo = frm.GetType().GetField("MoveRunsToRunningQueueToolStripMenuItem");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripMenuItem;
                if (item != null)
                {
                    // Both move-runs items are the reverse of the editing items: they appear only
                    // in the incomplete view.
                    item.Visible = seqGuid == "IncompleteView" ? true : false;
                }
            }

            finfo = frm.GetType().GetField("MoveRunsToDesignToolStripMenuItem");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripMenuItem;
                if (item != null)
                {
                    item.Visible = seqGuid == "IncompleteView" ? true : false;
                }
            }

            finfo = frm.GetType().GetField("toolStripSeparator23");
            if (finfo != null)
            {
                sep = finfo.GetValue(frm) as ToolStripSeparator;
                if (sep != null)
                {
                    // Later steps may overwrite this separator's visibility through the shared sep
                    // variable.
                    sep.Visible = seqGuid != "IncompleteView";
                }
            }
            finfo = frm.GetType().GetField("CopyRunsToRunningQueueToolStripMenuItem");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripMenuItem;
                if (item != null)
                {
                    // Copy-to-running-queue appears outside the experiment queue and the
                    // incomplete view, and only when GetInstAccessor returns an instrument
                    // accessor for this Startup.
                    iiAccessor instrumentAccessor = GetInstAccessor(accessor.Startup);
                    bool visible = seqGuid != "ExperimentQueue" && seqGuid != "IncompleteView" && instrumentAccessor != null;
                    item.Visible = visible;
                    // sep still holds the separator fetched most recently above,
                    // toolStripSeparator23 when the form has it. For a non-instrument accessor,
                    // that separator follows the copy item's visibility.
                    if (!accessor.IsInstAccessor())
                    {
                        if (sep != null)
                        {
                            sep.Visible = visible;
                        }
                    }
                }
            }
            finfo = frm.GetType().GetField("CopyRunsToDesignToolStripMenuItem");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripMenuItem;
                if (item != null)
                {
                    // Because the second test needs seqGuid to be "ExperimentQueue", this reduces
                    // to "visible only in the experiment queue".
                    bool visible = seqGuid != "IncompleteView" && seqGuid == "ExperimentQueue";
                    item.Visible = visible;
                    // This write to the same separator comes after the one above. For an accessor
                    // that is neither an instrument nor a design accessor, this one decides the
                    // final value.
                    if (!accessor.IsDesignAccessor())
                    {
                        if (sep != null)
                        {
                            sep.Visible = visible;
                        }
                    }
                }
            }

            // A second pass sets Enabled on items whose Visible was set earlier. Delete and insert
            // stay enabled unless the instrument is not Running and the clicked procedure is the
            // scheduled one. Example: state Idle and clicked == scheduled gives disabled.
            finfo = frm.GetType().GetField("deleteARunToolStripMenuItem");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripMenuItem;
                if (item != null)
                {
                    item.Enabled = accessor.Startup.InstrumentState == ProcedureState.Running || accessor.ScheduledProcGuid != clickedProcGuid;
                }
            }

            finfo = frm.GetType().GetField("insertARunToolStripMenuItem");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripMenuItem;
                if (item != null)
                {
                    item.Enabled = accessor.Startup.InstrumentState == ProcedureState.Running || accessor.ScheduledProcGuid != clickedProcGuid;
                }
            }

            finfo = frm.GetType().GetField("openSequenceFileToolStripMenuItem");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripMenuItem;
                if (item != null)
                {
                    // Open and reset are always enabled for non-instrument accessors; an
                    // instrument accessor enables them only in the Running state.
                    item.Enabled = !accessor.IsInstAccessor() || accessor.Startup.InstrumentState == ProcedureState.Running;
                }
            }

            finfo = frm.GetType().GetField("resetSequenceToolStripMenuItem");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripMenuItem;
                if (item != null)
                {
                    item.Enabled = !accessor.IsInstAccessor() || accessor.Startup.InstrumentState == ProcedureState.Running;
                }
            }
        }

        /// <summary>
        /// Is selected run the currently running run in the instrument?
        /// </summary>
        /// <param name="frm"></param>
        /// <param name="accessor"></param>
        /// <returns></returns>
        public static bool IsRunningRunSelected(Form frm, iiAccessor accessor)
        {
            // Stays false when the instrument is Running and for any form type not tested below.
            bool result = false;
            if (accessor.Startup.InstrumentState != ProcedureState.Running)
            {
                if (frm is TAProcedureListForm)
                {
                    TAListView lvProcedures = ((frm as TAProcedureListForm).LvProcedures);
                    // Only the first selected item is compared, and an empty selection yields
                    // false. The Tag is expected to hold the procedure guid string.
                    result = lvProcedures.SelectedItems.Count > 0 && (lvProcedures.SelectedItems[0].Tag as String) == accessor.scheduledProcGuid;
                }
                else if (frm is TATableViewForm)
                {
                    var grid = (frm as TATableViewForm).UltraGrid1;
                    result = grid.Selected.Rows.Count > 0 && (grid.Selected.Rows[0].Tag as String) == accessor.scheduledProcGuid;
                }
                else if (frm is TASequenceViewForm)
                {
                    TAProcedureListForm childForm;
                    // The sequence view holds no list itself. It checks the child list form
                    // registered under the selected sequence guid; a missing or null entry leaves
                    // false.
                    if (TASequenceViewForm.DicSequenceForms.TryGetValue(accessor.SelectedSequenceGuid, out childForm))
                    {
                        if (childForm != null)
                        {
                            result = childForm.LvProcedures.SelectedItems.Count > 0 && (childForm.LvProcedures.SelectedItems[0].Tag as String) == accessor.scheduledProcGuid;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Verify If the up/down arrow should be enabled
        /// </summary>
        /// <param name="frm"></param>
        /// <param name="clickedProcGuid"></param>
        /// <param name="accessor"></param>
        /// <param name="upArrow"></param>
        /// <returns></returns>
        public static bool UpdateUpDownArrow(Form frm, string clickedProcGuid, iiAccessor accessor, bool upArrow)
        {
            // Starts as true, so forms other than the list and table views keep both arrows
            // enabled.
            bool result = true;
            // Here isInstAccess means the instrument is not Running and is online. In that case
            // the clicked procedure is compared with the scheduled one, which cannot be moved.
            bool isInstAccess = accessor.startup.InstrumentState != ProcedureState.Running && !accessor.Startup.InstOffline;
            bool sameProcInInstrument = isInstAccess && clickedProcGuid == accessor.scheduledProcGuid;
            if (frm is TAProcedureListForm)
            {
                TAListView lvProcedure = ((frm as TAProcedureListForm).LvProcedures);
                // The boundary index for the up arrow is 1 when isInstAccess is true, leaving row
                // 0 in place, and 0 otherwise. For the down arrow it is the last index.
                int firstIndex = upArrow ? (isInstAccess ? 1 : 0) : lvProcedure.Items.Count - 1;
                // getFirst is false only when isInstAccess is true and the accessor is neither an
                // instrument accessor nor a design accessor checking the down arrow. Then row 0 is
                // compared instead of the boundary index.
                bool getFirst = (accessor.IsDesignAccessor() && !upArrow || (accessor.IsInstAccessor() && isInstAccess)) || !isInstAccess;

                // `|` binds tighter than `||`, so this reads (Count <= 1 | same) || match. The
                // indexer runs only with two or more items, which keeps index 1 and Count-1 valid.
                // Example: up arrow, online non-Running instrument accessor, three items.
                // firstIndex is 1, so clicking the second item disables Up.
                if (lvProcedure.Items.Count <= 1 | sameProcInInstrument || clickedProcGuid == (lvProcedure.Items[getFirst ? firstIndex : 0].Tag as string))
                {
                    result = false;
                }
            }
            else if (frm is TATableViewForm)
            {
                var grid = (frm as TATableViewForm).UltraGrid1;
                // Same rules as the list view, applied to the grid rows.
                int firstIndex = upArrow ? (isInstAccess ? 1 : 0) : grid.Rows.Count - 1;
                bool getFirst = (accessor.IsDesignAccessor() && !upArrow || (accessor.IsInstAccessor() && isInstAccess)) || !isInstAccess;
                if (grid.Rows.Count <= 1 | sameProcInInstrument || clickedProcGuid == (grid.Rows[getFirst ? firstIndex : 0].Tag as string))
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Control the procedure toolbar buttons status
        /// </summary>
        /// <param name="frm"> TA Procedure List or Detailed view </param>
        /// <param name="seqGuid"> Sequence guid </param>
        public static void ShowHideProcedureToolbarButtons(Form frm, [Localizable(false)] String seqGuid)
        {
            // The toolbar rules depend only on the sequence key, except the save button, which
            // also checks a user permission.
            ToolStripButton item;
            FieldInfo finfo = frm.GetType().GetField("btnMoveDown");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripButton;
                if (item != null)
                {
                    item.Visible = seqGuid != "IncompleteView" ? true : false;
                }
            }

            finfo = frm.GetType().GetField("btnMoveUp");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripButton;
                if (item != null)
                {
                    item.Visible = seqGuid != "IncompleteView" ? true : false;
                }
            }

            finfo = frm.GetType().GetField("btnOpenSequenceFromFile");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripButton;
                if (item != null)
                {
                    item.Visible = seqGuid != "IncompleteView" ? true : false;
                }
            }

            finfo = frm.GetType().GetField("btnSaveSequenceToFile");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripButton;
                if (item != null)
                {
                    // The save button also needs a Guardian and a current user who has the
                    // save-procedures setting enabled. Without a Guardian it stays hidden.
                    item.Visible = (seqGuid != "IncompleteView" &&
                                        (MainApp.App.Guardian != null &&
                                         MainApp.App.Guardian.CurrentUser.IsEnabled(
                                              SettingConstants.Modify_SaveProceduresSettingGuid))) ? true : false;
                }
            }

            finfo = frm.GetType().GetField("btnAppend");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripButton;
                if (item != null)
                {
                    item.Visible = seqGuid != "IncompleteView" ? true : false;
                }
            }

            finfo = frm.GetType().GetField("btnInsert");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripButton;
                if (item != null)
                {
                    item.Visible = seqGuid != "IncompleteView" ? true : false;
                }
            }

            finfo = frm.GetType().GetField("butFilter");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripButton;
                if (item != null)
                {
                    item.Visible = seqGuid != "IncompleteView" ? true : false;
                }
            }

            finfo = frm.GetType().GetField("btnStart");
            if (finfo != null)
            {
                item = finfo.GetValue(frm) as ToolStripButton;
                if (item != null)
                {
                    // The start button and the first separator belong only to the experiment
                    // queue; the other buttons only hide in the incomplete view.
                    item.Visible = seqGuid == "ExperimentQueue" ? true : false;
                }
            }
            ToolStripSeparator sep;

            finfo = frm.GetType().GetField("toolStripSeparator1");
            if (finfo != null)
            {
                sep = finfo.GetValue(frm) as ToolStripSeparator;
                if (sep != null)
                {
                    sep.Visible = seqGuid == "ExperimentQueue" ? true : false;
                }
            }

            finfo = frm.GetType().GetField("toolStripSeparator2");
            if (finfo != null)
            {
                sep = finfo.GetValue(frm) as ToolStripSeparator;
                if (sep != null)
                {
                    sep.Visible = seqGuid != "IncompleteView" ? true : false;
                }
            }

            finfo = frm.GetType().GetField("toolStripSeparator4");
            if (finfo != null)
            {
                sep = finfo.GetValue(frm) as ToolStripSeparator;
                if (sep != null)
                {
                    sep.Visible = seqGuid != "IncompleteView" ? true : false;
                }
            }

            finfo = frm.GetType().GetField("toolStripSeparator5");
            if (finfo != null)
            {
                sep = finfo.GetValue(frm) as ToolStripSeparator;
                if (sep != null)
                {
                    sep.Visible = seqGuid != "IncompleteView" ? true : false;
                }
            }
        }
        #endregion

        #region Procedure Changed event -----------------------------------

        /// <summary>
        /// Inform TASequenceViewForm a procedure is changed.
        /// The Form will need to responde this event.
        /// </summary>
        public void InformProcedureContentChanged(Form form, [Localizable(false)] String methodName,
                String seqGuid, String procGuid, Object newData = null)
        {
            // Nothing happens when no handler is attached.
            if (ProcContentChanged != null)
            {
                try
                {
                    // The form passes as the event sender, and the event args carry the method
                    // name, sequence guid, procedure guid and optional new data.
                    ProcContentChanged(form, new ProcedureContentChangedEventArgs(methodName,
                            seqGuid, procGuid, newData));
                }
                catch (Exception err)
                {
                    // A handler exception is reported at Fatal level with code 1001 without a
                    // dialog and is not rethrown, so the caller goes on.
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Fatal, 1001, Resources.iiAccessor_InformProcedureContentChanged_Invoking_Procedure_Content + err.Message, err, false);
                }
            }
        }
        #endregion

        #region Static methods supporting

        /// <summary>
        /// Returns the typed value of the specified status parameter.
        /// </summary>
        /// <param name="statusName"></param>
        /// <returns></returns>
        public static Object GetActualStatusValue([Localizable(false)]String statusName)
        {
            // The default is a boxed int 0. It is returned when StatusParameters or the named
            // status is not found, so callers cannot tell a missing status from a real 0.
            Object result = 0;
            object statusParameters = GetObjectField("StatusParameters", StatusBlock
                );
            if (statusParameters != null)
            {
                object status = GetObjectField(statusName, statusParameters);
                if (status != null)
                {
                    // Only the four status set types are unwrapped to their value field; any other
                    // type throws InvalidDataException.
                    if (status is TABoolSet)
                        result = (status as TABoolSet).value;
                    else if (status is TAIntSet)
                        result = (status as TAIntSet).value;
                    else if (status is TADoubleSet)
                        result = (status as TADoubleSet).value;
                    else if (status is TAStringSet)
                        result = (status as TAStringSet).value;
                    else
                        throw new System.IO.InvalidDataException(Resources.iiAccessor_GetActualStatusValue_The_data_type_is_not_supported_);
                }
            }
            return result;
        }

        /// <summary>
        /// Convert ProcedureStatus string to RunState enumerate.
        /// </summary>
        /// <returns></returns>
        public static RunState GetTrioRunState()
        {
            RunState result;
            // A missing status gives an empty string, which falls to the default case and returns
            // RunState.Unknown, as any unlisted string does.
            string procStatus = GetStatusValue("ProcedureStatus");
            switch (procStatus)
            {
                case "Common.Procedure.State.Idle":
                    result = RunState.Idle;
                    break;

                case "Common.Procedure.State.PreTest":
                    result = RunState.InPreTest;
                    break;

                case "Common.Procedure.State.Test":
                    result = RunState.Running;
                    break;

                case "Common.Procedure.State.PostTest":
                    result = RunState.InPostTest;
                    break;

                // Incomplete maps to Discarded, not to a like-named state.
                case "Common.Procedure.State.Incomplete":
                    result = RunState.Discarded;
                    break;

                case "Common.Procedure.State.Complete":
                    result = RunState.Complete;
                    break;

                default:
                    result = RunState.Unknown;
                    break;
            }
            return result;
        }

        /// <summary>
        /// return status data set object.
        /// </summary>
        /// <param name="statusName"></param>
        /// <returns></returns>
        public static Object GetStatusObject([Localizable(false)] String statusName)
        {
            // bool, int, double, TAString
            if (StatusBlock == null)
                return null;
            // Each link in StatusBlock → StatusParameters → named status may be missing, and a
            // missing link gives null instead of an exception.
            object statusParameters = GetObjectField("StatusParameters", StatusBlock);
            if (statusParameters == null)
                return null;
            return GetObjectField(statusName, statusParameters);
        }
        #endregion
        #region Non-static methods -------------------------
        /// <summary>
        /// Get the string value of sepcified status parameter/
        /// </summary>
        /// <param name="statusName">Name fo the status parameter string.</param>
        /// <returns></returns>
        public static string GetStatusValue([Localizable(false)] string statusName)
        {
            // Returns an empty string when the status is not found.
            string result = "";
            object statusObject = GetStatusObject(statusName);
            if (statusObject != null)
            {
                // bool, int, double, string
                if (statusObject is TABoolSet)
                {
                    // For numeric and bool sets, the result is what GetDataSetValue returns if
                    // that is a string; the as-cast gives null otherwise.
                    result = (statusObject as TABoolSet).GetDataSetValue() as string;
                }
                else if (statusObject is TAIntSet)
                {
                    result = (statusObject as TAIntSet).GetDataSetValue() as string;
                }
                else if (statusObject is TADoubleSet)
                {
                    result = (statusObject as TADoubleSet).GetDataSetValue() as string;
                }
                else if (statusObject is TAStringSet)
                {
                    // String sets give their value field directly, without GetDataSetValue.
                    result = (statusObject as TAStringSet).value;
                }
                else throw new System.IO.InvalidDataException(Resources.iiAccessor_GetActualStatusValue_The_data_type_is_not_supported_);
            }
            return result;
        }
        /// <summary>
        /// Send message to instrument and spectify to clear cached sequences.
        /// </summary>
        public void ClearInstrumentCache()
        {
            // ClearSequenceCache is invoked on instance with an empty argument array.
            CallObjectMethod("ClearSequenceCache", instance, new object[0]);
        }

        private static object InvokeBase(object
            obj, string name, BindingFlags flags, object[] arguments)
        {
            // A null target gives null for every action.
            if (obj == null)
                return null;
            else if ((flags & BindingFlags.InvokeMethod) == BindingFlags.InvokeMethod)
            {
                // GetMethod only matches with the given flags, which need Instance or Static plus
                // Public or NonPublic. With no match, mi is null and Invoke throws.
                System.Reflection.MethodInfo mi = obj.GetType().GetMethod(name, flags);
                object returnVal = mi.Invoke(obj, arguments);
                return returnVal;
            }
            else if ((flags & BindingFlags.GetProperty) == BindingFlags.GetProperty)
                return obj.GetType().InvokeMember(name, flags, null, obj, arguments);
            else if ((flags & BindingFlags.SetProperty) == BindingFlags.SetProperty)
                return obj.GetType().InvokeMember(name, flags, null, obj, arguments);
            else if ((flags & BindingFlags.GetField) == BindingFlags.GetField)
                return obj.GetType().InvokeMember(name, flags, null, obj, arguments);
            else if ((flags & BindingFlags.SetField) == BindingFlags.SetField)
                return obj.GetType().InvokeMember(name, flags, null, obj, arguments);
            // Flags with no recognized action bit return null without touching the object.
            return null;
        }
        #endregion
        #endregion --------------------------------------------------------------------------------------------------
    }
}
