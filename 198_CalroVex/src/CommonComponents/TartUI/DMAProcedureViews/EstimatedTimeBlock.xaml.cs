/*
 * A user control that reports its estimated-time display as text, choosing between two sets of
 * labels depending on which panel is visible.
 */
namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews
{
    using System.Text;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for EstimatedTimeBlock.xaml
    /// </summary>
    public partial class EstimatedTimeBlock : UserControl
    {
        public EstimatedTimeBlock()
        {
            this.InitializeComponent();

        }

        /// <summary> Gets the string description of the control's state. </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            // When the enabled panel shows, the three link contents are joined with single spaces;
            // otherwise the disabled value and its units are joined with no space between them.
            if (this.EnabledEstTimePanel.IsVisible)
            {
                sb.Append(this.Link_ProcedureEstimatedTime_D.Content.ToString() + " ");
                sb.Append(this.Link_ProcedureEstimatedTime_E.Content.ToString() + " ");
                sb.Append(this.Link_ProcedureEstimatedTime_U.Content.ToString());
            }
            else
            {
                sb.Append(this.DisabledEstTime.Content.ToString());
                sb.Append(this.DisabledTimeUnits.Content.ToString());
            }

            return sb.ToString();
        }

    }
}
