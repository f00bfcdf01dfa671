using System.Windows.Controls;


namespace CalroVex.VelroLio.Controls
{
    public class TALabel : Label
    {
        public TALabel()
        {
            // The style key must be resolvable when the label is constructed.
            Style = FindResource("TaLabelStyle") as System.Windows.Style;
        }

        public override string ToString()
        {
            // Throws when Content is null.
            return Content.ToString();
        }
    }
}
