/*
 * Partial WPF user control class whose layout comes from its matching XAML file; the constructor
 * only loads that markup.
 */
using System.Windows;

using System.Windows.Controls;
using CalroVex.Rheology.AR;

namespace CalroVex.InstrumentARUI.WPFControls
{
    /// <summary>
    /// Interaction logic for DielectricStepTermination.xaml
    /// </summary>
    public partial class DielectricStepTermination : UserControl
    {
        
        public DielectricStepTermination()
        {
            // Generated by the XAML build step; it must run before any element declared in markup
            // is touched.
            this.InitializeComponent();
        }
    }
}
