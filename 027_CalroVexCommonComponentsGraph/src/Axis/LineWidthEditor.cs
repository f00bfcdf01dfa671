using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CalroVex.CommonComponents.Graph.Axis 
{

    /// <summary>
    /// TypeConstruct for the line width, which customizes its editor for displaying integer values from 1 through 10.
    /// </summary>
    internal class LineWidthEditor : UITypeEditor
    {
        /// <summary>
        /// These are mutable statics; PaintValue checks against them, while the list offered in the
        /// drop-down is fixed in AvailableWidths.
        /// </summary>
        public static int MinWidth = 1;
        public static int MaxWidth = 10;
        
        /// <summary>
        /// When attached to a property, enables using a drop down combobox editor.
        /// </summary>
        /// <param name="context">The type descriptor.</param>
        /// <returns>The drop-down editor to use for this property.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Provides an editor for line widths of 1 through 10, which may be selected from a listbox rather
        /// than typed in.
        /// </summary>
        /// <param name="context">The type descriptor attached to the property.</param>
        /// <param name="provider">The service provider.</param>
        /// <param name="value">The current value of the object.</param>
        /// <returns>The width selected in the drop-down list, or the base editor's result when no
        /// editor service is available.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null)
            {
                var editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (editorService != null)
                {
                    var editorControl = new LineWidthEditorControl(editorService);
                    // A value that is not an int leaves the control's default selection in place.
                    if (value is int)
                    {
                        editorControl.SelectedValue = (int)value;
                    }
                    editorService.DropDownControl(editorControl);
                    // Whatever is selected when the drop-down closes is returned as the new value.
                    return editorControl.SelectedValue;
                }
            }
            // Without an editor service, no drop-down can be shown and the base editor's result is
            // returned.
            return base.EditValue(context, provider, value);
        }


        /// <summary>
        /// Specifies that PaintValue is supported
        /// </summary>
        /// <param name="context">The description of the type</param>
        /// <returns>True always</returns>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Draws a horizontal line with the given thickness.
        /// </summary>
        /// <remarks>
        /// Doesn't handle integer values outside the range [MinWidth, MaxWidth].
        /// </remarks>
        /// <param name="e">The parameters.</param>
        public override void PaintValue(PaintValueEventArgs e)
        {
            // The cast throws if the value is not a boxed int. Widths outside MinWidth..MaxWidth
            // draw nothing.
            var width = (int)e.Value;
            if (MinWidth <= width && width <= MaxWidth)
            {
                using (var pen = new Pen(Color.DarkBlue))
                {
                    pen.Width = width;
                    // The line is drawn across the vertical middle, inset 1 pixel from each side.
                    e.Graphics.DrawLine(pen, e.Bounds.Left + 1, e.Bounds.Top + e.Bounds.Height/2, e.Bounds.Right - 1, e.Bounds.Top + e.Bounds.Height/2);
                }
            }
        }

        #region Inner Class

        /// <summary>
        /// Control containing the list of widths.
        /// </summary>
        class LineWidthEditorControl : IntListEditorControl
        {
            private static readonly int[] AvailableWidths = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

            public LineWidthEditorControl() : base(AvailableWidths)
            {
            }

            public LineWidthEditorControl(IWindowsFormsEditorService editorService) : base(editorService, AvailableWidths)
            {
            }
        }

        #endregion
    }
}
