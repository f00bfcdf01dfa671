using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
   /// <summary>
   /// Fill methods load a control from the scalar with the given id, and Save methods write the
   /// control back. iChngPool selects which change-tracking set a filled control reports into; it
   /// defaults to 0. bEnabled defaults to true and sets the control's enabled state. A control
   /// filled with a given pool is seen by IsChanged with that same set number. ResetChangeHdlr
   /// clears all tracking.
   /// </summary>
   public interface IScalarVariableHelper
   {
       // public properties
       IVariablesHandler VariablesHandler { get; }

       ///<summary>Fills a combo box by id</summary>
       void FillCombo(ComboBox cb, Guid id,int iChngPool = 0,bool bEnabled = true);
       ///<summary>Saves combo box data to database</summary>
       void SaveCombo(ComboBox cb, Guid id);
       ///<summary>Saves radio selection data to database</summary>
       void SaveRadio(RadioButton rb, Guid id);
 
       ///<summary>gets scalar display value from id</summary>
       string GetDisplayValue(Guid id);
       ///<summary>gets scalar units from id</summary>
       string GetDisplayUnits(Guid id);

       ///<summary>Fills radio buttons by id</summary>
       void FillRadios(RadioButton rb0, RadioButton rb1, Guid id, int iChngPool = 0, bool bEnabled = true);
       ///<summary>Fills textbox by id</summary>
       void FillTextBox(TextBox tb, Guid id, int iChngPool = 0, bool bEnabled = true);
       ///<summary>Fills textbox by id</summary>
       void FillTextBox(ScalarLimitTextBox tb, Guid id, int iChngPool = 0, bool bEnabled = true);

       ///<summary>Get tooltip from textbox</summary>
       string GetToolTipString(TextBox tb, Guid id);
       ///<summary>Validates and Textbox scalar is in limits</summary>
       void CheckScalarWithinLimitsEx(TextBox tb, Guid id, ErrorProvider errorProvider, string messageFormat);

       ///<summary>Handles access to exernal scalars</summary>
       void FillTextBox(TextBox tb, Guid id, object o, int iChngPool = 0, bool bEnabled = true);
       ///<summary>Fills textbox scalar by id from default</summary>
       void FillDefaultTextBox(TextBox tb, Guid id, int iChngPool = 0);
       ///<summary>Handles access to exernal scalars</summary>
       void FillTextBox(ScalarLimitTextBox tb, Guid id, object o, int iChngPool = 0);
       ///<summary>Handles access to exernal scalars</summary>
       void SaveTextBox(TextBox tb, Guid id);
       ///<summary>saves absolute values to string scalars</summary>
       void SaveTextBoxString(TextBox tb, Guid id);
       ///<summary>Fills checkbox from id</summary>
       void FillCheckBox(CheckBox checkBox, Guid id, int iChngPool = 0, bool bEnabled = true);
       ///<summary>Saves checkbox to id</summary>
       void SaveCheckBox(CheckBox checkBox, Guid id, int iChngPool = 0);
       ///<summary>Fills Unit label from scalar id</summary>
       void SetUnits(Label lbl, Guid id);
       ///<summary>Clears the helper change tracking buffer</summary>
       void ResetChangeHdlr();
       ///<summary>Returns true if a scalar from the filled textbox or combo box has changed. Must set the ChangedSet enum to the changed scalar guid.</summary>
       bool IsChanged(int chngSet);

       ///<summary>
       /// Returns the scalar display name using the scalar's version.
       /// </summary>
       /// <param name="versionScalarId">The scalar from which to extract the display name</param>
       /// <returns>The text version of the scalar. IE. "5" if it is Integer 5, "OseScalar" if an enum</returns>
       string GetVersionScalarDisplayName(Guid versionScalarId);

       ///<summary>
       /// Returns the scalar integer to string version of the VersionScalar.
       /// </summary>
       /// <param name="versionScalarId">The scalar from which to extract the display name</param>
       /// <returns>The text version of the scalar's version. IE. "5" if it is Integer 5, "OseScalar" if an enum</returns>
       string GetVersionScalarVersion(Guid versionScalarId);

       /// <summary>
       /// Returns the scalar display name and version.
       /// </summary>
       /// <param name="versionScalarId">The scalar from which to extract the display name</param>
       /// <returns>The display name and version</returns>
       (string name, string version) GetVersionScalarDisplayNameAndVersion(Guid versionScalarId);
   }
}
