/*
 * Edits a sample's file-name template, which is a run of angle-bracketed tokens such as "<NAME>"
 * joined by one delimiter character, and keeps it in step with the sample of the active results
 * document. On load it reads the template, delimiter and custom text from the sample and sets the
 * checkboxes, radio buttons and text boxes to match, with a loading flag holding back the token
 * handler meanwhile. Toggling a token checkbox inserts or strips that token in the path box, and
 * choosing a delimiter re-joins the tokens; both then write the rebuilt template back to the
 * sample. Every sample value is fetched afresh through SimpleStep.ActiveDoc, so SimpleStep must be
 * set before the control loads.
 */
using System;
using System.Linq;
using System.Text;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    /// <summary>
    /// Interaction logic for FileTemplateBlock.xaml
    /// </summary>
    public partial class FileTemplateBlock : 
        UserControl,  IModalOptionForm
    {

        private string initialTemplate;
        /// <summary>
        /// True only while onLoaded sets the controls from the sample, so onToken ignores checkbox
        /// events raised by those IsChecked assignments instead of rewriting the template.
        /// </summary>
        private bool loadingFlag = false;

        public FileTemplateBlock()
        {
            InitializeComponent();
        }
        #region Public Interface

        /// <summary>
        /// Determines the simple step.
        /// </summary>
        /// <value>The simple step.</value>
        public ISimpleStepConsumer SimpleStep
        {
            get;
            set;
        }
        public Panel ParentPanel { get; set; }

        /// <summary>
        /// Gets or sets the form helper.
        /// </summary>
        /// <value>The form helper.</value>
        public object FormHelper { get; set; }


        /// <summary>
        /// Gets the panel.
        /// </summary>
        /// <returns></returns>
        public Panel GetPanel()
        {
            return this.Content as Panel;
        }

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <value>The image.</value>
        public ImageSource Image
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the form title.
        /// </summary>
        /// <value>The form title.</value>
        public string FormTitle { get; set; }
        #endregion Public Interface

        /// <summary>
        /// The flag is raised before any control is set and lowered only after initCheckboxes, so
        /// it covers every IsChecked change made here.
        /// </summary>
        private void onLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            IResultsDoc resultsDoc = this.SimpleStep.ActiveDoc as IResultsDoc;
            SampleAresG2 sample = resultsDoc.Sample as SampleAresG2;

            this.initialTemplate = sample.SampleTemplate;

            loadingFlag = true;

            initDelimiterRadioBtns();

            this.CustomTextBox.Text = this.customText;

            initCheckboxes();

            loadingFlag = false;
        }

        private void initCheckboxes()
        {
            // Matching uses the lowercased template against "<" + Tag + ">", so a token stored in
            // upper case still checks its box; for example, "<NAME>-<TEMP>" checks a box tagged
            // "name".
            string temp = this.sampleTemplate.ToLower();

            Panel thisPanel = this.GetPanel();

            // Only CheckBox children of the element named CheckGrid take part, and any other child
            // is skipped.
            Grid g = thisPanel.FindName("CheckGrid") as Grid;
            foreach (FrameworkElement c in g.Children)
            {
                CheckBox box = c as CheckBox;
                if (box != null)
                {
                    string s = "<" + box.Tag.ToString() + ">";
                    if (temp.Contains(s))
                    {
                        box.IsChecked = true;
                    }
                    else
                    {
                        box.IsChecked = false;
                    }
                }
            }

            CFileEditPath txt = this.FilePathEdit;
            txt.Text = this.sampleTemplate;
        }

        private void initDelimiterRadioBtns()
        {
            char delimiter = this.delimiterChar;
            // Each radio is checked only on an exact match, so a delimiter other than space, dash
            // or underscore leaves all three unchecked.
            RadioSpace.IsChecked = (delimiter == ' ');
            RadioDash.IsChecked = (delimiter == '-');
            RadioUnder.IsChecked = (delimiter == '_');
        }

