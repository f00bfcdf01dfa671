/*
 * Code-behind for a table of powder shear settings: a first preshear row, a preshear row and a
 * variable number of shear rows, each holding stress, velocity and duration. The three shear lists
 * come in as list scalars that must grow and shrink together. AddRow and RemoveLastRow are
 * therefore compound commands that call the matching command on each list, and they are rebuilt
 * whenever any list is replaced. MaxValues is passed to every list as a limit one below its own
 * value, both when it changes and when a new list arrives. IsEnabledChanged handlers force input
 * fields back to disabled while their governing flag is off, and ToString renders every row as
 * text.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WpfControlsResources = CalroVex.RheologyWpfControls.Properties.RheologyWpfControls;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.Common.PrismUtility;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    public partial class PowderShearParamsTable : UserControl
    {
        public PowderShearParamsTable()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Defaults to int.MaxValue, which OnListScalarChanged treats as no limit; any change runs
        /// OnMaxValuesChanged.
        /// </summary>
        public static readonly DependencyProperty MaxValuesProperty = DependencyProperty.Register("MaxValues", typeof(int), typeof(PowderShearParamsTable), new PropertyMetadata(int.MaxValue, OnMaxValuesChanged));
        public int MaxValues { get { return (int)GetValue(MaxValuesProperty); } set { SetValue(MaxValuesProperty, value); } }

        /// <summary>
        /// Static property-changed callback registered in the metadata; it forwards to the instance
        /// overload on the control whose value changed.
        /// </summary>
        private static void OnMaxValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pstp = d as PowderShearParamsTable;
            pstp.OnMaxValuesChanged(e);

        }
        private void OnMaxValuesChanged(DependencyPropertyChangedEventArgs e)
        {
            // Each list gets one less than MaxValues, floored at zero: MaxValues 5 gives 4, while
            // 1 and 0 both give 0. Lists not yet bound are skipped by the null-conditional calls,
            // and OnListScalarChanged applies the same limit once they arrive.
            int adjValue = Math.Max(0, (int)e.NewValue - 1);
            ShearStressListScalar?.SetMaxValues(adjValue);
            ShearVelocityListScalar?.SetMaxValues(adjValue);
            ShearDurationListScalar?.SetMaxValues(adjValue);
        }

        public static readonly DependencyProperty IndexOffsetProperty = DependencyProperty.Register("IndexOffset", typeof(int), typeof(PowderShearParamsTable), new PropertyMetadata(0));
        public int IndexOffset { get { return (int)GetValue(IndexOffsetProperty); } set { SetValue(IndexOffsetProperty, value); } }

        /// <summary>
        /// These three flags default to true; when one is false, the matching IsEnabledChanged
        /// handlers below keep the fields it governs disabled.
        /// </summary>
        public static readonly DependencyProperty CanEditNormalStressProperty = DependencyProperty.Register("CanEditNormalStress", typeof(bool), typeof(PowderShearParamsTable), new PropertyMetadata(true));
        public bool CanEditNormalStress { get { return (bool)GetValue(CanEditNormalStressProperty); } set { SetValue(CanEditNormalStressProperty, value); } }

        public static readonly DependencyProperty CanEditAngularVelocityProperty = DependencyProperty.Register("CanEditAngularVelocity", typeof(bool), typeof(PowderShearParamsTable), new PropertyMetadata(true));
        public bool CanEditAngularVelocity { get { return (bool)GetValue(CanEditAngularVelocityProperty); } set { SetValue(CanEditAngularVelocityProperty, value); } }

        public static readonly DependencyProperty IsUnlimitedModeProperty = DependencyProperty.Register("IsUnlimitedMode", typeof(bool), typeof(PowderShearParamsTable), new PropertyMetadata(true));
        public bool IsUnlimitedMode { get { return (bool)GetValue(IsUnlimitedModeProperty); } set { SetValue(IsUnlimitedModeProperty, value); } }
        

        /// <summary>
        /// Starts null and is assigned only by SetCommands, which runs when a shear list property
        /// is set, so a binding sees no command until then.
        /// </summary>
        public static readonly DependencyProperty AddRowProperty = DependencyProperty.Register("AddRow", typeof(ICommand), typeof(PowderShearParamsTable), new PropertyMetadata(null));
        public ICommand AddRow { get { return (ICommand)GetValue(AddRowProperty); } set { SetValue(AddRowProperty, value); } }
        public void SetCommands()
        {
            // Every call replaces both commands with new objects. The lambdas read the list
            // properties at the moment they run, so they act on whichever lists are bound at that
            // time.
            AddRow = new StrongDelegateCommand<object>(GetAddRowCompoundExecute(), GetAddRowCompoundCanExecute());
            RemoveLastRow = new StrongDelegateCommand<object>(GetRemoveLastRowCompoundExecute(), GetRemoveLastRowCompoundCanExecute());
        }
        private Action<object> GetAddRowCompoundExecute()
        {
            return new Action<object>(o =>
            {
                if (ListScalarsNotNull())
                {
                    // Add runs on stress, velocity and duration in that order, so each list gains
                    // one entry and the rows stay aligned; a null Add command is skipped.
                    var cmds = new[] { ShearStressListScalar.Add, ShearVelocityListScalar.Add, ShearDurationListScalar.Add };
                    foreach (var cmd in cmds)
                    {
                        cmd?.Execute(o);
                    }
                }
            });
        }
        private Func<object, bool> GetAddRowCompoundCanExecute()
        {
            return new Func<object, bool>(o =>
            {
                if (ListScalarsNotNull())
                {
                    var cmds = new[] { ShearStressListScalar.Add, ShearVelocityListScalar.Add, ShearDurationListScalar.Add };
                    foreach (var cmd in cmds)
                    {
                        // The compound command is available only when all three lists and their
                        // DoubleValues exist and each of the three Add commands is non-null and
                        // can execute. A single refusal disables the whole row action.
                        if (cmd == null || !cmd.CanExecute(o))
                            return false;
                    }
                    return true;
                }
                return false;
            });
        }

        public static readonly DependencyProperty RemoveLastRowProperty = DependencyProperty.Register("RemoveLastRow", typeof(ICommand), typeof(PowderShearParamsTable), new PropertyMetadata(null));
        public ICommand RemoveLastRow { get { return (ICommand)GetValue(RemoveLastRowProperty); } set { SetValue(RemoveLastRowProperty, value); } }
        private Action<object> GetRemoveLastRowCompoundExecute()
        {
            return new Action<object>(o =>
            {
                if (ListScalarsNotNull())
                {
                    // Mirrors the add path: removes the last entry from each of the three lists in
                    // the same order.
                    var cmds = new[] { ShearStressListScalar.RemoveLastDouble, ShearVelocityListScalar.RemoveLastDouble, ShearDurationListScalar.RemoveLastDouble };
                    foreach (var cmd in cmds)
                    {
                        cmd?.Execute(o);
                    }
                }
            });
        }
        private Func<object, bool> GetRemoveLastRowCompoundCanExecute()
        {
            return new Func<object, bool>(o =>
            {
                if (ListScalarsNotNull())
                {
                    // Same all-or-nothing rule as for adding, checked against the three
                    // RemoveLastDouble commands.
                    var cmds = new[] { ShearStressListScalar.RemoveLastDouble, ShearVelocityListScalar.RemoveLastDouble, ShearDurationListScalar.RemoveLastDouble };
                    foreach (var cmd in cmds)
                    {
                        if (cmd == null || !cmd.CanExecute(o))
                            return false;
                    }
                    return true;
                }
                return false;
            });
        }
        /// <summary>
        /// Checks both the list objects and their DoubleValues collections, because the compound
        /// commands and their availability depend on both.
        /// </summary>
        private bool ListScalarsNotNull()
        {
            return
            ShearStressListScalar != null && ShearVelocityListScalar != null && ShearDurationListScalar != null &&
            ShearStressListScalar.DoubleValues != null && ShearVelocityListScalar.DoubleValues != null && ShearDurationListScalar.DoubleValues != null;
        }
        /// <summary>
        /// These five single-value scalars feed the two preshear rows; this code-behind reads them
        /// only in ToString.
        /// </summary>
        public static readonly DependencyProperty FirstPreshearVelocityScalarProperty = DependencyProperty.Register("FirstPreshearVelocityScalar", typeof(IValidatableScalarProperty), typeof(PowderShearParamsTable), new PropertyMetadata(null));
        public IValidatableScalarProperty FirstPreshearVelocityScalar
        {
            get { return (IValidatableScalarProperty)GetValue(FirstPreshearVelocityScalarProperty); }
            set { SetValue(FirstPreshearVelocityScalarProperty, value); }
        }
        public static readonly DependencyProperty FirstPreshearDurationScalarProperty = DependencyProperty.Register("FirstPreshearDurationScalar", typeof(IValidatableScalarProperty), typeof(PowderShearParamsTable), new PropertyMetadata(null));
        public IValidatableScalarProperty FirstPreshearDurationScalar
        {
            get { return (IValidatableScalarProperty)GetValue(FirstPreshearDurationScalarProperty); }
            set { SetValue(FirstPreshearDurationScalarProperty, value); }
        }
        public static readonly DependencyProperty PreshearStressScalarProperty = DependencyProperty.Register("PreshearStressScalar", typeof(IValidatableScalarProperty), typeof(PowderShearParamsTable), new PropertyMetadata(null));
        public IValidatableScalarProperty PreshearStressScalar
        {
            get { return (IValidatableScalarProperty)GetValue(PreshearStressScalarProperty); }
            set { SetValue(PreshearStressScalarProperty, value); }
        }
        public static readonly DependencyProperty PreshearVelocityScalarProperty = DependencyProperty.Register("PreshearVelocityScalar", typeof(IValidatableScalarProperty), typeof(PowderShearParamsTable), new PropertyMetadata(null));
        public IValidatableScalarProperty PreshearVelocityScalar
        {
            get { return (IValidatableScalarProperty)GetValue(PreshearVelocityScalarProperty); }
            set { SetValue(PreshearVelocityScalarProperty, value); }
        }
        public static readonly DependencyProperty PreshearDurationScalarProperty = DependencyProperty.Register("PreshearDurationScalar", typeof(IValidatableScalarProperty), typeof(PowderShearParamsTable), new PropertyMetadata(null));
        public IValidatableScalarProperty PreshearDurationScalar
        {
            get { return (IValidatableScalarProperty)GetValue(PreshearDurationScalarProperty); }
            set { SetValue(PreshearDurationScalarProperty, value); }
        }

        /// <summary>
        /// All three list properties share OnListScalarsChanged, so replacing any one of them
        /// reapplies the limit and rebuilds both commands.
        /// </summary>
        public static readonly DependencyProperty ShearStressListScalarProperty = DependencyProperty.Register("ShearStressListScalar", typeof(IScalarDoubleListProperty), typeof(PowderShearParamsTable), new PropertyMetadata(null, OnListScalarsChanged));
        public IScalarDoubleListProperty ShearStressListScalar
        {
            get { return (IScalarDoubleListProperty)GetValue(ShearStressListScalarProperty); }
            set { SetValue(ShearStressListScalarProperty, value); }
        }
        public static readonly DependencyProperty ShearVelocityListScalarProperty = DependencyProperty.Register("ShearVelocityListScalar", typeof(IScalarDoubleListProperty), typeof(PowderShearParamsTable), new PropertyMetadata(null, OnListScalarsChanged));
        public IScalarDoubleListProperty ShearVelocityListScalar
        {
            get { return (IScalarDoubleListProperty)GetValue(ShearVelocityListScalarProperty); }
            set { SetValue(ShearVelocityListScalarProperty, value); }
        }
        public static readonly DependencyProperty ShearDurationListScalarProperty = DependencyProperty.Register("ShearDurationListScalar", typeof(IScalarDoubleListProperty), typeof(PowderShearParamsTable), new PropertyMetadata(null, OnListScalarsChanged));
        public IScalarDoubleListProperty ShearDurationListScalar
        {
            get { return (IScalarDoubleListProperty)GetValue(ShearDurationListScalarProperty); }
            set { SetValue(ShearDurationListScalarProperty, value); }
        }
        private static void OnListScalarsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pstc = d as PowderShearParamsTable;
            pstc.OnListScalarChanged(e);
            // Runs after the limit is applied and creates new AddRow and RemoveLastRow instances,
            // which reach bindings through their dependency properties.
            pstc.SetCommands();
        }
        private void OnListScalarChanged(DependencyPropertyChangedEventArgs e)
        {
            var s = e.NewValue as IScalarDoubleListProperty;
            // If MaxValues is still at its int.MaxValue default, a newly bound list gets no limit.
            // Otherwise it gets MaxValues minus one, floored at zero; for example, MaxValues 3
            // gives 2. A null new value, as when a list is cleared, is ignored.
            if (MaxValues == int.MaxValue)
                return;
            if (s == null)
                return;

            s.SetMaxValues(Math.Max(0, MaxValues - 1));
        }

        /// <summary>
        /// Runs whenever the field's enabled state changes. If editing is barred and something has
        /// enabled the field, it is switched back off. Setting it to false raises the event again,
        /// but that second pass finds the field disabled and stops.
        /// </summary>
        private void FirstPreshearNormalStress_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!CanEditNormalStress && FirstPreshearNormalStress.IsEnabled)
            {
                FirstPreshearNormalStress.IsEnabled = false;
            }
        }

        /// <summary>
        /// Same pattern, governed by CanEditAngularVelocity.
        /// </summary>
        private void FirstPreshearAngularVelocity_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!CanEditAngularVelocity && FirstPreshearAngularVelocity.IsEnabled)
            {
                FirstPreshearAngularVelocity.IsEnabled = false;
            }
        }

        /// <summary>
        /// The duration fields are governed by IsUnlimitedMode: while it is false, they cannot stay
        /// enabled.
        /// </summary>
        private void FirstPreshearDuration_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsUnlimitedMode && FirstPreshearDuration.IsEnabled)
            {
                FirstPreshearDuration.IsEnabled = false;
            }
        }

        /// <summary>
        /// No flag is checked here, so the preshear normal stress field is turned off on every
        /// enabled-state change, whatever the three flags hold.
        /// </summary>
        private void PreshearNormalStress_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            PreshearNormalStress.IsEnabled = false;
        }

        private void PreshearAngularVelocity_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!CanEditAngularVelocity && PreshearAngularVelocity.IsEnabled)
            {
                PreshearAngularVelocity.IsEnabled = false;
            }
        }

        /// <summary>
        /// Same IsUnlimitedMode rule as the first preshear duration.
        /// </summary>
        private void PreshearDuration_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsUnlimitedMode && PreshearDuration.IsEnabled)
            {
                PreshearDuration.IsEnabled = false;
            }
        }

        /// <summary>
        /// Placeholders: the row label, then value and units for stress, velocity and duration in
        /// turn.
        /// </summary>
        private static readonly string ParamsTemplate = "{0}: {1} {2}, {3} {4}, {5} {6}";
        public override string ToString()
        {
            var sb = new StringBuilder();
            // Both preshear lines print PreshearStressScalar for stress; only velocity and
            // duration differ between them.
            sb.AppendLine(string.Format(ParamsTemplate, WpfControlsResources.AR_Powder1stPreshear, PreshearStressScalar.Value, PreshearStressScalar.Units, FirstPreshearVelocityScalar.Value, FirstPreshearVelocityScalar.Units, FirstPreshearDurationScalar.Value, FirstPreshearDurationScalar.Units));
            sb.AppendLine(string.Format(ParamsTemplate, WpfControlsResources.AR_PowderPreshear, PreshearStressScalar.Value, PreshearStressScalar.Units, PreshearVelocityScalar.Value, PreshearVelocityScalar.Units, PreshearDurationScalar.Value, PreshearDurationScalar.Units));
            // The row count comes from the velocity list, and the same index reads the stress and
            // duration lists, so those two must hold at least as many entries. The compound
            // commands add to and remove from all three together.
            for (int i = 0; i < ShearVelocityListScalar.DoubleValues.Count; ++i)
            {
                sb.AppendLine(string.Format(ParamsTemplate, WpfControlsResources.AR_PowderShear, ShearStressListScalar.DoubleValues[i].Value, ShearStressListScalar.DoubleValues[i].Units, ShearVelocityListScalar.DoubleValues[i].Value, ShearVelocityListScalar.DoubleValues[i].Units, ShearDurationListScalar.DoubleValues[i].Value, ShearDurationListScalar.DoubleValues[i].Units));
            }
            // TrimEnd drops the line break left by the last AppendLine.
            return sb.ToString().TrimEnd();
        }


    }

}
