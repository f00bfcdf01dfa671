/*
 * Gives the transient data option block a text form holding the points per cycle control's text
 * followed by a line break.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for TransientDataOptionBlock.xaml
    /// </summary>
    public partial class TransientDataOptionBlock : UserControl
    {
        public TransientDataOptionBlock()
        {
            this.InitializeComponent();
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            // AppendLine ends the text with a line break, unlike the split blocks, which return
            // their combo text without one.
            sb.AppendLine(PtsPerCycle.ToString());

            return sb.ToString();
        }
        
    }
}
