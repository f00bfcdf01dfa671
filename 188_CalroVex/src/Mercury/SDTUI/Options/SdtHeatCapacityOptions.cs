/*
 * Edits the heat-capacity standards of a TriosMercurySdtInstrument as one page of an options
 * dialog. The constructor copies the instrument's standards into a MainStandardsPanelCp, which
 * holds that working list and a Dirty flag. Each edit below changes the list or one of its
 * standards and sets Dirty; only SaveDataChanges writes the list back to the instrument. The combo
 * box lists the non-null standards in list order, so a combo index is also an index into that
 * filtered list. Selecting an entry makes it activeCpi, which the temperature boxes, the grid and
 * the row, load, copy and paste buttons all act on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentTriosMercurySDT;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.Sdt.MercurySdtViewModels;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.SDTUI.Options
{
  public partial class SdtHeatCapacityOptions : UserControl, IOptionSubForm
  {
    TriosMercurySdtInstrument _sdt;
    public SdtHeatCapacityOptions(IInstrument instrument)
        {
            // The instrument must be a TriosMercurySdtInstrument; any other type gives null here
            // and the GetHeatCpStandards call below throws.
            _sdt = instrument as TriosMercurySdtInstrument;
      InitializeComponent();
      mainPanel.TriosMercurySdt = _sdt;
      mainPanel.ModifiedStandardList = _sdt.GetHeatCpStandards();
      loadFileDlg.Filter = "CSV File (.csv)|*.csv";
        }
    /// <summary>
    /// Holds the table last copied by Button2_Click; while it is empty, setActiveStandard never
    /// enables the paste button.
    /// </summary>
    Dictionary<float, float> copiedTable = new Dictionary<float, float>();
    #region IOptionSubForm

    public string ComboListString
    {
      get { return Resources.CpStandardsInformation; }
    }

    public System.Drawing.Image PictureHeader
    {
      get { return Resources.Computer; }
    }

    public string LabelHeader
    {
      get { return Resources.CpStandardsTitle; }
    }
    /// <summary>
    /// Display option parameters for user to change
    /// </summary>
    public Panel OptionForm {
            get {
                // The combo is rebuilt each time the page is requested, and the first standard is
                // selected.
                FillStandards(null);
                return mainPanel;
            }
        }

    public void DialogClosed()
    {

    }

    void FillStandards(string activeStd)
    {
      // Clearing the items resets the selection to -1, which OnStandardChange ignores.
      cpStdCombo.Items.Clear();
      foreach (var item in mainPanel.ModifiedStandardList)
      {
        if(item!=null)
          cpStdCombo.Items.Add(item.UserName);
      }

      if (cpStdCombo.Items.Count > 0)
      {
        // Setting SelectedIndex raises OnStandardChange, which loads the standard; a given name is
        // instead looked up directly.
        if (activeStd == null)
          cpStdCombo.SelectedIndex = 0;

        else
          setActiveStandard(activeStd);
      }
    }


    /// <summary>
    /// Given complete modifiedStandardList, return the list item which matches the specified sample name.
    /// </summary>
    /// <param name="sampleName">Sample name to search for</param>
    /// <returns></returns>
    MercuryHeatCpStandard heatCapacityItemFromSampleName(string sampleName)
    {
      // Names match case-insensitively and the first match wins; null means no standard has that
      // name.
      string lowerSample = sampleName.ToLower();
      foreach (MercuryHeatCpStandard item in mainPanel.ModifiedStandardList)
      {
        if( item.UserName.ToLower() == lowerSample)
          return item;
      }
      return null;
    }

    #endregion
    void setActiveStandard(string sampleName)
    {
      MercuryHeatCpStandard cpi = heatCapacityItemFromSampleName(sampleName);
      setActiveStandard(cpi);
    }

    void setActiveStandard(MercuryHeatCpStandard standard)
    {
      if (standard != null)
      {
        tempLoBox.Text = formatTemp(standard.LowLimit);
        tempHighBox.Text = formatTemp(standard.HighLimit);
        cpGrid.Standard = standard;
        // A read-only standard gets a fixed drop-down list, so its name cannot be typed over and
        // renamed in onLeave.
        cpStdCombo.DropDownStyle = standard.ReadOnly ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
        removeStdBtn.Enabled = !standard.ReadOnly;
        activeCpi = standard;

        removeButton.Enabled = !standard.ReadOnly;
        addRowButton.Enabled = !standard.ReadOnly;

        // An editable standard keeps at least one row, so removing rows is allowed only while more
        // than one exists.
        if (!standard.ReadOnly && activeCpi != null)
        {
          if (activeCpi.TempCapacityDict.Count > 1)
          {
            removeButton.Enabled = true;
          }
          if (activeCpi.TempCapacityDict.Count == 1)
          {
            removeButton.Enabled = false;
          }

        }

        tempLoBox.ReadOnly = standard.ReadOnly;
        tempHighBox.ReadOnly = standard.ReadOnly;
        cpGrid.AllowEdit = !standard.ReadOnly;
        loadBtn.Enabled = !standard.ReadOnly;
      }
      else
        tempLoBox.Text = tempHighBox.Text = "";

      // Paste is enabled for an editable standard only once a table has been copied; otherwise the
      // button keeps its current state.
      if (!activeCpi.ReadOnly)
      {
        if (copiedTable.Count > 0)
        {
          button3.Enabled = true;
        }
      }
      else
      {
        button3.Enabled = false;
      }
    }

    /// <summary>
    /// The standard now shown; it is set only by setActiveStandard.
    /// </summary>
    MercuryHeatCpStandard activeCpi { get; set; }
    void OnAddStandard(object sender, EventArgs e)
    {
      var newStdItem = CreateNew();
      mainPanel.ModifiedStandardList.Add(newStdItem);
      // The new item is appended both to the list and to the combo, so both share the same index
      // and selecting it loads this standard.
      var _curIndex = cpStdCombo.Items.Add(newStdItem.UserName);
      cpStdCombo.SelectedIndex = _curIndex;
      mainPanel.Dirty = true;

    }

    MercuryHeatCpStandard CreateNew()
    {
      var title = uniqueSampleName(Resources.HeatCapacityStd);

      // A new standard starts with five points, 0 to 200 in steps of 50, each with heat capacity
      // 1.
      Dictionary<float, float> tempCapacityDict = new Dictionary<float, float>() { { 0, 1 }, { 50, 1 }, { 100, 1 }, { 150, 1 }, { 200, 1 } };

      var item = new MercuryHeatCpStandard(
      DefaultStandardsEnum.Custom,
      title,
      100,
      0,
      tempCapacityDict);

      mainPanel.Dirty = true;
      return item;
    }
    string uniqueSampleName([Localizable(false)] string baseName)
    {
      // If the base name is taken, ignoring case, a counter is appended until the name is free:
      // with "Std" and "Std1" present, "Std2" is returned.
      if (mainPanel.ModifiedStandardList.Any(x => x.UserName.ToLower().Equals(baseName.ToLower())))
      {
        string uniqueName;
        int i = 1;
        do
        {
          uniqueName = baseName + (i++);
        } while (mainPanel.ModifiedStandardList.Any(x => x.UserName.ToLower().Equals(uniqueName.ToLower())));
        return uniqueName;
      }
      return baseName;
    }

    void OnStandardChange(object sender, EventArgs e)
    {
      if (cpStdCombo.SelectedIndex == -1) return;
      string name = (string)cpStdCombo.SelectedItem;
      // The index is mapped through the same null-filtered list that FillStandards used to fill
      // the combo.
      setActiveStandard(mainPanel.ModifiedStandardList.Where(x => x != null).ElementAt(cpStdCombo.SelectedIndex));
    }

    void onLeave(object sender, EventArgs e)
    {
      ComboBox combo = sender as ComboBox;
      // Renames only when the text differs (case-sensitive) and the standard is editable. The
      // refill then reselects the renamed standard.
      if (combo != null && activeCpi != null && !activeCpi.UserName.Equals(combo.Text) && !activeCpi.ReadOnly)
      {
        var renamed = activeCpi;
        activeCpi.UserName = combo.Text;
        mainPanel.Dirty = true;
        FillStandards(activeCpi.UserName);
        // Selecting by reference, rather than by the case-insensitive name lookup, makes sure the
        // renamed object and not another same-named one becomes active.
        cpStdCombo.SelectedIndex = mainPanel.ModifiedStandardList.Where(x => x != null).ToList().IndexOf(renamed);
      }
    }

    void OnRemoveStandard(object sender, EventArgs e)
    {
      if (activeCpi != null)
      {
        mainPanel.ModifiedStandardList.Remove(activeCpi);
        mainPanel.Dirty = true;
        // After removal the first remaining standard is selected.
        FillStandards(null);
      }
    }
    void onLoad(object sender, EventArgs e)
    {
      // The dialog's FileOk event, not ShowDialog's return value, triggers the import.
      loadFileDlg.Filter = "CSV files (*.csv)|*.csv";
      loadFileDlg.ShowDialog();
    }
    void openFileDialog1_FileOk(object sender, CancelEventArgs e)
    {
      TAMatrix m = new MatrixFromFile(loadFileDlg.FileName, (int)MatrixFromFileTypes.Cpfile).Matrix;
      // The result of fromMatrix is ignored, so a file without exactly two columns is dropped
      // silently.
      fromMatrix(activeCpi, m);
    }

    private void pasteBtn_Click(object sender, EventArgs e)
    {
      // Built without a file name; its matrix is used only when it reports itself valid.
      MatrixFromFile mffHeatCp = new MatrixFromFile((int)MatrixFromFileTypes.Cpfile);
      if (mffHeatCp.IsValid)
      {
        fromMatrix(activeCpi, mffHeatCp.Matrix);
      }
    }

    bool fromMatrix(MercuryHeatCpStandard standard, TAMatrix m)
    {
      // Only a two-column matrix (temperature, heat capacity) is accepted. Anything else returns
      // false and leaves the table untouched. Rows are added in matrix order after the clear, so a
      // repeated temperature keeps the value from its last row.
      if (!standard.ReadOnly && m.ColumnCount == 2)
      {
        standard.TempCapacityDict.Clear();
        // i holds the row count and j walks the rows; both columns are narrowed to float.
        for (int i = m.RowCount, j = 0; j < i; j++)
          standard.TempCapacityDict[(float)m[j, 0]] = (float)m[j, 1];

        cpGrid.Standard = standard;
        mainPanel.Dirty = true;
                return true;
            }
            return false;
        }

    private void OnClearAll(object sender, EventArgs e)
    {
      if (activeCpi != null && !activeCpi.ReadOnly)
      {
        activeCpi.TempCapacityDict.Clear();
            // A single NaN row stands in for an empty table; AddRowButton_Click then starts the
            // next row at 0.
            activeCpi.TempCapacityDict.Add(float.NaN, float.NaN);
        cpGrid.Standard = activeCpi;
        mainPanel.Dirty = true;
      }
    }

    double onLeaveTempBox(TextBox tb)
    {
      double d = 0.0;
      if (tb != null)
      {
        // On a parse failure d stays 0, so text "abc" becomes the formatted 0 and a limit of 0.
        double.TryParse(tb.Text, out d);
        tb.Text = formatTemp(d);
      }
      return d;
    }

    private void OnLeaveLow(object sender, EventArgs e)
    {
      // Dirty is set on every leave, even when the value did not change.
      if (activeCpi != null) { activeCpi.LowLimit = (float)onLeaveTempBox(tempLoBox); mainPanel.Dirty = true; }
    }

    private void OnLeaveHigh(object sender, EventArgs e)
    {
      if (activeCpi != null) { activeCpi.HighLimit = (float)onLeaveTempBox(tempHighBox); mainPanel.Dirty = true; }
    }

    string formatTemp(double temp)
    {
      // Both temperature boxes are written through this one formatter, whether filled from a
      // standard or after an edit.
      return DoubleFormatter.Format(temp, DoubleFormatter.DoubleFormat.Fixed, 10, 2);
    }

    private void AddRowButton_Click(object sender, EventArgs e)
    {
      float lastKey = activeCpi.TempCapacityDict.Keys.Last();
      // The new row continues 50 degrees above the last key with heat capacity 1: after the
      // default table, 200 gives 250; after a clear, NaN gives 0.
      activeCpi.TempCapacityDict.Add(float.IsNaN(lastKey) ? 0 : lastKey + 50, 1);
      cpGrid.Standard = activeCpi;
      mainPanel.Dirty = true;
      if(activeCpi.TempCapacityDict.Count>1)
      {
        removeButton.Enabled = true;
      }
    }

    private void RemoveButton_Click(object sender, EventArgs e)
    {
      // Only a table with more than one row loses its selected row, and the count is read again
      // afterwards to disable the button once one row is left.
      if (activeCpi.TempCapacityDict.Count > 1)
      {
        cpGrid.DeleteSelectedRow();
        mainPanel.Dirty = true;
      }
      if (activeCpi.TempCapacityDict.Count == 1)
      {
        removeButton.Enabled = false;
      }
    }

    private void Button2_Click(object sender, EventArgs e)
    {
      // A new dictionary is made so later edits to the active table do not change the copy.
      copiedTable = new Dictionary<float, float>(activeCpi.TempCapacityDict);
      button3.Enabled = !activeCpi.ReadOnly;
    }

    private void Button3_Click(object sender, EventArgs e)
    {
      // Pasting also builds a new dictionary, so the same copy can be pasted into more standards
      // without them sharing one table.
      activeCpi.TempCapacityDict = new Dictionary<float, float>(copiedTable);
      cpGrid.Standard = activeCpi;
      mainPanel.Dirty = true;
    }
  }

  /// <summary>
  /// The panel handed to the dialog as OptionForm; it keeps the working list and the Dirty flag
  /// between edits and saving.
  /// </summary>
  public class MainStandardsPanelCp : Panel, IOptionsPanel
  {
    public bool Dirty;
    public TriosMercurySdtInstrument TriosMercurySdt { get; set; }

    [Localizable(false)]
    public static string panelName = "OptionCpStandards";
    public string PanelName { get { return panelName; } }

    public List<MercuryHeatCpStandard> ModifiedStandardList;
    public bool Validate()
    {
        // Nothing on this page needs checking before it is saved.
        return true;
    }

    public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
    {
      if (Dirty)
      {
        // The instrument gets the working list itself and then writes its table to file, only when
        // something was changed; the method reports success either way.
        TriosMercurySdt.HeatCpStandardsList = ModifiedStandardList;
        TriosMercurySdt.SaveHeatCpStandardTableToFile();
      }
      return true;
    }

    public void Dump()
    {
    }

  }
}
