/*
 * Code-behind for a table of powder wall-friction test parameters. The first preshear row is held
 * in three single scalars, and the rows after it are held in three parallel double lists for shear
 * stress, shear velocity and shear duration. Dependency properties receive these scalars through
 * bindings, and assigning any of the lists reapplies the row limit and rebuilds the AddRow and
 * RemoveLastRow commands. Those commands act on all three lists together so they grow and shrink
 * as one. The enable handlers keep the first-row editors disabled when their editing flags are
 * off, and ToString renders every row as text.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.RheologyWpfControls;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.Rheology.AR.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for PowderWallFrictionParamsTable.xaml
    /// </summary>
    public partial class PowderWallFrictionParamsTable : UserControl
    {
        public PowderWallFrictionParamsTable()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to int.MaxValue, which OnListScalarChanged treats as no limit having been set.
        /// </summary>
        public static readonly DependencyProperty MaxValuesProperty =
            DependencyProperty.Register(nameof(MaxValues), typeof(int), typeof(PowderWallFrictionParamsTable),
                new PropertyMetadata(int.MaxValue, OnMaxValuesChanged));

        public int MaxValues
        {
            get => (int)GetValue(MaxValuesProperty);
            set => SetValue(MaxValuesProperty, value);
        }

        /// <summary>
        /// Static callback required by the dependency property system; it forwards to the instance
        /// overload below.
        /// </summary>
        private static void OnMaxValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PowderWallFrictionParamsTable theTable = d as PowderWallFrictionParamsTable;
            theTable.OnMaxValuesChanged(e);
        }

        private void OnMaxValuesChanged(DependencyPropertyChangedEventArgs e)
        {
            // Each list gets one slot fewer than MaxValues, clamped at zero: MaxValues 5 gives
            // each list a limit of 4, and 1 or 0 gives 0. Lists not yet assigned are skipped here
            // and receive the limit in OnListScalarChanged when they are set.
            var newListCount = Math.Max(0, (int)e.NewValue - 1);

            ShearStressListScalar?.SetMaxValues(newListCount);
            ShearVelocityListScalar?.SetMaxValues(newListCount);
            ShearDurationListScalar?.SetMaxValues(newListCount);
        }

        public static readonly DependencyProperty IndexOffsetProperty =
            DependencyProperty.Register(nameof(IndexOffset), typeof(int), typeof(PowderWallFrictionParamsTable),
                new PropertyMetadata(0));

        /// <summary>
        /// The index display position offset
        /// </summary>
        public int IndexOffset
        {
            get => (int)GetValue(IndexOffsetProperty);
            set => SetValue(IndexOffsetProperty, value);
        }

        public static readonly DependencyProperty CanEditNormalStressProperty =
            DependencyProperty.Register(nameof(CanEditNormalStress), typeof(bool), typeof(PowderWallFrictionParamsTable),
                new PropertyMetadata(true));

        public bool CanEditNormalStress
        {
            get => (bool)GetValue(CanEditNormalStressProperty);
            set => SetValue(CanEditNormalStressProperty, value);
        }

        public static readonly DependencyProperty CanEditAngularVelocityProperty =
            DependencyProperty.Register(nameof(CanEditAngularVelocity), typeof(bool), typeof(PowderWallFrictionParamsTable),
                new PropertyMetadata(true));

        public bool CanEditAngularVelocity
        {
            get => (bool)GetValue(CanEditAngularVelocityProperty);
            set => SetValue(CanEditAngularVelocityProperty, value);
        }

        public static readonly DependencyProperty IsUnlimitedModeProperty =
            DependencyProperty.Register(nameof(IsUnlimitedMode), typeof(bool), typeof(PowderWallFrictionParamsTable),
                new PropertyMetadata(true));

        public bool IsUnlimitedMode
        {
            get => (bool)GetValue(IsUnlimitedModeProperty);
            set => SetValue(IsUnlimitedModeProperty, value);
        }

        public static readonly DependencyProperty AddRowProperty =
            DependencyProperty.Register(nameof(AddRow), typeof(ICommand), typeof(PowderWallFrictionParamsTable),
                new PropertyMetadata(null));

        public ICommand AddRow
        {
            get => (ICommand)GetValue(AddRowProperty);
            set => SetValue(AddRowProperty, value);
        }

        /// <summary>
        /// Replaces both command objects, so anything bound to AddRow or RemoveLastRow receives the
        /// new instances through the dependency property change. It is called each time one of the
        /// three list scalars is assigned.
        /// </summary>
        public void SetCommands()
        {
            AddRow = new StrongDelegateCommand<object>(GetAddRowCompoundExecute(), GetAddRowCompoundCanExecute());
            RemoveLastRow = new StrongDelegateCommand<object>(GetRemoveLastRowCompoundExecute(), GetRemoveLastRowCompoundCanExecute());
        }

        /// <summary>
        /// Builds the compound add action. When all three lists and their value collections exist,
        /// it runs each list's Add command with the same parameter in the fixed order stress,
        /// velocity, duration, appending one row across the lists. Otherwise it does nothing.
        /// </summary>
        private Action<object> GetAddRowCompoundExecute()
        {
            return o =>
            {
                if (ListScalarsNotNull())
                {
                    // The Add members are gathered as objects and cast to ICommand by the foreach
                    // below.
                    var commands = new object[]
                    {
                        ShearStressListScalar.Add,
                        ShearVelocityListScalar.Add,
                        ShearDurationListScalar.Add
                    };

                    foreach (ICommand command in commands)
                    {
                        command?.Execute(o);
                    }
                }
            };
        }

        /// <summary>
        /// Adding is allowed only when every list's Add command exists and can execute. For
        /// example, if the velocity list has reached its limit while the other two have not, the
        /// whole row add is refused and no list grows.
        /// </summary>
        private Func<object, bool> GetAddRowCompoundCanExecute()
        {
            return o =>
            {
                if (ListScalarsNotNull())
                {
                    var commands = new object[]
                    {
                        ShearStressListScalar.Add,
                        ShearVelocityListScalar.Add,
                        ShearDurationListScalar.Add
                    };

                    foreach (ICommand command in commands)
                    {
                        if (command == null || !command.CanExecute(o))
                        {
                            return false;
                        }
                    }

                    return true;
                }

                return false;
            };
        }

        public static readonly DependencyProperty RemoveLastRowProperty =
            DependencyProperty.Register(nameof(RemoveLastRow), typeof(ICommand), typeof(PowderWallFrictionParamsTable),
                new PropertyMetadata(null));

        public ICommand RemoveLastRow
        {
            get => (ICommand)GetValue(RemoveLastRowProperty);
            set => SetValue(RemoveLastRowProperty, value);
        }

        /// <summary>
        /// Mirror of the add action: removes the last value from each of the three lists, in the
        /// same order.
        /// </summary>
        private Action<object> GetRemoveLastRowCompoundExecute()
        {
            return o =>
            {
                if (ListScalarsNotNull())
                {
                    var commands = new object[]
                    {
                        ShearStressListScalar.RemoveLastDouble,
                        ShearVelocityListScalar.RemoveLastDouble,
                        ShearDurationListScalar.RemoveLastDouble
                    };

                    foreach (ICommand command in commands)
                    {
                        command?.Execute(o);
                    }
                }
            };
        }

        /// <summary>
        /// Same all-or-nothing rule as adding: a single missing or disabled RemoveLastDouble
        /// command blocks removal from every list.
        /// </summary>
        private Func<object, bool> GetRemoveLastRowCompoundCanExecute()
        {
            return o =>
            {
                if (ListScalarsNotNull())
                {
                    var commands = new object[]
                    {
                        ShearStressListScalar.RemoveLastDouble,
                        ShearVelocityListScalar.RemoveLastDouble,
                        ShearDurationListScalar.RemoveLastDouble
                    };

                    foreach (ICommand command in commands)
                    {
                        if (command == null || !command.CanExecute(o))
                        {
                            return false;
                        }
                    }

                    return true;
                }

                return false;
            };
        }

        /// <summary>
        /// True only when all three list scalars and their DoubleValues collections are set. The
        /// command lambdas check this on every call because the scalars are dependency properties
        /// and can be replaced at any time.
        /// </summary>
        private bool ListScalarsNotNull()
        {
            return ShearStressListScalar != null &&
                ShearVelocityListScalar != null &&
                ShearDurationListScalar != null &&
                ShearStressListScalar.DoubleValues != null &&
                ShearVelocityListScalar.DoubleValues != null &&
                ShearDurationListScalar.DoubleValues != null;
        }

        public static readonly DependencyProperty FirstPreshearVelocityScalarProperty =
            DependencyProperty.Register(nameof(FirstPreshearVelocityScalar), typeof(IValidatableScalarProperty), typeof(PowderWallFrictionParamsTable),
                new PropertyMetadata(null));

        public IValidatableScalarProperty FirstPreshearVelocityScalar
        {
            get => (IValidatableScalarProperty)GetValue(FirstPreshearVelocityScalarProperty);
            set => SetValue(FirstPreshearVelocityScalarProperty, value);
        }

        public static readonly DependencyProperty FirstPreshearDurationScalarProperty =
            DependencyProperty.Register(nameof(FirstPreshearDurationScalar), typeof(IValidatableScalarProperty), typeof(PowderWallFrictionParamsTable),
                new PropertyMetadata(null));

        public IValidatableScalarProperty FirstPreshearDurationScalar
        {
            get => (IValidatableScalarProperty)GetValue(FirstPreshearDurationScalarProperty);
            set => SetValue(FirstPreshearDurationScalarProperty, value);
        }

        public static readonly DependencyProperty PreshearStressScalarProperty =
            DependencyProperty.Register(nameof(PreshearStressScalar), typeof(IValidatableScalarProperty), typeof(PowderWallFrictionParamsTable),
                new PropertyMetadata(null));

        public IValidatableScalarProperty PreshearStressScalar
        {
            get => (IValidatableScalarProperty)GetValue(PreshearStressScalarProperty);
            set => SetValue(PreshearStressScalarProperty, value);
        }

        /// <summary>
        /// All three list properties share OnListScalarsChanged, so assigning any one of them
        /// reapplies the row limit to the new list and rebuilds both commands.
        /// </summary>
        public static readonly DependencyProperty ShearStressListScalarProperty =
            DependencyProperty.Register(nameof(ShearStressListScalar), typeof(IScalarDoubleListProperty), typeof(PowderWallFrictionParamsTable),
                new PropertyMetadata(null, OnListScalarsChanged));

        public IScalarDoubleListProperty ShearStressListScalar
        {
            get => (IScalarDoubleListProperty)GetValue(ShearStressListScalarProperty);
            set => SetValue(ShearStressListScalarProperty, value);
        }

        public static readonly DependencyProperty ShearVelocityListScalarProperty =
            DependencyProperty.Register(nameof(ShearVelocityListScalar), typeof(IScalarDoubleListProperty), typeof(PowderWallFrictionParamsTable),
                new PropertyMetadata(null, OnListScalarsChanged));

        public IScalarDoubleListProperty ShearVelocityListScalar
        {
            get => (IScalarDoubleListProperty)GetValue(ShearVelocityListScalarProperty);
            set => SetValue(ShearVelocityListScalarProperty, value);
        }

        public static readonly DependencyProperty ShearDurationListScalarProperty =
            DependencyProperty.Register(nameof(ShearDurationListScalar), typeof(IScalarDoubleListProperty), typeof(PowderWallFrictionParamsTable),
                new PropertyMetadata(null, OnListScalarsChanged));

        public IScalarDoubleListProperty ShearDurationListScalar
        {
            get => (IScalarDoubleListProperty)GetValue(ShearDurationListScalarProperty);
            set => SetValue(ShearDurationListScalarProperty, value);
        }

        private static void OnListScalarsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PowderWallFrictionParamsTable theTable = d as PowderWallFrictionParamsTable;
            theTable.OnListScalarChanged(e);
            theTable.SetCommands();
        }

        /// <summary>
        /// Pushes the current limit onto a newly assigned list, again as MaxValues minus one
        /// clamped at zero. Nothing is set while MaxValues is still the int.MaxValue default, or
        /// when the list is cleared to null.
        /// </summary>
        private void OnListScalarChanged(DependencyPropertyChangedEventArgs e)
        {
            var newListScalar = (IScalarDoubleListProperty)e.NewValue;
            if (MaxValues == int.MaxValue)
            {
                return;
            }

            if (newListScalar == null)
            {
                return;
            }

            newListScalar.SetMaxValues(Math.Max(0, MaxValues - 1));

        }

        // Methods and EventHandler

        private void FirstPreshearNormalStress_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs only when the editor's enabled state changes: if normal-stress editing is off,
            // any switch to enabled is undone at once. Changing CanEditNormalStress on its own
            // does not disable an editor that is already enabled.
            if (!CanEditNormalStress && FirstPreshearNormalStress.IsEnabled)
            {
                FirstPreshearNormalStress.IsEnabled = false;
            }
        }

        private void FirstPreshearAngularVelocity_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Same rule for the angular velocity editor, driven by CanEditAngularVelocity.
            if(!CanEditAngularVelocity && FirstPreshearAngularVelocity.IsEnabled)
            {
                FirstPreshearAngularVelocity.IsEnabled = false;
            }
        }

        private void FirstPreshearDuration_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Keeps the duration editor disabled whenever IsUnlimitedMode is false.
            if(!IsUnlimitedMode && FirstPreshearDuration.IsEnabled)
            {
                FirstPreshearDuration.IsEnabled = false;
            }
        }

        /// <summary>
        /// A label followed by three value-and-units pairs, in the order stress, velocity,
        /// duration.
        /// </summary>
        private static readonly string ParamsTemplate = "{0}: {1} {2}, {3} {4}, {5} {6}";

        /// <summary>
        /// Produces one line for the first preshear row and then one line per list row, each
        /// prefixed with the same powder-shear resource text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format(
                ParamsTemplate,
                CalroVex.RheologyWpfControls.Properties.RheologyWpfControls.AR_PowderShear,
                PreshearStressScalar.Value, PreshearStressScalar.Units,
                FirstPreshearVelocityScalar.Value, FirstPreshearVelocityScalar.Units,
                FirstPreshearDurationScalar.Value, FirstPreshearDurationScalar.Units));
            // The row count comes from the velocity list, and the stress and duration lists are
            // indexed with the same i. So all three lists must hold the same number of values, and
            // all three list scalars must be assigned.
            for (int i = 0; i < ShearVelocityListScalar.DoubleValues.Count; i++)
            {
                sb.AppendLine(string.Format(
                    ParamsTemplate,
                    CalroVex.RheologyWpfControls.Properties.RheologyWpfControls.AR_PowderShear,
                    ShearStressListScalar.DoubleValues[i].Value, ShearStressListScalar.DoubleValues[i].Units,
                    ShearVelocityListScalar.DoubleValues[i].Value, ShearVelocityListScalar.DoubleValues[i].Units,
                    ShearDurationListScalar.DoubleValues[i].Value, ShearDurationListScalar.DoubleValues[i].Units));
            }
            // Passing null to TrimEnd strips trailing white space, which removes the newline left
            // by the last AppendLine.
            return sb.ToString().TrimEnd((char[])null);
        }
    }
}
