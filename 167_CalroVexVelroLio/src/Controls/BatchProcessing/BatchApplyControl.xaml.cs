/*
 * Code-behind for a user control that lets the user pick an analysis template, a report template
 * and a control chart file. Chosen paths are written into the DataContext through the selection
 * interfaces that AnalysisAndReportingSelections implements. The constructor can add a Select All
 * box and apply the check-box style explicitly. Each text box mirrors its text into a tooltip that
 * is hidden while the text is blank. Button_Click picks the filter and starting folder from the
 * button's Name, shows a wrapped WinForms open-file dialog, and stores the path only on OK.
 * ToString summarizes the applied options, and Dispose disposes a disposable DataContext.
 */
#region Using Directives

using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.VelroLio;
using CalroVex.Common.RenmeDor.BatchProcessing;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.Properties;

#endregion

namespace CalroVex.VelroLio.Controls.BatchProcessing
{
    public partial class BatchApplyControl : UserControl, IDisposable
    {
        /// <summary>
        /// Sub types of the test batching procedure step.
        /// </summary>
        public enum BatchModeTypes
        {
            /// <summary>
            /// The only batch mode member.
            /// </summary>
            BatchSubmit
        }

        /// <summary>
        /// Passing true for withSelectAll inserts a Select All box ahead of the three option boxes.
        /// </summary>
        public BatchApplyControl(bool applyStyle = false, bool withSelectAll = false)
        {
            this.InitializeComponent();

            // withSelectAll puts a check box above the three that checks or clears all of them.
            if (withSelectAll)
            {
                AddSelectAllCheckBox(applyStyle);
            }

            // embedding this control in some other container (like a customized window) can cause the automatic style
            // to not apply correctly, so we can pass in this bool to apply it explicitly
            if(applyStyle)
            {
                // FindResource throws if the TaCheckBoxStyle key cannot be found. The as-cast
                // gives null if the resource is not a Style.
                this.AnalysisTemplateCheckBox.Style = this.FindResource("TaCheckBoxStyle") as Style;
                this.ResultsTemplateCheckBox.Style = this.FindResource("TaCheckBoxStyle") as Style;
                this.ControlTemplateCheckBox.Style = this.FindResource("TaCheckBoxStyle") as Style;
            }
        }

        /// <summary>
        /// A call with no arguments resolves to this overload rather than to the optional-parameter
        /// one, since C# prefers the candidate that omits no optional parameters. Such a call gets
        /// neither the Select All box nor the explicit style.
        /// </summary>
        public BatchApplyControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The box is inserted at index 0 of the root panel so that it appears first. If Content is
        /// not a Panel, nothing is inserted, but the click handler is still attached.
        /// </summary>
        private void AddSelectAllCheckBox(bool applyStyle)
        {
            var selectAll = new CheckBox { Content = "Select All" };
            if (applyStyle)
            {
                selectAll.Style = this.FindResource("TaCheckBoxStyle") as Style;
            }
            selectAll.Click += (sender, e) =>
            {
                // IsChecked is a nullable bool. Comparing it with true makes the indeterminate
                // state (null) clear all three boxes.
                bool isChecked = selectAll.IsChecked == true;
                this.AnalysisTemplateCheckBox.IsChecked = isChecked;
                this.ResultsTemplateCheckBox.IsChecked = isChecked;
                this.ControlTemplateCheckBox.IsChecked = isChecked;
            };
            (this.Content as Panel)?.Children.Insert(0, selectAll);
        }

        #region IDisposable Members

        /// <summary>
        /// Disposing the DataContext lets GuardianAnalysisAndReportingSelections detach its
        /// setting-change handler.
        /// </summary>
        public void Dispose()
        {
            if(DataContext is IDisposable)
            {
                ((IDisposable)DataContext).Dispose();
            }
        }

        #endregion

