/*
 * The commands only change the scalar's element count or values. The scalar's augmented and
 * diminished events then rebuild DoubleValues, raise its change and refresh both commands'
 * CanExecute state. SetDefaultValue and SetMaxValues configure the later commands, and Dispose
 * undoes the event subscriptions and disposes the element wrappers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using Prism.Commands;

namespace CalroVex.VelroLio.SupportClasses.ScalarWrappers
{
    /// <summary>
    /// Binds a numeric list scalar as one validated wrapper per element. Add appends the default
    /// value while fewer than the maximum number of values are held, RemoveLastDouble drops the
    /// last element while more than one remains, ResetList leaves a single element with the
    /// default value and ResetListValues sets every element to the default value.
    /// </summary>
    public class ScalarDoubleListProperty : IScalarDoubleListProperty
    {
        /// <summary>
        /// Stays 0 until SetDefaultValue is called; Add, ResetList and ResetListValues all write
        /// this value.
        /// </summary>
        private double _defaultValue;
        /// <summary>
        /// int.MaxValue leaves Add unbounded until SetMaxValues sets a limit.
        /// </summary>
        private int _maxValues = int.MaxValue;

        public ScalarDoubleListProperty(Scalar scalar, List<ILimitsPool> limits)
        {
            ScalarReference = scalar;
            Limits = limits;
            // Must exist before RebuildValues runs, because RebuildValues first disposes whatever
            // this list holds.
            DoubleValues = new List<IValidatableScalarProperty>();
            // WPF re-queries these predicates only when RaiseCanExecuteChanged runs, which happens
            // in SetMaxValues and after each count change.
            Add = new DelegateCommand(AddValue, () => ScalarReference.Count < _maxValues);
            RemoveLastDouble = new DelegateCommand(RemoveLastValue, () => ScalarReference.Count > 1);
            ResetList = new DelegateCommand(ResetToSingleValue);
            ResetListValues = new DelegateCommand(ResetAllValues);
            // The initial wrappers are built before the events are subscribed, so construction
            // raises no PropertyChanged.
            RebuildValues();
            ScalarReference.SuperValueArrayAugmented += OnScalarCountChanged;
            ScalarReference.SuperValueArrayDiminished += OnScalarCountChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Scalar ScalarReference { get; }

        public List<IValidatableScalarProperty> DoubleValues { get; private set; }

        public List<ILimitsPool> Limits { get; }

        public ICommand Add { get; }

        public ICommand RemoveLastDouble { get; }

        public ICommand ResetList { get; }

        public ICommand ResetListValues { get; }

        public string Units
        {
            get
            {
                var handler = AppVariablesHelper.VariablesHandler;
                var variable = ScalarReference.HasVariable ? handler.GetVariable(ScalarReference.VariableId) : null;
                // Without a variable on the scalar, the units text is empty rather than null.
                return variable == null ? string.Empty : variable.GetCurrentUnits(handler.VariablePreferences, null);
            }
        }

        public void SetDefaultValue(double value)
        {
            // Leaves existing elements unchanged and raises nothing; only later commands use the
            // new value.
            _defaultValue = value;
        }

        public void SetMaxValues(int maxValues)
        {
            _maxValues = maxValues;
            RaiseCanExecuteChanged();
        }

        private void AddValue()
        {
            // The command checks the limit again, since a stale CanExecute state could still let
            // the command run.
            if (ScalarReference.Count < _maxValues)
            {
                ScalarReference.Add(_defaultValue);
            }
        }

        private void RemoveLastValue()
        {
            if (ScalarReference.Count > 1)
            {
                ScalarReference.RemoveAt(ScalarReference.Count - 1);
            }
        }

        private void ResetToSingleValue()
        {
            if (ScalarReference.Count > 1)
            {
                // Example: with 4 elements, RemoveRange(1, 3) keeps only index 0, which the else
                // branch then overwrites with the default.
                ScalarReference.RemoveRange(1, ScalarReference.Count - 1);
            }
            // An empty scalar gets one element added, so the reset always ends with exactly one
            // value.
            if (ScalarReference.Count == 0)
            {
                ScalarReference.Add(_defaultValue);
            }
            else
            {
                ScalarReference.SetValue(0, _defaultValue);
            }
        }

        private void ResetAllValues()
        {
            // SetValue leaves the count unchanged, so the wrappers are not rebuilt; they keep
            // their indexes.
            for (int i = 0; i < ScalarReference.Count; i++)
            {
                ScalarReference.SetValue(i, _defaultValue);
            }
        }

        /// <summary>
        /// Handles both the augmented and the diminished event, since each wrapper is tied to one
        /// element index.
        /// </summary>
        private void OnScalarCountChanged(object sender, EventArgs e)
        {
            RebuildValues();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DoubleValues)));
            RaiseCanExecuteChanged();
        }

        private void RebuildValues()
        {
            // Old wrappers are disposed before being replaced, so stale index wrappers stop
            // listening to the scalar.
            DisposeValues();
            var values = new List<IValidatableScalarProperty>();
            for (int i = 0; i < ScalarReference.Count; i++)
            {
                values.Add(new ValidatableScalarProperty(ScalarReference, i, Limits));
            }
            // A new list is assigned rather than refilled, so bindings pick up the change when
            // PropertyChanged names DoubleValues.
            DoubleValues = values;
        }

        private void RaiseCanExecuteChanged()
        {
            ((DelegateCommand)Add).RaiseCanExecuteChanged();
            ((DelegateCommand)RemoveLastDouble).RaiseCanExecuteChanged();
        }

        private void DisposeValues()
        {
            foreach (var value in DoubleValues)
            {
                value.Dispose();
            }
        }

        public void Dispose()
        {
            ScalarReference.SuperValueArrayAugmented -= OnScalarCountChanged;
            ScalarReference.SuperValueArrayDiminished -= OnScalarCountChanged;
            DisposeValues();
        }
    }
}