#pragma warning disable 1591


        /// <summary>
        /// Reads and writes go through the sample each time rather than through a cached copy, so
        /// the sample stays the one store of the template; customText and delimiterChar work the
        /// same way.
        /// </summary>
        private string sampleTemplate
        {
            get
            {
                IResultsDoc resultsDoc = this.SimpleStep.ActiveDoc as IResultsDoc;
                RheologySample sample = resultsDoc.Sample as RheologySample;

                string retVal = sample.SampleTemplate;

                return retVal;
            }
            set
            {
                IResultsDoc resultsDoc = this.SimpleStep.ActiveDoc as IResultsDoc;
                RheologySample sample = resultsDoc.Sample as RheologySample;

                sample.SampleTemplate = value;
            }
        }

        private string customText
        {
            get
            {
                IResultsDoc resultsDoc = this.SimpleStep.ActiveDoc as IResultsDoc;
                SampleAresG2 sample = resultsDoc.Sample as SampleAresG2;

                return sample.CustomTemplateText;
            }
            set
            {
                IResultsDoc resultsDoc = this.SimpleStep.ActiveDoc as IResultsDoc;
                SampleAresG2 sample = resultsDoc.Sample as SampleAresG2;

                sample.CustomTemplateText = value;
            }
        }

        private char delimiterChar
        {
            get
            {
                IResultsDoc resultsDoc = this.SimpleStep.ActiveDoc as IResultsDoc;
                SampleAresG2 sample = resultsDoc.Sample as SampleAresG2;

                return sample.DelimiterChar;
            }
            set
            {
                IResultsDoc resultsDoc = this.SimpleStep.ActiveDoc as IResultsDoc;
                SampleAresG2 sample = resultsDoc.Sample as SampleAresG2;

                sample.DelimiterChar = value;
            }
        }

#pragma warning restore 1591

        private void onUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            IResultsDoc resultsDoc = this.SimpleStep.ActiveDoc as IResultsDoc;
            RheologySample sample = resultsDoc.Sample as RheologySample;
        }

        private void onToken(object sender, System.Windows.RoutedEventArgs e)
        {
            CheckBox box = sender as CheckBox;
            if (box != null && !loadingFlag)
            {
                bool checkStatus = box.IsChecked.Value;

                // Tokens are written in upper case, and initCheckboxes lowercases the template
                // before matching, so a token added here is recognised again on the next load.
                string s = "<" + box.Tag.ToString().ToUpper() + ">";

                CFileEditPath txt = this.FilePathEdit;
                if (txt != null)
                {
                    if (checkStatus)
                    {
                        // Replaces the current selection with the token, then moves SelectionStart
                        // forward by SelectionLength.
                        txt.SelectedText = s;
                        txt.SelectionStart += txt.SelectionLength;
                    }
                    else
                    {
                        bool done = false;
                        string template = txt.Text;
                        // Every occurrence is removed: after each deletion the text is re-read and
                        // searched again until IndexOf returns -1. The search is case-sensitive,
                        // so only exact upper-case copies are removed.
                        while (!done)
                        {
                            int index = template.IndexOf(s);
                            if (index >= 0)
                            {
                                txt.Select(index, s.Length);
                                txt.SelectedText = string.Empty;
                                template = txt.Text;
                            }
                            else
                            {
                                done = true;
                            }
                        }
                    }

                    // Normalising after every edit drops stray text between tokens and reinserts
                    // the delimiter before the result is saved to the sample.
                    txt.Text = tweakDelimiter(txt.Text);
                    this.sampleTemplate = txt.Text;
                }
            }

        }

        /// <summary>
        /// Keeps only the characters from each '&lt;' through the next '&gt;', then puts the
        /// current delimiter between adjacent tokens. With delimiter '-', "&lt;A&gt;x&lt;B&gt;"
        /// keeps "&lt;A&gt;&lt;B&gt;" and returns "&lt;A&gt;-&lt;B&gt;". Any text outside brackets
        /// is discarded, including old delimiters, and empty input returns an empty string.
        /// </summary>
        private string tweakDelimiter(string s)
        {
            bool firstBracket = false;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '<') firstBracket = true;
                if (firstBracket) sb.Append(s[i]);
                if (s[i] == '>') firstBracket = false;
            }

            // Only adjacent "><" pairs are replaced, so a single token gets no delimiter.
            string delimStr = ">" + delimiterChar.ToString() + "<";
            string tweak = sb.ToString().Replace("><", delimStr);

            return tweak;
        }

        private void onDelimiter(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is RadioButton)
            {
                string chars = (sender as RadioButton).Tag.ToString();
                // Only the first character of the Tag is used, so each radio's Tag holds the
                // delimiter itself, such as "_".
                delimiterChar = chars[0];

                // Re-joins the existing tokens with the new delimiter. For example, "<A>-<B>"
                // becomes "<A>_<B>", because the old dash lies outside the brackets and is
                // dropped.
                this.FilePathEdit.Text = tweakDelimiter(this.FilePathEdit.Text);
                this.sampleTemplate = this.FilePathEdit.Text;
            }
        }

        private void onTemplateTextChanged(object sender, TextChangedEventArgs e)
        {
            CFileEditPath box = this.FilePathEdit;
        }

        private void onCustomTextChanged(object sender, TextChangedEventArgs e)
        {
            // Writes to the sample on every change, including when onLoaded fills the box with the
            // sample's own value.
            this.customText = this.CustomTextBox.Text;
        }
    }
}
