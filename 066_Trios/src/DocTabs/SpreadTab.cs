/*
 * Drives the command layer of a spreadsheet results tab that shows result points in one
 * Infragistics grid, instrument events in a second grid, and a scalar list beside them. Ribbon and
 * context-menu commands arrive as MenuItemWrapper objects. TweakMenuItem sets each item's
 * visibility, enabled state, check mark and text from the current grid selection, the loaded
 * results, whether the host document is the online document, and the current user's Guardian
 * permissions. HandleCmd sends the same command names to the action methods. Both fall back in
 * turn to the variables template MRU list, the presentation template MRU list, the scalar list and
 * finally the base tab. The Tweak helpers and the CanEditCell, CanInsertPoints and CanDeletePoints
 * checks all read the shared _resultsGridData field and the grids' Selected collections, and they
 * disable their items when that field is null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using CalroVex.CommonComponents.FormHelper.ScalarView;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Guardian;
using Trios.Spreadsheet;

namespace Trios.DocTabs {
    public partial class SpreadTab : ResultsTabBase, ISelectableView, IViewPreferences, IPropertiesView, ISelectionStrategyFilter, IHasPointData,
        ITextExportSupport, Spreadsheet.ISpreadsheet, Spreadsheet.ISpreadsheetStatistics, IHasResultsLog, Spreadsheet.ISpreadsheetResultsLog, IZoneVariableList,
        ICmdConsumerExtended, ICmdConsumer, IViewInitialized, CalroVex.Common.RenmeDor.PyThunk.ISpreadsheetHelper {

        string _markOverrideString;
        private CustomSelStrategy _selStrat;
        bool _selectionChanging;
        // Save the current column settings while the user is potentially making any changes that use the Column Manager.
        // This remembered information will be used to generate a Column Manager undo only if the user enters into the Column Manager dialog.
        private Spreadsheet.ColumnUndoInformation _columnSettingsBeforeChange;

        Control _lastTipControl;
        private string _lastTipText;
        private Point _lastTipPoint;
        ResultsDoc _hostDocument = null;
        object _selectedObject = null;

        private Spreadsheet.SpreadsheetViewSettings _viewSettings = null;

        IVariablesHandlerEvents _events;
        Guid _priorZoneId;

        bool _initializingComboBox;

        bool _resultsGridAlreadyInitialized = false;
        bool _eventsGridAlreadyInitialized = false;

        bool _ignoreSettingsChanged;

        private readonly List<string> _recentNotifications = new List<string>();

        /// <summary>
        /// Maps a Guid to its spreadsheet data-procedure settings; being readonly, the dictionary
        /// instance itself is never replaced, only its entries change.
        /// </summary>
        readonly Dictionary<Guid, Spreadsheet.SpreadsheetDataProcedureSettings> _zoneViewsDictionary =
        new Dictionary<Guid, Spreadsheet.SpreadsheetDataProcedureSettings>();

        bool _resultsHasAnalyzedFilePaths = false;

        /// <summary>
        /// Text data behind the results grid; nearly every menu check below tests it for null first
        /// and disables its item when no results are loaded.
        /// </summary>
        private Spreadsheet.TASpreadsheetTextData _resultsGridData;
        private Spreadsheet.TASpreadsheetTextData _eventsGridData;
        private ZoneChangedCallback _initializeZoneListDelegate;

        private IContainer components = null;
        private UltraGrid resultsGrid;
        private UltraGrid eventsGrid;
        private System.Windows.Forms.Label zoneSelectLabel;
        private System.Windows.Forms.Label eventsLabel;
        private System.Windows.Forms.Label scalarLabel;
        private System.Windows.Forms.ComboBox zoneComboBox;
        private Panel zoneSelectionPanel;
        private TableLayoutPanel tableLayoutPanel1;
        private SplitContainer splitContainer;
        private SplitContainer splitContainer2;
        private TableLayoutPanel eventsLayoutPanel1;
        private TableLayoutPanel scalarLayoutPanel1;
        private ResultsScalarListView scalarList;
        private System.Windows.Forms.ToolTip tipError;
        private FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// True only when the main application implements IDocViewApp and its OnlineDoc compares
        /// equal to this tab's host document; any other application type yields false. Most
        /// editing, comment, bookmark and hide commands below are disabled while this is true.
        /// </summary>
        private bool IsOnlineDoc => CalroVex.Utils.MainApp.App is IDocViewApp theApp && theApp.OnlineDoc == _hostDocument;

        /// <summary>
        /// Same test as IsOnlineDoc, made against the application's RunningDoc instead.
        /// </summary>
        private bool IsRunningDoc => CalroVex.Utils.MainApp.App is IDocViewApp theApp && theApp.RunningDoc == _hostDocument;

        /// <summary>
        /// Sets the state of one menu item before it is shown and returns whether this tab, its
        /// template MRU lists or its scalar list claimed the item; unclaimed items go to the base
        /// class. Every item is first made visible, so only the context variants that set Visible
        /// themselves can hide it.
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper mi) {
            bool _retval = true;

            if (mi != null) {
                try {
                    mi.Visible = true;

                    switch (mi.MenuCmd) {
                        case "InsertUserColumn":
                            mi.Enabled = _resultsGridData != null;
                            break;
                        case "EditUserColumn":
                        case "EditUserColumnContext":
                        case "DeleteUserColumn":
                        case "DeleteUserColumnContext":
                        case "AddUserColumnToUserVariables":
                            TweakIsUserColumn(mi);
                            break;
                        case "DefineColumns":
                            mi.Enabled = _resultsGridData != null;
                            break;
                        case "AddComment":
                            // Enabled only for a selection of exactly one column or exactly one
                            // row, with at least one grid row and not on the online document; for
                            // example two selected rows with no selected column leave it disabled.
                            mi.Enabled = (((resultsGrid.Selected.Columns.Count == 1) || (resultsGrid.Selected.Rows.Count == 1)) && _resultsGridData != null && resultsGrid.Rows.Count > 0 && !IsOnlineDoc);
                            break;
                        case "CopyImages":
                            List<Attachment> cAttachments = null;
                            // GetSelectedImages is consulted only when rows are selected; with no
                            // row selected the list stays null and the item ends up disabled.
                            if (resultsGrid.Selected.Rows.Count > 0)
                              cAttachments = GetSelectedImages();
                            // The plural caption is used only for two or more attachments; zero or
                            // one attachment gets the single-image caption, and the item is then
                            // enabled only if that count is at least one.
                            if (cAttachments is not null && cAttachments.Count > 1)
                                mi.Text = Properties.Resources.SSImageExportMenuItemTextForImagesCopy;
                            else
                                mi.Text = Properties.Resources.SSImageExportMenuItemTextForSingleImageCopy;
                            mi.Enabled = ((cAttachments != null) && (cAttachments.Count > 0));
                            break;
                        case "ExportImages":
                            List<Attachment> attachments = null;
                            if (resultsGrid.Selected.Rows.Count > 0)
                              attachments = GetSelectedImages();
                            // Same caption and enable rule as CopyImages, using the export
                            // captions instead.
                            if (attachments is not null && attachments.Count > 1)
                               mi.Text = Properties.Resources.SSImageExportMenuItemTextForImages;
                            else
                               mi.Text = Properties.Resources.SSImageExportMenuItemTextForSingleImage;
                            mi.Enabled = ((attachments != null) && (attachments.Count > 0));
                            break;
                        case "ExportAllImages":
                            // Unlike the two cases above, this looks at every image and ignores
                            // the selection.
                            List<Attachment> allAttachments = GetAllImages();
                            mi.Enabled = ((allAttachments != null) && (allAttachments.Count > 0));
                            break;
                        case "EditComments":
                        case "EditCommentsContext":
                            TweakEditComments(mi);
                            break;

                        case "ResetColumnsToFactoryDefaults":
                        case "ResetColumnsToUserDefaults":
                            mi.Enabled = CanStoreDataProcedureSettings();
                            break;

                        case "SpreadsheetLoadVariables":
                        case "SpreadsheetSaveAsVariables":
                        case "SpreadsheetSetAsDefaultVariables":
                            mi.Enabled = CanStoreDataProcedureSettings();
                            break;

                        case "SpreadsheetLoadPresentation":
                        case "SpreadsheetSaveAsPresentation":
                        case "SpreadsheetSetAsDefaultPresentation":
                        case "SpreadsheetResetToUserDefaultPresentation":
                        case "SpreadsheetResetToFactoryDefaultPresentation":
                            mi.Enabled = true;
                            break;

                        case "InsertRow":
                            mi.Enabled = resultsGrid.Selected.Rows.Count > 0 && CanInsertPoints;
                            break;
                        case "DeleteRow":
                            mi.Enabled = resultsGrid.Selected.Rows.Count > 0 && CanDeletePoints;
                            break;
                        case "SetBookmark":
                        case "SetBookmarkContext":
                            TweakRowBookmark(mi, false, mi.MenuCmd == "SetBookmarkContext");
                            break;
                        case "AppendRow":
                            mi.Enabled = _resultsGridData != null && CanInsertPoints;
                            break;
                        case "ClearBookmark":
                        case "ClearBookmarkContext":
                            TweakRowBookmark(mi, true, mi.MenuCmd == "ClearBookmarkContext");
                            break;
                        case "MarkInvalid":
                        case "MarkInvalidContext":
                            TweakRowInvalid(mi, false, mi.MenuCmd == "MarkInvalidContext");
                            break;
                        case "ClearInvalid":
                        case "ClearInvalidContext":
                            TweakRowInvalid(mi, true, mi.MenuCmd == "ClearInvalidContext");
                            break;
                        case "NextBookmark":
                        case "NextBookmarkContext":
                            TweakRowHasBookmark(mi, mi.MenuCmd == "NextBookmarkContext");
                            break;
                        case "PreviousBookmark":
                        case "PreviousBookmarkContext":
                            TweakRowHasBookmark(mi, mi.MenuCmd == "PreviousBookmarkContext");
                            break;
                        case "ClearAllBookmarks":
                        case "ClearAllBookmarksContext":
                            TweakRowHasBookmark(mi, mi.MenuCmd == "ClearAllBookmarksContext");
                            break;
                        case "NumericalFormat":
                            TweakNumericalFormat(mi);
                            break;
                        case "NumericalPrecision":
                            TweakPrecision(mi);
                            break;
                        case "EditValue":
                            TweakEditValue(mi);
                            break;
                        case "ReloadData":
                            // Reload needs a results zone, a document that is not online, the
                            // analyze-data permission, and a zone that reports CanRestorePoints;
                            // any missing piece disables it.
                            if (_resultsGridData != null && _resultsGridData.Results != null && _resultsGridData.Results.Zone != null && !IsOnlineDoc) {
                                mi.Enabled = MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.AnalyzeDataSetting) && _resultsGridData.Results.Zone.CanRestorePoints;
                            } else {
                                mi.Enabled = false;
                            }
                            break;
                        case "ShowNearestPreviousEvent":
                        case "ShowNearestPreviousEventContext":
                            // Requires exactly one selected row or exactly one selected cell, plus
                            // instrument events in the zone; the context variant is also hidden
                            // when these conditions fail, while the ribbon variant stays visible
                            // but disabled.
                            Boolean rowOK = ((this.resultsGrid.Selected.Rows.Count == 1) || (resultsGrid.Selected.Cells.Count == 1)) && this._resultsGridData != null && this._resultsGridData.Results.Zone.InstrumentEventsPresent;
                            mi.Enabled = rowOK;
                            if (mi.MenuCmd == "ShowNearestPreviousEventContext") {
                                mi.Visible = rowOK;
                            }
                            break;
                        case "ShowNearestSubsequentPoint":
                            // The reverse lookup starts from the events grid, so its selection
                            // rules apply to eventsGrid, and it needs at least one result point to
                            // land on.
                            mi.Enabled = ((this.eventsGrid.Selected.Rows.Count == 1) || (eventsGrid.Selected.Cells.Count == 1)) && this._resultsGridData != null && this._resultsGridData.Results.PointCount > 0;
                            break;
                        case "ShowStatistics":
                            // Checked mirrors the StatisticsShown state, so the same item shows
                            // the current toggle state and HandleCmd flips it.
                            mi.Enabled = CanShowStatistics();
                            mi.Checked = StatisticsShown;
                            break;

                        case "CopyColumnStatistics":
                            bool anyColOk = false;
                            // Enabled as soon as any one selected column maps to a spreadsheet
                            // column that has a summary value; the loop stops at the first such
                            // column. Statistics must be shown for any column to count.
                            if (StatisticsShown && (_resultsGridData != null)) {
                                for (int ix = 0; ix < this.resultsGrid.Selected.Columns.Count; ix++) {
                                    SpreadsheetColumn x = _resultsGridData.GetColumn(resultsGrid.Selected.Columns[ix].Column.Index);
                                    if (x != null) {
                                        if (FindSummaryValue(x) != null) {
                                            anyColOk = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            mi.Enabled = anyColOk;
                            break;

                        case "ShowEvents":
                            // The zone is cast to IHasInstrumentEvents to read
                            // InstrumentEventsPresent. When the item is disabled, Checked is not
                            // touched and keeps its previous value.
                            mi.Enabled = _resultsGridData != null && ((IHasInstrumentEvents)_resultsGridData.Results.Zone).InstrumentEventsPresent;
                            if (mi.Enabled)
                                mi.Checked = this.DoShowEvents;
                            break;
                        case "ShowScalars":
                            mi.Enabled = true;
                            mi.Checked = this.DoShowScalars;
                            break;

                        case "NextComment":
                        case "NextImage":
                        case "NextPointGraph":
                        case "PreviousComment":
                        case "PreviousImage":
                        case "PreviousPointGraph":
                            // These navigation commands are hidden and disabled for every state of
                            // this tab.
                            mi.Visible = false;
                            mi.Enabled = false;
                            break;
                        case "SpreadsheetHideSelected":
                        case "SpreadsheetUnhideSelected":
                            // Hiding and unhiding need the analyze-data permission, loaded
                            // results, a document that is not online, and any selection at all,
                            // whether rows, columns or cells.
                            mi.Enabled =
                              CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.AnalyzeDataSetting) &&
                              ((resultsGrid.Selected.Rows.Count > 0) || (resultsGrid.Selected.Columns.Count > 0) ||
                                  (resultsGrid.Selected.Cells.Count > 0)) && (_resultsGridData != null) && !IsOnlineDoc; ;
                            break;
                        case "SpreadsheetUnhideAll":
                            mi.Enabled = CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.AnalyzeDataSetting) && (_resultsGridData != null) && !IsOnlineDoc;
                            break;

                        case "SpreadsheetAnalysisOpenFile":
                            // Visibility depends on the results file having a document and on
                            // _resultsHasAnalyzedFilePaths; enablement depends only on there being
                            // some selection.
                            if (_resultsGridData?.Results is not null) {
                                IResultsFile file = _resultsGridData.Results.File;
                                mi.Visible = file.Doc is not null && _resultsHasAnalyzedFilePaths;
                                // Disabled (but still visible) unless selections made
                                mi.Enabled = IsRowSelected || IsColumnSelected || resultsGrid.Selected.Cells.Count > 0;
                            }
                            else {
                                // With no results, Visible keeps the true value set at the top of
                                // this method, so the item shows but is disabled.
                                mi.Enabled = false;
                            }

                            break;
                        default:
                            // Unknown command names are offered in turn to the variables template
                            // MRU list, then the presentation template MRU list, then the scalar
                            // list. The first one that recognises the item claims it and sets its
                            // enabled state.
                            _retval = TemplatesMruList.TweakMenuItem(mi, "SpreadsheetVariablesTemplateMRU");
                            if (_retval)
                                mi.Enabled = this.CanStoreDataProcedureSettings();

                            if (!_retval) {
                                _retval = PresentationTemplatesMruList.TweakMenuItem(mi, "SpreadsheetPresentationTemplateMRU");
                                if (_retval)
                                    mi.Enabled = true;
                            }

                            if (!_retval)
                                _retval = this.scalarList.TweakMenuItem(mi);

                            break;
                    }

                    // Items no handler claimed go to the base tab. Every claimed item, including
                    // ones set to always enabled above, is further gated by the
                    // spreadsheet-operations permission.
                    if (!_retval) {
                        _retval = base.TweakMenuItem(mi);
                    }
                    else {   // check for being in our group
                        mi.Enabled = mi.Enabled && MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.SpreadsheetOperationsSetting);
                    }
                }
                catch (ArgumentOutOfRangeException ex) {
                    // There was a problem that we prevented from bringing down the instrument, but we need to record the details.
                    AddNotificationError(11003,
                        string.Format(Properties.Resources.NotifySpreadsheetTweakMenuFailed, mi.MenuCmd, ex));
                }
                catch (ArgumentException ex) {
                    // There was a problem that we prevented from bringing down the instrument, but we need to record the details.
                    AddNotificationError(11003,
                        string.Format(Properties.Resources.NotifySpreadsheetTweakMenuFailed, mi.MenuCmd, ex));
                }
                catch (NullReferenceException ex) {
                    // There was a problem that we prevented from bringing down the instrument, but we need to record the details.
                    AddNotificationError(11003,
                        string.Format(Properties.Resources.NotifySpreadsheetTweakMenuFailed, mi.MenuCmd, ex));
                }
                catch (Exception ex) {
                    // The three narrower exception types above are recorded and swallowed, so the
                    // menu keeps working. Any other exception is recorded under the same
                    // notification code and then rethrown. ArgumentOutOfRangeException must be
                    // caught before its base type ArgumentException.
                    AddNotificationError(11003,
                        string.Format(Properties.Resources.NotifySpreadsheetTweakMenuFailed, mi.MenuCmd, ex));
                    throw;
                }
            }
            return _retval;
        }

        /// <summary>
        /// Decides whether existing comments can be edited. A single selected column is checked for
        /// variable comments first; otherwise a single selected row is checked for point comments.
        /// Any other selection, or the online document, leaves the item disabled.
        /// </summary>
        private void TweakEditComments(MenuItemWrapper mi) {
            bool _isPresent = false;

            if (_resultsGridData != null && !IsOnlineDoc) {
                if (resultsGrid.Selected.Columns.Count == 1) {
                    SpreadsheetColumn _theColumn = _resultsGridData.GetColumn(resultsGrid.Selected.Columns[0].Column.Index);

                    if (_theColumn != null) {
                        CommentList comments = _resultsGridData.Results.GetVariableComments(_theColumn.VariableIndex);

                        _isPresent = comments.Count > 0;
                    }
                }
                else {
                    if (resultsGrid.Selected.Rows.Count == 1) {
                        CommentList comments = _resultsGridData.Results.GetPointComments(resultsGrid.Selected.Rows[0].Index);

                        _isPresent = comments.Count > 0;
                    }
                }
            }

            mi.Enabled = _isPresent;

            // Only the context-menu variant is hidden when there is nothing to edit; the ribbon
            // variant stays visible but disabled.
            if (mi.MenuCmd == "EditCommentsContext") {
                mi.Visible = _isPresent;
            }
        }

        /// <summary>
        /// Edit, delete and add-to-user-variables are allowed only for a column whose variable is
        /// user-defined, can be found in the VariablesManager, and is not global.
        /// </summary>
        private void TweakIsUserColumn(MenuItemWrapper mi) {
            bool _ok = false;

            SpreadsheetColumn _selectedColumn = GetSelectedSpreadsheetColumn();
            if (_selectedColumn != null) {
                if (_selectedColumn.Variable is IVariable) {
                    IVariable _var = _selectedColumn.Variable as IVariable;

                    if (_var.Type == VariableType.UserDefined) {
                        Variable _foundVar = VariablesManager.Instance.FindVariable(_var.Id);

                        if (_foundVar != null) {
                            _ok = !_foundVar.IsGlobal;
                        }
                    }
                }
            }

            // Besides the column test, the user also needs the spreadsheet-operations permission.
            mi.Enabled = _ok && MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.SpreadsheetOperationsSetting);

            // AddUserColumnToUserVariables is included with the two context variants here, so it
            // is hidden, not just disabled, when the selected column does not qualify.
            if (mi.MenuCmd == "EditUserColumnContext" || mi.MenuCmd == "DeleteUserColumnContext" || mi.MenuCmd == "AddUserColumnToUserVariables") {
                mi.Visible = _ok;
            }
        }

        /// <summary>
        /// Returns the spreadsheet column for a selection of exactly one column or, failing that,
        /// exactly one cell. Any other selection, or no loaded results, gives null. GetColumn can
        /// also return null for a grid column that has no spreadsheet column.
        /// </summary>
        private SpreadsheetColumn GetSelectedSpreadsheetColumn() {
            SpreadsheetColumn _selectedColumn = null;
            if (_resultsGridData != null) {
                if (resultsGrid.Selected.Columns.Count == 1) {
                    _selectedColumn = _resultsGridData.GetColumn(resultsGrid.Selected.Columns[0].Column.Index);
                }
                else if (resultsGrid.Selected.Cells.Count == 1) {
                    // Cells whose grid column index is negative are skipped, so such a cell yields
                    // null instead of a lookup.
                    if (resultsGrid.Selected.Cells[0].Column.Index >= 0) {
                        _selectedColumn = _resultsGridData.GetColumn(resultsGrid.Selected.Cells[0].Column.Index);
                    }
                }
            }

            return _selectedColumn;
        }

        /// <summary>
        /// Edit Value applies to exactly one selected cell that maps to a spreadsheet column;
        /// whether that cell can be changed is decided by CanEditCell.
        /// </summary>
        private void TweakEditValue(MenuItemWrapper mi) {
            bool _canEdit = false;
            if (resultsGrid.Selected.Cells.Count == 1) {
                if (_resultsGridData != null && !IsOnlineDoc) {

                    if (_resultsGridData.GetColumn(resultsGrid.Selected.Cells[0].Column.Index) != null) {
                        _canEdit = CanEditCell(resultsGrid.Selected.Cells[0]);
                    }
                }
            }

            mi.Enabled = _canEdit;
        }

        /// <summary>
        /// A cell is editable only when all of these hold: results are loaded, the document is not
        /// online, the user has both the spreadsheet-operations and the analyze-data permissions,
        /// the column's variable is user editable, and the value in that row is not hidden.
        /// </summary>
        private bool CanEditCell(UltraGridCell cell) {
            bool _canEdit = false;
            if (_resultsGridData != null &&
                !IsOnlineDoc &&
                CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.SpreadsheetOperationsSetting) &&
                CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.AnalyzeDataSetting)) {
                SpreadsheetColumn _theColumn = _resultsGridData.GetColumn(cell.Column.Index);

                if (_theColumn != null) {
                    _canEdit = _resultsGridData.Results.IsVariableUserEditable(_theColumn.VariableId);

                    if (_canEdit) {
                        // Even within an editable variable, a value that is hidden for this row
                        // index stays read-only.
                        _canEdit = !_resultsGridData.Results.GetValueHidden(_theColumn.VariableId, cell.Row.Index);
                    }
                }
            }

            return _canEdit;
        }

        /// <summary>
        /// Point deletion needs loaded results, a document that is not online, results that allow
        /// user deletion, and both permissions; any missing piece gives false.
        /// </summary>
        private bool CanDeletePoints {
            get {
                if (_resultsGridData != null && _resultsGridData.Results != null && !IsOnlineDoc) {
                    return _resultsGridData.Results.GetCanUserDeletePoints() && CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.SpreadsheetOperationsSetting) && CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.AnalyzeDataSetting);
                }

                return false;
            }
        }

        /// <summary>
        /// Same rules as CanDeletePoints, but checked against the results' permission to insert
        /// points; TweakMenuItem uses it for both InsertRow and AppendRow.
        /// </summary>
        private bool CanInsertPoints {
            get {
                if (_resultsGridData != null && _resultsGridData.Results != null && !IsOnlineDoc) {
                    return _resultsGridData.Results.GetCanUserInsertPoints() && CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.SpreadsheetOperationsSetting) && CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.AnalyzeDataSetting);
                }

                return false;
            }
        }

        /// <summary>
        /// Runs the command behind a menu item, using the same command names TweakMenuItem
        /// prepares, and returns whether the command was handled here or by a fallback.
        /// </summary>
        public override bool HandleCmd(MenuItemWrapper mi) {
            bool _retval = true;

            if (mi != null) {
                try {
                    switch (mi.MenuCmd) {
                        case "InsertRow":
                            this.InsertRow();
                            break;
                        case "AppendRow":
                            this.AppendRow();
                            break;
                        case "DeleteRow":
                            this.DeleteRow();
                            break;
                        case "InsertUserColumn":
                            this.InsertUserColumn();
                            break;
                        case "EditUserColumn":
                        case "EditUserColumnContext":
                            this.EditUserColumn();
                            break;
                        case "AddUserColumnToUserVariables":
                            this.AddUserColumnToUserVariables();
                            break;
                        case "DeleteUserColumn":
                        case "DeleteUserColumnContext":
                            this.DeleteUserColumn();
                            break;
                        case "DefineColumns":
                            this.DefineColumns();
                            break;
                        case "ResetColumnsToFactoryDefaults":
                            this.ResetVariablesToDefaults(true);
                            break;
                        case "ResetColumnsToUserDefaults":
                            this.ResetVariablesToDefaults(false);
                            break;
                        case "SpreadsheetSaveAsVariables":
                            this.SaveAsVariables();
                            break;
                        case "SpreadsheetSetAsDefaultVariables":
                            this.SetAsDefaultVariables();
                            break;
                        case "SpreadsheetLoadVariables":
                            this.LoadVariables();
                            break;
                        case "SpreadsheetResetToFactoryDefaultPresentation":
                            this.ResetPresentationToDefaults(true);
                            break;
                        case "SpreadsheetResetToUserDefaultPresentation":
                            this.ResetPresentationToDefaults(false);
                            break;
                        case "SpreadsheetSaveAsPresentation":
                            this.SaveAsPresentation();
                            break;
                        case "SpreadsheetSetAsDefaultPresentation":
                            this.SetAsDefaultPresentation();
                            break;
                        case "SpreadsheetLoadPresentation":
                            this.LoadPresentation();
                            break;
                        case "MarkInvalid":
                        case "MarkInvalidContext":
                            this.MarkInvalid();
                            break;
                        case "ClearInvalid":
                        case "ClearInvalidContext":
                            this.ClearInvalid();
                            break;
                        case "AddComment":
                            this.AddComment();
                            break;
                        case "CopyImages":
                            this.CopyImages();
                            break;
                        case "ExportImages":
                            this.ExportImages();
                            break;
                        case "ExportAllImages":
                            this.ExportAllImages();
                            break;
                        case "EditComments":
                        case "EditCommentsContext":
                            this.EditComments();
                            break;
                        case "SetBookmark":
                        case "SetBookmarkContext":
                            this.SetBookmark();
                            break;
                        case "ClearBookmark":
                        case "ClearBookmarkContext":
                            this.ClearBookmark();
                            break;
                        case "NextBookmark":
                        case "NextBookmarkContext":
                            this.NextBookmark();
                            break;
                        case "PreviousBookmark":
                        case "PreviousBookmarkContext":
                            this.PreviousBookmark();
                            break;
                        case "ClearAllBookmarks":
                        case "ClearAllBookmarksContext":
                            this.ClearAllBookmarks();
                            break;
                        case "EditValue":
                            this.EditValue();
                            break;
                        case "ReloadData":
                            this.ReloadData();
                            break;
                        case "ShowNearestPreviousEvent":
                        case "ShowNearestPreviousEventContext":
                            this.ShowNearestPreviousEvent();
                            break;
                        case "ShowNearestSubsequentPoint":
                            this.ShowNearestSubsequentPoint();
                            break;
                        case "ShowStatistics":
                            // The Show Statistics command toggles, hiding the statistics when they
                            // are shown and showing them otherwise.
                            if (this.StatisticsShown) {
                                this.HideStatistics();
                            }
                            else {
                                this.ShowStatistics();
                            }
                            break;
                        case "CopyColumnStatistics":
                            CopyColumnStatistics();
                            break;
                        case "ShowEvents":
                            // ShowEvents and ShowScalars flip the matching flag on EventsSettings.
                            // When those settings are null, nothing changes and the command still
                            // counts as handled.
                            var x = EventsSettings;
                            if (x != null)
                                x.ShowEvents = !x.ShowEvents;
                            break;
                        case "ShowScalars":
                            var y = EventsSettings;
                            if (y != null)
                                y.ShowScalars = !y.ShowScalars;
                            break;
                        case "SpreadsheetHideSelected":
                            this.HideSelected();
                            break;
                        case "SpreadsheetUnhideSelected":
                            this.UnhideSelected();
                            break;
                        case "SpreadsheetUnhideAll":
                            this.UnhideAll();
                            break;
                        case "SpreadsheetAnalysisOpenFile":
                            AnalysisOpenFile();
                            break;

                        default:
                            // An MRU entry for a variables template loads that file. Otherwise an
                            // MRU entry for a presentation template loads that file. Otherwise the
                            // command goes to the scalar list and then to the base tab.
                            MRUEntryFilename mruEntry = TemplatesMruList.GetMRUEntryForMenuItem(mi, "SpreadsheetVariablesTemplateMRU");
                            if (mruEntry != null) {
                                this.LoadVariables(mruEntry.FileName);
                                break;
                            }

                            mruEntry = PresentationTemplatesMruList.GetMRUEntryForMenuItem(mi, "SpreadsheetPresentationTemplateMRU");
                            if (mruEntry != null) {
                                this.LoadPresentation(mruEntry.FileName);
                                break;
                            }

                            _retval = this.scalarList.HandleCmd(mi);
                            if (!_retval) {
                                _retval = base.HandleCmd(mi);
                            }

                            break;
                    }

                    // A command that was handled clears the tab's notification list, so earlier
                    // errors are dropped after any successful command.
                    if (_retval) {
                        this.ClearNotificationList();
                    }

                }
                catch (ArgumentOutOfRangeException) {
                    // There was a problem that we prevented from bringing down the instrument, but we need to record the details.
                    this.AddNotificationError(11002,
                      string.Format(Properties.Resources.NotifySpreadsheetHandleCommandFailed, mi.MenuCmd));
                }
                catch (ArgumentException) {
                    // There was a problem that we prevented from bringing down the instrument, but we need to record the details.
                    this.AddNotificationError(11002,
                      string.Format(Properties.Resources.NotifySpreadsheetHandleCommandFailed, mi.MenuCmd));
                }
            }
            // Only the two argument exception types are caught and recorded; all others propagate
            // to the caller. After a caught exception, _retval keeps the true value it was given
            // at the start for every named command.
            return _retval;
        }

        /// <summary>
        /// Handles selection changes in the ribbon combo boxes for numerical format and precision.
        /// Both commands report themselves as handled even while _initializingComboBox is set, in
        /// which case the change is not applied. Items whose contained class is not a ribbon combo
        /// box return false.
        /// </summary>
        public bool SelectedItemChanged(MenuItemWrapper mi) {
            bool _retval = false;

            if (mi != null) {
                Divelements.SandRibbon.ComboBox _theBox = mi.ContainedClass as Divelements.SandRibbon.ComboBox;

                if (_theBox != null) {

                    switch (mi.MenuCmd) {
                        case "NumericalFormat":
                            if (!_initializingComboBox) {
                                this.SelectedItemChangedNumericalFormat(_theBox);
                            }
                            _retval = true;
                            break;
                        case "NumericalPrecision":
                            if (!_initializingComboBox) {
                                this.SelectedItemChangedNumericalPrecision(_theBox);
                            }
                            _retval = true;
                            break;
                    }
                }
            }
            return _retval;
        }

        /// <summary>
        /// These four members return false or null for every item, so no value edit, drop-down,
        /// colour pick or live preview is handled by this tab.
        /// </summary>
        public bool ValueEdited(MenuItemWrapper mi) => false;

        public bool BeforeDropDown(MenuItemWrapper mi) => false;

        public bool ColorPicked(MenuItemWrapper mi, System.Drawing.Color color) => false;

        public Divelements.SandRibbon.LivePreviewOperation StartLivePreview(MenuItemWrapper mi) => null;

        /// <summary>
        /// Enables the item when at least one selected row's invalid flag equals requiredState.
        /// MarkInvalid passes false, so it needs a row that is still valid; ClearInvalid passes
        /// true, so it needs one that is already invalid. For example, three selected rows that are
        /// all invalid disable Mark and enable Clear.
        /// </summary>
        private void TweakRowInvalid(MenuItemWrapper mi, bool requiredState, bool setVisibleFlag) {
            bool _isPresent = false;
            if ((resultsGrid.Selected.Rows.Count > 0) && _resultsGridData != null && !IsOnlineDoc) {
                foreach (UltraGridRow row in resultsGrid.Selected.Rows) {
                    bool _isInv = _resultsGridData.Results.GetPointInvalid(row.Index);
                    if (_isInv == requiredState) {
                        _isPresent = true;
                        break;
                    }
                }
            }
            mi.Enabled = _isPresent;

            // Only the context variants pass true here, so they hide, while the ribbon variants
            // merely disable.
            if (setVisibleFlag) {
                mi.Visible = _isPresent;
            }
        }

        /// <summary>
        /// Same rule as TweakRowInvalid, applied to bookmark flags: SetBookmark needs a selected
        /// row without a bookmark, and ClearBookmark needs one that has one.
        /// </summary>
        private void TweakRowBookmark(MenuItemWrapper mi, bool requiredState, bool setVisibleFlag) {
            bool _isPresent = false;
            if ((resultsGrid.Selected.Rows.Count > 0) && _resultsGridData != null && !IsOnlineDoc) {
                foreach (UltraGridRow row in resultsGrid.Selected.Rows) {
                    bool _isMarked = _resultsGridData.Results.GetPointBookmarked(row.Index);
                    if (_isMarked == requiredState) {
                        _isPresent = true;
                        break;
                    }
                }
            }
            mi.Enabled = _isPresent;

            if (setVisibleFlag) {
                mi.Visible = _isPresent;
            }
        }

        /// <summary>
        /// Unlike the per-row checks, this depends only on whether the results contain any bookmark
        /// at all, so navigation and clear-all work without a selection. The context variant's
        /// visibility mirrors its enabled state.
        /// </summary>
        private void TweakRowHasBookmark(MenuItemWrapper mi, bool setVisibleFlag) {
            mi.Enabled = _resultsGridData != null && _resultsGridData.Results != null && !IsOnlineDoc && _resultsGridData.Results.HasBookmarks;

            if (setVisibleFlag) {
                mi.Visible = mi.Enabled;
            }
        }
    }
}
