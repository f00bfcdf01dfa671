namespace CalroVex.VelroLio.SupportClasses.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using CalroVex.Common.PrismUtility;
    using CommonComponents.General;
    using CommonComponents.ResultsHandler;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using CommonComponents.Variables;
    using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
    using Utils;

    /// <summary>
    /// Base of the procedure step view models: wraps the scalars of the procedure's bucket for
    /// binding, grouped as the editors use them. A numeric single scalar with a known variable is
    /// validatable (and, when its variable is a variable list, also a scalar list); a numeric list
    /// scalar is a double list; boolean and string scalars get their own wrappers. Changing Limits
    /// or the bucket rebuilds every wrapper.
    /// </summary>
    public class BaseProcedureViewModel : NotificationObject, IBaseProcedureViewModel
    {
        private ScalarBucket _procedureScalarBucket;
        private List<ILimitsPool> _limits;

        public BaseProcedureViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits)
        {
            Doc = doc;
            _limits = limits;
            _procedureScalarBucket = scalars;
            RefreshScalarLists();
            if (Doc?.Results != null)
            {
                Doc.Results.Events.OnChangedUntransacted += docChanged;
            }
        }

        public IResultsDoc Doc { get; }

        public ScalarBucket ProcedureScalarBucket
        {
            get { return _procedureScalarBucket; }
            protected set
            {
                _procedureScalarBucket = value;
                RefreshScalarLists();
                RaisePropertyChanged(nameof(ProcedureScalarBucket));
            }
        }

        public List<ILimitsPool> Limits
        {
            get { return _limits; }
            set
            {
                _limits = value;
                RefreshScalarLists();
                RaisePropertyChanged(nameof(Limits));
            }
        }

        public ScalarPropertyList<IValidatableScalarProperty> ValidatableProperties { get; private set; }

        public ScalarPropertyList<IScalarBooleanProperty> BooleanProperties { get; private set; }

        public ScalarPropertyList<IScalarStringProperty> StringProperties { get; private set; }

        public ScalarPropertyList<IScalarDoubleListProperty> ListScalars { get; private set; }

        public ScalarPropertyList<IScalarScalarListProperty> ScalarListScalars { get; private set; }

        public List<Scalar> AllScalars
        {
            get { return _procedureScalarBucket == null ? new List<Scalar>() : _procedureScalarBucket.ToList(); }
        }

        public UserLevels UserLevel
        {
            get { return MainApp.App.UserLevel; }
        }

        public ProcedureType ProcedureType { get; protected set; }

        public int RampType { get; protected set; }

        /// <summary>
        /// Subclasses override this to build the step's summary; the base gives ToString.
        /// </summary>
        public virtual string ThumbnailString
        {
            get { return ToString(); }
        }

        /// <summary>
        /// Called for every untransacted change of the document's results file.
        /// </summary>
        protected virtual void docChanged(object sender, SingleEventArgs e)
        {
        }

        /// <summary>
        /// The display text of the named scalar: the switch text for a variable list, the
        /// formatted number for another numeric scalar, else the string or boolean value; empty
        /// when the bucket has no scalar of that name.
        /// </summary>
        protected string PropValue(string name)
        {
            var property = ValidatableProperties[name];
            if (property != null)
            {
                var variable = property.Variable;
                if (variable != null && variable.IsSwitchText)
                {
                    return variable.GetSwitchText(property.ValueAsInt, property.VariablesHandler.VariablePreferences, property.VariablesHandler.UserOverrides);
                }
                return property.Value;
            }
            var stringProperty = StringProperties[name];
            if (stringProperty != null)
            {
                return stringProperty.Value;
            }
            var booleanProperty = BooleanProperties[name];
            return booleanProperty != null ? booleanProperty.Value.ToString() : string.Empty;
        }

        /// <summary>
        /// PropValue followed by a space and the units, for a numeric scalar whose variable has
        /// units and is no variable list.
        /// </summary>
        protected string PropValueUnits(string name)
        {
            var value = PropValue(name);
            var property = ValidatableProperties[name];
            if (property == null || (property.Variable != null && property.Variable.IsSwitchText))
            {
                return value;
            }
            var units = property.Units;
            return string.IsNullOrEmpty(units) ? value : value + " " + units;
        }

        /// <summary>
        /// The display name of the named scalar's variable; the scalar name itself when the
        /// bucket holds no variable for it.
        /// </summary>
        protected string PropVariable(string name)
        {
            var property = ValidatableProperties[name];
            if (property != null && property.Variable != null)
            {
                return property.Variable.GetCurrentName(property.VariablesHandler.VariablePreferences, null, property.VariablesHandler.UserOverrides);
            }
            return name;
        }

        /// <summary>
        /// The units of the named numeric scalar; empty when it has none.
        /// </summary>
        protected string PropUnits(string name)
        {
            var property = ValidatableProperties[name];
            return property != null && property.Units != null ? property.Units : string.Empty;
        }

        /// <summary>
        /// Joins the non-empty items with the delimiter, so empty entries leave no doubled separators.
        /// </summary>
        protected static string DelimitNonEmptyStrings(string delimiter, params string[] items)
        {
            return string.Join(delimiter, items.Where(item => !string.IsNullOrEmpty(item)));
        }

        protected int PropValueInt(string name)
        {
            return ValidatableProperties[name].ValueAsInt;
        }

        private void RefreshScalarLists()
        {
            DisposeLists();

            ValidatableProperties = new ScalarPropertyList<IValidatableScalarProperty>();
            BooleanProperties = new ScalarPropertyList<IScalarBooleanProperty>();
            StringProperties = new ScalarPropertyList<IScalarStringProperty>();
            ListScalars = new ScalarPropertyList<IScalarDoubleListProperty>();
            ScalarListScalars = new ScalarPropertyList<IScalarScalarListProperty>();

            if (_procedureScalarBucket != null)
            {
                var variablesHandler = AppVariablesHelper.VariablesHandler;
                foreach (var scalar in _procedureScalarBucket)
                {
                    var storageType = scalar.StorageType;
                    if (scalar.IsNumeric && scalar.HasVariable)
                    {
                        var variable = variablesHandler.GetVariable(scalar.VariableId);
                        if (variable == null)
                        {
                            continue;
                        }
                        if (scalar.IsList)
                        {
                            ListScalars.Add(new ScalarDoubleListProperty(scalar, _limits));
                            continue;
                        }
                        ValidatableProperties.Add(new ValidatableScalarProperty(scalar, _limits));
                        if (variable.IsVariableList)
                        {
                            var scalarList = new ScalarScalarListProperty(scalar);
                            scalarList.PropertyChanged += OnScalarListChanged;
                            ScalarListScalars.Add(scalarList);
                        }
                    }
                    else if (!scalar.IsList && storageType == ValueStorageType.Bool)
                    {
                        BooleanProperties.Add(new ScalarBooleanProperty(scalar));
                    }
                    else if (!scalar.IsList && storageType == ValueStorageType.String)
                    {
                        StringProperties.Add(new ScalarStringProperty(scalar));
                    }
                }
            }

            RaisePropertyChanged(nameof(ValidatableProperties));
            RaisePropertyChanged(nameof(BooleanProperties));
            RaisePropertyChanged(nameof(StringProperties));
            RaisePropertyChanged(nameof(ListScalars));
            RaisePropertyChanged(nameof(ScalarListScalars));
            OnScalarListsRefreshed();
        }

        /// <summary>
        /// Called after the scalar lists were rebuilt, so derived view models can announce the
        /// properties they read from the new lists.
        /// </summary>
        protected virtual void OnScalarListsRefreshed()
        {
        }

        /// <summary>
        /// A new choice in any scalar list is announced as a change of ScalarListScalars.
        /// </summary>
        private void OnScalarListChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(nameof(ScalarListScalars));
        }

        private void DisposeLists()
        {
            DisposeItems(ValidatableProperties);
            DisposeItems(BooleanProperties);
            DisposeItems(StringProperties);
            DisposeItems(ListScalars);
            if (ScalarListScalars != null)
            {
                foreach (var item in ScalarListScalars)
                {
                    item.PropertyChanged -= OnScalarListChanged;
                }
            }
            DisposeItems(ScalarListScalars);
        }

        private static void DisposeItems<T>(ScalarPropertyList<T> items) where T : IDisposable, IScalarProperty
        {
            if (items != null)
            {
                foreach (var item in items)
                {
                    item.Dispose();
                }
            }
        }

        public virtual void Dispose()
        {
            if (Doc?.Results != null)
            {
                Doc.Results.Events.OnChangedUntransacted -= docChanged;
            }
            DisposeLists();
        }
    }
}
