/*
 * Shows a document's Python source in a text editor tab. For Blockly documents the editor is
 * read-only, and its text is regenerated from the blocks each time the view is activated. For
 * other documents the user edits the text freely, and each edit marks the document dirty. initFlag
 * keeps text written by the code itself, at construction and during regeneration, from marking the
 * document dirty.
 */
namespace CalroVex.CommonComponents.UI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Utils;
    using ICSharpCode.TextEditor;
    using ICSharpCode.TextEditor.Document;

    public class PythonTab : DocTabBase
    {
        private TextEditorControl _codeViewer;
        public TextEditorControl CodeViewer
        {
            get { return _codeViewer; }
            set { _codeViewer = value; }
        }

        /// <summary>
        /// False while the code itself writes into the editor; the TextChanged handler marks the
        /// document dirty only when this is true.
        /// </summary>
        bool initFlag = false;

        public const string KeyStr = "VisualMethodBuilder";

        public PythonTab(IAppDoc doc, IAppViewSettings settings): base(doc, settings)
        {
            Title = "Python";
            initFlag = false;
            _codeViewer = new TextEditorControl();
            _codeViewer.TextChanged += _codeViewer_TextChanged;

            if ((doc as ScriptDocBase).IsBlockly)
                _codeViewer.IsReadOnly = true;
            else
                _codeViewer.IsReadOnly = false;

            _codeViewer.Dock = System.Windows.Forms.DockStyle.None;
            _codeViewer.Location = new System.Drawing.Point(0, 0);
            _codeViewer.MinimumSize = new System.Drawing.Size(20, 20);
            _codeViewer.Name = "_codeViewer";
            _codeViewer.Size = new System.Drawing.Size(1192, 584);
            _codeViewer.TabIndex = 0;
            _codeViewer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _codeViewer.BorderStyle = System.Windows.Forms.BorderStyle.None;

            _codeViewer.Document.HighlightingStrategy = HighlightingStrategyFactory.CreateHighlightingStrategy("Python");
            // Setting the initial text raises TextChanged, but initFlag is still false here, so
            // the document stays clean.
            _codeViewer.Text = (Settings as PythonViewSettings).PythonContent;
            this.Controls.Add(_codeViewer);
            this.BackColor = SystemColors.Window;
            this.Name = KeyStr;
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ResumeLayout(false);

            initFlag = true;
        }

        private void _codeViewer_TextChanged(object sender, EventArgs e)
        {
            if (initFlag)
                this.Doc.Dirty = true;
        }

        /// <summary>
        /// Keeps a 10-pixel margin on every side: an 800 by 600 tab places the editor at (10, 10)
        /// with a size of 780 by 580.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            _codeViewer.Location = new System.Drawing.Point(10, 10);
            _codeViewer.Size = new System.Drawing.Size(this.Width-20, this.Height - 20);
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Read-only is lifted only while the text is rewritten. Clearing the undo stack and
        /// bookmarks drops entries tied to the previous text. initFlag is restored to its earlier
        /// value rather than forced to true.
        /// </summary>
        public override void OnViewActivated(bool viewTypeChanged)
        {
            ScriptDocBase doc = Doc as ScriptDocBase;
            if ( doc != null && doc.IsBlockly ) 
            {
                _codeViewer.IsReadOnly = false;
                bool prevInitFlag = initFlag;
                initFlag = false;

                _codeViewer.Document.TextContent = string.Empty;
                _codeViewer.Document.UndoStack.ClearAll();
                _codeViewer.Document.BookmarkManager.Clear();
                _codeViewer.Document.HighlightingStrategy = HighlightingStrategyFactory.CreateHighlightingStrategy("Python");
                _codeViewer.Document.Insert(0, doc.GeneratePythonSourceFromCurrentUIState());
                initFlag = prevInitFlag;

                _codeViewer.IsReadOnly = true;
            }
        }

        public void LoadSettings()
        {
        }


        public static IAppViewSettings CreateDefaultViewSettings()
        {
            var view = new PythonViewSettings();

            return view;
        }

        public override void RefreshFromSettings()
        {
            LoadSettings();
        }

        /// <summary>
        /// For Blockly documents the getter regenerates Python from the blocks instead of reading
        /// the editor. The setter always writes to the editor, which marks the document dirty once
        /// initFlag is true.
        /// </summary>
        public string PythonSource
        {
            get {
                ScriptDocBase doc = Doc as ScriptDocBase;
                if ( doc != null && doc.IsBlockly ) 
                    return doc.GeneratePythonSourceFromCurrentUIState();
                else
                    return _codeViewer.Text;
            }
            set { _codeViewer.Text = value; }
        }

        /// <summary>
        /// After the base handling, calls the document's RefreshViewChanged.
        /// </summary>
        public override void OnViewDeactivated(bool viewTypeChanged)
        {
            base.OnViewDeactivated(viewTypeChanged);

            (Doc as ScriptDocBase).RefreshViewChanged();
        }

        private delegate void NoParametersDelegate();
    }

}
