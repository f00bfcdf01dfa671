/*
 * Holds a sample standard's default and user-set values and checks that standard names entered in
 * a grid are unique. Also provides two serializable settings classes that start with fixed
 * defaults.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.ThermalResources;
using CalroVex.Utils;
using Properties = CalroVex.ThermalResources.Properties;

namespace CalroVex.ThermalGeneral
{
  public class SampleStandardItem
  {
    public SampleStandardItem([Localizable(false)] string id, float defaultMp, float defaultHf)
    {
      NameID = id;
      // The user values start out equal to the defaults and are changed afterwards through their
      // setters.
      UserTemperature = DefaultTemperature = defaultMp;
      UserHf = DefalutHf = defaultHf;
    }

    /// <summary>
    /// Leaves NameID null and all four numeric values at 0.
    /// </summary>
    public SampleStandardItem()
    {

    }

    public string NameID { get; set; }
    public float DefaultTemperature { get; set; }
    public float DefalutHf { get; set; }
    public float UserTemperature { get; set; }
    public float UserHf { get; set; }

    /// <summary>
    /// Compares the edited cell's text, ignoring case under the current UI culture, with each row's
    /// column-0 value after it passes through iiAccessor.GetInstString. A match in a different row
    /// shows an error, resets that row's column 0 to defaultName and returns false. A null grid, or
    /// a name matched only in its own row, returns true.
    /// </summary>
    public static bool CheckUniqueStandard(DataGridView grid, int rowIndex, int columnIndex, string defaultName)
    {
      if (grid != null)
      {
        string newName = grid[columnIndex, rowIndex].Value as string;

        for (int row = 0; row < grid.Rows.Count; row++)
        {
          string check = iiAccessor.GetInstString(grid[0, row].Value as string, null);

          if (string.Compare(newName, check, true, CultureInfo.CurrentUICulture) == 0)
          {
            if (row != rowIndex) // okay if its the same row
            {
              // The message box is shown from a started task, so the method returns false without
              // waiting for the user to close it.
              Task.Factory.StartNew(() =>
              {
                TAMessageBox.Show(MainApp.App.MainForm,
                  Properties.Resources.BadStandardNameTitle,
                  Properties.Resources.DuplicateStandardName, MessageBoxIcon.Error);
              });

              grid[0, row].Selected = false;
              // Column 0 is reset even when columnIndex points at another column.
              grid[0, rowIndex].Value = defaultName;

              return false;
            }
          }
        }
      }

      return true;
    }
  }

  /// <summary>
  /// Project Sequence settings for reporting and analysis
  /// </summary>
  [Serializable]
  public class SequenceSettings
  {
    public string Description;
    public string Author;

    /// <summary>
    /// Default constructor
    /// </summary>
    public SequenceSettings()
    {
      // Empty strings rather than null, so both fields always have a value.
      Description = "";
      Author = "";
    }
  }

  [Serializable]
  public class ReferenceSettings
  {
    public ReferenceData[] Array;
    public string Name;

    /// <summary>
    /// Default constructor
    /// </summary>
    public ReferenceSettings()
    {
      Name = "Unnamed";
      // Six reference entries are created. Entry 0 gets the "None" pan type and entries 1–5 the
      // aluminum one. Each entry's pan number equals its index, and its size and mass start at 0.
      Array = new ReferenceData[6];
      for (int i = 0; i < Array.Length; i++)
      {
        Array[i] = new ReferenceData(i, i == 0 ? "DSC.PanType.None" : "DSC.PanType.TzeroAluminum")
        {
          ReferencePanNumber = i,
          ReferenceSize = 0.0,
          ReferencePanMass = 0.0
        };
      }
    }

  }
}
