/*
 * A RichTextBox whose content is exposed as a plain string Text property that binds two-way by
 * default. Setting Text rebuilds the document with one paragraph per CRLF-separated line, each
 * paragraph holding one run. Reading goes the other way: the text of every run is joined with CRLF
 * and the last separator is dropped. Edits typed into the box reach Text only when focus leaves
 * the control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace CalroVex.VelroLio.Controls {
    /// <summary>
    /// Text box class that allows binding to the rich text contents
    /// </summary>
    public sealed class ScalarRichTextBox : RichTextBox {
        /// <summary>
        /// The same separator is used to split Text into paragraphs and to join runs back, so the
        /// two directions stay consistent.
        /// </summary>
        private const string NewLine = "\r\n";

        /// <summary>
        /// Initializes a new instance of the <see cref="ScalarRichTextBox"/> class.
        /// </summary>
        public ScalarRichTextBox () {
            LostFocus += HandleLostFocus;
        }

        private void HandleLostFocus (object sender, RoutedEventArgs e) {
            // Text is refreshed from the document only on focus loss, so a bound source sees typed
            // edits at that point rather than on each keystroke.
            Text = GetText(Document);
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text {
            get { return (string) GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Registered dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof (string), typeof (ScalarRichTextBox),
                new FrameworkPropertyMetadata(
                    "",
                    SetDocument,
                    (d, v) => (string) v)
                {
                    BindsTwoWayByDefault = true,
                    DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });

        private static void SetDocument (DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ScalarRichTextBox control = (ScalarRichTextBox) d;

            string oldValue = GetText(control.Document);
            string newValue = control.Text ?? string.Empty;

            // When Text already matches the document, as it does after HandleLostFocus writes it,
            // the document is left alone instead of being rebuilt.
            if ( oldValue != newValue ) {
                // For "a\r\nb" this yields two paragraphs holding "a" and "b"; an empty string
                // yields one empty paragraph.
                var paragraphs = newValue
                    .Split(new string[] {NewLine}, StringSplitOptions.None)
                    .Select(x => new Paragraph {Inlines = {new Run(x)}});

                var doc = new FlowDocument();
                doc.Blocks.AddRange(paragraphs);

                control.Document = doc;
            }
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <returns></returns>
        private static string GetText (FlowDocument doc) {
            // Non-paragraph blocks are skipped, and every run gets CRLF after it, even runs within
            // the same paragraph.
            string value = doc.Blocks.OfType<Paragraph>()
                .Select(x => x.Inlines)
                .SelectMany(x => x.OfType<Run>())
                .Aggregate(new StringBuilder(), (sb, x) => sb.Append(x.Text + NewLine))
                .ToString();

            int newLineLength = 2;

            // An empty document yields an empty string, which is returned as it is.
            if ( value.Length < newLineLength ) {
                return value;
            }

            // Paragraphs "a" and "b" build "a\r\nb\r\n", which is trimmed to "a\r\nb".
            return value.Substring(0, value.Length - newLineLength);
        }

        public override string ToString () {
            return Text ?? string.Empty;
        }
    }
}
