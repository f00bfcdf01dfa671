using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Utils;
using CalroVex.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common;
using CalroVex.Common.LightListView;



namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// This form is used to display and update  analysis  parameters during the adjustment phase of the analysis.
    /// </summary>
	public partial class AnalysisOutputParametersForm : Form, IAnalysisToolWindow, IAnalysisOutputParametersForm
	{
		#region Private Members

		// The custom formatter that handles converting the data into strings for display in the list controls
        private readonly IStringFormatter _parameterFormatter = new AnalysisParametersColumnFormatter();
		
        // This keeps track of what the owner of the form is.
		private IAnalysisContainingToolWindow _owningToolWindow;
 
		// This is a reference to the analysis data
        private AnalysisModel _model;
 
		// These are the columns that should be displayed for the calculated parameter wrappers
		private readonly List<AnalysisListViewColumns> _calculatedParameterWrapperColumns = new List<AnalysisListViewColumns>();
 
		// Any control that needs to be drawn/updated
		private bool _updateRequired;

		// This control handles the inplace editing for the control
		private readonly AnalysisValueInPlaceEditControl _editControl = new AnalysisValueInPlaceEditControl();
   
		// This records the allow locking/unlocking
		private bool _anyLockAllowed;
		private bool _anyUnlockAllowed;
 
		// the index of the different columns
        private const int NameColumn = 0;
        private const int OutputValueColumn = 1;
        private const int InputValueColumn = 2;
        private const int MinValueColumn = 3;
        private const int MaxValueColumn = 4;

		// This is true when a parameter changed with a recalculate pending
		private bool _recalculatePending;

		// This is for monitorting changes to the list - if the number of visible parameters changes
		// then that requires a full refill of the list - and so certain events are monitored to see if the mesh may have changed
		// and the number of parameters. But since these events are not strictly firing when the parameters change, this is to catch any changes.
        private int _oldNumberOfVisibleParameters;

		/// <summary>
		/// Matches the StateChanged signature so the call can be marshalled with BeginInvoke.
		/// </summary>
		private delegate void StepStateChangedDelegate(object sender, AnalysisModelStateChangedEventArgs e);

		#endregion

		#region Properties

		/// <summary>
		/// Interface property - allows the owner of this control to be set
		//  Implements IAnalysisToolWindow
		/// </summary>
		public IAnalysisContainingToolWindow OwningToolWindow { set { _owningToolWindow = value; } }

		/// <summary>
		/// Returns true if the currently selected parameter is allowed to be locked
		/// </summary>
		bool LockAllowed
		{
			get
			{
				bool allowed = false;
                // The selected row may be some other row type; only calculated parameter wrappers
                // can be locked.
                IObjectList item = GetSelectedParameter();
                AnalysisCalculatedParameterWrapper wrapper = item as AnalysisCalculatedParameterWrapper;
                if (wrapper != null)
                {
                    allowed = wrapper.CanLock;
                }
				return allowed;
			}
		}

        /// <summary>
        /// Returns true if the currently selected parameter is allowed to be hinted
        /// </summary>
        bool GuessAllowed
        {
            get
            {
                bool allowed = false;
                IObjectList item = GetSelectedParameter();
                AnalysisCalculatedParameterWrapper wrapper = item as AnalysisCalculatedParameterWrapper;
                if (wrapper != null)
                {
                    allowed = wrapper.CanGuess;
                }
                return allowed;
            }
        }

		/// <summary>
		/// Returns true if the currently selected parameter is allowed to be unlocked
		/// </summary>
		bool UnlockAllowed
		{
			get
			{
				bool allowed = false;
                IObjectList item = GetSelectedParameter();
                AnalysisCalculatedParameterWrapper wrapper = item as AnalysisCalculatedParameterWrapper;
                if (wrapper != null)
                {
                    allowed = wrapper.CanUnlock;
                }
				return allowed;
			}
		}

		/// <summary>
		/// Returns true if there are any parameters that are allowed to be locked
		/// </summary>
		bool AnyLockAllowed
		{
			get { return _anyLockAllowed; }
		}

		/// <summary>
		/// Returns true if there are any parameters that are allowed to be unlocked
		/// </summary>
		bool AnyUnlockAllowed
		{
			get { return _anyUnlockAllowed; }
		}

		private int NumberOfVisibleParameters
		{
			get
			{
				// Counts only parameters whose Scalar is visible, matching the filter used when
				// rows are added in FillParametersList.
				int count = _model.Step.Parameters.Count;
				int visCount = 0;
				for ( int i = 0; i < count; i++ )				
				{
					if ( _model.Step.Parameters[i].Scalar.Visible )
					{
						visCount++;
					}
				}
				return visCount;
			}
		}
		#endregion

		#region Initialization and Cleanup

		/// <summary>
		/// Standard constructor - does not attach to the data
		/// </summary>
		public AnalysisOutputParametersForm(AnalysisModel model)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			// A non-top-level form can be placed inside another window as a child control, which
			// this tool window relies on.
			this.SetTopLevel(false);

			// Initialize the ListView with all of its columns
			InitializeListView();

			// And attach to the data.
			Attach(model);

			// Use the idle scheduler to periodically (every second) 
			MainApp.App.IdleScheduler.AddClientForIdleProcessing(1, new TimeSpan(0, 0, 1), OnIdle);
		}

		/// <summary>
		/// Constructs all the columns in the listviewcontrol, setting their headers and formatting
		/// </summary>
		private void InitializeListView() 
		{
			parametersListView.AddColumn(Properties.Resources.ParametersFormParameter, 150, true, NameColumn, LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near, StringAlignment.Near);
			parametersListView.AddColumn(Properties.Resources.ParametersFormValue, 75, true, OutputValueColumn, LightListViewControl.StringComparer, _parameterFormatter, _editControl, StringAlignment.Near);
            parametersListView.AddColumn(Properties.Resources.ParametersFormInputValue, 75, true, InputValueColumn, LightListViewControl.StringComparer, _parameterFormatter, _editControl, StringAlignment.Near);
 			parametersListView.AddColumn(Properties.Resources.ParametersFormMinimum, 75, true, MinValueColumn, LightListViewControl.StringComparer, _parameterFormatter, _editControl, StringAlignment.Near );
			parametersListView.AddColumn(Properties.Resources.ParametersFormMaximum, 75, true, MaxValueColumn, LightListViewControl.StringComparer , _parameterFormatter, _editControl, StringAlignment.Near );

			parametersListView.SmallImageList = imageList1;

			// Populate the column list
			_calculatedParameterWrapperColumns.Add(AnalysisListViewColumns.Name);
            _calculatedParameterWrapperColumns.Add(AnalysisListViewColumns.OutputValue);
            _calculatedParameterWrapperColumns.Add(AnalysisListViewColumns.InputValue);
            _calculatedParameterWrapperColumns.Add(AnalysisListViewColumns.Minimum);
            _calculatedParameterWrapperColumns.Add(AnalysisListViewColumns.Maximum);
			// The wrapper gets one more column than the list view defines; the Blank entry follows
			// the Maximum column.
			_calculatedParameterWrapperColumns.Add(AnalysisListViewColumns.Blank);

			// Attach an event handler to the listview notifying us every time the selection has changed
			parametersListView.SelectionChangedEvent += new System.EventHandler(parametersListView_SelectionChangedEvent);
            parametersListView.ICE_enabled = true;
		}

        /// <summary>
        /// Attaches the data to this control
        /// </summary>
        public void Attach(AnalysisModel model)
        {
            _model = model;

            // We are going to attach to events for the data, and when it is in those events
            // we will do things like accept new values in places. But we need to mark it as required, as these are all
            // bound up with UI events, which can only be handled in the UI thread.
            if (model != null)
            {
                model.StateChanged += new System.EventHandler<AnalysisModelStateChangedEventArgs>(StepStateChanged);
                model.ParameterChanged += new System.EventHandler<AnalysisModelParameterChangedEventArgs>(ParameterChanged);
            }

            // The event args are null here, so StateChanged only sets the enabled state and does
            // not refill; the refill is done explicitly on the next line.
            StepStateChanged(null, null);
            FillParametersList();
        }

		/// <summary>
		/// Fills a list with parameter values from the Analysis data
		/// </summary>
        private void FillParametersList()
        {
            parametersListView.ClearList();
            if (_model != null)
            {
                // Without an IVariablesApp the list stays empty and the flags keep their previous
                // values.
                var app = MainApp.App as IVariablesApp;
                if (app != null)
                {
                    var variablesHandler = app.VariablesHandler;
                    AnalysisCalculatedParameters parameters = _model.Parameters;

                    // First we determine if we have any locking capabilities - this helps us enable/disable the "locking" buttons
                    _anyLockAllowed = false;
                    _anyUnlockAllowed = false;

                    // Now fill in the parameters, which also includes whatever parameters are part of the calculated parameter.
                    if (parameters != null)
                    {
                        foreach (AnalysisCalculatedParameter parameter in parameters)
                        {
                            if (parameter.Scalar.Visible)
                            {
                                // Only visible parameters get a row, and only those rows feed the
                                // any-lock and any-unlock flags.
                                parametersListView.AddRowItem(new AnalysisCalculatedParameterWrapper(_model, parameter, variablesHandler.VariablePreferences, _calculatedParameterWrapperColumns, this));
                                if (parameter.CanLock)
                                {
                                    _anyLockAllowed = true;
                                }
                                if (parameter.CanUnlock)
                                {
                                    _anyUnlockAllowed = true;
                                }
                            }
                        }
                        // Recorded so that OnIdle can detect a change in the visible count and
                        // rebuild the list.
                        _oldNumberOfVisibleParameters = NumberOfVisibleParameters;
                    }
                }
            }

            AdjustParametersButtonEnabledState();

            parametersListView.Refresh();
        }

		#endregion

		#region Event Handlers

		/// <summary>
		/// 1% increase in value
		/// </summary>
		private void smallUpButton_Click(object sender, EventArgs e)
		{
			AdjustParameter(1.01);
		}


        /// <summary>
		/// 1% decrease in value
		/// </summary>
        private void smallDownButton_Click(object sender, EventArgs e)
		{
            // Dividing by 1.01 rather than multiplying by 0.99 makes down the exact inverse of up,
            // so a nudge up then down restores the value (100 -> 101 -> 100), while 0.99 would
            // give 99.99.
            AdjustParameter(1 / 1.01);
		}


        /// <summary>
		/// Adjusts the value of the parameter by the adjustment factor
		/// </summary>
		/// <param name="adjustment">Amount to adjust by</param>
		private void AdjustParameter(double adjustment)
        {
			AnalysisCalculatedParameterWrapper wrapper = parametersListView.SelectedRowObject() as  AnalysisCalculatedParameterWrapper;
			if (wrapper != null)
			{
				// With the name column selected, a nudge applies to the output value.
				int col = parametersListView.CellSelected.X;
				if ( col == NameColumn )
				{
					col = OutputValueColumn;
				}

                // Update the value according to which value is selected
                AnalysisCalculatedParameter calculatedParameter = wrapper.Parameter;
				if (col == OutputValueColumn)
				{
                    double newValue = calculatedParameter.OutputValue * adjustment;

					// DontRerun brackets only the output value assignment and is cleared straight
					// after, so the step is not rerun for this change; the recalculate button is
					// what reruns it.
					_model.Step.DontRerun = true;
                    calculatedParameter.OutputValue = newValue;
					_model.Step.DontRerun = false;

				}
				else if (col == InputValueColumn)
				{
                    double newValue = calculatedParameter.InputValue * adjustment;

					_model.Step.IgnoreParameterChanges = true; //This is because the calculated parameter 
																	//will get a parameter change event and rerun every time we
																	//change the parameter.
					calculatedParameter.InputValue = newValue;
					_model.Step.IgnoreParameterChanges = false;
				}
				else if (col == MinValueColumn)
				{
                    // An unset minimum is first seeded with the current output value instead of
                    // being scaled, so the first nudge on an unset Min gives the output value
                    // (e.g. 5), and later nudges scale from there (5 * 1.01 = 5.05).
                    double min = calculatedParameter.MinSet ? calculatedParameter.Min * adjustment : calculatedParameter.OutputValue;
					calculatedParameter.MinSet = true;
					_model.Step.IgnoreParameterChanges = true; //This is because the calculated parameter 
																	//will get a parameter change event and rerun every time we
																	//change the parameter.
					calculatedParameter.Min = min;
					_model.Step.IgnoreParameterChanges = false;
				}
				else if (col == MaxValueColumn)
				{
                    // Same seeding rule as the minimum: an unset Max starts at the output value
                    // and is only scaled on later nudges.
                    double max = calculatedParameter.MaxSet ? calculatedParameter.Max * adjustment : calculatedParameter.OutputValue;
					calculatedParameter.MaxSet = true;
					_model.Step.IgnoreParameterChanges = true; //This is because the calculated parameter 
																	//will get a parameter change event and rerun every time we
																	//change the parameter.
					calculatedParameter.Max = max;
					_model.Step.IgnoreParameterChanges = false;
				}

				ParameterAdjusted();

				// And we will need to recalculate
				_recalculatePending = true;
				// And make sure the UI elements are updated
				AdjustParametersButtonEnabledState();
			}
		}

		/// <summary>
		/// Handles showing the edit dialog.
		/// </summary>
		private void editButton_Click(object sender, EventArgs e)
		{
			int columnIndex = parametersListView.CellSelected.X;
			if ( columnIndex == NameColumn )
			{
				columnIndex = OutputValueColumn;
			}
			// The selected cell is reset to the selected row and the mapped column before editing,
			// so the edit opens on a value cell rather than the name.
			parametersListView.CellSelected = new Point(columnIndex, parametersListView.LightData.IndexOf(parametersListView.SelectedRowObject()));
			parametersListView.StartEdit(false);
		}

		/// <summary>
		/// Makes the controller react by finding out if the parameter is unlocked, and if so locking it.
		/// </summary>
		private void lockButton_Click(object sender, EventArgs e)
		{
			Lock();
		}

		/// <summary>
		/// Makes the controller react by finding out if the parameter is locked, and if so unlocking it.
		/// </summary>
		private void unlockButton_Click(object sender, EventArgs e)
		{
			Unlock();
		}

        /// <summary>
		/// Makes the controller react by finding out if the parameter is locked, and if so unlocking it, with a hint from the user.
		/// </summary>
		private void unlockWithHintButton_Click(object sender, EventArgs e)
		{
            UnlockWithHint();
		}

		/// <summary>
		/// Makes the controller react by locking anything that can be locked.
		/// </summary>
		private void lockAllButton_Click(object sender, EventArgs e)
		{
			LockAll();
		}

		/// <summary>
		/// Makes the controller react by unlocking all locked parameters.
		/// </summary>
		private void unlockAllButton_Click(object sender, EventArgs e)
		{
			UnlockAll();
		}

		/// <summary>
		/// Handles the selection being changed in the parameters listview
		/// </summary>
		private void parametersListView_SelectionChangedEvent(object sender, System.EventArgs e)
		{
			AdjustParametersButtonEnabledState();
		}

		/// <summary>
		/// Recalculates the curve with the new parameter values
		/// </summary>
		private void recalculateButton_Click_1(object sender, EventArgs e)
		{
			// A recalculate is only started in FinishedAndAdjusting; in other states the click
			// does nothing and the pending flag is kept.
			if (_model.State == AnalysisStepState.FinishedAndAdjusting)
			{
				// This raises a parameter change as if a value had been edited, which reruns the
				// step with the adjusted values.
				_model.Step.SimulateParameterChanged();
				_recalculatePending = false;
				AdjustParametersButtonEnabledState();
				this.Refresh();
			}
		}


		#endregion

		#region Private Helper Methods


		/// <summary>
		/// Sets the enabled state of the parameter adjustment buttons.
		/// </summary>
		private void AdjustParametersButtonEnabledState()
		{
            AnalysisCalculatedParameterWrapper wrapper = parametersListView.SelectedRowObject() as AnalysisCalculatedParameterWrapper;
            var index = parametersListView.CellSelected.X;
            // The name column cannot be edited, so it maps to the output value column (index 1),
            // as in AdjustParameter and editButton_Click.
            if (index == NameColumn)
                index = 1;

            // Because wrapper != null is part of enabled, the && chains below short-circuit and
            // never touch a null wrapper.
            bool enabled = _model.State == AnalysisStepState.FinishedAndAdjusting && (wrapper != null);
            bool enabled1 = enabled && wrapper.GetCanEdit(index);

            smallDownButton.Enabled = enabled1;
            smallUpButton.Enabled = enabled1;
            editButton.Enabled = enabled1;

            lockButton.Enabled = enabled && wrapper.CanLock;
            unlockButton.Enabled = enabled && wrapper.CanUnlock;

            unlockWithHintButton.Enabled = enabled && wrapper.CanGuess;

            // These flags come from the last FillParametersList and are not recomputed after a
            // single lock or unlock, so they can lag until the next refill.
            lockAllButton.Enabled = _anyLockAllowed;
            unlockAllButton.Enabled = _anyUnlockAllowed;

			// The recalculate button stays enabled from any adjustment until a recalculate clears
			// the flag.
			recalculateButton.Enabled = _recalculatePending;
        }

		#endregion

		#region Events Callbacks from Analysis Model
		
		/// <summary>
		/// Invokes "state changed"
		/// </summary>
		private void StepStateChanged(object sender, AnalysisModelStateChangedEventArgs e)
		{
			// Some events will be coming from the analysis worker thread, so invoke into this thread if necessary
			if ( this.InvokeRequired )
			{
				// BeginInvoke posts the call to the UI thread and returns at once, so the worker
				// thread that raised the event is not blocked waiting for the form.
				this.BeginInvoke(new StepStateChangedDelegate(StateChanged), new object[] { sender, e });
			}
			else
			{
				StateChanged(sender, e);
			}
		}

        /// <summary>
		/// Whenever the state changes if this is in the adjusting state then the appropriate buttons should be enabled.
		/// </summary>
		private void StateChanged(object sender, AnalysisModelStateChangedEventArgs e)
		{
            // If this is executing then the buttons should be enabled when the parameters come in
            if (_model.State == AnalysisStepState.Finished || _model.State == AnalysisStepState.FinishedAndAdjusting ||
                _model.State == AnalysisStepState.FinishedAndSecondaryAdjusting || _model.State == AnalysisStepState.FinishedAndTertiaryAdjusting)
            {
                this.Enabled = true;
                // The list is refilled only on entry into one of the finished states from some
                // other state; moving between finished states, or a null args call, keeps the
                // existing rows and only refreshes the buttons.
                if (e != null && e.OldState != AnalysisStepState.Finished && e.OldState != AnalysisStepState.FinishedAndAdjusting &&
                    e.OldState != AnalysisStepState.FinishedAndSecondaryAdjusting && e.OldState != AnalysisStepState.FinishedAndTertiaryAdjusting)
                {
                    FillParametersList();
                }
                AdjustParametersButtonEnabledState();
            }
            else
            {
                this.Enabled = false;
            }
		}

        /// <summary>
		/// The parameters have changed so the parameters list must be updated.
		/// </summary>
		private void ParameterChanged(object sender, AnalysisModelParameterChangedEventArgs e)
		{
			// This can be raised off the UI thread, so it only sets a flag; the UI work happens in
			// OnIdle.
			_updateRequired = true;
		}
		#endregion

		#region Idle Processing

        /// <summary>
        /// Idle handler - the advantage of the UpdateItem approach is that the value in the control is not affected
        /// because the cell is not refreshed.
        /// </summary>
		private void OnIdle(object sender, EventArgs e)
		{
			// Runs from the idle scheduler at most about once a second, so several parameter
			// changes in that time lead to a single refresh or refill.
			if ( _updateRequired)
			{
				// A change in the visible parameter count means rows must be added or removed,
				// which Refresh cannot do, so the whole list is rebuilt.
				if (_oldNumberOfVisibleParameters != NumberOfVisibleParameters)
				{
					// We have a new parameter so we need to refill the whole list
					FillParametersList();
				}
				else
				{
					// Adjust and update this
					this.Refresh();
				}
				_updateRequired = false;
			}
		}

		#endregion

		#region Private Helpers


		/// <summary>
		/// Locks the currently selected parameter
		/// </summary>
		private void Lock()
		{
			// The selected row is checked again after LockAllowed, because LockAllowed only
			// returns the wrapper's CanLock.
			if ( LockAllowed ) 
			{
                IObjectList item = GetSelectedParameter();
                AnalysisCalculatedParameterWrapper wrapper = item as AnalysisCalculatedParameterWrapper;
                if (wrapper != null)
                {
                    _model.Step.IgnoreParameterChanges = true;
                    // Locking first copies the fitted output into the input, so the parameter is
                    // held at the value currently shown rather than at an older input.
                    wrapper.Parameter.InputValue = wrapper.Parameter.OutputValue;
                    wrapper.IsLocked = true;
                    _model.Step.IgnoreParameterChanges = false;
                    _recalculatePending = true;
                    parametersListView.AdjustAndUpdate();
                    AdjustParametersButtonEnabledState();
                }
                
			}
		}

		/// <summary>
		/// Unlocks the currently selected parameter
		/// </summary>
		private void Unlock()
		{
            if (UnlockAllowed)
            {
                IObjectList item = GetSelectedParameter();
                AnalysisCalculatedParameterWrapper wrapper = item as AnalysisCalculatedParameterWrapper;
                if (wrapper != null)
                {
                    // The unlock flag is set inside the ignore window for the same reason as in
                    // Lock; the rerun is deferred to the recalculate button via
                    // _recalculatePending.
                    _model.Step.IgnoreParameterChanges = true;
                    wrapper.IsUnlocked = true;
                    _model.Step.IgnoreParameterChanges = false;
                    _recalculatePending = true;
                    parametersListView.AdjustAndUpdate();
                    AdjustParametersButtonEnabledState();
                }
            }
        }

        /// <summary>
        /// Unlocks the currently selected parameter with a hint from the user
        /// </summary>
        private void UnlockWithHint()
        {
            // Unlocking with a hint is gated on CanGuess, the same check that enables the button.
            if (GuessAllowed)
            {
                IObjectList item = GetSelectedParameter();
                AnalysisCalculatedParameterWrapper wrapper = item as AnalysisCalculatedParameterWrapper;
                if (wrapper != null)
                {
                    _model.Step.IgnoreParameterChanges = true;
                    wrapper.IsUnlockedWithHint = true;
                    _model.Step.IgnoreParameterChanges = false;
                    _recalculatePending = true;
                    parametersListView.AdjustAndUpdate();
                    AdjustParametersButtonEnabledState();
                }
            }
        }
		
		/// <summary>
		/// Locks every parameter.
		/// </summary>
		private void LockAll()
		{
			if ( AnyLockAllowed )
			{
				// A single IgnoreParameterChanges window covers the whole loop, so locking many
				// rows does not trigger one parameter change reaction per row; it must be cleared
				// after the loop even when no row could be locked.
				_model.Step.IgnoreParameterChanges = true;
				for (int i = 0; i < parametersListView.RowCount; i++ )
				{
					object rowObj = parametersListView.GetRecord(i);
                    AnalysisCalculatedParameterWrapper wrapper = rowObj as AnalysisCalculatedParameterWrapper;
					if ( wrapper != null )
					{
						if (wrapper.CanLock)
						{
                            wrapper.Parameter.InputValue = wrapper.Parameter.OutputValue;
							wrapper.IsLocked = true;
						}
					}
					else
					{
						// Plain parameter wrappers are skipped; only calculated parameters take
						// part in lock all.
						AnalysisParameterWrapper pWrapper = rowObj as AnalysisParameterWrapper;
						if ( pWrapper != null )
						{
							// Do nothing - originals cannot be locked
						}			
					}
				}
				_model.Step.IgnoreParameterChanges = false;
				_recalculatePending = true;
				parametersListView.AdjustAndUpdate();
				AdjustParametersButtonEnabledState();
            }
        }

		/// <summary>
		/// Unlocks every parameter available.
		/// </summary>
		private void UnlockAll()
		{
			if ( AnyUnlockAllowed )
			{
                _model.Step.IgnoreParameterChanges = true;
                for (int i = 0; i < parametersListView.RowCount; i++)
				{
					object rowObj = parametersListView.GetRecord(i);
                    AnalysisCalculatedParameterWrapper wrapper = rowObj as AnalysisCalculatedParameterWrapper;
					if ( wrapper != null )
					{
						if ( wrapper.CanUnlock )
						{
							wrapper.IsUnlocked = true;
						}
					}
					else
					{
						AnalysisParameterWrapper pWrapper = rowObj as AnalysisParameterWrapper;
						if (pWrapper != null)
						{
							// Nothing to do - originals cannot be unlocked
						}
					}
				}
				_model.Step.IgnoreParameterChanges = false;
				_recalculatePending = true;
				parametersListView.AdjustAndUpdate();
				AdjustParametersButtonEnabledState();
            }
        }

        /// <summary>
        /// Returns the currently selected parameter row.
        /// </summary>
        private IObjectList GetSelectedParameter()
        {
            return parametersListView.SelectedRowObject();
        }

        #endregion

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing from the model, the idle scheduler and the list view happens only when
            // components is non-null; without that the handlers stay attached.
            if (disposing && (components != null))
            {
                components.Dispose();

                if (_model != null)
                {
                    // Removing a newly created delegate works because delegates compare equal on
                    // target and method.
                    _model.StateChanged -= new EventHandler<AnalysisModelStateChangedEventArgs>(StepStateChanged);
                    _model.ParameterChanged -= new EventHandler<AnalysisModelParameterChangedEventArgs>(ParameterChanged);
                }

                var app = MainApp.App as IClientScheduler;
                if (app != null) app.RemoveClientForIdleProcessing(OnIdle);
                parametersListView.SelectionChangedEvent -= new EventHandler(parametersListView_SelectionChangedEvent);
            }

            base.Dispose(disposing);
        }

		#endregion

        #region Interface implementation

		/// <summary>
		/// Interface function - called by the adjust parameter form (see IAnalysisOutputParametersForm) when a parameter is adjusted
		/// </summary>
		public void ParameterAdjusted()
		{
			_recalculatePending = true;
			// AdjustParameter also sets _recalculatePending after calling this, which does no harm
			// since the flag only ever goes to true here.
			parametersListView.Refresh();
		}
            
		#endregion
	}
}
