using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.FormHelper
{
    /// <summary>
    /// Links the WPF elements of a form to the scalars of a scalar pool (see
    /// CScalarFormControlHelper for the element names). Text typed into a text box is stored when
    /// the box loses focus or Enter is pressed; check boxes, radio buttons and combo boxes store
    /// their value at once. Part L (for list) on a combo box is the scalar's choice: the index of
    /// the item chosen is the value. Part D (or N, or L on another element) is the scalar's
    /// description, filled in when the element has none; part B is a button:
    /// "&lt;name&gt;Clear_B" runs FilePathClearButtonClick, a
    /// template scalar's button TemplateButtonClick, any other FilePathButtonClick. A value that
    /// cannot be stored shows in the element's tooltip and red border and is counted in
    /// ControlsInError.
    /// </summary>
    public class WPFScalarFormControlHelper : CScalarFormControlHelper, IScalarFormControlHelper
    {
        private const string ButtonPart = "B";

        private readonly object _parent;
        private readonly Dictionary<Guid, List<FrameworkElement>> _linkedElements = new Dictionary<Guid, List<FrameworkElement>>();
        private readonly HashSet<FrameworkElement> _hookedElements = new HashSet<FrameworkElement>();
        private readonly Dictionary<FrameworkElement, string> _errors = new Dictionary<FrameworkElement, string>();
        private bool _updatingElements;

        public WPFScalarFormControlHelper(ScalarPool scalars, IVariablesHandler variablesHandler, IVariablePreferences preferences,
            List<ILimitsPool> limits, IScalarsEditable scalarsEditable, int viewType, object parent)
            : base(scalars, variablesHandler, preferences, limits, scalarsEditable, viewType)
        {
            _parent = parent;
        }

        /// <summary>
        /// The form (panel) whose elements are linked.
        /// </summary>
        public Panel Form { get; set; }

        /// <summary>
        /// When set, text typed for string scalars is not stored.
        /// </summary>
        public bool DisableDirectStringScalarUpdate { get; set; }

        public RoutedEventHandler FilePathButtonClick { get; set; }

        public RoutedEventHandler FilePathClearButtonClick { get; set; }

        public RoutedEventHandler TemplateButtonClick { get; set; }

        /// <summary>
        /// The ids of the scalars a scalar pool change event reports.
        /// </summary>
        public static List<Guid> GetScalarIdsFromScalarsChangedEvents(object sender, MultipleEventArgs e)
        {
            var ids = new List<Guid>();
            if (e != null)
            {
                for (int i = 0; i < e.Count; i++)
                {
                    ScalarChangedEventArgs scalarEvent = e[i] as ScalarChangedEventArgs;
                    if (scalarEvent != null && !ids.Contains(scalarEvent.ScalarId))
                    {
                        ids.Add(scalarEvent.ScalarId);
                    }
                }
            }
            return ids;
        }

        /// <summary>
        /// Links every element of the form named for a scalar and shows the scalars' values (again
        /// when changingUnits, after a change of display units). Returns the problems found, one
        /// a line; empty when none.
        /// </summary>
        public string InitializeForm(Panel form, bool changingUnits)
        {
            return InitializeForm(form, string.Empty, changingUnits);
        }

        public string InitializeForm(Panel form, string errorMessage, bool changingUnits)
        {
            if (form == null)
            {
                return errorMessage ?? string.Empty;
            }
            if (Form == null)
            {
                Form = form;
            }

            string errors = errorMessage ?? string.Empty;
            foreach (FrameworkElement element in LinkedElements(form))
            {
                errors = InitializeControl(element, errors, changingUnits);
            }
            return errors;
        }

        public string InitializeControl(FrameworkElement control, string errorMessage, bool changingUnits)
        {
            string scalarName, part;
            if (!ParseLinkName(control.Name, out scalarName, out part))
            {
                return errorMessage;
            }

            string error;
            Scalar scalar = FindLinkedScalar(scalarName.EndsWith("Clear", StringComparison.Ordinal) && part == ButtonPart
                ? scalarName.Substring(0, scalarName.Length - "Clear".Length)
                : scalarName, out error);
            if (scalar == null)
            {
                return string.IsNullOrEmpty(errorMessage) ? error : errorMessage + Environment.NewLine + error;
            }

            List<FrameworkElement> elements;
            if (!_linkedElements.TryGetValue(scalar.Id, out elements))
            {
                elements = new List<FrameworkElement>();
                _linkedElements.Add(scalar.Id, elements);
            }
            if (!elements.Contains(control))
            {
                elements.Add(control);
            }

            Hook(control, scalarName, part);
            DataToControl(control);
            return errorMessage;
        }

        /// <summary>
        /// Shows the values of the given scalars in their elements of the form.
        /// </summary>
        public void UpdateForm(Panel form, List<Guid> scalarIds)
        {
            foreach (FrameworkElement element in LinkedElements(form ?? Form))
            {
                Scalar scalar = LinkedScalar(element);
                if (scalar != null && (scalarIds == null || scalarIds.Contains(scalar.Id)))
                {
                    DataToControl(element);
                }
            }
        }

        /// <summary>
        /// Enables each linked element of the form when its scalar may be edited.
        /// </summary>
        public void UpdateFormEnable(Panel form)
        {
            foreach (FrameworkElement element in LinkedElements(form ?? Form))
            {
                Scalar scalar = LinkedScalar(element);
                if (scalar != null)
                {
                    element.IsEnabled = IsScalarEditable(scalar);
                }
            }
        }

        public void DataToControl(FrameworkElement control)
        {
            Scalar scalar = LinkedScalar(control);
            if (scalar == null)
            {
                return;
            }

            string scalarName, part;
            ParseLinkName(control.Name, out scalarName, out part);
            int choice;

            _updatingElements = true;
            try
            {
                if (part == UnitsPart)
                {
                    SetText(control, GetUnits(scalar));
                }
                else if (control is RadioButton && int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out choice))
                {
                    ((RadioButton)control).IsChecked = (int)Math.Round(scalar.GetDouble()) == choice;
                    control.IsEnabled = IsScalarEditable(scalar);
                }
                else if (part == ValuePart)
                {
                    ShowValue(control, scalar);
                    control.IsEnabled = IsScalarEditable(scalar);
                }
                else if (part == "L" && control is ComboBox)
                {
                    ShowValue(control, scalar);
                }
                else if (part == "V" || part == "P")
                {
                    SetText(control, FormatValue(scalar));
                }
                else if (part == ButtonPart)
                {
                    control.IsEnabled = IsScalarEditable(scalar);
                }
                else if ((part == "D" || part == "N" || part == "L") && string.IsNullOrEmpty(GetText(control)))
                {
                    SetText(control, GetDescription(scalar));
                }
            }
            finally
            {
                _updatingElements = false;
            }
        }

        /// <summary>
        /// Stores the value shown by the element in its scalar. Returns false (and marks the
        /// element) when the value cannot be stored.
        /// </summary>
        public bool ControlToData(FrameworkElement control)
        {
            Scalar scalar = LinkedScalar(control);
            if (scalar == null)
            {
                return false;
            }

            string scalarName, part;
            ParseLinkName(control.Name, out scalarName, out part);

            string error = null;
            int choice;
            ToggleButton toggle = control as ToggleButton;
            Selector selector = control as Selector;

            if (control is RadioButton && int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out choice))
            {
                if (toggle.IsChecked == true)
                {
                    error = StoreNumber(scalar, null, choice);
                }
            }
            else if (toggle != null)
            {
                bool isChecked = toggle.IsChecked == true;
                if (IsNumeric(scalar))
                {
                    error = StoreNumber(scalar, null, isChecked ? 1 : 0);
                }
                else
                {
                    scalar.SetValue(isChecked);
                }
            }
            else if (selector != null && IsNumeric(scalar) && !(control is ComboBox && ((ComboBox)control).IsEditable))
            {
                if (selector.SelectedIndex >= 0)
                {
                    error = StoreNumber(scalar, null, selector.SelectedIndex);
                }
            }
            else if (scalar.StorageType == ValueStorageType.String && DisableDirectStringScalarUpdate)
            {
                DataToControl(control);
                return true;
            }
            else
            {
                error = StoreText(scalar, GetText(control));
            }

            SetError(control, error);
            if (error != null)
            {
                DataToControl(control);
            }
            return error == null;
        }

        /// <summary>
        /// The tooltip of a linked element: the scalar's description with its units, and the
        /// element's error when it has one.
        /// </summary>
        public string GetToolTip(FrameworkElement control)
        {
            Scalar scalar = LinkedScalar(control);
            if (scalar == null)
            {
                return string.Empty;
            }
            string units = GetUnits(scalar);
            string text = string.IsNullOrEmpty(units) ? GetDescription(scalar) : GetDescription(scalar) + " (" + units + ")";
            string error;
            return _errors.TryGetValue(control, out error) ? text + Environment.NewLine + error : text;
        }

        private void ShowValue(FrameworkElement control, Scalar scalar)
        {
            ToggleButton toggle = control as ToggleButton;
            Selector selector = control as Selector;

            if (toggle != null)
            {
                toggle.IsChecked = IsNumeric(scalar) ? scalar.GetDouble() != 0 : scalar.GetBool();
            }
            else if (selector != null && IsNumeric(scalar) && !(control is ComboBox && ((ComboBox)control).IsEditable))
            {
                int index = (int)Math.Round(scalar.GetDouble());
                selector.SelectedIndex = (index >= 0 && index < selector.Items.Count) ? index : -1;
            }
            else
            {
                SetText(control, FormatValue(scalar));
            }
        }

        private static string GetText(FrameworkElement element)
        {
            if (element is TextBox)
            {
                return ((TextBox)element).Text;
            }
            if (element is TextBlock)
            {
                return ((TextBlock)element).Text;
            }
            if (element is ComboBox)
            {
                return ((ComboBox)element).Text;
            }
            if (element is ContentControl)
            {
                object content = ((ContentControl)element).Content;
                return (content != null) ? content.ToString() : null;
            }
            return null;
        }

        private static void SetText(FrameworkElement element, string text)
        {
            if (element is TextBox)
            {
                ((TextBox)element).Text = text;
            }
            else if (element is TextBlock)
            {
                ((TextBlock)element).Text = text;
            }
            else if (element is ComboBox)
            {
                ((ComboBox)element).Text = text;
            }
            else if (element is ContentControl)
            {
                ((ContentControl)element).Content = text;
            }
        }

        private Scalar LinkedScalar(FrameworkElement element)
        {
            if (element == null)
            {
                return null;
            }
            foreach (KeyValuePair<Guid, List<FrameworkElement>> linked in _linkedElements)
            {
                if (linked.Value.Contains(element))
                {
                    return GetScalar(linked.Key);
                }
            }
            return null;
        }

        private void Hook(FrameworkElement element, string scalarName, string part)
        {
            if (!_hookedElements.Add(element))
            {
                return;
            }

            if (part == ButtonPart)
            {
                ButtonBase button = element as ButtonBase;
                if (button != null)
                {
                    button.Click += scalarName.EndsWith("Clear", StringComparison.Ordinal)
                        ? (RoutedEventHandler)OnFilePathClearButtonClick
                        : scalarName.IndexOf("Template", StringComparison.Ordinal) >= 0
                            ? (RoutedEventHandler)OnTemplateButtonClick
                            : OnFilePathButtonClick;
                }
            }
            else if (element is RadioButton)
            {
                ((RadioButton)element).Checked += OnValueChanged;
            }
            else if (part != ValuePart && !(part == "L" && element is ComboBox))
            {
                return;
            }
            else if (element is ToggleButton)
            {
                ((ToggleButton)element).Checked += OnValueChanged;
                ((ToggleButton)element).Unchecked += OnValueChanged;
            }
            else if (element is ComboBox && !((ComboBox)element).IsEditable)
            {
                ((ComboBox)element).SelectionChanged += OnSelectionChanged;
            }
            else
            {
                element.LostFocus += OnValueChanged;
                element.KeyDown += OnKeyDown;
            }
        }

        private void Unhook(FrameworkElement element)
        {
            if (element is ButtonBase)
            {
                ((ButtonBase)element).Click -= OnFilePathClearButtonClick;
                ((ButtonBase)element).Click -= OnTemplateButtonClick;
                ((ButtonBase)element).Click -= OnFilePathButtonClick;
            }
            if (element is ToggleButton)
            {
                ((ToggleButton)element).Checked -= OnValueChanged;
                ((ToggleButton)element).Unchecked -= OnValueChanged;
            }
            if (element is ComboBox)
            {
                ((ComboBox)element).SelectionChanged -= OnSelectionChanged;
            }
            element.LostFocus -= OnValueChanged;
            element.KeyDown -= OnKeyDown;
        }

        private void OnFilePathButtonClick(object sender, RoutedEventArgs e)
        {
            if (FilePathButtonClick != null)
            {
                FilePathButtonClick(sender, e);
            }
        }

        private void OnFilePathClearButtonClick(object sender, RoutedEventArgs e)
        {
            if (FilePathClearButtonClick != null)
            {
                FilePathClearButtonClick(sender, e);
            }
        }

        private void OnTemplateButtonClick(object sender, RoutedEventArgs e)
        {
            if (TemplateButtonClick != null)
            {
                TemplateButtonClick(sender, e);
            }
        }

        private void OnValueChanged(object sender, RoutedEventArgs e)
        {
            if (!_updatingElements)
            {
                ControlToData(sender as FrameworkElement);
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_updatingElements)
            {
                ControlToData(sender as FrameworkElement);
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && !_updatingElements)
            {
                ControlToData(sender as FrameworkElement);
            }
        }

        private void SetError(FrameworkElement element, string error)
        {
            Control control = element as Control;
            if (string.IsNullOrEmpty(error))
            {
                if (_errors.Remove(element) && control != null)
                {
                    control.ClearValue(Control.BorderBrushProperty);
                }
            }
            else
            {
                _errors[element] = error;
                if (control != null)
                {
                    control.BorderBrush = System.Windows.Media.Brushes.Red;
                }
            }
            ControlsInError.SetError(element.Name, error);
        }

        protected override void OnScalarsChanged(IList<Guid> changedScalarIds)
        {
            Dispatcher dispatcher = (Form != null) ? Form.Dispatcher : null;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(new Action<IList<Guid>>(OnScalarsChanged), changedScalarIds);
                return;
            }

            foreach (Guid scalarId in changedScalarIds)
            {
                List<FrameworkElement> elements;
                if (_linkedElements.TryGetValue(scalarId, out elements))
                {
                    foreach (FrameworkElement element in elements)
                    {
                        // An element being edited keeps the user's text until it is stored.
                        if (element.IsKeyboardFocusWithin && element is TextBoxBase)
                        {
                            continue;
                        }
                        DataToControl(element);
                    }
                }
            }
        }

        /// <summary>
        /// The linked elements within the element, at any depth of the logical tree.
        /// </summary>
        private static IEnumerable<FrameworkElement> LinkedElements(DependencyObject parent)
        {
            if (parent == null)
            {
                yield break;
            }
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                DependencyObject childObject = child as DependencyObject;
                if (childObject == null)
                {
                    continue;
                }
                FrameworkElement element = childObject as FrameworkElement;
                if (element != null && ControlIsLinked(element.Name))
                {
                    yield return element;
                }
                foreach (FrameworkElement descendant in LinkedElements(childObject))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// Checks the values of the form's visible value elements against their scalars' limits.
        /// Returns one entry for each element whose value is out of range.
        /// </summary>
        public List<WPFScalarFormErrorData> ValidateForm(Panel form)
        {
            List<WPFScalarFormErrorData> result = new List<WPFScalarFormErrorData>();
            foreach (FrameworkElement element in LinkedElements(form ?? Form))
            {
                string scalarName, part;
                if (!element.IsVisible || !ParseLinkName(element.Name, out scalarName, out part) || part != ValuePart)
                {
                    continue;
                }
                Scalar scalar = LinkedScalar(element);
                if (scalar == null || !IsNumeric(scalar))
                {
                    continue;
                }
                double adjustedValue;
                string error = CheckValueInRange(scalar.GetDouble(), scalar, GetVariable(scalar), Preferences, Limits, null, out adjustedValue);
                if (error != null)
                {
                    result.Add(new WPFScalarFormErrorData(element, GetDescription(scalar), error));
                }
            }
            return result;
        }

        /// <summary>
        /// Gives the keyboard focus to the element.
        /// </summary>
        public void SetFocusOnControl(FrameworkElement element)
        {
            if (element != null && element.Focusable)
            {
                element.Focus();
                Keyboard.Focus(element);
            }
        }

        /// <summary>
        /// Whether the form holds elements linked to scalars.
        /// </summary>
        public static bool HasMasterPanel(Panel form)
        {
            using (IEnumerator<FrameworkElement> elements = LinkedElements(form).GetEnumerator())
            {
                return elements.MoveNext();
            }
        }

        /// <summary>
        /// Releases the elements of the form: they are unhooked and no longer linked.
        /// </summary>
        public void Dispose(Panel form)
        {
            foreach (FrameworkElement element in LinkedElements(form))
            {
                if (_hookedElements.Remove(element))
                {
                    Unhook(element);
                }
                foreach (List<FrameworkElement> elements in _linkedElements.Values)
                {
                    elements.Remove(element);
                }
                _errors.Remove(element);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (FrameworkElement element in _hookedElements)
                {
                    Unhook(element);
                }
                _hookedElements.Clear();
                _linkedElements.Clear();
                _errors.Clear();
            }
            base.Dispose(disposing);
        }
    }
}
