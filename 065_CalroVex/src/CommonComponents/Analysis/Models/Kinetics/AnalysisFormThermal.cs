/*
 * Binds the child controls of a user control to the input and output parameters of an analysis
 * model, so that editing a control updates a parameter and model changes redraw the controls.
 * buildDictionary walks the control tree and pairs each leaf control with a parameter whose scalar
 * definition name matches the control's Name. attachModel then hooks change handlers on those
 * controls, loads their values with initializeForm and subscribes to the model's ParameterChanged
 * event. Handlers write back only while writeToStep is true, and initializeForm clears that flag
 * while it sets control values. Model changes only raise a flag, and a 500 ms timer polls that
 * flag before reloading the controls.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
	/// <summary>
	/// Summary description for AnalysisFormThermal.
	/// </summary>
	public class AnalysisFormThermal : System.Windows.Forms.UserControl, IAnalysisInputParametersForm
	{
		/// <summary>
		/// Unit and format preferences used to format values, to convert them between display and
		/// stored units, and to fill units labels.
		/// </summary>
		protected IVariablePreferences	preferences;
		#region Controls
        private System.Windows.Forms.Timer paramUpdateTimer;
		#endregion

		private IContainer components;
		/// <summary>
		/// Guards every change handler: false while initializeForm pushes model values into the
		/// controls, so those programmatic changes are not written back to the parameters.
		/// </summary>
		private bool writeToStep;

		#region Constructors
		public AnalysisFormThermal()
		{
		}

		/// <summary>
		/// InitializeComponent starts the refresh timer before Model is set, but a tick does
		/// nothing until model_ParameterChanged has raised the refresh flag, and that handler is
		/// subscribed only in attachModel.
		/// </summary>
		public AnalysisFormThermal(AnalysisModel model)
		{
			InitializeComponent();
			preferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
			Model = model;
		}
		#endregion

		#region Properties
		protected AnalysisModel	Model { get; set; }
		#endregion

		#region Methods
		/// <summary>
		/// Needs Model to be set first, and must run only once: ApDict.Add rejects duplicate keys,
		/// so a second buildDictionary pass would throw. Controls are filled before the model
		/// subscription is made.
		/// </summary>
		protected virtual void attachModel ()
		{
			buildDictionary(this);
			foreach (Control c in ApDict.Keys)
			{
                if (c is ComboBox)
                    (c as ComboBox).SelectedIndexChanged	+= new System.EventHandler(analysisCombo_SelectedIndexChanged);
                else if (c is TextBox)
                    (c as TextBox).Validating			+= new System.ComponentModel.CancelEventHandler(analysisTextBox_TextChanged);
                else if (c is CheckBox)
                    (c as CheckBox).CheckedChanged		+= new System.EventHandler(analysisCheckBox_CheckedChanged);
                else if (c is RadioButton)
                    (c as RadioButton).CheckedChanged	+= new System.EventHandler(analysisRadioButton_CheckedChanged);
			}
            
            foreach(AnalysisParamControl apControl in ApcList)
            {
                apControl.ModeBtnClicked += new EventHandler(OnModeBtnClick);
            }
            
            initializeForm();
			Model.ParameterChanged				+= new System.EventHandler<AnalysisModelParameterChangedEventArgs>(model_ParameterChanged);
		}

		private void OnModeBtnClick(object sender, EventArgs e)
		{
			// Does nothing when Model is null; otherwise the step raises a parameter change as if
			// a value had been edited.
			Model?.Step.SimulateParameterChanged();
		}

        private void AnalysisFormThermal_FormClosing(object sender, FormClosingEventArgs e)
		{
			Model.ParameterChanged				-= new System.EventHandler<AnalysisModelParameterChangedEventArgs>(model_ParameterChanged);
		}

		private void analysisRadioButton_CheckedChanged (object sender, System.EventArgs e)
		{
			if (writeToStep)
			{
                // Only the button that becomes checked writes a value, so unchecking the previous
                // button in the group is ignored. The number after the last underscore is stored,
                // e.g. "DecayFunction_2" stores 2.
                if (sender is RadioButton rb && rb.Checked)
                {
                    int		index	= rb.Name.LastIndexOf('_');
					if (index == -1) return;
					string	indexStr	= rb.Name.Substring(index + 1);
					int suffixValue = 0;
                    if (int.TryParse(indexStr, out suffixValue))
                    {
						AnalysisParameter ap	= ApDict[sender as Control];
						if (ap != null)
							ap.Scalar.SetValue(suffixValue);
                    }
                }
            }
		}

		private void analysisCheckBox_CheckedChanged (object sender, System.EventArgs e)
		{
			if (writeToStep)
			{
				if (sender is CheckBox ccb)
				{
					bool c = ccb.Checked;
					AnalysisParameter	ap	= ApDict[sender as Control];
					if (ap != null)
						ap.Scalar.SetValue(c);
				}
			}
		}

		private void analysisTextBox_TextChanged (object sender, System.EventArgs e)
		{
			if (writeToStep)
			{
				if (sender is TextBox stb)
				{
					AnalysisParameter	ap	= ApDict[sender as Control];
					if (ap.Scalar.IsNumeric)
					{
						ValueStorageType	vst	= ap.Scalar.StorageType;
						switch (vst)
						{
							case ValueStorageType.Double :
								// Parses with the current culture and treats the text as a
								// display-unit value; fromDisplay converts it to stored units
								// before assigning it.
								if (double.TryParse(stb.Text, out double d))
                                    ap.Value = fromDisplay(ap, d);
								break;
							case ValueStorageType.Int :
								if (int.TryParse(stb.Text, out int i))
                                    ap.Scalar.SetValue(i);
								break;
							default :
								break;
						}
					}
					else if (ap.Scalar.StorageType == ValueStorageType.String)
						ap.Scalar.SetValue(stb.Text);

					// Rewrites the box with the normalised value. This does not re-enter the
					// handler, because the handler is attached to Validating.
					stb.Text	= formatParameter(ap);
                }
			}
		}

		private void analysisCombo_SelectedIndexChanged (object sender, System.EventArgs e)
		{
			if (writeToStep)
			{
				if (sender is ComboBox scb)
				{
					// SelectedIndex is -1 when nothing is selected, and that case is ignored.
					// Otherwise the item index is the stored integer, which matches because
					// addAnalysisDict fills the items from the variable's switch text in order.
					int i				= scb.SelectedIndex;
					AnalysisParameter	ap	= ApDict[sender as Control];
					if (i != -1 && ap != null)
						ap.Scalar.SetValue(i);
				}
			}
		}

		/// <summary>
		/// Any control that has children is treated as a container and searched recursively; the
		/// container itself is never matched. Leaf radio buttons match on the name part before the
		/// last underscore, other leaf controls match on their full name, and unmatched controls
		/// are tried as units labels.
		/// </summary>
		private void buildDictionary (Control cRoot)
		{
			foreach (Control c in cRoot.Controls)
			{
				if (c.Controls.Count > 0)	// container 
					buildDictionary(c);
				else
				{
					if (c is RadioButton)
					{
						// name convention is variableName_index e.g. DecayFunction_0
						int	index	= c.Name.LastIndexOf('_');
						if (index == -1) continue;
						string	varName	= c.Name.Substring(0, index);
						if (tryFindAnalysisParameter(varName, out AnalysisParameter ap))
							addAnalysisDict(ap, c);
					}
					else if (tryFindAnalysisParameter(c.Name, out AnalysisParameter ap))
						addAnalysisDict(ap, c);
					else
						tryFindUnitsLabel(c);
				}
			}
		}

		/// <summary>
		/// Several radio buttons may map to the same parameter, since the dictionary is keyed by
		/// control. For combo boxes whose variable has switch text, any designer items are replaced
		/// by that text.
		/// </summary>
		private void addAnalysisDict (AnalysisParameter ap, Control c)
		{
			IVariablesHandler	vh	= (MainApp.App as IVariablesApp).VariablesHandler;
			ApDict.Add(c, ap);
			if (c is ComboBox)
			{
                ComboBox cb = (c as ComboBox);
				Guid varId							= ap.Scalar.VariableId;
                IVariableDisplay variable = VariablesManager.Instance.FindVariable(varId);
				if (variable.IsSwitchText)
				{
					cb.Items.Clear();
					string[] switchText = variable.GetSwitchText(vh.VariablePreferences, null); 
					foreach (string ss in switchText)
						cb.Items.Add(ss);
				}
			}
		}
		/// <summary>
		/// Combo boxes get the stored integer as their index. A radio button is checked only when
		/// its name suffix equals the stored integer, so for the value 1, "X_1" is checked and
		/// "X_0" is cleared. writeToStep is restored afterwards.
		/// </summary>
		private void initializeForm()
		{
			writeToStep	= false;
			foreach (Control c in ApDict.Keys)
			{
				AnalysisParameter	ap	= ApDict[c];
                if (c is ComboBox)
                    (c as ComboBox).SelectedIndex   = ap.Scalar.GetInt();
                else if (c is TextBox)
                    (c as TextBox).Text				= formatParameter(ap);
                else if (c is CheckBox)
                    (c as CheckBox).Checked			= ap.Scalar.GetBool();
                else if (c is RadioButton)
                {
					int	index	= c.Name.LastIndexOf('_');
					if (index == -1) continue;
					int	idx	= ap.Scalar.GetInt();
					string	indexStr	= c.Name.Substring(index + 1);
					int suffixValue = 0;
					if (int.TryParse(indexStr, out suffixValue))
						(c as RadioButton).Checked	= idx == suffixValue;
                }
            }
			writeToStep	= true;
		}

		private bool refreshParamters = false;
		/// <summary>
		/// Only records that a refresh is needed. The reload happens on the next timer tick, so a
		/// burst of changes within one 500 ms interval causes a single reload.
		/// </summary>
		private void model_ParameterChanged(object sender, AnalysisModelParameterChangedEventArgs e)
		{
			refreshParamters = true;
		}

		private void onParamUpdateTimer(object sender, System.EventArgs e)
		{
			if (refreshParamters)
			{
				refreshParamters = false;
                    initializeForm();
                
			}
		}

   
		/// <summary>
		/// Input parameters are searched before output parameters, so an input wins over an output
		/// with the same scalar name. apOut stays null when nothing matches.
		/// </summary>
		private bool tryFindAnalysisParameter (string paramName, out AnalysisParameter apOut)
		{
			apOut	= null;
			foreach (AnalysisParameter ap in Model.InputParameters)
			{
				string apName	= ScalarManager2.Instance.GetScalarDefinition(ap.Scalar.Id).Name;
				if (apName == paramName)
				{
					apOut	= ap;
					return true;
				}
			}
			foreach (AnalysisParameter ap in Model.OutputParameters)
			{
				string apName	= ScalarManager2.Instance.GetScalarDefinition(ap.Scalar.Id).Name;
				if (apName == paramName)
				{
					apOut	= ap;
					return true;
				}
			}
			return false;
		}
		private const string	unitsPreface	= "Units_";
		private const int		cbWidthOffset	= 25;
		/// <summary>
		/// A label named "Units_" followed by a parameter name shows that parameter's current
		/// units. Only input parameters are searched here.
		/// </summary>
		private bool tryFindUnitsLabel (Control c)
		{
			if (c is Label)
			{
				if (c.Name.StartsWith(unitsPreface))
				{
					string	labelForParamName	= c.Name.Substring(unitsPreface.Length);
					foreach (AnalysisParameter ap in Model.InputParameters)
					{
						string apName	= ScalarManager2.Instance.GetScalarDefinition(ap.Scalar.Id).Name;
						if (apName == labelForParamName)
						{
							c.Text	= ap.Variable.GetCurrentUnits(preferences, null);
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Integers are formatted with the invariant culture; doubles go through the variable's
		/// Format with the preferences, which yields the display representation. Strings are
		/// returned as stored, and any other parameter falls back to ap.Text.
		/// </summary>
		protected string formatParameter (AnalysisParameter ap)
		{
			if (ap.IsNumeric)
			{
				if (ap.Scalar.StorageType == ValueStorageType.Int)
					return ap.Scalar.GetInt().ToString(CultureInfo.InvariantCulture);
				else
                {
					Variable variable = (Variable)ap.Variable;
					double val = ap.Scalar.GetDouble();
					return variable.Format(val, preferences, null, false, 0, false);
				}
			}
			else if (ap.Scalar.StorageType == ValueStorageType.String)
				return ap.Scalar.GetString();
			else
				return ap.Text;
		}

		/// <summary>
		/// Inverse of toDisplay: it turns a value typed in display units back into the stored
		/// value.
		/// </summary>
		protected double fromDisplay (AnalysisParameter ap, double d)
		{
			Variable variable = (Variable)ap.Variable;
			return variable.ConvertFromDisplay(d, preferences, null);
		}

		protected double toDisplay (AnalysisParameter ap, double d)
		{
			Variable variable = (Variable)ap.Variable;
			return variable.ConvertToDisplay(d, preferences, null);
		}

        #endregion

        private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            this.paramUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // paramUpdateTimer
            // 
            this.paramUpdateTimer.Enabled = true;
            this.paramUpdateTimer.Interval = 500;
            this.paramUpdateTimer.Tick += new System.EventHandler(this.onParamUpdateTimer);
            // 
            // AnalysisFormThermal
            // 
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "AnalysisFormThermal";
            this.ResumeLayout(false);
		}

		#region IAnalysisInputParametersForm Members
		/// <summary>
		/// Maps each bound control to its parameter. It is filled by buildDictionary and read by
		/// every handler and by initializeForm.
		/// </summary>
		protected System.Collections.Generic.Dictionary<Control, AnalysisParameter>	ApDict	= new System.Collections.Generic.Dictionary<Control, AnalysisParameter>();
		protected System.Collections.Generic.List<AnalysisParamControl>				ApcList	= new System.Collections.Generic.List<AnalysisParamControl>();

		/// <summary>
		/// Reloads every bound control from the current parameter values without writing anything
		/// back.
		/// </summary>
		public void RefreshContents ()
		{
			initializeForm();
		}
		#endregion

        /// <summary>
        /// Sets the width to the widest measured item plus cbWidthOffset; a widest item of 80 px
        /// gives a width of 105 px.
        /// </summary>
        protected void calcComboWidth (ComboBox comboBox)
        {
            int maxsize = 0;
            foreach (object item in comboBox.Items)
            {
                int w = TextRenderer.MeasureText(item.ToString(), comboBox.Font).Width;
                if (w > maxsize)
                    maxsize = w;
            }
            comboBox.Width = maxsize + cbWidthOffset;
        }
    }
}
