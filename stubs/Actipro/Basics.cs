// Stand-in for the small ActiproSoftware shared types the project uses (not served by any
// package registry): DefaultableBoolean, the multi-colour gradients the renderers are given,
// the owner-draw menu item, tab strip commands and the products' customizable UI strings.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ActiproSoftware.ComponentModel
{
    /// <summary>A boolean that may also be left at its default.</summary>
    public enum DefaultableBoolean
    {
        Default,
        True,
        False
    }
}

namespace ActiproSoftware.Drawing
{
    /// <summary>A colour at a position (0 to 1) along a gradient.</summary>
    public class LinearGradientColorPosition
    {
        public LinearGradientColorPosition(Color color, float position)
        {
            Color = color;
            Position = position;
        }

        internal Color Color { get; private set; }

        internal float Position { get; private set; }
    }

    /// <summary>A linear gradient from StartColor to EndColor through the intermediate colours,
    /// at Angle degrees.</summary>
    public class MultiColorLinearGradient
    {
        public Color StartColor { get; set; }

        public Color EndColor { get; set; }

        public float Angle { get; set; }

        public LinearGradientColorPosition[] IntermediateColors { get; set; }

        /// <summary>A brush filling the rectangle with the gradient.</summary>
        internal Brush CreateBrush(Rectangle r)
        {
            if (r.Width <= 0 || r.Height <= 0)
                return new SolidBrush(StartColor);
            LinearGradientBrush brush = new LinearGradientBrush(r, StartColor, EndColor, Angle);
            if (IntermediateColors != null && IntermediateColors.Length > 0)
            {
                List<LinearGradientColorPosition> stops = new List<LinearGradientColorPosition>(IntermediateColors);
                stops.Sort((a, b) => a.Position.CompareTo(b.Position));
                ColorBlend blend = new ColorBlend(stops.Count + 2);
                blend.Colors[0] = StartColor;
                blend.Positions[0] = 0f;
                for (int i = 0; i < stops.Count; i++)
                {
                    blend.Colors[i + 1] = stops[i].Color;
                    blend.Positions[i + 1] = Math.Max(0f, Math.Min(1f, stops[i].Position));
                }
                blend.Colors[stops.Count + 1] = EndColor;
                blend.Positions[stops.Count + 1] = 1f;
                brush.InterpolationColors = blend;
            }
            return brush;
        }
    }

    /// <summary>The colour scheme a renderer starts from.</summary>
    public enum WindowsColorSchemeType
    {
        Black
    }
}

namespace ActiproSoftware.WinUICore
{
    /// <summary>A menu item of the classic Windows Forms menus.</summary>
    public class OwnerDrawMenuItem : System.Windows.Forms.MenuItem
    {
    }
}

namespace ActiproSoftware.WinUICore.Commands
{
    /// <summary>A command raised by a control, such as a tab strip's "Close" button.</summary>
    public class Command
    {
        internal Command(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class CommandEventArgs : EventArgs
    {
        internal CommandEventArgs(Command command)
        {
            Command = command;
        }

        public Command Command { get; private set; }

        public override string ToString()
        {
            return "Command: " + Command.Name;
        }
    }

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);
}

namespace ActiproSoftware.Products
{
    /// <summary>The UI strings of a product; SetCustomString replaces one by name.</summary>
    public class ProductResources
    {
        private readonly Dictionary<string, string> _custom = new Dictionary<string, string>();

        public void SetCustomString(string name, string value)
        {
            _custom[name] = value;
        }

        /// <summary>The custom string set for the name, else the given default.</summary>
        internal string GetString(string name, string defaultValue)
        {
            string value;
            return _custom.TryGetValue(name, out value) && value != null ? value : defaultValue;
        }
    }
}

namespace ActiproSoftware.Products.UIStudio.Dock
{
    public class Resources : ProductResources
    {
    }

    public class AssemblyInfo
    {
        private static readonly AssemblyInfo instance = new AssemblyInfo();
        private readonly Resources _resources = new Resources();

        public static AssemblyInfo Instance
        {
            get { return instance; }
        }

        public Resources Resources
        {
            get { return _resources; }
        }
    }
}

namespace ActiproSoftware.Products.UIStudio.NavigationBar
{
    public class Resources : ProductResources
    {
    }

    public class AssemblyInfo
    {
        private static readonly AssemblyInfo instance = new AssemblyInfo();
        private readonly Resources _resources = new Resources();

        public static AssemblyInfo Instance
        {
            get { return instance; }
        }

        public Resources Resources
        {
            get { return _resources; }
        }
    }
}
