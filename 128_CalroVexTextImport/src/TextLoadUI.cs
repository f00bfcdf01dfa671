/*
 * Shows a dialog that previews a text data file as a grid, lets the user choose delimited or
 * fixed-width splitting, a header row and a variable and unit per column, and then builds an
 * instrument results file from the parsed rows. The constructor reads the text or takes it
 * preloaded, guesses the delimiter with a two-pass scan over the lines, and fills the list of
 * importable variables. The Load handler hooks the control events and calls PerformLoadSetup,
 * which parses every line into the preview and then applies a template, a per-extension default or
 * the saved global settings. Each option change re-parses the text through GetAllData and
 * GetFields and re-evaluates the OK button. OK, or TryImportDirectly without showing the dialog,
 * runs LoadRecords to turn the rows after the header into a results matrix, and the closing
 * handler stores the column mappings in settings when asked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CalroVex.Common.General;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.TextImport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.TextImport.Properties;
using CalroVex.Utils;

namespace CalroVex.TextImport
{
    /// <summary>
    /// Represents the Text load UI.
    /// 
    /// Be careful opening this directly, it requires the instrument to be able to deserialize
    /// instrument specific results for the dialog to work.
    /// </summary>
    public class TextLoadUI : Form
    {
        /// <summary>
        /// Width of the widest parsed row. LoadPreview sets it and LoadRecords reads it. While it
        /// is 0, LoadRecords reads no rows and maps no columns.
        /// </summary>
        private int _numberOfColumns;

        // WYSIWYG mapping for the raw text we have to parse in this code
        private const char Tab = '\t';
        /// <summary>
        /// The four candidates are matched by these chars in the scan and in GetFields. The combo
        /// box lists them in this same order (Tab, Semicolon, Comma, Space), and GetFields relies
        /// on that order for its index switch.
        /// </summary>
        private const char Semicolon = ';';
        private const char Comma = ',';
        private const char Space = ' ';

        /// <summary>
        /// Path of the file being imported. It stays null when the dialog is built without a file,
        /// which disables template saving and per-extension defaults.
        /// </summary>
        private readonly string _fileName;
        /// <summary>
        /// Display text of the detected delimiter, taken from the resource strings so it can be
        /// selected in the combo box. An empty value switches the dialog to fixed-width mode.
        /// </summary>
        private string _delimitXter = string.Empty;
        /// <summary>
        /// Whole text of the file, assigned once in the constructor. Every preview and import
        /// re-splits this string instead of reading the file again.
        /// </summary>
        private readonly string _allData = string.Empty;
        /// <summary>
        /// Mirrors chkConsec. When true, GetFields drops empty fields, so "a,,b" gives two fields
        /// instead of three.
        /// </summary>
        private bool _treatConsecutiveDelimitersAsOne;
        /// <summary>
        /// Template passed by the caller. When it is present, it takes precedence over the
        /// per-extension default and the global settings.
        /// </summary>
        private readonly TextImportTemplate _initialTemplate;
        /// <summary>
        /// Starts as an empty results file. LoadRecords replaces it with the instrument's file, and
        /// cancel sets it to null.
        /// </summary>
        private IResultsFile _resultsFile = new ResultsFile(false, false);
        /// <summary>
        /// Ids of the variables the preview offers as column headers: the instrument's allowed
        /// import variables followed by all user-defined variables.
        /// </summary>
        private List<Guid> _variableGuidList = new List<Guid>();
        /// <summary>
        /// Id looked up in _variableGuidList by ContainsDSCData. Its presence shows the exotherm
        /// checkbox and adds the exotherm scalar on import.
        /// </summary>
        private readonly Guid HeatFlow = new Guid(" a2b78e93-cf94-4a36-b738-3bed96e287e7");

        /// <summary>
        /// Creates an instance of the Text load UI.
        /// </summary>
        /// <param name="fileName">The file being loaded.</param>
        public TextLoadUI(string fileName) : this(fileName, null)
        {
        }

        /// <summary>
        /// Creates an instance of the Text load UI with an optional initial template.
        /// </summary>
        /// <param name="fileName">The file being loaded.</param>
        /// <param name="initialTemplate">Optional initial import template (e.g. from extension defaults).</param>
        public TextLoadUI(string fileName, TextImportTemplate initialTemplate)
            : this(fileName, initialTemplate, null, null)
        {
        }

        // Allows the caller to supply already-decoded text and a precomputed delimiter,
        // so the file is not read and scanned again.
        internal TextLoadUI(string fileName, TextImportTemplate initialTemplate,
            string preLoadedContent, string preComputedDelimiter)
        {
            // The controls must exist before the combo box items are added below.
            InitializeComponent();
            _initialTemplate = initialTemplate;

            // Items are added in this order so that SelectedIndex 0 to 3 match the Tab, Semicolon,
            // Comma and Space cases in GetFields.
            cmbDelimit.Items.Add(Resources.Tab);
            cmbDelimit.Items.Add(Resources.Semicolon);
            cmbDelimit.Items.Add(Resources.Comma);
            cmbDelimit.Items.Add(Resources.Space);

            if (fileName != null)
            {
                _fileName = fileName;

                // Preloaded text skips the file read. A delimiter that was not supplied is still
                // computed from that text.
                if (preLoadedContent != null)
                {
                    _allData = preLoadedContent;
                    _delimitXter = preComputedDelimiter ?? ScanDelimiter(preLoadedContent);
                }
                else
                {
                    _allData = ReadFileAndDetermineDelimiter();
                }

                // Event handlers are only hooked in the Load handler, so changing these controls
                // here does not trigger a preview reload.
                cmbDelimit.SelectedItem = _delimitXter;
                cmbDelimit.Visible = !string.IsNullOrEmpty(_delimitXter);
                // Checking radFixed unchecks radDelimit, which the designer had checked by
                // default, so undetected delimiters open in fixed-width mode.
                radFixed.Checked = string.IsNullOrEmpty(_delimitXter);
                numericWidth.Visible = string.IsNullOrEmpty(_delimitXter);
                labelIntro.Text = string.Format(Resources.FileDataType, _delimitXter, string.IsNullOrEmpty(_delimitXter) ? Resources.FixedWidth : Resources.Delimited);
            }
            else
            {
                _fileName = null;
            }

            // This must run before ContainsDSCData, which reads the list this call fills. When no
            // instrument supports import, the list stays empty and the exotherm checkbox stays
            // hidden.
            LoadVariables();
            chkExoDown.Visible = ContainsDSCData();
        }

        /// <summary>
        /// Adapter for the constructor: it throws away the returned text and keeps only the
        /// delimiter display string.
        /// </summary>
        private static string ScanDelimiter(string data)
        {
            string _;
            DetermineDelimiterFromContent(data, out _);
            return _;
        }

        private void LoadVariables()
        {
            // The preview headers and the import both depend on the running app exposing an
            // instrument that supports data import. Without one, nothing is loaded here.
            var app = MainApp.App as IHasInstrument;
            if (app?.Instrument is IInstrumentDataImportSupport support)
            {
                _variableGuidList = support.AllowedVariablesForImport;
                // User-defined variables are appended after the instrument's allowed variables, so
                // they also appear as column header choices.
                foreach (Variable variable in VariablesManager.Instance.GetVariables(VariableType.UserDefined))
                {
                    _variableGuidList.Add(variable.Id);
                }
                dgPreview.SetHeaderDataSource(_variableGuidList);
            }
        }

        /// <summary>
        /// Reads the whole file as text and stores the detected delimiter in _delimitXter as a side
        /// effect. It returns the text, or an empty string when the reader gives null.
        /// </summary>
        private string ReadFileAndDetermineDelimiter()
        {
            string fileContents;
            // FileShare.ReadWrite lets the file be read while another process still has it open
            // for writing. SequentialScan and the 64 KB buffers suit a single front-to-back read.
            using (var stream = new FileStream(
                _fileName,
                FileMode.Open,
                FileAccess.Read,
                FileShare.ReadWrite,
                bufferSize: 65536,
                FileOptions.SequentialScan))
            using (var reader = new StreamReader(stream, System.Text.Encoding.UTF8, detectEncodingFromByteOrderMarks: true, bufferSize: 65536))
            {
                fileContents = reader.ReadToEnd();
            }

            // The scan writes straight into the field through the out parameter. The text is not
            // changed.
            DetermineDelimiterFromContent(fileContents, out _delimitXter);

            return fileContents ?? string.Empty;
        }

        /// <summary>
        /// Determines the delimiter of the text in a single pass over its lines.
        /// Every line gets a winner (the candidate with the most occurrences, ties going to
        /// the one that appears first); the candidate that wins the most lines is the delimiter.
        /// Commas count as decimal separators only when every comma in the file sits between
        /// digits.
        /// </summary>
        /// <param name="data">The text to scan.</param>
        /// <param name="delimiter">The display text of the delimiter, or empty for fixed width.</param>
        /// <param name="ct">Cancels the scan.</param>
        /// <returns>The scanned text.</returns>
        internal static string DetermineDelimiterFromContent(
            string data,
            out string delimiter,
            CancellationToken ct = default)
        {
            // Trivial / edge cases
            if (string.IsNullOrEmpty(data))
            {
                // An empty or null input yields no delimiter, which leads the dialog to
                // fixed-width mode.
                delimiter = string.Empty;
                return data ?? string.Empty;
            }

            // These three totals span the whole file and are shared by all calls to
            // ClassifyLineRange. They decide once whether commas are only decimal separators.
            bool hasDelimiterStyleComma = false;
            int totalCommas = 0;
            int decimalStyleCommas = 0;

            // ---- Pass 1: per-line classification. ----
            var lines = new List<LineDelimCounts>();
            // Splits the text into line ranges without allocating substrings. Each line is
            // classified as it is found.
            int dataLen = data.Length;
            int t = 0;
            do
            {
                // Cancellation is checked once per line, so a long file can be abandoned between
                // lines.
                ct.ThrowIfCancellationRequested();

                int iLineStart = t;
                // Stops at either '\n' or '\r', so Unix, old Mac and Windows line endings are all
                // handled.
                while (t < dataLen && data[t] != '\n' && data[t] != '\r')
                {
                    t++;
                }
                int iLineEnd = t;
                // Empty lines are classified too. They have no candidates, so they later give '\0'
                // and win nothing.
                lines.Add(
                    ClassifyLineRange(
                        data,
                        iLineStart,
                        iLineEnd,
                        ref hasDelimiterStyleComma,
                        ref totalCommas,
                        ref decimalStyleCommas));

                // Leaving here when the text ends without a terminator prevents reading past the
                // end in the check below.
                if (t >= dataLen)
                {
                    break;
                }

                // Consume the line terminator (\n, \r or \r\n).
                if (data[t++] == '\r' && t < dataLen && data[t] == '\n')
                {
                    // The '\n' of a "\r\n" pair is skipped, so it does not start an extra empty
                    // line. A terminator at the very end of the text ends the loop without adding
                    // an empty final line.
                    t++;
                }
            }
            while (t < dataLen);

            // The file only uses commas as decimal separators.
            bool decimalCommaOnlyFormat = totalCommas > 0
                && decimalStyleCommas == totalCommas
                && !hasDelimiterStyleComma;

            // ---- Pass 2: per-line winners. ----
            int winnerTab = 0, winnerSemi = 0, winnerComma = 0, winnerSpace = 0;
            // First-win orders start at int.MaxValue so that a candidate that never wins a line
            // loses every tie in PickOverall.
            int wTabOrder = int.MaxValue, wSemiOrder = int.MaxValue;
            int wCommaOrder = int.MaxValue, wSpaceOrder = int.MaxValue;
            // Counts how many distinct candidates have won at least one line so far. Each
            // candidate's order is fixed the first time it wins, giving values 0 to 3.
            int nLineWins = 0;

            // Example: with the lines "a;b;c" and "1;2,3", no comma is between two digits... the
            // second comma is between '2' and '3', but the first line has no comma. Since every
            // comma in the file is decimal-style, the file is decimal-only, and both lines pick
            // ';'. With no tab, comma or space winners, semicolon is chosen.
            for (int k = 0; k < lines.Count; k++)
            {
                // Each line's own winner is computed from its counts. The decimal-only flag can
                // only be known after pass 1 has seen every line.
                char w = PickLineWinner(lines[k], decimalCommaOnlyFormat);
                switch (w)
                {
                    case Tab:
                        if (wTabOrder == int.MaxValue) wTabOrder = nLineWins++;
                        winnerTab++;
                        continue;
                    case Semicolon:
                        if (wSemiOrder == int.MaxValue) wSemiOrder = nLineWins++;
                        winnerSemi++;
                        continue;
                    case Comma:
                        if (wCommaOrder == int.MaxValue) wCommaOrder = nLineWins++;
                        winnerComma++;
                        continue;
                    case Space:
                        if (wSpaceOrder == int.MaxValue) wSpaceOrder = nLineWins++;
                        winnerSpace++;
                        continue;
                    // '\0' (no candidate) -> this line contributes nothing.
                }
            }

            // The candidate that wins the most lines; ties go to the one that won a line first.
            char best = '\0';
            // Starts at 0 so that PickOverall ignores candidates that won no lines. If nothing won
            // any line, best stays '\0' and the default case below gives an empty delimiter.
            int bestValue = 0;
            int bestOrder = int.MaxValue;
            // The calls go in the same order as the combo box items. Ties in line wins are broken
            // by which candidate won a line first, not by the order of these calls.
            PickOverall(
                ref best, ref bestValue, ref bestOrder,
                Tab, winnerTab, wTabOrder);
            PickOverall(
                ref best, ref bestValue, ref bestOrder,
                Semicolon, winnerSemi, wSemiOrder);
            PickOverall(
                ref best, ref bestValue, ref bestOrder,
                Comma, winnerComma, wCommaOrder);
            PickOverall(
                ref best, ref bestValue, ref bestOrder,
                Space, winnerSpace, wSpaceOrder);

            // Converts the winning char into the display string used by the combo box, so the
            // constructor can select it as an item.
            switch (best)
            {
                case Tab:
                    delimiter = Resources.Tab;
                    break;
                case Semicolon:
                    delimiter = Resources.Semicolon;
                    break;
                case Comma:
                    delimiter = Resources.Comma;
                    break;
                case Space:
                    delimiter = Resources.Space;
                    break;
                default:
                    delimiter = string.Empty;
                    break;
            }

            return data;
        }

        /// <summary>
        /// Classify `data[start..end)` into tab/semicolon/comma/space counts and their
        /// first-occurrence orders, ignoring characters inside double quotes.
        /// A comma between two digits (or '.') counts as a decimal-style comma; any other
        /// comma marks the file as using commas as delimiters.
        /// </summary>
        private static LineDelimCounts ClassifyLineRange(string data, int start, int end, ref bool hasDelimiterStyleComma, ref int totalCommas, ref int decimalStyleCommaCount)
        {
            // Orders of -1 mark candidates that do not occur in the line. Every check in
            // PickLineWinner tests these orders for presence.
            LineDelimCounts c = new LineDelimCounts
            {
                TabOrder = -1,
                SemiOrder = -1,
                CommaOrder = -1,
                SpaceOrder = -1
            };
            // Incremented only the first time each candidate is seen, so it never goes above 3 and
            // fits in an sbyte.
            sbyte order = 0;
            bool inQuotes = false;

            for (int t = start; t < end; t++)
            {
                char ch = data[t];
                // Each double quote toggles the quoted state for the rest of the line. A quote
                // that is never closed hides everything after it. The state resets for every line.
                if (ch == '"')
                {
                    inQuotes = !inQuotes;
                    continue;
                }

                if (inQuotes)
                {
                    continue;
                }

                switch (ch)
                {
                    case '\t':
                        if (c.TabOrder < 0) c.TabOrder = order++;
                        c.Tab++;
                        break;
                    case ';':
                        if (c.SemiOrder < 0) c.SemiOrder = order++;
                        c.Semi++;
                        break;
                    case ' ':
                        if (c.SpaceOrder < 0) c.SpaceOrder = order++;
                        c.Space++;
                        break;
                    case ',':
                        if (c.CommaOrder < 0) c.CommaOrder = order++;
                        c.Comma++;
                        // This count goes into the file-wide total. Together with the
                        // decimal-style count, it decides whether decimalCommaOnlyFormat holds.
                        totalCommas++;

                        // Skip horizontal whitespace backward to last non-(space/tab) char.
                        int prevIdx = t - 1;
                        // Spaces and tabs around the comma are skipped, so "1, 2" and "1 ,2" still
                        // compare the digits '1' and '2'.
                        while (prevIdx >= start && (data[prevIdx] == ' ' || data[prevIdx] == '\t'))
                        {
                            prevIdx--;
                        }
                        // Reaching the line start gives a space sentinel, which sets prevSep. A
                        // comma at either edge of the line therefore counts as a delimiter-style
                        // comma.
                        char prevChar = prevIdx >= start ? data[prevIdx] : ' ';

                        // Skip horizontal whitespace forward to next non-(space/tab) char.
                        int nextIdx = t + 1;
                        while (nextIdx < end && (data[nextIdx] == ' ' || data[nextIdx] == '\t'))
                        {
                            nextIdx++;
                        }
                        char nextChar = nextIdx < end ? data[nextIdx] : ' ';

                        // After the skip above, a space or tab can only be the edge sentinel, so
                        // these two flags are true only at the start or end of the line.
                        bool prevSep = prevChar == '\t' || prevChar == ' ';
                        bool nextSep = nextChar == '\t' || nextChar == ' ';
                        // A '.' counts like a digit, so ",.5" or "5.,2" patterns also count as
                        // decimal-style.
                        bool prevIsDigit = char.IsDigit(prevChar) || prevChar == '.';
                        bool nextIsDigit = char.IsDigit(nextChar) || nextChar == '.';

                        // Examples: in "1,5" the comma is decimal-style; in "a,b" or ",5" it is
                        // delimiter-style. One delimiter-style comma anywhere in the file cancels
                        // decimal-only mode.
                        if (prevSep || nextSep)
                        {
                            hasDelimiterStyleComma = true;
                        }
                        else if (prevIsDigit && nextIsDigit)
                        {
                            decimalStyleCommaCount++;
                        }
                        else
                        {
                            hasDelimiterStyleComma = true;
                        }
                        break;
                }
            }

            return c;
        }

        /// <summary>
        /// Picks the winning candidate of one line: the most frequent one, ties going to the
        /// one that appears first. When commas are only decimal separators, commas are left
        /// out and the least frequent remaining candidate wins. A line that has nothing but
        /// commas yields ','; a line without any candidate yields '\0'.
        /// </summary>
        private static char PickLineWinner(LineDelimCounts c, bool decimalCommaOnlyFormat)
        {
            // firstOcc starts above every real order (0 to 3), so the first present candidate
            // always wins the tie check against it.
            char best = '\0';
            sbyte firstOcc = 127;

            // In decimal-only files, commas are never candidates and the rarest remaining
            // separator wins. Example: "1,5 2,5;3" has one space (order 1) and one semicolon
            // (order 2); they tie at 1, and the space wins because it appeared first.
            if (decimalCommaOnlyFormat)
            {
                // Starts at int.MaxValue so the first present candidate is always taken as the
                // least frequent one so far.
                int total = int.MaxValue;

                if (c.TabOrder >= 0 && (c.Tab < total || c.Tab == total && c.TabOrder < firstOcc))
                {
                    best = Tab;
                    total = c.Tab;
                    firstOcc = c.TabOrder;
                }
                if (c.SemiOrder >= 0 && (c.Semi < total || c.Semi == total && c.SemiOrder < firstOcc))
                {
                    best = Semicolon;
                    total = c.Semi;
                    firstOcc = c.SemiOrder;
                }

                if (c.SpaceOrder >= 0 && (c.Space < total || c.Space == total && c.SpaceOrder < firstOcc))
                {
                    best = Space;
                    total = c.Space;
                    firstOcc = c.SpaceOrder;
                }
            }
            else
            {
                // Starting at 0 means the first present candidate always wins, because its count
                // is at least 1. Later candidates replace it only with a higher count or an equal
                // count that appeared earlier.
                int total = 0;
                if (c.TabOrder >= 0)
                {
                    if (c.Tab > total || c.Tab == total && c.TabOrder < firstOcc)
                    {
                        best = Tab;
                        total = c.Tab;
                        firstOcc = c.TabOrder;
                    }
                }

                if (c.SemiOrder >= 0)
                {
                    if (c.Semi > total || c.Semi == total && c.SemiOrder < firstOcc)
                    {
                        best = Semicolon;
                        total = c.Semi;
                        firstOcc = c.SemiOrder;
                    }
                }

                if (c.CommaOrder >= 0)
                {
                    if (c.Comma > total || c.Comma == total && c.CommaOrder < firstOcc)
                    {
                        best = Comma;
                        total = c.Comma;
                        firstOcc = c.CommaOrder;
                    }
                }

                if (c.SpaceOrder >= 0)
                {
                    if (c.Space > total || c.Space == total && c.SpaceOrder < firstOcc)
                    {
                        best = Space;
                        total = c.Space;
                        firstOcc = c.SpaceOrder;
                    }
                }
            }

            // Only reachable in decimal-only mode, for a line whose only candidate is a comma,
            // such as "1,5". That line is then counted as a comma win.
            if (best == '\0' && c.CommaOrder >= 0)
            {
                best = Comma;
            }

            return best;
        }

        /// <summary>
        /// Replaces the current best candidate when the given one won more lines, or as many
        /// lines but earlier.
        /// </summary>
        private static void PickOverall(
            ref char best,
            ref int bestVal,
            ref int bestOrder,
            char key,
            int val,
            int order)
        {
            // Candidates that won no line can never be chosen, even when all others also have 0.
            if (val <= 0)
            {
                return;
            }

            // Example: tab and comma each win 3 lines, and comma won the first of them (order 0
            // against 1), so comma replaces tab.
            if (val > bestVal
                || val == bestVal && order < bestOrder)
            {
                best = key;
                bestVal = val;
                bestOrder = order;
            }
        }

        // ---------------------------------------------------------------
        // DTO for one line's per-key tallies.
        // ---------------------------------------------------------------
        private struct LineDelimCounts
        {
            /// <summary>
            /// Number of occurrences of each candidate outside quotes on one line.
            /// </summary>
            public int Tab, Semi, Comma, Space;
            /// <summary>
            /// Order of each candidate's first occurrence on the line, from 0 to 3, or -1 when
            /// absent. Used to break ties between equal counts.
            /// </summary>
            public sbyte TabOrder, SemiOrder, CommaOrder, SpaceOrder;
        }

        private void TextLoadUI_Load(object sender, EventArgs e)
        {
            // Handlers are attached here and not in the constructor. This keeps the preview from
            // being rebuilt while the constructor sets the initial radio and combo values.
            cmbDelimit.SelectedIndexChanged += CmbDelimiOnSelectedIndexChanged;
            numHeaderRow.ValueChanged += numHeaderRow_ValueChanged;
            radDelimit.CheckedChanged += radDelimit_CheckedChanged;
            radFixed.CheckedChanged += radFixed_CheckedChanged;
            dgPreview.VariableChange += dgPreview_VariableChange;
            chkConsec.CheckedChanged += chkConsec_CheckedChanged;

            // The preview must be loaded before the defaults are applied, because templates and
            // settings map onto the columns the preview creates.
            PerformLoadSetup();
            // Fits the combo box to its widest localized item.
            cmbDelimit.Width = DropDownWidth(cmbDelimit);
            // A template is saved per file extension, so saving needs a file name with a non-empty
            // normalized extension.
            buttonSaveAsTemplate.Enabled = !string.IsNullOrEmpty(_fileName) &&
                                           !string.IsNullOrEmpty(TextImportExtensionTemplates.NormalizeExtension(Path.GetExtension(_fileName)));
        }

        /// <summary>
        /// Sets up the load stuff.
        /// </summary>
        internal void PerformLoadSetup()
        {
            // Parses the text into the grid and sets _numberOfColumns, then applies the template
            // or saved mappings. Both the Load handler and headless callers rely on this order.
            LoadPreview();
            SetUserDefault();
        }

        /// <summary>
        /// Headless import: if the mappings are clean, imports without showing the dialog.
        /// </summary>
        internal bool TryImportDirectly(out IResultsFile resultsFile)
        {
            // Returns false instead of prompting when a variable is mapped to more than one column
            // or some columns are unmapped. Any exception also yields false with a null results
            // file. The preview must be loaded first; otherwise _numberOfColumns is 0 and
            // LoadRecords maps nothing.
            resultsFile = null;
            try
            {
                if (dgPreview.HasDuplicateVariableMappings() || dgPreview.AnyColumnLeftBehind())
                {
                    return false;
                }

                LoadRecords();
                resultsFile = _resultsFile;
                return resultsFile != null;
            }
            catch
            {
                return false;
            }
        }

        private void buttonSaveAsTemplate_Click(object sender, EventArgs e)
        {
            // Same check as the one that enables the button. It guards against a file with no
            // usable extension.
            string extension = TextImportExtensionTemplates.NormalizeExtension(Path.GetExtension(_fileName));
            if (string.IsNullOrEmpty(extension))
            {
                return;
            }

            // The user picks a name and whether this template becomes the extension's default.
            // Anything but OK cancels without saving.
            var (result, templateName, setAsDefault) = SaveTemplateDialog.Show(this, extension);
            if (result != DialogResult.OK)
            {
                return;
            }

            int colCount = dgPreview.ColumnCount;
            var columnVariables = new OrderedDictionary(colCount);
            var columnUnits = new OrderedDictionary(colCount);
            var columnWidth = new OrderedDictionary(colCount);
            // Only visible columns are stored, keyed by their column index. ApplyTemplate later
            // reads the keys back as indices.
            for (int i = 0; i < colCount; i++)
            {
                if (dgPreview.IsColumnVisible(i))
                {
                    columnVariables.Add(i, dgPreview.GetColumnGuid(i));
                    columnUnits.Add(i, dgPreview.UnitOfVariable(i));
                    columnWidth.Add(i, dgPreview.GetColumnWidth(i));
                }
            }

            var template = new TextImportTemplate
            {
                ColumnVariables = columnVariables,
                ColumnUnits = columnUnits,
                ColumnWidth = columnWidth,
                HeaderRow = (int)numHeaderRow.Value,
                StartRow = (int)numHeaderRow.Value + 1,
                TreatConsecutiveDelimitersAsOne = chkConsec.Checked,
                IsDelimited = radDelimit.Checked,
                DelimiterIndex = cmbDelimit.SelectedIndex >= 0 ? cmbDelimit.SelectedIndex : 0,
                FixedWidth = (int)numericWidth.Value
            };

            bool success = TextImportExtensionTemplates.SaveTemplate(extension, templateName, template, setAsDefault);
            if (success)
            {
                MessageBox.Show(this, Resources.SaveTemplateSuccess, Resources.TriosCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(this, Resources.SaveTemplateFailed, Resources.TriosCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void chkConsec_CheckedChanged(object sender, EventArgs e)
        {
            // The field must be updated before LoadPreview, because GetFields reads it to choose
            // the split option.
            _treatConsecutiveDelimitersAsOne = chkConsec.Checked;
            LoadPreview();
            EnableFinish();
        }

        private int DropDownWidth(ComboBox comboBox)
        {
            var maxWidth = 0;
            foreach (var item in comboBox.Items)
            {
                var textWidth = TextRenderer.MeasureText(item.ToString(), comboBox.Font).Width;
                if (textWidth > maxWidth)
                {
                    maxWidth = textWidth;
                }
            }

            // The extra 20 pixels leave room for the drop-down arrow beside the longest item text.
            return maxWidth + 20;
        }

        private void dgPreview_VariableChange(object sender, EventArgs e)
        {
            // Changing a column's variable can change whether a column is selected, so the OK
            // button state is re-evaluated.
            EnableFinish();
        }

        private void SetUserDefault()
        {
            // If we have a template from extension defaults, apply it
            if (_initialTemplate != null)
            {
                // Precedence is: the caller's template, then the extension's default template,
                // then the global saved settings.
                ApplyTemplate(_initialTemplate);
            }
            else
            {
                // Fall back to per-extension config, then global settings
                string extension = !string.IsNullOrEmpty(_fileName)
                    ? TextImportExtensionTemplates.NormalizeExtension(Path.GetExtension(_fileName))
                    : null;

                TextImportTemplate extensionTemplate = !string.IsNullOrEmpty(extension)
                    ? TextImportExtensionTemplates.GetDefaultTemplateForExtension(extension)
                    : null;

                if (extensionTemplate != null)
                {
                    ApplyTemplate(extensionTemplate);
                }
                else
                {
                    ApplyGlobalSettings();
                }
            }

            // This runs after any template or settings have been applied, so it only fills columns
            // that are still unmapped.
            InitializeColumnHeaders();
            // Restores the checkbox that decides, on OK, whether the current mappings are written
            // back to settings.
            chkSettings.Checked = Settings.Default.SaveColumnSettings;
        }

        private void ApplyTemplate(TextImportTemplate template)
        {
            // Keys may be stored as ints, longs or strings, so they go through TryGetColumnIndex.
            // Entries that cannot be used are skipped, so a partly unusable template still
            // applies.
            if (template.ColumnVariables != null)
            {
                foreach (DictionaryEntry var in template.ColumnVariables)
                {
                    if (!TryGetColumnIndex(var.Key, out int columnIndex))
                    {
                        continue;
                    }

                    Guid variableGuid;
                    try
                    {
                        // A value that is not a boxed Guid, including null, throws here and the
                        // entry is skipped.
                        variableGuid = (Guid)var.Value;
                    }
                    catch (InvalidCastException)
                    {
                        continue;
                    }

                    // Only variables still offered by the current instrument or user list are
                    // applied. The empty Guid is let through so it can clear a column.
                    if (!_variableGuidList.Contains(variableGuid) && variableGuid != default(Guid))
                    {
                        continue;
                    }

                    // Templates saved from a wider file may name columns that this file does not
                    // have. Those entries are ignored.
                    if (columnIndex < dgPreview.ColumnCount)
                    {
                        dgPreview.SetColumnVariable(columnIndex, var.Value?.ToString() ?? default(Guid).ToString());
                    }
                }

                // Units are only applied inside the ColumnVariables block, so a template without
                // variable mappings also applies no units.
                if (template.ColumnUnits != null)
                {
                    foreach (DictionaryEntry unit in template.ColumnUnits)
                    {
                        if (unit.Value != null && TryGetColumnIndex(unit.Key, out int columnIndex) &&
                            columnIndex < dgPreview.ColumnCount && dgPreview.IsColumnValidForImport(columnIndex))
                        {
                            dgPreview.SetColumnUnit(columnIndex, unit.Value.ToString());
                        }
                    }
                }
            }

            if (template.ColumnWidth != null)
            {
                foreach (DictionaryEntry colWidth in template.ColumnWidth)
                {
                    // Widths need an integer value of at least 0 and a column index within the
                    // grid. Anything else is skipped.
                    if (TryGetColumnIndex(colWidth.Key, out int colIndex) && TryGetInt(colWidth.Value, out int width) &&
                        colIndex >= 0 && colIndex < dgPreview.ColumnCount && width >= 0)
                    {
                        dgPreview.SetColumnWidth(colIndex, width);
                    }
                }
            }

            // The header row can be no later than the last record. Example: a template with header
            // row 10 on a 4-record file sets 4. A header row of 0 or less leaves the current value
            // unchanged.
            int maxRows = Math.Max(1, dgPreview.NumberOfTotalRecords());
            numHeaderRow.Maximum = maxRows;
            if (template.HeaderRow > 0)
            {
                int headerRow = Math.Max(1, Math.Min(template.HeaderRow, (int)numHeaderRow.Maximum));
                numHeaderRow.Value = headerRow;
            }

            // Setting this fires chkConsec_CheckedChanged once the Load handler has hooked it,
            // which reloads the preview.
            chkConsec.Checked = template.TreatConsecutiveDelimitersAsOne;
        }

        /// <summary>
        /// Converts a stored dictionary key to a column index. It accepts an int, a long within int
        /// range, or anything whose text parses as an int, and returns false for null.
        /// </summary>
        private static bool TryGetColumnIndex(object key, out int index)
        {
            index = 0;
            if (key == null)
            {
                return false;
            }

            switch (key)
            {
                case int intKey:
                    index = intKey;
                    return true;
                case long longKey:
                    if (longKey >= int.MinValue && longKey <= int.MaxValue)
                    {
                        index = (int)longKey;
                        return true;
                    }
                    break;
            }

            return int.TryParse(key.ToString(), out index);
        }

        /// <summary>
        /// Same conversion as TryGetColumnIndex, used for stored column widths.
        /// </summary>
        private static bool TryGetInt(object value, out int result)
        {
            result = 0;
            if (value == null)
            {
                return false;
            }

            switch (value)
            {
                case int intValue:
                    result = intValue;
                    return true;
                case long longValue:
                    if (longValue >= int.MinValue && longValue <= int.MaxValue)
                    {
                        result = (int)longValue;
                        return true;
                    }
                    break;
            }

            return int.TryParse(value.ToString(), out result);
        }

        /// <summary>
        /// The saved global mappings are read with direct casts. Keys must be boxed ints and values
        /// must be Guids or ints; other types raise InvalidCastException. There is also no column
        /// range check like the one in ApplyTemplate.
        /// </summary>
        private void ApplyGlobalSettings()
        {
            if (Settings.Default.ColumnVariables != null)
            {
                foreach (DictionaryEntry var in Settings.Default.ColumnVariables)
                {
                    var variableGuid = (Guid)var.Value;
                    // Same rule as in ApplyTemplate: only currently offered variables, or the
                    // empty Guid, are applied.
                    if (!_variableGuidList.Contains(variableGuid) && variableGuid != default(Guid))
                    {
                        continue;
                    }
                    dgPreview.SetColumnVariable((int)var.Key, var.Value.ToString());
                }

                if (Settings.Default.ColumnUnits != null)
                {
                    foreach (DictionaryEntry unit in Settings.Default.ColumnUnits)
                    {
                        if (unit.Value != null && dgPreview.IsColumnValidForImport((int)unit.Key))
                        {
                            dgPreview.SetColumnUnit((int)unit.Key, unit.Value.ToString());
                        }
                    }
                }
            }

            if (Settings.Default.ColumnWidth != null)
            {
                foreach (DictionaryEntry colWidth in Settings.Default.ColumnWidth)
                {
                    dgPreview.SetColumnWidth((int)colWidth.Key, (int)colWidth.Value);
                }
            }

            chkConsec.Checked = Settings.Default.boolTreatConsecDelimitersAsOne;
        }

        private void TextLoadUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Settings are only written when the dialog closes with OK. Cancel and the window
            // close box leave them as they were.
            if (DialogResult == DialogResult.OK)
            {
                Settings.Default.SaveColumnSettings = chkSettings.Checked;

                // The mappings are replaced by those of the visible columns, keyed by index, in
                // the same shape as in buttonSaveAsTemplate_Click. This lets ApplyGlobalSettings
                // read them back next time.
                if (chkSettings.Checked)
                {
                    int colCount = dgPreview.ColumnCount;
                    var columnVariables = new OrderedDictionary(colCount);
                    var columnUnits = new OrderedDictionary(colCount);
                    var columnWidth = new OrderedDictionary(colCount);

                    for (int i = 0; i < colCount; i++)
                    {
                        if (dgPreview.IsColumnVisible(i))
                        {
                            columnVariables.Add(i, dgPreview.GetColumnGuid(i));
                            columnUnits.Add(i, dgPreview.UnitOfVariable(i));
                            columnWidth.Add(i, dgPreview.GetColumnWidth(i));
                        }
                    }
                    Settings.Default.ColumnVariables = columnVariables;
                    Settings.Default.ColumnUnits = columnUnits;
                    Settings.Default.ColumnWidth = columnWidth;
                    Settings.Default.boolTreatConsecDelimitersAsOne = chkConsec.Checked;
                }
                // The checkbox value itself is saved even when it is unchecked, so the choice is
                // remembered.
                Settings.Default.Save();
            }

            // Runs on every close, so that the handlers attached in the Load handler do not fire
            // during teardown.
            UnhookEvents();
        }

        private void UnhookEvents()
        {
            cmbDelimit.SelectedIndexChanged -= CmbDelimiOnSelectedIndexChanged;
            numHeaderRow.ValueChanged -= numHeaderRow_ValueChanged;
            radDelimit.CheckedChanged -= radDelimit_CheckedChanged;
            radFixed.CheckedChanged -= radFixed_CheckedChanged;
            dgPreview.VariableChange -= dgPreview_VariableChange;
            chkConsec.CheckedChanged -= chkConsec_CheckedChanged;
        }
        private void numHeaderRow_ValueChanged(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // The grid re-reads which row is the header without re-parsing the text.
            dgPreview.UpdateView((int)numHeaderRow.Value);
            EnableFinish();
            Cursor = Cursors.Default;
        }

        private void EnableFinish()
        {
            // OK requires at least one preview row and at least one column mapped to a variable.
            buttonOk.Enabled = dgPreview.RowCount > 0 && dgPreview.OneColumnSelected;
        }

        private void CmbDelimiOnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            // A new delimiter can change the number of columns, so the rows are re-parsed and the
            // defaults are mapped onto them again.
            LoadPreview();
            SetUserDefault();
            EnableFinish();
        }

        private void InitializeColumnHeaders()
        {
            // Columns with no mapping get the empty Guid, which the existing comment below treats
            // as nothing chosen.
            for (int i = 0; i < dgPreview.ColumnCount; i++)
            {
                if (dgPreview.IsColumnNull(i))
                {
                    // Empty assignment indicates nothing chosen in the combobox
                    dgPreview.SetColumnVariable(i, default(Guid).ToString());
                }
            }
        }

        private void LoadPreview(bool loadColumns = true)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Rows that yield no fields are left out. The column count is the widest row, so
                // shorter rows leave trailing cells empty in the grid.
                var fields = new List<string[]>();
                int maxFields = 0;
                IEnumerable<string> allData = GetAllData();
                if (allData != null)
                {
                    foreach (var record in allData)
                    {
                        if (GetFields(record, out var lineDelimitedRecord) && lineDelimitedRecord.Length > 0)
                        {
                            fields.Add(lineDelimitedRecord);

                            if (lineDelimitedRecord.Length > maxFields)
                            {
                                maxFields = lineDelimitedRecord.Length;
                            }
                        }
                    }
                }
                _numberOfColumns = maxFields;
                dgPreview.LoadData(_numberOfColumns, fields, (int)numHeaderRow.Value);
            }
            catch (Exception ex)
            {
                // A parse failure is reported without a dialog. The finally block still resets the
                // header-row limits and the OK button.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 14500, Resources.MalformedLine, ex, false);
            }
            finally
            {
                // The header row can never exceed the record count. Example: with 3 records and a
                // current value of 5, the value drops to 3.
                numHeaderRow.Maximum = Math.Max(1, dgPreview.NumberOfTotalRecords());
                if (numHeaderRow.Value > numHeaderRow.Maximum)
                {
                    numHeaderRow.Value = numHeaderRow.Maximum;
                }
                Cursor = Cursors.Default;
                EnableFinish();
            }
        }

        private IEnumerable<string> GetAllData()
        {
            if (!string.IsNullOrEmpty(_allData))
            {
                // Splitting on both '\r' and '\n' with RemoveEmptyEntries keeps "\r\n" from making
                // empty rows, and it also drops blank lines. The header row number and the rows
                // skipped by LoadRecords therefore count only non-empty lines.
                return _allData.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            }
            return null;
        }

        /// <summary>
        /// Splits one record according to the current mode. It returns false for an empty record or
        /// when no fields result.
        /// </summary>
        private bool GetFields(string record, out string[] fields)
        {
            fields = null;
            if (string.IsNullOrEmpty(record))
            {
                return false;
            }

            if (radDelimit.Checked)
            {
                // Example: "a,,b" gives ["a","","b"] normally and ["a","b"] when consecutive
                // delimiters are treated as one.
                StringSplitOptions splitOption = _treatConsecutiveDelimitersAsOne ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None;
                // The combo box index follows the item order set in the constructor. An unselected
                // box (-1) falls to the default case and splits on tab.
                switch (cmbDelimit.SelectedIndex)
                {
                    case 0:
                        fields = record.Split(new[] { Tab }, splitOption);
                        break;
                    case 1:
                        fields = record.Split(new[] { Semicolon }, splitOption);
                        break;
                    case 2:
                        // The quote-aware split is only used when the line has quotes and the
                        // current culture writes decimals with a comma. Example: "1,5","2,5" gives
                        // 1,5 and 2,5. This path ignores the consecutive-delimiter option and
                        // drops a trailing empty field.
                        if (record.Contains("\"") &&
                            Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator == Comma.ToString(CultureInfo.InvariantCulture))
                        {
                            // Quoted values may hold decimal commas: split only on commas outside quotes.
                            var quotedFields = new List<string>();
                            var current = new StringBuilder();
                            bool inQuotes = false;
                            foreach (char ch in record)
                            {
                                if (ch == '"')
                                {
                                    inQuotes = !inQuotes;
                                }
                                else if (ch == Comma && !inQuotes)
                                {
                                    quotedFields.Add(current.ToString());
                                    current.Clear();
                                }
                                else
                                {
                                    current.Append(ch);
                                }
                            }

                            if (current.Length > 0)
                            {
                                quotedFields.Add(current.ToString());
                            }

                            fields = quotedFields.ToArray();
                        }
                        else
                        {
                            fields = record.Split(new[] { Comma }, splitOption);
                        }
                        break;
                    case 3:
                        fields = record.Split(new[] { Space }, splitOption);
                        break;
                    default:
                        fields = record.Split(new[] { Tab }, splitOption);
                        break;
                }

                for (int i = 0; i < fields.Length; i++)
                {
                    // Quotes are removed after splitting, so they never reach the grid or the
                    // number parser.
                    fields[i] = fields[i].Replace("\"", string.Empty);
                }
            }
            else if (!string.IsNullOrEmpty(_allData))
            {
                int width = (int)numericWidth.Value;
                // Ceiling division. Example: a 7-character record with width 3 gives 3 fields:
                // "abc", "def" and "g".
                int fieldCount = record.Length % width == 0 ? record.Length / width : record.Length / width + 1;
                fields = new string[fieldCount];
                using (var reader = new StringReader(record))
                {
                    for (int i = 0; i < fieldCount; i++)
                    {
                        // The last chunk may be shorter than the width. Only the characters
                        // actually read are kept.
                        var buffer = new char[width];
                        int read = reader.Read(buffer, 0, width);
                        fields[i] = new string(buffer, 0, read);
                    }
                }
            }

            return fields != null && fields.Any();
        }

        private void radDelimit_CheckedChanged(object sender, EventArgs e)
        {
            // This handler fires on both check and uncheck, because checking radFixed unchecks
            // this button. The controls below are toggled in both cases.
            if (radDelimit.Checked)
            {
                LoadPreview();
                SetUserDefault();
                if (cmbDelimit.SelectedIndex == -1)
                {
                    // Switching back to delimited mode after a fixed-width start selects tab when
                    // no delimiter was chosen.
                    cmbDelimit.SelectedIndex = 0;
                }
            }
            cmbDelimit.Visible = radDelimit.Checked;
            numericWidth.Visible = !radDelimit.Checked;
            chkConsec.Enabled = radDelimit.Checked;
            EnableFinish();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Clearing the results makes GetResultsFile return null after cancel.
            _resultsFile = null;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void radFixed_CheckedChanged(object sender, EventArgs e)
        {
            // Reacts only to being checked. The visibility changes for the switch happen in
            // radDelimit_CheckedChanged.
            if (radFixed.Checked)
            {
                LoadPreview();
                EnableFinish();
            }
        }

        /// <summary>
        /// Hooked in the designer, so every width change re-parses all records.
        /// </summary>
        private void numericWidth_ValueChanged(object sender, EventArgs e)
        {
            LoadPreview();
            EnableFinish();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // When the user declines a prompt, the dialog stays open for the mappings to be
            // corrected.
            if (!ConfirmImportProceed())
            {
                Cursor = Cursors.Default;
                return;
            }

            Cursor = Cursors.WaitCursor;
            // The records are built before DialogResult is set, so the closing handler already
            // sees OK and saves settings afterwards.
            LoadRecords();
            DialogResult = DialogResult.OK;
            Close();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Confirms duplicate mappings (loss warning) or import ‘only mapped columns’ (yes/no).
        /// </summary>
        private bool ConfirmImportProceed()
        {
            // Two prompts run in order, and either one can stop the import. Each prompt also
            // receives a callback that gets its default answer from the registered default-result
            // provider.
            if (dgPreview.HasDuplicateVariableMappings())
            {
                if (TAMessageBox.Show(this, "TRIOS", dgPreview.BuildDuplicateVariableMappingsMessage(),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                        .Get<ICommon_TextImport_ModalDialogDefaultResultProvider>()
                        .TextImport_TextLoadUI_DuplicateVariableMappingsConfirmation()) != DialogResult.Yes)
                {
                    return false;
                }
            }

            if (dgPreview.AnyColumnLeftBehind())
            {
                if (TAMessageBox.Show(this, "TRIOS", Resources.ImportOnlyColumnsWithVariables,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                        .Get<ICommon_TextImport_ModalDialogDefaultResultProvider>()
                        .TextImport_TextLoadUI_ImportOnlyColumnsWithVariablesConfirmation()) != DialogResult.Yes)
                {
                    return false;
                }
            }

            return true;
        }

        private void LoadRecords()
        {
            var fields = new List<string[]>();
            // Counts the non-empty lines from 1. Only lines after the header row are imported;
            // with header row 1, import starts at the second line.
            int rowCount = 1;
            if (_numberOfColumns > 0)
            {
                IEnumerable<string> allData= GetAllData();
                if(allData!=null)
                {
                    foreach(var record in allData)
                    {
                        if (rowCount >= (int)numHeaderRow.Value + 1)
                        {
                            // Rows with more fields than the grid has columns are skipped
                            // entirely.
                            if (GetFields(record, out var aFields) && dgPreview.ColumnCount > 0 && aFields.Length <= dgPreview.ColumnCount)
                            {
                                fields.Add(aFields);
                            }
                        }
                        rowCount++;
                    }
                }
            }

            var app = MainApp.App as IHasInstrument;
            if(app?.Instrument is IInstrumentDataImportSupport support)
            {
                // The instrument creates the results file, and the data goes into a single new
                // zone.
                if ((_resultsFile = support.CreateResultsFileForImport()) != null)
                {
                    var resultsZone = _resultsFile.AddZone();
                    var columns = new Dictionary<int, Variable>();
                    var colValSettings = new Dictionary<int, ValueSettings>();
                    var matrixVariables = new List<Guid>();
                    for (int i = 0; i < _numberOfColumns; i++)
                    {
                        // Only columns the preview marks as valid for import are used. Each one
                        // gets its variable and unit settings, keyed by column index.
                        if (dgPreview.IsColumnValidForImport(i))
                        {
                            Guid selectedVariable = dgPreview.GetColumnGuid(i);
                            // A variable mapped to several columns is added to the matrix only
                            // once. Each of those columns then writes into the same variable.
                            if (!resultsZone.Matrix.ContainsVariable(selectedVariable))
                            {
                                resultsZone.Matrix.AddVariable(selectedVariable);
                            }
                            var var = VariablesManager.Instance.FindVariable(selectedVariable);
                            columns.Add(i, var);
                            colValSettings.Add(i, dgPreview.GetColumnUnitValueSettings(i, var));
                            matrixVariables.Add(selectedVariable);
                        }
                    }

                    // Receives one entry per imported column, so a variable mapped twice appears
                    // twice in this list.
                    support.SetProcedureAndRampTypeForImport(resultsZone, matrixVariables);
                    if (resultsZone.Matrix.VariableCount > 0)
                    {
                        int rows = fields.Count();
                        // The matrix gets all rows at once before any value is set.
                        resultsZone.Matrix.AddPoint(rows);
                        for (int rowInx = 0; rowInx < rows; rowInx++)
                        {
                            for (int colInx = 0; colInx < _numberOfColumns; colInx++)
                            {
                                if (columns.ContainsKey(colInx))
                                {
                                    string data = string.Empty;
                                    // A row shorter than the column count gives an empty string
                                    // for the missing cells, which is stored as NaN.
                                    if (fields[rowInx].Count() >= colInx + 1)
                                    {
                                        data = fields[rowInx][colInx];
                                    }

                                    if (colValSettings[colInx].IsUndefined)
                                    {
                                        // Columns without unit settings are stored exactly as
                                        // parsed.
                                        double value = GetDataValue(data);
                                        resultsZone.Matrix.SetValue(columns[colInx].Id, rowInx, value, FromExperiment.Yes);
                                    }
                                    else
                                    {
                                        Variable var = columns[colInx];
                                        ValueSettings colValSetts = colValSettings[colInx];
                                        double value = GetDataValue(data);
                                        double SIValue;
                                        // Values in a column whose unit reads "N.m" are stored
                                        // without conversion. Other units are converted from the
                                        // display unit using the app's variable preferences.
                                        if (dgPreview.UnitOfVariable(colInx) == "N.m")
                                        {
                                            SIValue = value;
                                        }
                                        else 
                                        {
                                            SIValue = var.ConvertFromDisplay(value, colValSetts, (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences);
                                        }
                                        resultsZone.Matrix.SetValue(var.Id, rowInx, SIValue, FromExperiment.Yes);
                                    }
                                }
                            }
                        }
                    }

                    // When the exotherm checkbox is shown, its state is stored as a scalar on a
                    // newly created default sample of the zone's file.
                    if (ContainsDSCData())
                    {
                        _resultsFile.GetZone(resultsZone.Id).File.CreateDefaultSample();
                        _resultsFile.GetZone(resultsZone.Id).File.Sample.ScalarPool.MainBucket.Add(ScalarIds.IsExothermDown);
                        _resultsFile.GetZone(resultsZone.Id).File.Sample.ScalarPool.GetScalar(ScalarIds.IsExothermDown).SetValue(chkExoDown.Checked);
                        _resultsFile.GetZone(resultsZone.Id).File.Sample.ScalarPool.GetScalar(ScalarIds.IsExothermDown).GetBool();
                    }
                }
            }
        }

        private double GetDataValue(string value)
        {
            // Parses with the current culture. Empty or unparseable text becomes NaN, so a bad
            // cell does not stop the import.
            return double.TryParse(value, out var parsedValue) ? parsedValue : double.NaN;
        }

        /// <summary>
        /// Suppresses the Enter key in the numeric up-down controls.
        /// </summary>
        private void NumericUpDownSuppressEnter_KeyDown(object sender, KeyEventArgs e)
        {
            // SuppressKeyPress keeps the Enter key from being passed on any further, so pressing
            // it in a numeric box does not act beyond the box.
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                e.Handled = true;
            }
        }

        private bool ContainsDSCData()
        {
            // Decides whether the exotherm checkbox is shown and whether LoadRecords adds the
            // exotherm scalar.
            return _variableGuidList != null && _variableGuidList.Contains(HeatFlow);
        }

        /// <summary>
        /// Returns the results file.
        /// </summary>
        public IResultsFile GetResultsFile
        {
            get
            {
                // Null after cancel. After OK it holds the file LoadRecords created. Before any
                // import, it is the empty file created with the field.
                return _resultsFile;
            }
        }

        /// <summary>
        /// See <see cref="Form.Dispose(bool)"/>.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container before the base form cleans up its
            // controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextLoadUI));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonSaveAsTemplate = new System.Windows.Forms.Button();
            this.panelIntro = new System.Windows.Forms.FlowLayoutPanel();
            this.labelIntro = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dgPreview = new CalroVex.TextImport.CsvMappingPreviewControl();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.chkConsec = new System.Windows.Forms.CheckBox();
            this.numericWidth = new System.Windows.Forms.NumericUpDown();
            this.cmbDelimit = new System.Windows.Forms.ComboBox();
            this.radFixed = new System.Windows.Forms.RadioButton();
            this.radDelimit = new System.Windows.Forms.RadioButton();
            this.labelHeaderRow = new System.Windows.Forms.Label();
            this.numHeaderRow = new System.Windows.Forms.NumericUpDown();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.pictureHeader = new System.Windows.Forms.PictureBox();
            this.labelHeader = new System.Windows.Forms.Label();
            this.chkSettings = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.chkExoDown = new System.Windows.Forms.CheckBox();
            this.panelIntro.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeaderRow)).BeginInit();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
            this.flowLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // panelIntro
            // 
            resources.ApplyResources(this.panelIntro, "panelIntro");
            this.panelIntro.Controls.Add(this.labelIntro);
            this.panelIntro.Controls.Add(this.label2);
            this.panelIntro.Name = "panelIntro";
            // 
            // labelIntro
            // 
            resources.ApplyResources(this.labelIntro, "labelIntro");
            this.labelIntro.Name = "labelIntro";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.dgPreview);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // dgPreview
            // 
            resources.ApplyResources(this.dgPreview, "dgPreview");
            this.dgPreview.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.dgPreview.Name = "dgPreview";
            this.dgPreview.TabStop = false;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.chkExoDown, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.chkConsec, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.numericWidth, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.cmbDelimit, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.radFixed, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.radDelimit, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelHeaderRow, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.numHeaderRow, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // chkConsec
            // 
            resources.ApplyResources(this.chkConsec, "chkConsec");
            this.tableLayoutPanel1.SetColumnSpan(this.chkConsec, 2);
            this.chkConsec.Name = "chkConsec";
            this.chkConsec.UseVisualStyleBackColor = true;
            // 
            // numericWidth
            // 
            resources.ApplyResources(this.numericWidth, "numericWidth");
            this.numericWidth.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericWidth.Name = "numericWidth";
            this.numericWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericWidth.ValueChanged += new System.EventHandler(this.numericWidth_ValueChanged);
            this.numericWidth.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NumericUpDownSuppressEnter_KeyDown);
            // 
            // cmbDelimit
            // 
            this.cmbDelimit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDelimit.FormattingEnabled = true;
            resources.ApplyResources(this.cmbDelimit, "cmbDelimit");
            this.cmbDelimit.Name = "cmbDelimit";
            // 
            // radFixed
            // 
            resources.ApplyResources(this.radFixed, "radFixed");
            this.radFixed.Name = "radFixed";
            this.radFixed.UseVisualStyleBackColor = true;
            // 
            // radDelimit
            // 
            resources.ApplyResources(this.radDelimit, "radDelimit");
            this.radDelimit.Checked = true;
            this.radDelimit.Name = "radDelimit";
            this.radDelimit.TabStop = true;
            this.radDelimit.UseVisualStyleBackColor = true;
            // 
            // labelHeaderRow
            // 
            resources.ApplyResources(this.labelHeaderRow, "labelHeaderRow");
            this.labelHeaderRow.Name = "labelHeaderRow";
            // 
            // numHeaderRow
            // 
            resources.ApplyResources(this.numHeaderRow, "numHeaderRow");
            this.numHeaderRow.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numHeaderRow.Name = "numHeaderRow";
            this.numHeaderRow.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numHeaderRow.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NumericUpDownSuppressEnter_KeyDown);
            // 
            // panelHeader
            // 
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
            this.panelHeader.BackgroundImage = global::CalroVex.TextImport.Properties.Resources.Header;
            this.tableLayoutPanel2.SetColumnSpan(this.panelHeader, 2);
            this.panelHeader.Controls.Add(this.pictureHeader);
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Name = "panelHeader";
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureHeader, "pictureHeader");
            this.pictureHeader.Name = "pictureHeader";
            this.pictureHeader.TabStop = false;
            // 
            // labelHeader
            // 
            resources.ApplyResources(this.labelHeader, "labelHeader");
            this.labelHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelHeader.Name = "labelHeader";
            // 
            // chkSettings
            // 
            resources.ApplyResources(this.chkSettings, "chkSettings");
            this.chkSettings.Checked = true;
            this.chkSettings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSettings.Name = "chkSettings";
            this.chkSettings.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel2.SetColumnSpan(this.flowLayoutPanel2, 2);
            this.flowLayoutPanel2.Controls.Add(this.panelIntro);
            this.flowLayoutPanel2.Controls.Add(this.groupBox1);
            this.flowLayoutPanel2.Controls.Add(this.groupBox2);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel1, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.chkSettings, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.panelHeader, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel2, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // buttonSaveAsTemplate
            // 
            resources.ApplyResources(this.buttonSaveAsTemplate, "buttonSaveAsTemplate");
            this.buttonSaveAsTemplate.Name = "buttonSaveAsTemplate";
            this.buttonSaveAsTemplate.UseVisualStyleBackColor = true;
            this.buttonSaveAsTemplate.Click += new System.EventHandler(this.buttonSaveAsTemplate_Click);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.buttonSaveAsTemplate);
            this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel1.Controls.Add(this.buttonOk);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // chkExoDown
            // 
            resources.ApplyResources(this.chkExoDown, "chkExoDown");
            this.tableLayoutPanel1.SetColumnSpan(this.chkExoDown, 2);
            this.chkExoDown.Name = "chkExoDown";
            this.chkExoDown.UseVisualStyleBackColor = true;
            // 
            // TextLoadUI
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tableLayoutPanel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextLoadUI";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TextLoadUI_FormClosing);
            this.Load += new System.EventHandler(this.TextLoadUI_Load);
            this.panelIntro.ResumeLayout(false);
            this.panelIntro.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeaderRow)).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Designer container released in Dispose. No component in InitializeComponent is added to
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.PictureBox pictureHeader;
        private System.Windows.Forms.Label labelHeader;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Label labelIntro;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label labelHeaderRow;
        /// <summary>
        /// Header row number, at least 1. LoadPreview and ApplyTemplate cap it at the record count.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numHeaderRow;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// A drop-down list whose item indices 0 to 3 select tab, semicolon, comma or space in
        /// GetFields.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbDelimit;
        private System.Windows.Forms.RadioButton radFixed;
        private System.Windows.Forms.RadioButton radDelimit;
        /// <summary>
        /// Preview grid that holds the parsed rows, the column-to-variable mappings, units and
        /// widths. The import and the settings both read it.
        /// </summary>
        private CsvMappingPreviewControl dgPreview;
        /// <summary>
        /// Fixed-width field size, limited by the designer to 1 to 10 characters.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericWidth;
        /// <summary>
        /// When checked on OK, the current column mappings are saved as the global settings.
        /// </summary>
        private System.Windows.Forms.CheckBox chkSettings;
        private System.Windows.Forms.FlowLayoutPanel panelIntro;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.CheckBox chkConsec;
        /// <summary>
        /// Shown only when ContainsDSCData is true. Its state is written to the exotherm scalar on
        /// import.
        /// </summary>
        private System.Windows.Forms.CheckBox chkExoDown;
        /// <summary>
        /// Enabled by the Load handler only for files with a usable extension.
        /// </summary>
        private System.Windows.Forms.Button buttonSaveAsTemplate;
        #endregion
    }
}
