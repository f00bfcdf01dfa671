/*
 * Code-behind whose summary text is simply whatever the flow variable combo box's ToString
 * returns.
 */
namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    public partial class OscillationControlledFlow
    {
        public OscillationControlledFlow()
        {
            InitializeComponent();
        }
        
        public override string ToString()
        {
            return this.FlowVarCombo.ToString();
        }
    }
}
