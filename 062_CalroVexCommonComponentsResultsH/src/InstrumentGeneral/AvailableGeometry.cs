/*
 * Holds one geometry choice as a read-only value: its type, name, description and icon, plus
 * whether it is offered when a new geometry is made. The constructor turns the ShowInNewGeometry
 * option into a plain flag, and GetImage turns the stored icon into a bitmap of a requested size.
 */
using System;
using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler.Properties;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// This structure is used by the Geometry Create Wizard when drawing the radio buttons.
    /// </summary>
    public struct AvailableGeometry
    {
        /// <summary>
        /// No=0, Yes=1 and For457Only=2 follow in sequence, so Never's explicit 3 is the value it
        /// would have had anyway.
        /// </summary>
        public enum ShowInNewGeometry
        {
            No,
            Yes,
            For457Only,
            Never = 3,
        }

        readonly GeometryType _type;
        readonly string _name;
        readonly string _description;
        readonly Icon _icon;
        readonly bool _showInNew;

        public AvailableGeometry(GeometryType type,
            string name, string description, Icon icon, ShowInNewGeometry showInNew = ShowInNewGeometry.Yes)
        {
            this._type = type;
            this._name = name;
            this._description = description;
            this._icon = icon;
            // Only Yes gives true; No, For457Only and Never all become false, so which of those
            // three was passed is not kept.
            this._showInNew = showInNew == ShowInNewGeometry.Yes;
        }

        public GeometryType Type
        {
            get { return _type; }
        }

        public string Name
        {
            get { return _name;  }
        }

        public string Description
        {
            get { return _description; }
        }

        public bool ShowInNew
        {
            get { return _showInNew; }
        }

        public Image GetImage(Size size)
        {
            // The resized Icon is disposed as soon as ToBitmap returns, and the new Bitmap belongs
            // to the caller.
            using (Icon icon = new Icon(_icon, size))
            {
                return icon.ToBitmap();
            }
        }

        public override string ToString()
        {
            return string.Format("AvailableGeometry Type {0} Name {1}, Description {2},ShowInNew {3}", Type, Name, Description, ShowInNew);
        }




    }
}