        /// <summary>
        /// The tooltip is shown only when the text has non-whitespace content. For example, "  "
        /// hides it, while "a.taant" shows "a.taant".
        /// </summary>
        private void AnalaysisNameTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox.Text.Trim() == string.Empty)
            {
                ((ToolTip)textBox.ToolTip).Visibility = Visibility.Hidden;
            }
            else
            {
                AnalaysisNameTextBox_toolTipTextBlock.Text = textBox.Text;
                ((ToolTip)textBox.ToolTip).Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Same show-or-hide rule as the analysis name box, applied to the reporting text box.
        /// </summary>
        private void ReportingNameTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox.Text.Trim() == string.Empty)
            {
                ((ToolTip)textBox.ToolTip).Visibility = Visibility.Hidden;
            }
            else
            {
                ReportingNameTextBox_toolTipTextBlock.Text = textBox.Text;
                ((ToolTip)textBox.ToolTip).Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Same show-or-hide rule as the analysis name box, applied to the control chart text box.
        /// </summary>
        private void ControlChartTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox.Text.Trim() == string.Empty)
            {
                ((ToolTip)textBox.ToolTip).Visibility = Visibility.Hidden;
            }
            else
            {
                ControlChartTextBox_toolTipTextBlock.Text = textBox.Text;
                ((ToolTip)textBox.ToolTip).Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The sender's Name selects the option, and only "AnalysisTemplate", "ReportTemplate" and
        /// "ControlChart" are handled. Any other name leaves the filter and starting folder empty.
        /// </summary>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var filterString = String.Empty;
            var defaultPath = string.Empty;

            var name = ((Control)sender).Name;
            switch (name)
            {
                case "AnalysisTemplate":
                // A WinForms filter is a display text and a pattern separated by "|". Here the
                // display text ends with "(*.taant)" and the pattern is "*.taant".
                filterString = CommonStrings.AnalysisTemplate + " (*.taant)|*.taant";
                // The default folder is used only when the DataContext implements the UI interface
                // and its default path is non-empty.
                if (DataContext is IAnalysisAndReportingSelectionsUILocal && !string.IsNullOrEmpty(((IAnalysisAndReportingSelectionsUILocal)DataContext).DefaultAnalysisPath)) 
                    defaultPath = ((IAnalysisAndReportingSelectionsUILocal)DataContext).DefaultAnalysisPath;
                break;

                case "ReportTemplate":
                filterString = CommonStrings.ReportingTemplate + " (*.tarpt)|*.tarpt";
                if (DataContext is IAnalysisAndReportingSelectionsUILocal && !string.IsNullOrEmpty(((IAnalysisAndReportingSelectionsUILocal)DataContext).DefaultReportPath)) 
                    defaultPath = ((IAnalysisAndReportingSelectionsUILocal)DataContext).DefaultReportPath;
                break;

                case "ControlChart":
                filterString = CommonStrings.ControlChart + " (*.tri)" + "|*.tri";
                if (DataContext is IAnalysisAndReportingSelectionsUILocal && !string.IsNullOrEmpty(((IAnalysisAndReportingSelectionsUILocal)DataContext).DefaultControlPath)) 
                    defaultPath = ((IAnalysisAndReportingSelectionsUILocal)DataContext).DefaultControlPath;
                break;
            }

            // ShowDialog takes three arguments: a setup action, a selector that returns FileName,
            // and a function supplying a (DialogResult, string) pair from the registered
            // default-result provider. That pair has the same shape as the (result,
            // returnFilePath) tuple deconstructed here.
            using(var ofDialog = DialogWrapper.CreateFromCommonDialog<System.Windows.Forms.OpenFileDialog>(new System.Windows.Forms.OpenFileDialog()))
            {
                var (result, returnFilePath) = ofDialog.ShowDialog<string>(
                frm =>
                {
                    frm.Filter = filterString;
                    // With CheckFileExists off, the dialog accepts a name of a file that does not
                    // exist. Whether the path is valid is decided later by the selection object's
                    // *PathValid properties.
                    frm.CheckFileExists = false;
                    if (defaultPath != "")
                    {
                        frm.InitialDirectory = defaultPath;
                    }
                },
                (res, frm) => frm.FileName,
                () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_TAResourcesXAML_ModalDialogDefaultResultProvider>().TAResourcesXAML_Controls_BatchProcessing_BatchApplyControl_PromptOpenFileDialog());

                // Only OK writes a path back. Here the DataContext must implement
                // IAnalysisAndReportingSelectionsLocal, or the cast throws InvalidCastException; a
                // null DataContext makes the assignment throw NullReferenceException.
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    name = ((Control)sender).Name;
                    switch (name)
                    {
                        case "AnalysisTemplate":
                        ((IAnalysisAndReportingSelectionsLocal)DataContext).AnalysisTemplatePath = returnFilePath;

                        break;

                        case "ReportTemplate":
                        ((IAnalysisAndReportingSelectionsLocal)DataContext).ReportTemplatePath = returnFilePath;

                        break;

                        case "ControlChart":
                        ((IAnalysisAndReportingSelectionsLocal)DataContext).ControlChartPath = returnFilePath;

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the Unknown text when the DataContext lacks the UI interface. Otherwise it
        /// writes one "label: path" line per applied option, each ending in a newline, and returns
        /// an empty string when none is applied.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder("");
            var selections = DataContext as IAnalysisAndReportingSelectionsUILocal;
            if(selections==null)
            {
                return Properties.CommonStrings.Unknown;
            }
            if(((IAnalysisAndReportingSelectionsUILocal)DataContext).ApplyAnalysisTemplate)
            {
                builder.AppendLine(Properties.CommonStrings.AnalysisTemplate + ": " + selections.AnalysisTemplatePath);
            }

            if(((IAnalysisAndReportingSelectionsUILocal)DataContext).ApplyReportTemplate)
            {
                builder.AppendLine(Properties.CommonStrings.ReportingTemplate + ": " + selections.ReportTemplatePath);
            }

            if(((IAnalysisAndReportingSelectionsUILocal)DataContext).SendResultsToControlChart)
            {
                builder.AppendLine(Properties.CommonStrings.ControlChart + ": " + selections.ControlChartPath);
            }

            return builder.ToString();
        }
    }
}
