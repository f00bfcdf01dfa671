/*
 * Exposes the appearance settings of a table view's UltraGrid as categorized, ordered properties
 * for a property editor. Getters read straight from the grid's DisplayLayout. Most setters do not
 * write the grid themselves: they build a GridViewUndoRedoCommand holding a property path, the
 * current value and the new value, and hand it to the connected view's document through Do. Each
 * command's ValueChanged is wired to OnValueChanged, which marks the settings Dirty and raises
 * PropertiesChanged. Two things must be set first: ConnectView must supply PhysicalView, which is
 * where doc comes from, and TVForm must be given an ITATableView form, which is where grid comes
 * from.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils.PropertyHandling;
using EntityId = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId;
using Keyword = Immutable2.Keyword;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using System.Linq;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// TableView View Properties Class for the table view tab window
    /// </summary>
    [TypeConverter(typeof(TableViewPropertiesTypeConverter))]
    public class SyteRobleViewSettings : AppViewSettingsBase, IPropertiesEdit
    {
        #region Private members
        /// <summary>
        /// The grid that every settings property reads and writes. It is assigned only in the
        /// TVForm setter, and only when the form implements ITATableView. Until then it is null. If
        /// a later form is not an ITATableView, grid keeps the previous form's grid.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid grid;

        /// <summary>
        /// Backing field for TVForm. It keeps whatever form was assigned, even one that supplied no
        /// grid.
        /// </summary>
        private Form tvForm;
        #endregion

        #region Properties

        /// <summary>
        /// Read afresh from PhysicalView on every use, so it always follows the currently connected
        /// view. The undoable setters need ConnectView to have run, because DisconnectView sets
        /// PhysicalView to null.
        /// </summary>
        IUndoableDoc doc => PhysicalView.Doc;

        #region Table View Settings

        /// <summary>
        /// Hidden from the property editor. InitialSettings reads the same Browsable attribute
        /// through reflection, so this marking also decides how that walk sees this property.
        /// </summary>
        [Browsable(false)]
        /// <summary>
        /// This releates to the Table View interface which we need to set the UltraGrid properties based on incoming properties
        /// </summary>
        public Form TVForm
        {
            get
            {
                return tvForm;
            }
            set
            {
                tvForm = value;

                // The "as" cast gives null for forms that are not table views. The grid is then
                // left unchanged rather than cleared.
                ITATableView tableview = tvForm as ITATableView;
                if (tableview != null)
                {
                    grid = tableview.UltraGrid1;
                }
                // Runs on every assignment, including assignment of null or of a form that
                // supplied no grid.
                InitialSettings();
            }
        }

        /// <summary>
        /// Walks the public properties and their Browsable attributes
        /// </summary>
        private void InitialSettings()
        {
            // Get all the public properties using reflection
            System.Reflection.PropertyInfo[] properties = GetType().GetProperties();

            // GetType() returns the runtime type, so the walk also covers public properties
            // declared in derived or base classes.
            foreach (System.Reflection.PropertyInfo pptyInfo in properties)
            {
                // Passing false for inherit means only attributes declared directly on the
                // property are returned. Attributes on an overridden base property are not found.
                object[] browsableAttributes = pptyInfo.GetCustomAttributes(typeof(BrowsableAttribute), false);

                // Skip Property based on Browsable attributes
                if (!browsableAttributes.Any())
                {
                    // A property with no Browsable attribute at all, such as doc, is skipped here
                    // without any further check.
                    continue;
                }

                // Only the first Browsable attribute is looked at. The language allows at most one
                // per property anyway.
                BrowsableAttribute browsable = browsableAttributes[0] as BrowsableAttribute;

                if ((browsable != null) && (browsableAttributes.Length > 0) && (!browsable.Browsable))
                {
                }
            }
        }

        /// <summary>
        /// Browsable(true) together with the category and PropertyOrder attributes puts this
        /// property first in the selection-settings group of the editor.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("SelectionSettings_Category", CategoryOrder = 0)]
        [PropertyOrder(0)]
        public Color SelectionTextColor
        {
            get
            {
                return grid.DisplayLayout.Override.SelectedCellAppearance.ForeColor;
            }
            set
            {
                // The command is given the grid, the dotted path it will write through, the value
                // read from the grid now (kept for undo), and the requested value. For example, if
                // red is selected while the text is black, the command records black as the old
                // value and red as the new one.
                GridViewUndoRedoCommand command = new GridViewUndoRedoCommand(grid,
                    "DisplayLayout.Override.SelectedCellAppearance.ForeColor",
                    grid.DisplayLayout.Override.SelectedCellAppearance.ForeColor,
                    value);
                // The handler is attached before Do, so it is already in place whenever the
                // document executes, undoes or redoes this command.
                command.ValueChanged += OnValueChanged;
                doc.Do(command);
            }
        }

        [Browsable(true)]
        [LocalizedCategory("SelectionSettings_Category", CategoryOrder = 0)]
        [PropertyOrder(1)]
        public Color SelectionBackgroundColor
        {
            get
            {
                return grid.DisplayLayout.Override.SelectedCellAppearance.BackColor;
            }
            set
            {
                // Works the same way as SelectionTextColor, but targets the background color of
                // selected cells.
                GridViewUndoRedoCommand command = new GridViewUndoRedoCommand(grid,
                    "DisplayLayout.Override.SelectedCellAppearance.BackColor",
                    grid.DisplayLayout.Override.SelectedCellAppearance.BackColor,
                    value);
                command.ValueChanged += OnValueChanged;
                doc.Do(command);
            }
        }

        [Browsable(true)]
        [LocalizedCategory("SelectionSettings_Category", CategoryOrder = 0)]
        [PropertyOrder(2)]
        public Color SelectionBackgroundColor2 {
            get {
                return grid.DisplayLayout.Override.SelectedCellAppearance.BackColor2;
            }
            set {
                // The second gradient color for selected cells. It only shows when
                // BackGradientStyle is set to a style that uses two colors.
                GridViewUndoRedoCommand command = new GridViewUndoRedoCommand(grid, "DisplayLayout.Override.SelectedCellAppearance.BackColor2", grid.DisplayLayout.Override.SelectedCellAppearance.BackColor2, value);
                command.ValueChanged += OnValueChanged;
                doc.Do(command);
            }
        }

        /// <summary>
        /// Despite its general name, this property reads and writes only the selected-cell
        /// appearance, not the headers or ordinary cells.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("SelectionSettings_Category", CategoryOrder = 0)]
        [PropertyOrder(3)]
        public GradientStyle BackGradientStyle {
            get {
                return grid.DisplayLayout.Override.SelectedCellAppearance.BackGradientStyle;
            }
            set {
                GridViewUndoRedoCommand command = new GridViewUndoRedoCommand(grid, "DisplayLayout.Override.SelectedCellAppearance.BackGradientStyle", grid.DisplayLayout.Override.SelectedCellAppearance.BackGradientStyle, value);
                command.ValueChanged += OnValueChanged;
                doc.Do(command);
            }
        }

        /// <summary>
        /// Has no PropertyOrder, so its place inside the cell group is left to the editor.
        /// </summary>
        [LocalizedCategory("CellSettings_Category", CategoryOrder = 1)]
        [Browsable(true)]
        public Color CellBackgroundColor
        {
            get
            {
                return grid.DisplayLayout.Override.CellAppearance.BackColor;
            }
            set
            {
                GridViewUndoRedoCommand command = new GridViewUndoRedoCommand(grid,
                    "DisplayLayout.Override.CellAppearance.BackColor",
                    grid.DisplayLayout.Override.CellAppearance.BackColor,
                    value);
                command.ValueChanged += OnValueChanged;
                doc.Do(command);
            }
        }

        [LocalizedCategory("CellSettings_Category", CategoryOrder = 1)]
        [Browsable(true)]
        public Color CellTextColor
        {
            get
            {
                return grid.DisplayLayout.Override.CellAppearance.ForeColor;
            }
            set
            {
                // The same command pattern as CellBackgroundColor, aimed at the cell foreground
                // color.
                GridViewUndoRedoCommand command = new GridViewUndoRedoCommand(grid, "DisplayLayout.Override.CellAppearance.ForeColor", grid.DisplayLayout.Override.CellAppearance.ForeColor, value);
                command.ValueChanged += OnValueChanged;
                doc.Do(command);
            }

        }

        [LocalizedCategory("CellSettings_Category", CategoryOrder = 1)]
        [Browsable(true)]
        public FontData CellFont
        {
            get
            {
                return grid.DisplayLayout.Override.CellAppearance.FontData;
            }
            set
            {
                // Copies each field onto the grid's existing FontData object instead of replacing
                // that object. No command is created, so this change is not undoable, and
                // OnValueChanged is never called, so Dirty and PropertiesChanged are not touched.
                grid.DisplayLayout.Override.CellAppearance.FontData.Bold = value.Bold;
                grid.DisplayLayout.Override.CellAppearance.FontData.Italic = value.Italic;
                grid.DisplayLayout.Override.CellAppearance.FontData.Name = value.Name;
                grid.DisplayLayout.Override.CellAppearance.FontData.SizeInPoints = value.SizeInPoints;
                grid.DisplayLayout.Override.CellAppearance.FontData.Tag = value.Tag;
                grid.DisplayLayout.Override.CellAppearance.FontData.Strikeout = value.Strikeout;
                grid.DisplayLayout.Override.CellAppearance.FontData.Underline = value.Underline;
            }
        }

        [LocalizedCategory("RowSettings_Category", CategoryOrder = 2)]
        [Browsable(true)]
        public Color AlternateColor
        {
            get
            {
                // The background of alternate rows. The editor edits it through the same undoable
                // command path as the cell colors.
                return grid.DisplayLayout.Override.RowAlternateAppearance.BackColor;
            }
            set
            {
                GridViewUndoRedoCommand command = new GridViewUndoRedoCommand(grid,
                    "DisplayLayout.Override.RowAlternateAppearance.BackColor",
                    grid.DisplayLayout.Override.RowAlternateAppearance.BackColor,
                    value);
                command.ValueChanged += OnValueChanged;
                doc.Do(command);
            }
        }

        [LocalizedCategory("RowSettings_Category", CategoryOrder = 2)]
        [Browsable(true)]
        public int RowHeight
        {
            get
            {
                // Returns the height of the first row when there are rows. With zero rows it falls
                // back to the layout's DefaultRowHeight, so an empty grid still gives a value.
                return grid.DisplayLayout.Rows.Count != 0
                    ? grid.DisplayLayout.Rows[0].Height
                    : grid.DisplayLayout.Override.DefaultRowHeight;
            }
            set
            {
                // Switches row sizing to AutoFixed straight on the grid before the command is run.
                // This switch is not part of the command, so undoing the height does not revert
                // it.
                grid.DisplayLayout.Override.RowSizing = RowSizing.AutoFixed;
                // The command targets the path through FirstVisibleCardRow and stores that row's
                // current height as the old value, not the value the getter reports from Rows[0].
                GridViewUndoRedoCommand command = new GridViewUndoRedoCommand(grid, "DisplayLayout.Rows.FirstVisibleCardRow.Height",
                    grid.DisplayLayout.Rows.FirstVisibleCardRow.Height,
                    value);
                command.ValueChanged += OnValueChanged;
                doc.Do(command);
            }
        }

        [LocalizedCategory("RowSettings_Category", CategoryOrder = 2)]
        [Browsable(true)]
        public DefaultableBoolean AllowRowFiltering
        {
            get
            {
                // Returns a DefaultableBoolean, so the editor offers Default as well as True and
                // False.
                return grid.DisplayLayout.Override.AllowRowFiltering;
            }
            set
            {
                GridViewUndoRedoCommand command = new GridViewUndoRedoCommand(grid, "DisplayLayout.Override.AllowRowFiltering",
                    grid.DisplayLayout.Override.AllowRowFiltering,
                    value);
                command.ValueChanged += OnValueChanged;
                doc.Do(command);
            }
        }

        [Browsable(true)]
        [LocalizedCategory("ColumnHeaderSettings_Category", CategoryOrder = 3)]
        [PropertyOrder(0)]
        public Color ColumnHeaderTextColor
        {
            get
            {
                return grid.DisplayLayout.Override.HeaderAppearance.ForeColor;
            }
            set
            {
                // Three commands give the column headers, the row selectors and the row-selector
                // header the same text color. Wrapping them in a single group command lets the
                // document treat the three changes as one action.
                GridViewUndoRedoCommand[] cmds = new GridViewUndoRedoCommand[3];

                cmds[0] = new GridViewUndoRedoCommand(grid, "DisplayLayout.Override.HeaderAppearance.ForeColor",
                    grid.DisplayLayout.Override.HeaderAppearance.ForeColor,
                    value);
                cmds[1] = new GridViewUndoRedoCommand(grid, "DisplayLayout.Override.RowSelectorAppearance.ForeColor",
                    grid.DisplayLayout.Override.RowSelectorAppearance.ForeColor,
                    value);
                cmds[2] = new GridViewUndoRedoCommand(grid, "DisplayLayout.Override.RowSelectorHeaderAppearance.ForeColor",
                    grid.DisplayLayout.Override.RowSelectorHeaderAppearance.ForeColor,
                    value);

                // Every member of the group gets the handler, so one edit can call OnValueChanged
                // up to three times.
                foreach (GridViewUndoRedoCommand cmd in cmds)
                    cmd.ValueChanged += OnValueChanged;

                doc.Do(new GridViewUndoRedoGroupCommand(cmds));
            }
        }

        [Browsable(true)]
        [LocalizedCategory("ColumnHeaderSettings_Category", CategoryOrder = 3)]
        [PropertyOrder(1)]
        public Color ColumnHeaderBackgroundColor
        {
            get
            {
                return grid.DisplayLayout.Override.HeaderAppearance.BackColor;
            }
            set
            {
                // Same three-target grouping as ColumnHeaderTextColor, applied to the background
                // color.
                GridViewUndoRedoCommand[] cmds = new GridViewUndoRedoCommand[3];

                cmds[0] = new GridViewUndoRedoCommand(grid, "DisplayLayout.Override.HeaderAppearance.BackColor",
                    grid.DisplayLayout.Override.HeaderAppearance.BackColor,
                    value);
                cmds[1] = new GridViewUndoRedoCommand(grid, "DisplayLayout.Override.RowSelectorAppearance.BackColor",
                    grid.DisplayLayout.Override.RowSelectorAppearance.BackColor,
                    value);
                cmds[2] = new GridViewUndoRedoCommand(grid, "DisplayLayout.Override.RowSelectorHeaderAppearance.BackColor",
                    grid.DisplayLayout.Override.RowSelectorHeaderAppearance.BackColor,
                    value);

                foreach (GridViewUndoRedoCommand cmd in cmds)
                    cmd.ValueChanged += OnValueChanged;

                doc.Do(new GridViewUndoRedoGroupCommand(cmds));
            }
        }

        [Browsable(true)]
        [LocalizedCategory("ColumnHeaderSettings_Category", CategoryOrder = 3)]
        [PropertyOrder(2)]
        public Color ColumnHeaderBackgroundColor2
        {
            get
            {
                return grid.DisplayLayout.Override.HeaderAppearance.BackColor2;
            }
            set
            {
                // Same grouping, applied to the second gradient color of the headers and row
                // selectors.
                GridViewUndoRedoCommand[] cmds = new GridViewUndoRedoCommand[3];

                cmds[0] = new GridViewUndoRedoCommand(grid, "DisplayLayout.Override.HeaderAppearance.BackColor2",
                    grid.DisplayLayout.Override.HeaderAppearance.BackColor2,
                    value);
                cmds[1] = new GridViewUndoRedoCommand(grid, "DisplayLayout.Override.RowSelectorAppearance.BackColor2",
                    grid.DisplayLayout.Override.RowSelectorAppearance.BackColor2,
                    value);
                cmds[2] = new GridViewUndoRedoCommand(grid, "DisplayLayout.Override.RowSelectorHeaderAppearance.BackColor2",
                    grid.DisplayLayout.Override.RowSelectorHeaderAppearance.BackColor2,
                    value);

                foreach (GridViewUndoRedoCommand cmd in cmds)
                    cmd.ValueChanged += OnValueChanged;

                doc.Do(new GridViewUndoRedoGroupCommand(cmds));
            }
        }


        [Browsable(true)]
        [LocalizedCategory("ColumnHeaderSettings_Category", CategoryOrder = 3)]
        [PropertyOrder(3)]
        public GradientStyle ColumnHeaderBackGradientStyle
        {
            get
            {
                return grid.DisplayLayout.Override.HeaderAppearance.BackGradientStyle;
            }
            set
            {
                // Same grouping, applied to the gradient style of the headers and row selectors.
                GridViewUndoRedoCommand[] cmds = new GridViewUndoRedoCommand[3];

                cmds[0] = new GridViewUndoRedoCommand(grid, "DisplayLayout.Override.HeaderAppearance.BackGradientStyle ",
                    grid.DisplayLayout.Override.HeaderAppearance.BackGradientStyle,
                    value);
                cmds[1] = new GridViewUndoRedoCommand(grid, "DisplayLayout.Override.RowSelectorAppearance.BackGradientStyle",
                    grid.DisplayLayout.Override.RowSelectorAppearance.BackGradientStyle,
                    value);
                cmds[2] = new GridViewUndoRedoCommand(grid, "DisplayLayout.Override.RowSelectorHeaderAppearance.BackGradientStyle",
                    grid.DisplayLayout.Override.RowSelectorHeaderAppearance.BackGradientStyle,
                    value);

                foreach (GridViewUndoRedoCommand cmd in cmds)
                    cmd.ValueChanged += OnValueChanged;

                doc.Do(new GridViewUndoRedoGroupCommand(cmds));
            }
        }

        [LocalizedCategory("ColumnHeaderSettings_Category", CategoryOrder = 3)]
        [Browsable(true)]
        [PropertyOrder(4)]
        public Infragistics.Win.FontData ColumnHeaderFont
        {
            get
            {
                return grid.DisplayLayout.Override.HeaderAppearance.FontData;
            }
            set
            {
                // Like CellFont, copies the fields onto the header's existing FontData outside the
                // undo system. Row-selector fonts are not copied here, unlike the header color
                // setters.
                grid.DisplayLayout.Override.HeaderAppearance.FontData.Bold = value.Bold;
                grid.DisplayLayout.Override.HeaderAppearance.FontData.Italic = value.Italic;
                grid.DisplayLayout.Override.HeaderAppearance.FontData.Name = value.Name;
                grid.DisplayLayout.Override.HeaderAppearance.FontData.SizeInPoints = value.SizeInPoints;
                grid.DisplayLayout.Override.HeaderAppearance.FontData.Tag = value.Tag;
                grid.DisplayLayout.Override.HeaderAppearance.FontData.Strikeout = value.Strikeout;
                grid.DisplayLayout.Override.HeaderAppearance.FontData.Underline = value.Underline;
            }
        }

        #endregion

        #endregion

        #region constructor
        /// <summary>
        /// Passes the view type to the base as an int.
        /// </summary>
        public SyteRobleViewSettings(AppViewType viewType)
            : base((int)viewType)
        {
        }
        #endregion

        #region Connect/Disconnect View
        /// <summary>
        /// Connect the view with the application settings
        /// </summary>
        /// <param name="tab"></param>
        public void ConnectView(IAppView tab)
        {
            // Sets the view that doc reads from. This must happen before any undoable setter runs.
            PhysicalView = tab;
        }
        /// <summary>
        /// disconnect the view from the application settings
        /// </summary>
        public void DisconnectView()
        {
            // Clears the view. After this, doc cannot be resolved until ConnectView is called
            // again.
            PhysicalView = null;
        }
        #endregion

        #region ObjectName
        [Browsable(false)]
        public string ObjectName
        {
            get
            {
                // A localized display name read from resources. It is hidden from the editor by
                // Browsable(false).
                return ThermalResources.Properties.Resources.TableViewSettings_ObjectName;
            }
        }
        #endregion

        #region IPropertiesEdit Member

        void OnValueChanged(object sender, EventArgs e)
        {
            // Marks the settings as changed first, then tells listeners, so a handler that reads
            // Dirty already sees true.
            Dirty = true;
            OnPropertiesChanged(null);
        }

        public event EventHandler PropertiesChanged;

        public void OnPropertiesChanged(EventArgs e)
        {
            // With no subscribers nothing happens. OnValueChanged always passes null as the event
            // args.
            if (PropertiesChanged != null) PropertiesChanged(this, e);
        }
        #endregion
    }
}
