/*
 * A user control whose state lives in four dependency properties: the scalar it works with, an
 * integer selected index that defaults to 0, a second scalar and a selected Variable. It also
 * keeps a dictionary from names to Guids that callers read and fill through VariableList. None of
 * its members hold logic beyond storing and returning these values.
 */
namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using CommonComponents.General;
    using CommonComponents.TartUI.Properties;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.VelroLio.Controls;

    /// <summary>
    /// Interaction logic for ScalarVariableListCombo.xaml
    /// </summary>
    public partial class ScalarVariableListCombo : UserControl
    {
        /// <summary>
        /// Changes to this property are routed to MyPropertyChanged through its metadata; its
        /// default is null.
        /// </summary>
        public static readonly DependencyProperty ScalarWithVariableListProperty =
            DependencyProperty.Register("ScalarWithVariableList", typeof(Scalar), typeof(ScalarVariableListCombo), new PropertyMetadata(null, MyPropertyChanged));
        public static readonly DependencyProperty SelectedIndexGreaterLessThanComboProperty =
            DependencyProperty.Register("SelectedIndexGreaterLessThanCombo", typeof(int), typeof(ScalarVariableListCombo), new PropertyMetadata(0));
        /// <summary>
        /// Registered with no metadata, so this and SelectedVariable default to null.
        /// </summary>
        public static readonly DependencyProperty ScalarToSetSelectedValueProperty =
            DependencyProperty.Register("ScalarToSetSelectedValue", typeof(Scalar), typeof(ScalarVariableListCombo), null);
        public static readonly DependencyProperty SelectedVariableProperty =
            DependencyProperty.Register("SelectedVariable", typeof(Variable), typeof(ScalarVariableListCombo), null);
        private string _scalar = string.Empty;
        /// <summary>
        /// Created once with the control and never replaced, so the getter returns the same
        /// instance every time and entries callers add remain.
        /// </summary>
        private Dictionary<string, Guid> _variableList = new Dictionary<string, Guid>();
        public ScalarVariableListCombo()
        {
            this.InitializeComponent();
        }

        public Dictionary<string, Guid> VariableList
        {
            get
            {
                return this._variableList;
            }
        }

        /// <summary>
        /// Only this class can assign it.
        /// </summary>
        public CalroVex.VelroLio.SupportClasses.Validators.IValidatableVariableProperty ScalarTerminateValue { get; private set; }

        /// <summary>
        /// The wrappers only call GetValue and SetValue because bindings and XAML set the
        /// dependency property directly, so extra logic here would be skipped for bound values.
        /// </summary>
        public Scalar ScalarWithVariableList
        {
            get
            {
                return (Scalar)this.GetValue(ScalarWithVariableListProperty);
            }

            set
            {
                this.SetValue(ScalarWithVariableListProperty, value);                
            }
        }

        private static void MyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public int SelectedIndexGreaterLessThanCombo
        {
            get
            {
                return (int)this.GetValue(SelectedIndexGreaterLessThanComboProperty);
            }

            set
            {
                this.SetValue(SelectedIndexGreaterLessThanComboProperty, value);
            }
        }

        public Scalar ScalarToSetSelectedValue
        {
            get
            {
                return (Scalar)this.GetValue(ScalarToSetSelectedValueProperty);
            }

            set
            {
                this.SetValue(ScalarToSetSelectedValueProperty, value);
            }
        }

        public Variable SelectedVariable
        {
            get
            {
                return (Variable)this.GetValue(SelectedVariableProperty);
            }

            set
            {
                this.SetValue(SelectedVariableProperty, value);
            }
        }
    }
}
