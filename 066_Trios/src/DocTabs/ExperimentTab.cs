using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalroVex.CommonComponents.ApplicationSupport.ExperimentDetails;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.Utils;

namespace Trios.DocTabs
{
    /// <summary>
    /// The experiment view of a results document: the sample, geometry and procedure nodes of the
    /// experiment, shown and edited as on the simple step tab.
    /// </summary>
    public class ExperimentTab : SimpleStepTab
    {
        /// <summary>
        /// The coloured bars of the tab's nodes.
        /// </summary>
        public enum Bars
        {
            Sample,
            Geometry,
            Procedure
        }

        /// <summary>
        /// For the purpose of the Visual Designer only.
        /// </summary>
        public ExperimentTab()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExperimentTab"/> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="settings">The view settings.</param>
        public ExperimentTab(IAppDoc document, IAppViewSettings settings)
            : base(document, settings)
        {
        }

        /// <summary>
        /// Creates the default view settings.
        /// </summary>
        public new static IAppViewSettings CreateDefaultViewSettings()
        {
            return new ExperimentDetailsViewSettings();
        }

        /// <summary>
        /// Gives a node's dialog the layout of the experiment tab's dialogs: when alignText is set,
        /// the text columns of the dialog's panel are aligned once it is laid out.
        /// </summary>
        public static void ApplyControlStyle(UIElement element, bool alignText)
        {
            Panel panel = element as Panel;
            if (panel == null || !alignText)
            {
                return;
            }
            if (panel.IsLoaded)
            {
                new WpfTextAligner().UpdateTextWidths(panel);
            }
            else
            {
                panel.Loaded += (sender, e) => new WpfTextAligner().UpdateTextWidths(panel);
            }
        }

        /// <summary>
        /// Sets the colour of one of the node bars.
        /// </summary>
        public void SetBarColor(Bars bar, System.Drawing.Color color)
        {
            CDialogNode node = null;
            switch (bar)
            {
                case Bars.Sample:
                    node = SampleNode;
                    break;
                case Bars.Geometry:
                    node = GeometryNode;
                    break;
                case Bars.Procedure:
                    node = ProcedureNode;
                    break;
            }
            if (node != null && StepControl != null)
            {
                StepControl.SetNodeBarColorBrush(node, new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B)));
            }
        }

        /// <summary>
        /// Sets the font of the node bars' titles.
        /// </summary>
        public void SetBarFont(FontFamily font, double fontSize, System.Drawing.Color color)
        {
            if (StepControl != null)
            {
                StepControl.SetFont(font, fontSize, new SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B)));
            }
        }

        /// <summary>
        /// Shows or hides the XAML forms of the experiment.
        /// </summary>
        public void ToggleXamlTaf()
        {
            if (StepControl != null)
            {
                StepControl.Visibility = StepControl.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            }
        }
    }
}
