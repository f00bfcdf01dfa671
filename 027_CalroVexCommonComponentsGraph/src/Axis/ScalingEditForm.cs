using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// Dialog that edits the scaling of the graph's axes. Each axis is edited on a copy of its
    /// scaling and tick calculation; Apply and OK hand the copies to the axes.
    /// </summary>
    public class ScalingEditForm : Form
    {
        private readonly ComboBox _axesComboBox = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly PropertyGrid _propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
        private AxisDefinition[] _axes = new AxisDefinition[0];
        private AxisScalingProperties[] _properties = new AxisScalingProperties[0];
        private MainGraph _mainGraph;

        public ScalingEditForm()
        {
            Text = "Axis Scaling";
            Size = new Size(420, 520);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right };
            var applyButton = new Button { Text = "Apply", Anchor = AnchorStyles.Right };
            applyButton.Click += (s, e) => OnApply(EventArgs.Empty);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.AddRange(new Control[] { applyButton, cancelButton, okButton });

            _axesComboBox.SelectedIndexChanged += (s, e) =>
                _propertyGrid.SelectedObject = _axesComboBox.SelectedIndex >= 0 ? _properties[_axesComboBox.SelectedIndex] : null;

            Controls.Add(_propertyGrid);
            Controls.Add(_axesComboBox);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// Raised when Apply is pressed; the handler copies the edited scaling to the graph.
        /// </summary>
        public event EventHandler Apply;

        /// <summary>
        /// The graph whose axes are edited. Setting it makes an editable copy of each axis's scaling.
        /// </summary>
        public MainGraph MainGraph
        {
            get => _mainGraph;
            set
            {
                _mainGraph = value;
                _axes = value.GetAxes();
                _properties = new AxisScalingProperties[_axes.Length];
                _axesComboBox.Items.Clear();
                for (int i = 0; i < _axes.Length; i++)
                {
                    AxisScalingProperties current = _axes[i].ScalingProperties;
                    var scaling = new AxisScaling(current.AxisScaling);
                    _properties[i] = new AxisScalingProperties(scaling, new TickCalculation(current.TickMarkCalculation, value, scaling));
                    _axesComboBox.Items.Add(_axes[i].AxisName);
                }
                _axesComboBox.SelectedIndex = _axes.Length > 0 ? 0 : -1;
            }
        }

        /// <summary>
        /// Selects the axis whose scaling is shown first.
        /// </summary>
        public AxisScalingProperties ScalingProperties
        {
            set => _axesComboBox.SelectedIndex = Array.IndexOf(_axes, value.Axis);
        }

        /// <summary>
        /// The axis whose edited scaling is at the index in GetAxisScalingProperties.
        /// </summary>
        public IAxis GetAxis(int index) => _axes[index];

        /// <summary>
        /// The edited scaling of every axis, in the order of GetAxis.
        /// </summary>
        public ReadOnlyMemory<AxisScalingProperties> GetAxisScalingProperties() => _properties;

        /// <summary>
        /// Gives each axis its edited scaling.
        /// </summary>
        public static void CopyScalingPropertiesToMainGraph(MainGraph mainGraph, Func<int, IAxis> getAxis, ReadOnlySpan<AxisScalingProperties> axesProperties)
        {
            for (int i = 0; i < axesProperties.Length; i++)
            {
                if (getAxis(i) is AxisDefinition axis)
                {
                    axis.ScalingProperties = axesProperties[i];
                }
            }
        }

        protected virtual void OnApply(EventArgs e)
        {
            Apply?.Invoke(this, e);
        }
    }
}
