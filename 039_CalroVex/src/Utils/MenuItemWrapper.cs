using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace CalroVex.Utils
{
    /// <summary>
    /// The command passed to ICmdConsumer.TweakMenuItem and HandleCmd. It is made either from a
    /// command string or from the UI item that raised it (a tool strip item, a ribbon widget, a
    /// control, an IMenuItemWrapper). The command text is the string, or else the item's Tag;
    /// it reads "Command" or "Command|Parameter", split at ParameterSeperator into MenuCmd and
    /// Parameter. Enabled, Visible, Checked, Text, Image and Tag are read from and written to the
    /// contained item when it has them, so a consumer's TweakMenuItem updates the item itself;
    /// with no item (or an item without such a property) the wrapper keeps the value.
    /// </summary>
    public class MenuItemWrapper : IMenuItemWrapper
    {
        /// <summary>
        /// Separates the command from its parameter in the command text.
        /// </summary>
        public const string ParameterSeperator = "|";

        private readonly string _command;
        private string _parameter;
        private bool _parameterSet;

        private object _tag;
        private string _featureName;
        private string _text;
        private bool _enabled = true;
        private bool _visible = true;
        private bool _checked;
        private Image _image;
        private string _toolTipTitle;
        private string _toolTipText;

        public MenuItemWrapper([Localizable(false)] string command)
        {
            _command = command;
        }

        public MenuItemWrapper(object containedClass)
        {
            _command = containedClass as string;
            if (_command == null)
            {
                ContainedClass = containedClass;
            }
        }

        /// <summary>
        /// The UI item this wrapper stands for; null when it was made from a command string.
        /// </summary>
        public object ContainedClass { get; protected set; }

        /// <summary>
        /// The full command text: the given string, or else the contained item's Tag.
        /// </summary>
        protected virtual string CommandText
        {
            get
            {
                if (_command != null)
                {
                    return _command;
                }
                object tag = Tag;
                return (tag != null) ? tag.ToString() : MenuCmdList.Undefined;
            }
        }

        /// <summary>
        /// The command, without its parameter.
        /// </summary>
        public string MenuCmd
        {
            get
            {
                string text = CommandText ?? string.Empty;
                int index = text.IndexOf(ParameterSeperator, StringComparison.Ordinal);
                return (index < 0) ? text : text.Substring(0, index);
            }
        }

        /// <summary>
        /// The text after the first ParameterSeperator of the command text (null when there is
        /// none), unless set.
        /// </summary>
        public string Parameter
        {
            get
            {
                if (_parameterSet)
                {
                    return _parameter;
                }
                string text = CommandText ?? string.Empty;
                int index = text.IndexOf(ParameterSeperator, StringComparison.Ordinal);
                return (index < 0) ? null : text.Substring(index + ParameterSeperator.Length);
            }
            set
            {
                _parameter = value;
                _parameterSet = true;
            }
        }

        public object Tag
        {
            get
            {
                IMenuItemWrapper wrapper = ContainedClass as IMenuItemWrapper;
                if (wrapper != null)
                {
                    return wrapper.Tag;
                }
                object value;
                return TryGetContained("Tag", typeof(object), out value) ? value : _tag;
            }
            set
            {
                IMenuItemWrapper wrapper = ContainedClass as IMenuItemWrapper;
                if (wrapper != null)
                {
                    wrapper.Tag = value;
                }
                else if (!TrySetContained("Tag", value))
                {
                    _tag = value;
                }
            }
        }

        public string FeatureName
        {
            get
            {
                IMenuItemWrapper wrapper = ContainedClass as IMenuItemWrapper;
                if (wrapper != null)
                {
                    return wrapper.FeatureName;
                }
                object value;
                return TryGetContained("FeatureName", typeof(string), out value) ? (string)value : _featureName;
            }
            set
            {
                IMenuItemWrapper wrapper = ContainedClass as IMenuItemWrapper;
                if (wrapper != null)
                {
                    wrapper.FeatureName = value;
                }
                else if (!TrySetContained("FeatureName", value))
                {
                    _featureName = value;
                }
            }
        }

        public string Text
        {
            get
            {
                IMenuItemWrapper wrapper = ContainedClass as IMenuItemWrapper;
                if (wrapper != null)
                {
                    return wrapper.Text;
                }
                object value;
                return TryGetContained("Text", typeof(string), out value) ? (string)value : _text;
            }
            set
            {
                IMenuItemWrapper wrapper = ContainedClass as IMenuItemWrapper;
                if (wrapper != null)
                {
                    wrapper.Text = value;
                }
                else if (!TrySetContained("Text", value))
                {
                    _text = value;
                }
            }
        }

        public bool Enabled
        {
            get
            {
                IMenuItemWrapper wrapper = ContainedClass as IMenuItemWrapper;
                if (wrapper != null)
                {
                    return wrapper.Enabled;
                }
                object value;
                return TryGetContained("Enabled", typeof(bool), out value) ? (bool)value : _enabled;
            }
            set
            {
                IMenuItemWrapper wrapper = ContainedClass as IMenuItemWrapper;
                if (wrapper != null)
                {
                    wrapper.Enabled = value;
                }
                else if (!TrySetContained("Enabled", value))
                {
                    _enabled = value;
                }
            }
        }

        /// <summary>
        /// For a tool strip item this is its Available state, which stays true for an item whose
        /// menu is not open.
        /// </summary>
        public bool Visible
        {
            get
            {
                IMenuItemWrapper wrapper = ContainedClass as IMenuItemWrapper;
                if (wrapper != null)
                {
                    return wrapper.Visible;
                }
                ToolStripItem item = ContainedClass as ToolStripItem;
                if (item != null)
                {
                    return item.Available;
                }
                object value;
                return TryGetContained("Visible", typeof(bool), out value) ? (bool)value : _visible;
            }
            set
            {
                IMenuItemWrapper wrapper = ContainedClass as IMenuItemWrapper;
                ToolStripItem item = ContainedClass as ToolStripItem;
                if (wrapper != null)
                {
                    wrapper.Visible = value;
                }
                else if (item != null)
                {
                    item.Available = value;
                }
                else if (!TrySetContained("Visible", value))
                {
                    _visible = value;
                }
            }
        }

        public bool Checked
        {
            get
            {
                IMenuItemWrapper wrapper = ContainedClass as IMenuItemWrapper;
                if (wrapper != null)
                {
                    return wrapper.Checked;
                }
                object value;
                return TryGetContained("Checked", typeof(bool), out value) ? (bool)value : _checked;
            }
            set
            {
                IMenuItemWrapper wrapper = ContainedClass as IMenuItemWrapper;
                if (wrapper != null)
                {
                    wrapper.Checked = value;
                }
                else if (!TrySetContained("Checked", value))
                {
                    _checked = value;
                }
            }
        }

        public Image Image
        {
            get
            {
                object value;
                return TryGetContained("Image", typeof(Image), out value) ? (Image)value : _image;
            }
            set
            {
                if (!TrySetContained("Image", value))
                {
                    _image = value;
                }
            }
        }

        /// <summary>
        /// Gets the tooltip title and text; returns false when the item has no tooltip.
        /// </summary>
        public virtual bool GetToolTip(out string title, out string text)
        {
            title = _toolTipTitle;
            text = _toolTipText;
            ToolStripItem item = ContainedClass as ToolStripItem;
            if (item != null)
            {
                text = item.ToolTipText;
            }
            return !string.IsNullOrEmpty(title) || !string.IsNullOrEmpty(text);
        }

        /// <summary>
        /// Sets the tooltip title and text. A tool strip item shows the text only.
        /// </summary>
        public virtual void SetToolTip(string title, string text)
        {
            _toolTipTitle = title;
            _toolTipText = text;
            ToolStripItem item = ContainedClass as ToolStripItem;
            if (item != null)
            {
                item.ToolTipText = text;
            }
        }

        public override string ToString()
        {
            return CommandText;
        }

        private PropertyInfo FindContainedProperty(string name, Type type)
        {
            if (ContainedClass == null)
            {
                return null;
            }
            PropertyInfo property;
            try
            {
                property = ContainedClass.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            }
            catch (AmbiguousMatchException)
            {
                return null;
            }
            return (property != null && property.GetIndexParameters().Length == 0 &&
                    (type.IsAssignableFrom(property.PropertyType) || property.PropertyType.IsAssignableFrom(type)))
                ? property
                : null;
        }

        private bool TryGetContained(string name, Type type, out object value)
        {
            value = null;
            PropertyInfo property = FindContainedProperty(name, type);
            if (property == null || !property.CanRead)
            {
                return false;
            }
            value = property.GetValue(ContainedClass, null);
            return value == null ? !type.IsValueType : type.IsInstanceOfType(value);
        }

        private bool TrySetContained(string name, object value)
        {
            PropertyInfo property = FindContainedProperty(name, value != null ? value.GetType() : typeof(object));
            if (property == null || !property.CanWrite)
            {
                return false;
            }
            property.SetValue(ContainedClass, value, null);
            return true;
        }
    }
}
