/*
 * Binds WinForms controls to pool scalars by Guid, formatting values through the variables handler
 * and writing edited text back. AddScalar stores the control and subscribes to the scalar's value
 * and visibility events. Those handlers return at once until HdlEvents is set true, which the
 * constructor leaves false. Changes raised off the UI thread reach the control through
 * BeginInvoke, and UpdateFromControl parses control text back into the scalars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.TartUI.G3
{
  public class ScalarControlDictionary : Dictionary<Guid, Control>
  {
    private readonly IVariablePreferences varPrefs;
    private readonly ScalarPool scalarPool;
    private readonly IVariablesHandler varHdlr;

    public ScalarControlDictionary(ScalarPool scalarPool, IVariablePreferences varPrefs, IVariablesHandler varHdlr)
      : base()
    {
      this.varHdlr = varHdlr;
      this.scalarPool = scalarPool;
      this.varPrefs = varPrefs;
      HdlEvents = false;
    }
    /// <summary>
    /// Unsubscribes the two handlers added in AddScalar for every key still held.
    /// </summary>
    ~ScalarControlDictionary()
    {
      foreach (Guid g in this.Keys)
      {
        Scalar s = scalarPool[g];

        s.ScalarVisibilityChanged -= new EventHandler<ScalarVisibilityChangedEventArgs>(s_ScalarVisibilityChanged);
        s.SuperValueChanged -= new EventHandler<SuperValueChangedEventArgs>(s_SuperValueChanged);
      }
    }
    /// <summary>
    /// Units come from the variable's current units under the handler's own VariablePreferences,
    /// not the varPrefs passed to the constructor.
    /// </summary>
    public string UnitsStr(Guid id)
    {
      Scalar s = scalarPool[id];
      if (s.HasVariable)
      {
        IVariableDisplay varD = varHdlr.GetVariable(s.VariableId);
        return varD.GetCurrentUnits(varHdlr.VariablePreferences, null);
      }
      else
        return "none";
    }
    public void SetUnits(Guid id, Label lbl)
    {
      lbl.Text = UnitsStr(id);
    }

    public void SetValue(Guid g, Control c)
    {
      Scalar s = scalarPool[g];
      c.Text = getValueStr(s);
    }
    public bool HdlEvents { get; set; }
    public void AddScalar(Guid g, Control c)
    {
      // Add throws on a Guid already present, so each scalar binds to only one control; events are
      // hooked only after the add succeeds.
      this.Add(g, c);

      Scalar s = scalarPool[g];

      s.ScalarVisibilityChanged += new EventHandler<ScalarVisibilityChangedEventArgs>(s_ScalarVisibilityChanged);
      s.SuperValueChanged += new EventHandler<SuperValueChangedEventArgs>(s_SuperValueChanged);

      // The control is shown and filled at once, whatever HdlEvents is.
      c.Visible = true;
      c.Text = getValueStr(s);
    }

    void s_SuperValueChanged(object sender, SuperValueChangedEventArgs e)
    {
      if (!HdlEvents)
        return;


      Scalar s = (Scalar)sender;
      Guid g = ((Scalar)sender).Id;
      Control c = this[g];
      // The text is formatted on the raising thread; only the assignment is marshalled to the
      // control's thread.
      string txt = getValueStr(s);
      
      // make sure we are in the main thread here
      if (c.InvokeRequired)
        c.BeginInvoke(new updateControlTextDel2(updateControlText2), new object[] { c, txt });
      else
        updateControlText2(c, txt);
    }
    private delegate void updateControlTextDel2(Control c, string txt);
    private void updateControlText2(Control c, string txt)
    {
      c.Text = txt;
    }
    /// <summary>
    /// Numeric storage types are formatted through the scalar's variable display with varPrefs.
    /// Strings come back raw, and any other storage type yields "invalid".
    /// </summary>
    protected string getValueStr(Scalar s)
    {
      IVariableDisplay varD = varHdlr.GetVariable(s.VariableId);
      switch (s.StorageType)
      {
        case ValueStorageType.dDouble:
          return varD.Format(s.GetDouble(), varPrefs, null, false, 0, false);
        case ValueStorageType.sSingle:
          return varD.Format(s.GetFloat(), varPrefs, null, false, 0, false);
        case ValueStorageType.Int:
          return varD.Format(s.GetInt(), varPrefs, null, false, 0, false);
        case ValueStorageType.String:
          return s.GetString();
      }
      return "invalid";
    }
    void s_ScalarVisibilityChanged(object sender, ScalarVisibilityChangedEventArgs e)
    {
      if (!HdlEvents)
        return;

      Scalar s = (Scalar)sender;
      Guid g = s.Id;
      Control c = this[g];

      if (c.InvokeRequired)
        c.BeginInvoke(new updateVisibilityDel(updateVisibility), new object[] { c, e });
      else
        updateVisibility(c, e);
    }
    private delegate void updateVisibilityDel(Control c, ScalarVisibilityChangedEventArgs e);
    private void updateVisibility(Control c, ScalarVisibilityChangedEventArgs e)
    {
      // ReadOnly changes only for a TextBox and only when editability changed; visibility likewise
      // changes only when it differs.
      if (e.Editable != e.OldEditable)
        if (c is TextBox)
          (c as TextBox).ReadOnly = !e.Editable;

      if (e.OldVisible != e.Visible)
        c.Visible = e.Visible;
    }
    /// <summary>
    /// Returns true whatever each key's result is, because the single-key results are ignored.
    /// </summary>
    public bool UpdateFromControl()
    {
      foreach (Guid g in this.Keys)
        UpdateFromControl(g);
      return true;
    }
    /// <summary>
    /// Text that fails to parse leaves the scalar unchanged and still returns true. False comes
    /// only from storage types other than single, double and int, such as strings.
    /// </summary>
    public bool UpdateFromControl(Guid g)
    {
      // The display is found through ScalarManager2's definition. A scalar unknown to the manager
      // gets null, and its value is stored without unit conversion.
      IVariableDisplay varD = getVariableDisplay(g);
      Control c = this[g];
      Scalar s = scalarPool[g];

      // get the control value
      string cStr = c.Text;
      double dVal;
      int iVal;
      switch (s.StorageType)
      {
        case ValueStorageType.sSingle:
          {
            if (double.TryParse(cStr, out dVal))
            {
              if (varD != null)
                dVal = varD.ConvertFromDisplay(dVal, varPrefs, varHdlr.UserOverrides);

              // The display-unit value is converted back to stored units before the narrowing cast
              // to float.
              s.SetNumericValue((float)dVal);
            }
            break;
          }
        case ValueStorageType.dDouble:
          {
            if (double.TryParse(cStr, out dVal))
            {
              if (varD != null)
                dVal = varD.ConvertFromDisplay(dVal, varPrefs, varHdlr.UserOverrides);
              s.SetNumericValue(dVal);
            }
          }
          break;
        case ValueStorageType.Int:
          {
            if (int.TryParse(cStr, out iVal))
              s.SetValue(iVal);

          }
          break;
        default:
          {
            return false;
          }
      }

      return true;
    }
    private IVariableDisplay getVariableDisplay(Guid scalarId)
    {
      if (ScalarManager2.Instance.Contains(scalarId))
      {
        ScalarDefinition sd = ScalarManager2.Instance.GetScalarDefinition(scalarId);
        IVariableDisplay varD = varHdlr.GetVariable(sd.VariableId);
        return varD;
      }
      return null;
    }
  }
}
