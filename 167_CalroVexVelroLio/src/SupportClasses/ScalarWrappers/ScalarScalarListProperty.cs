using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.VelroLio.SupportClasses.ScalarWrappers
{
    /// <summary>
    /// Binds a scalar whose variable is a variable list: the scalar's value is the index of the
    /// chosen entry, ScalarIds and ScalarStrings are the entries' variable ids and texts, and
    /// SelectedScalar is the variable of the chosen entry.
    /// </summary>
    public class ScalarScalarListProperty : IScalarScalarListProperty
    {
        public ScalarScalarListProperty(Scalar scalar)
        {
            ScalarReference = scalar;
            var handler = AppVariablesHelper.VariablesHandler;
            var variable = handler.GetVariable(scalar.VariableId);
            ScalarIds = variable?.GetVariableIds() ?? new List<Guid>();
            ScalarStrings = new ObservableCollection<string>(
                variable?.GetSwitchText(handler.VariablePreferences, handler.UserOverrides) ?? new string[0]);
            ScalarReference.SuperValueChanged += OnScalarChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Scalar ScalarReference { get; }

        public List<Guid> ScalarIds { get; }

        public ObservableCollection<string> ScalarStrings { get; }

        /// <summary>
        /// Null when the scalar's value is no index into ScalarIds.
        /// </summary>
        public IVariableDisplay SelectedScalar
        {
            get
            {
                var index = ScalarReference.GetInt();
                return index >= 0 && index < ScalarIds.Count
                    ? AppVariablesHelper.VariablesHandler.GetVariable(ScalarIds[index])
                    : null;
            }
        }

        public string SelectedVariableCurrentUnit
        {
            get
            {
                var handler = AppVariablesHelper.VariablesHandler;
                var selected = SelectedScalar;
                return selected == null ? string.Empty : selected.GetCurrentUnits(handler.VariablePreferences, handler.UserOverrides);
            }
        }

        private void OnScalarChanged(object sender, SuperValueChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedScalar)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedVariableCurrentUnit)));
        }

        public void Dispose()
        {
            ScalarReference.SuperValueChanged -= OnScalarChanged;
        }
    }
}
