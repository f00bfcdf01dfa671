using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Property grid editor for a GraphLineStyle: the styles are offered in a drop-down list that
    /// draws each line, and the value is shown as a drawn line.
    /// </summary>
    internal class LineStyleEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Returns the style selected when the drop-down closes; a click on a style closes it.
        /// Without an editor service the base editor's result is returned.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null)
            {
                var editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (editorService != null)
                {
                    using (var listBox = new LineStyleListBox(AllowNoneLineStyle.Yes))
                    {
                        if (value is GraphLineStyle)
                        {
                            listBox.LineSettings = new LineSettings((GraphLineStyle)value);
                        }
                        listBox.Click += (sender, e) => editorService.CloseDropDown();
                        editorService.DropDownControl(listBox);
                        return listBox.LineSettings.LineStyle;
                    }
                }
            }
            return base.EditValue(context, provider, value);
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Draws a thin line in the style across the middle of the bounds; None draws nothing.
        /// </summary>
        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Value is GraphLineStyle && (GraphLineStyle)e.Value != GraphLineStyle.None)
            {
                using (var pen = new Pen(Color.Black))
                {
                    pen.DashStyle = GraphLineStyleConverter.ToDashStyle((GraphLineStyle)e.Value);
                    int y = e.Bounds.Top + e.Bounds.Height / 2;
                    e.Graphics.DrawLine(pen, e.Bounds.Left + 1, y, e.Bounds.Right - 1, y);
                }
            }
        }
    }
}
