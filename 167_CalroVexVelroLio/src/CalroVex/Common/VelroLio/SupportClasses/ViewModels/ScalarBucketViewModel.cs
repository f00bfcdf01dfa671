/*
 * Sorts a fixed set of scalars into three lists of wrappers for binding: numeric scalars whose
 * variable resolves, boolean scalars and string scalars. The lists are built in the constructor
 * and rebuilt each time Limits is set. Each rebuild disposes the old wrappers before creating new
 * ones, and the numeric wrappers receive the current limits. After a Limits change,
 * PropertyChanged is raised for the three lists and for Limits. Dispose releases the wrappers that
 * are current at that moment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.Common.VelroLio.SupportClasses.ViewModels
{
    /// <summary>
    /// Shared Scalar ViewModel
    /// </summary>
    public sealed class ScalarBucketViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Never reassigned after construction. If it is null, every rebuild returns early, so the
        /// three lists stay null.
        /// </summary>
        private readonly IEnumerable<Scalar> _scalars;

        public ScalarBucketViewModel(IEnumerable<Scalar> scalars, List<ILimitsPool> limits)
        {
            _scalars = scalars;

            _limits = limits;

            // Builds the lists once. No change notification is raised here because no handler can
            // be subscribed yet.
            RefreshScalarLists();
        }

        private List<ILimitsPool> _limits;

        public List<ILimitsPool> Limits
        {
            get
            {
                return _limits;
            }

            set
            {
                _limits = value;
                // The lists are rebuilt before the notifications below, so listeners that re-read
                // them get wrappers built with the new limits.
                RefreshScalarLists();

                RaisePropertyChanged(nameof(ValidatableProperties));
                RaisePropertyChanged(nameof(StringProperties));
                RaisePropertyChanged(nameof(BooleanProperties));
                RaisePropertyChanged(nameof(Limits));
            }
        }

        /// <summary>
        /// Readonly wrappers for all the scalars that have a ValidatableScalarProperty
        /// </summary>
        public ScalarPropertyList<IValidatableScalarProperty> ValidatableProperties { get; private set; }

        /// <summary>
        /// Readonly wrappers for all the scalars that have a BooleanProperty
        /// </summary>
        public ScalarPropertyList<IScalarBooleanProperty> BooleanProperties { get; private set; }

        /// <summary>
        /// Readonly wrappers for all the scalars that have a StringProperty
        /// </summary>
        public ScalarPropertyList<IScalarStringProperty> StringProperties { get; private set; }

        /// <summary>
        /// Gets an ordered list of all the scalars' names found in the scalar bucket
        /// </summary>
        public IEnumerable<string> ScalarsSnapshot => _scalars?.OrderBy(x => x.DisplayableName).Select(x => x.ToString()) ?? Enumerable.Empty<string>();

        /// <summary>
        /// Throws away the current wrappers and fills three new lists. A scalar that is numeric and
        /// has a variable goes to ValidatableProperties only when the handler finds its variable;
        /// otherwise it is dropped. Every other scalar is placed by its storage type, and storage
        /// types other than Bool and String are skipped.
        /// </summary>
        private void RefreshScalarLists()
        {
            // With no scalars, the existing lists are left as they are and are not cleared.
            if (_scalars == null)
            {
                return;
            }

            // The lists are replaced rather than cleared, so the old wrappers are disposed here;
            // nothing else would dispose them later.
            DisposeItems(ValidatableProperties);
            DisposeItems(BooleanProperties);
            DisposeItems(StringProperties);

            BooleanProperties = new ScalarPropertyList<IScalarBooleanProperty>();
            ValidatableProperties = new ScalarPropertyList<IValidatableScalarProperty>();
            StringProperties = new ScalarPropertyList<IScalarStringProperty>();

            // Read once for each rebuild and used only to check that a numeric scalar's variable
            // resolves.
            var variablesHandler = AppVariablesHelper.VariablesHandler;

            foreach (var scalar in _scalars)
            {
                var storageType = scalar.StorageType;
                if (scalar.IsNumeric && scalar.HasVariable)
                {
                    if (variablesHandler.GetVariable(scalar.VariableId) != null)
                    {
                        ValidatableProperties.Add(new ValidatableScalarProperty(scalar, Limits));
                    }
                }
                else if (storageType == ValueStorageType.Bool)
                {
                    BooleanProperties.Add(new ScalarBooleanProperty(scalar));
                }
                else if (storageType == ValueStorageType.String)
                {
                    StringProperties.Add(new ScalarStringProperty(scalar));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every caller passes the name explicitly, so the CallerMemberName default is not used.
        /// </summary>
        private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Disposes the current wrappers. The lists themselves stay assigned.
        /// </summary>
        public void Dispose()
        {
            DisposeItems(ValidatableProperties);
            DisposeItems(BooleanProperties);
            DisposeItems(StringProperties);
        }

        /// <summary>
        /// Accepts null because the lists are null until the first rebuild, and they stay null when
        /// there are no scalars.
        /// </summary>
        private void DisposeItems<T>(ScalarPropertyList<T> items) where T : IDisposable, IScalarProperty
        {
            if (items != null)
            {
                foreach (var item in items)
                {
                    item.Dispose();
                }
            }
        }
    }
}
