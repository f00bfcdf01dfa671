/*
 * Builds a dialog for merging results steps from several files into one target step. The
 * constructor lists every step with at least one point in a multi-select list and a target combo,
 * in the same order, and remembers each entry's file and step. Picking a target rebuilds the sort
 * and average variable combos from that step's numeric columns and keeps the target selected in
 * the list. On OK the choices are copied into fields and static fields, and the caller reads them
 * through the properties, while a summary is formatted for the results log.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis.Transformations
{
	public partial class TransformMergeStepsForm : Form, IResultsLogAdditionalText
	{
		#region Private Vars
		/// <summary>
		/// Kept so the packed keys in _indexToFileAndZone can be decoded back to a file and step.
		/// </summary>
		private readonly List<IResultsFile> _files;
		/// <summary>
		/// Maps a list or combo position to a packed key, step * fileCount + file; with 3 files,
		/// step 2 of file 1 becomes 2*3+1 = 7.
		/// </summary>
		private readonly Dictionary<int, int> _indexToFileAndZone = new Dictionary<int, int>();
		/// <summary>
		/// Filled on OK with the zones whose list entries are selected, in list order.
		/// </summary>
		private readonly List<IResultsZone> _selectedZones = new List<IResultsZone>();
		private int _selectedIndex;
		/// <summary>
		/// Keep track of the last sort variable selected
		/// </summary>
		static Guid _sortVariable = Guid.Empty;
		/// <summary>
		/// Used for the names shown in the variable combos.
		/// </summary>
		private readonly IVariablePreferences _preferences;
		/// <summary>
		/// Parallel to _variablesComboText and shared by both variable combos, so an index from
		/// either combo reads its variable id here.
		/// </summary>
		private Guid[] _variablesComboIds;
		private object[] _variablesComboText;

		/// <summary>
		/// Holds the non-empty zones in the same order as stepListBox, so a list position indexes
		/// this list directly.
		/// </summary>
		private readonly List<IResultsZone> _nonEmptyZones = new List<IResultsZone>();
		//results log
		private string _additionalTextForResultsLog = null;
		/// <summary>
		/// This and the other static settings outlive the dialog, so the next instance opens with
		/// the choices made at the last OK.
		/// </summary>
		private static bool _sort = true;

		static bool _average = false;
		static Guid _averageVariable = Guid.Empty;
		static double _averageValue = 1;

		/// <summary>
		/// The member order matches the two averageTypeComboBox items, so an index and an enum
		/// value convert by cast.
		/// </summary>
		public enum MergeAverageType
		{
			WithinFixedTolerance,
			WithinFixedPercentage
		}
		static MergeAverageType _averageType = MergeAverageType.WithinFixedTolerance;
		readonly List<int> _fileManagerSelectedStepIndices;

		#endregion Private Variables

		#region ctors
		public TransformMergeStepsForm(List<IResultsFile> files, List<int> stepIndices, IVariablePreferences preferences)
		{
			InitializeComponent();
			// Assigned before any handler that decodes positions runs.
			_files = files;
			_preferences = preferences;
			_fileManagerSelectedStepIndices = stepIndices;

			int selectedItemId = 0;

			for (int i = 0; i < files.Count; i++)
			{
				IResultsFile file = files[i];
				for (int index = 0; index < file.Count; index++)
				{
					if (file[index].Matrix.PointCount > 0)
					{
						_nonEmptyZones.Add(file[index]);

						string text = String.Format("{0}: {1}", file.Name, file[index].Name);
						int zoneIndex = stepListBox.Items.Add(text);
						// The list and combo receive the same entries in the same order, so one
						// position identifies a step in both.
						int comboIndex = intoComboBox.Items.Add(text);
						// Each list and combo entry is keyed by its list position and packs file
						// and step into one int as step * fileCount + file.
						_indexToFileAndZone.Add(comboIndex, index * files.Count + i);

						// With several files, each matching step overwrites selectedItemId, so the
						// last match becomes the target.
						if (_fileManagerSelectedStepIndices != null && _fileManagerSelectedStepIndices.Count > 0)
						{
							// A step is preselected as the target only when its position inside
							// its file equals the first index passed in.
							if (index == _fileManagerSelectedStepIndices[0])
							{
								selectedItemId = zoneIndex;
							}
						}
					}
				}
			}

			if (intoComboBox.Items.Count > 0)
			{
				// Changing the selection from -1 raises intoComboBox_SelectedIndexChanged, which
				// fills the variable combos before the static settings below are applied.
				intoComboBox.SelectedIndex = selectedItemId;
			}
			else
			{
				// With no non-empty steps there is nothing to merge, so OK stays off.
				okButton.Enabled = false;
			}

			sortCheckBox.Checked = _sort;
			// Called directly because setting Checked to its current value raises no event, and
			// the visibility must still match.
			sortCheckBox_CheckedChanged(null, null);

			averageCheckBox.Checked = _average;
			averageCheckBox_CheckedChanged(null, null);

			// Casts the saved enum to a combo index; this relies on the enum order.
			averageTypeComboBox.SelectedIndex = (int)_averageType;
			valueTextBox.Text = _averageValue.ToString("F4");
			averageTypeComboBox_SelectedIndexChanged(null, null);
		}
		#endregion ctors

		#region Properties

		public int SelectedIndex
		{
			// The target's combo position, set only in okButton_Click.
			get { return _selectedIndex; }
		}

		public bool Sort
		{
			get { return _sort; }
		}

		public List<IResultsZone> Zones
		{
			get { return _selectedZones; }
		}

		public int BaseZoneIndex
		{
			// Decodes the packed key; / fileCount gives the step and % fileCount gives the file.
			get { return _indexToFileAndZone[_selectedIndex] / _files.Count; }
		}

		public int BaseFileIndex
		{
			get { return _indexToFileAndZone[_selectedIndex] % _files.Count; }
		}

		public Guid SortVariable
		{
			get { return _sortVariable; }
		}

		public string SortVariableName { get; private set; }

		public bool Average
		{
			get { return _average; }
		}
		public Guid AverageVariable
		{
			get { return _averageVariable; }
		}
		public string AverageVariableName { get; private set; }
		public bool AverageTypeIsPercentage
		{
			get
			{
				return _averageType == MergeAverageType.WithinFixedPercentage;
			}
		}
		/// <summary>
		/// A tolerance is converted from display units to the variable's internal units; a
		/// percentage is returned as entered.
		/// </summary>
		public double AverageValue
		{
			get
			{
				var value = _averageValue;
				if (_averageType == MergeAverageType.WithinFixedTolerance)
				{
					var avgVar = VariablesManager.Instance.FindVariable(_averageVariable);
					if(avgVar!=null)
					{
						var app = MainApp.App as IVariablesApp;
						value = avgVar.ConvertFromDisplay(_averageValue, app.VariablesHandler.VariablePreferences, null);
					}
				}
				return value;
			}
		}
		
		public bool CopyActiveViewGraphSettings
		{
			get;
			set;
		}

		#endregion Properties

		#region Event Handlers
		private void okButton_Click(object sender, EventArgs e)
		{
			// The values are written to static fields here so the properties and later dialogs see
			// them.
			_sort = sortCheckBox.Checked;

			for (int i = stepListBox.Items.Count, index = 0; index < i; index++)
			{
				if (stepListBox.GetSelected(index))
				{
					_selectedZones.Add(_nonEmptyZones[index]);
				}
			}
			// The combo position equals the list position of the same step.
			_selectedIndex = intoComboBox.SelectedIndex;

			_sortVariable = _variablesComboIds[variablesComboBox.SelectedIndex];
			SortVariableName = _variablesComboText[variablesComboBox.SelectedIndex] as string;

			_averageVariable = _variablesComboIds[averageVariablesComboBox.SelectedIndex];
			AverageVariableName = _variablesComboText[averageVariablesComboBox.SelectedIndex] as string;
			_average = averageCheckBox.Checked;
			_averageType = (MergeAverageType)averageTypeComboBox.SelectedIndex;
			// TryParse leaves 0 when the text is not a number.
			_averageValue = 0;
			double.TryParse(valueTextBox.Text, out _averageValue);

			MakeAdditionalResultsLogText();
		}

		//Text for Results log
		public string AdditionalTextForResultsLog
		{
			get
			{
				return _additionalTextForResultsLog;
			}
		}

		/// <summary>
		/// Builds the merged-step list from the selected list entries, leaving the target out of
		/// it, and combines it with the optional sort and average phrases.
		/// </summary>
		protected void MakeAdditionalResultsLogText()
		{
			StringBuilder names = new StringBuilder();

			string intoZoneName = string.Empty;
			for (int index = 0; index < stepListBox.Items.Count; index++)
			{
				if (!stepListBox.GetSelected(index))
				{
					continue;
				}

				var file = _files[GetFileIndex(index)];
				var zone = file[GetZoneIndex(index)];

				var fullZoneName = string.Format("{0}: {1}", file.Name, zone.Name);

				// Works because _selectedIndex is a combo position and combo and list positions
				// coincide.
				if (index != _selectedIndex)
				{
					if (names.Length > 0)
					{
						// Uses the current culture's list separator, so the text follows regional
						// settings.
						names.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
					}
					names.Append(fullZoneName);
				}
				else
				{
					intoZoneName = fullZoneName;
				}
			}

			string sortString = string.Empty;
			if (_sort)
			{
				sortString = string.Format(Properties.Resources.SortedBy, SortVariableName);
			}
			string averageString = string.Empty;
			if (_average)
			{
				averageString = string.Format(Properties.Resources.AveragedBy, AverageVariableName, averageTypeComboBox.Items[(int)_averageType], valueTextBox.Text);
			}

			_additionalTextForResultsLog = string.Format(Properties.Resources.AdditionalTextMergeSteps, names, intoZoneName, sortString, averageString);
		}

		/// <summary>
		/// Takes a list or combo position, not a step index, and decodes the file part of its
		/// packed key.
		/// </summary>
		private int GetFileIndex(int index)
		{
			return _indexToFileAndZone[index] % _files.Count;
		}

		private int GetZoneIndex(int index)
		{
			return _indexToFileAndZone[index] / _files.Count;
		}

		private void noneButton_Click(object sender, EventArgs e)
		{
			for(int i = stepListBox.Items.Count, index = 0; index < i; index++ )
			{
				stepListBox.SetSelected(index, false);
			}
		}

		private void allButton_Click(object sender, EventArgs e)
		{
			for (int i = stepListBox.Items.Count, index = 0; index < i; index++)
			{
				stepListBox.SetSelected(index, true);
			}
		}

		/// <summary>
		/// Runs whenever the target changes, including the first selection made in the constructor.
		/// </summary>
		private void intoComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// get the variables for the new "into" zone
			int selected = intoComboBox.SelectedIndex;
			if (selected != -1)
			{
				var file = _files[GetFileIndex(selected)];
				var matrix = (file[GetZoneIndex(selected)]).Matrix;

				//make sure we always have the zone we going to merge into selected
				if (!stepListBox.SelectedIndices.Contains(selected))
				{
					stepListBox.SetSelected(selected, true);
				}

				//get current selections so we can preserve them if possible
				int index = variablesComboBox.SelectedIndex;
				Guid currentSortVariable = Guid.Empty;
				if (index != -1)
				{
					currentSortVariable = _variablesComboIds[index];
				}
				int avgIndex = averageVariablesComboBox.SelectedIndex;
				Guid currentAvgVariable = Guid.Empty;
				if (avgIndex != -1)
				{
					currentAvgVariable = _variablesComboIds[avgIndex];
				}

				variablesComboBox.Items.Clear();
				averageVariablesComboBox.Items.Clear();

				// get matrix columns
				int visFlags = 111;
				// visFlags is passed through unchanged to GetVariables.
				List<Guid> columns = matrix.GetVariables(visFlags, false); 

				// Walks backwards so RemoveAt does not shift entries not yet visited; only numeric
				// columns with a known variable are kept.
				for (int index1 = columns.Count - 1; !(index1 < 0); index1--)
				{
					bool isNumeric = false;
					if (matrix.IsColumnNumeric(columns[index1]))
					{
						var variable = VariablesManager.Instance.FindVariable(columns[index1]);
						if (variable != null)
						{
							isNumeric = true;
						}
					}
					if (!isNumeric)
					{
						columns.RemoveAt(index1);
					}
				}
				// fill variables combo
				_variablesComboText = new object[columns.Count];
				_variablesComboIds = new Guid[columns.Count];
				for (int i = 0; i < columns.Count; i++)
				{
					Variable variable = VariablesManager.Instance.FindVariable(columns[i]);
					_variablesComboText[i] = variable.GetCurrentName(_preferences);
					_variablesComboIds[i] = columns[i];
				}
				// Sorts by display name while moving each id with its name, keeping both arrays
				// aligned.
				Array.Sort(_variablesComboText, _variablesComboIds);
				variablesComboBox.Items.AddRange(_variablesComboText);
				averageVariablesComboBox.Items.AddRange(_variablesComboText);

				// get default selection
				GraphAxisDefaults axisDefaults = matrix.GetDefaultGraphVariables()[0];
				// Uses the first graph-default variable, falling back to the first id after
				// sorting.
				Guid defaultVariable = axisDefaults.Variables.Count > 0 ? axisDefaults.Variables[0] : _variablesComboIds[0];
				bool zoneInView = false;
				var view = (MainApp.App as IDocViewApp).ActiveView;
				if (view != null && view.Settings != null)
				{
					var settings = view.Settings.DataSettings as IAppViewMultiZoneSettings;
					if (settings != null)
					{
						List<Guid> zoneIds = new List<Guid>();
						for (int index2 = 0; index2 < settings.ZoneCount; index2++)
						{
							zoneIds.Add(settings.GetZone(index2));
						}
						// Stops at the first listed step that the active view shows; finding one
						// turns on CopyActiveViewGraphSettings and prefers the view's first
						// displayed variable.
						for (int index2 = 0; index2 < _nonEmptyZones.Count && (zoneInView == false); index2++)
						{
							var file1 = _files[GetFileIndex(index2)];
							var zone = file1[GetZoneIndex(index2)];
							zoneInView = zoneIds.Contains(zone.Id);
						}
						if (zoneInView)
						{
							CopyActiveViewGraphSettings = true;
							var adp = view.Settings.DataProcedureSettings as IAppViewVariableDataProcedureSettings;
							if (adp != null)
							{
								defaultVariable = adp.DisplayedVariables[0];
							}
						}
					}
				}
				// Zone time is replaced by experiment time as the default.
				if (defaultVariable == VariableConstants.ZoneTimeSeconds)
				{
					defaultVariable = VariableConstants.ExperimentTimeSeconds;
				}

				// restore previously selected variable if possible or set the best one
				if (currentSortVariable != Guid.Empty && _variablesComboIds.Contains(currentSortVariable)) // previously selected
				{
					variablesComboBox.SelectedIndex = Array.IndexOf(_variablesComboIds, currentSortVariable);
				}
				else if (_variablesComboIds.Contains(defaultVariable)) // default?
				{
					variablesComboBox.SelectedIndex = Array.IndexOf(_variablesComboIds, defaultVariable);
				}
				else if (variablesComboBox.Items.Count > 0) // first in the list
				{
					variablesComboBox.SelectedIndex = 0;
				}

				if (currentAvgVariable != Guid.Empty && _variablesComboIds.Contains(currentAvgVariable)) // previously selected
				{
					averageVariablesComboBox.SelectedIndex = Array.IndexOf(_variablesComboIds, currentAvgVariable);
				}
				else if (_variablesComboIds.Contains(defaultVariable)) // default?
				{
					averageVariablesComboBox.SelectedIndex = Array.IndexOf(_variablesComboIds, defaultVariable);
				}
				else if (averageVariablesComboBox.Items.Count > 0) // first in the list
				{
					averageVariablesComboBox.SelectedIndex = 0;
				}
			}
		}

		private void sortCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			variablesComboBox.Visible = sortCheckBox.Checked;
		}

		private void averageCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			bool visible = averageCheckBox.Checked;

			averageVariablesComboBox.Visible = visible;
			averageTypeComboBox.Visible = visible;
			unitsLabel.Visible = visible;
			labelPercent.Visible = visible;
			valueTextBox.Visible = visible;
		}

		private void stepListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// never deselect the merged step
			if (!this.stepListBox.GetSelected(intoComboBox.SelectedIndex))
			{
				this.stepListBox.SetSelected(intoComboBox.SelectedIndex, true);
			}
		}

		private void averageTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 0 is WithinFixedTolerance, as in MergeAverageType.
			bool fixedValue = averageTypeComboBox.SelectedIndex == 0;

			if (fixedValue)
			{
				// Before the average combo is filled there is no variable to read units from, so
				// the label keeps its text.
				if (averageVariablesComboBox.SelectedIndex != -1)
				{
					Guid variableId = _variablesComboIds[averageVariablesComboBox.SelectedIndex];
					var variable = VariablesManager.Instance.FindVariable(variableId);
					var app = MainApp.App as IVariablesApp;
					string units = variable.GetCurrentUnits(app.VariablesHandler.VariablePreferences);
					unitsLabel.Text = units;
				}
			}
			else
			{
				unitsLabel.Text = "%"; 
			}
		}

		/// <summary>
		/// Load runs after the constructor, so the target is selected by then.
		/// </summary>
		private void TransformMergeStepsForm_Load(object sender, EventArgs e)
		{
			//Select zones
			for (int index = 0; index < stepListBox.Items.Count; index++)
			{
				int zoneIndex = GetZoneIndex(index);
				// A null list selects every step, and an empty one selects none here; otherwise a
				// step is selected when its position inside its file is one of the passed indices,
				// in any file.
				if (_fileManagerSelectedStepIndices == null || _fileManagerSelectedStepIndices.Contains(zoneIndex))
				{
					this.stepListBox.SelectedIndices.Add(index);
				}
			}
		}

		/// <summary>
		/// The units shown for a tolerance depend on the chosen variable, so the label is
		/// refreshed.
		/// </summary>
		private void averageVariablesComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			averageTypeComboBox_SelectedIndexChanged(null, null);
		}

		#endregion Event Handlers
	}
}
