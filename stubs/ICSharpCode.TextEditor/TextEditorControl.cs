// Stand-in for ICSharpCode.TextEditor (the WinForms code editor control): a plain multiline
// text box with the editor's document calls. There is no syntax colouring: a highlighting
// strategy is only kept by name.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor
{
    public class TextEditorControl : UserControl
    {
        private readonly TextBox _textBox;
        private readonly IDocument _document;

        public TextEditorControl()
        {
            _textBox = new TextBox
            {
                Multiline = true,
                AcceptsReturn = true,
                AcceptsTab = true,
                WordWrap = false,
                ScrollBars = ScrollBars.Both,
                BorderStyle = BorderStyle.None,
                Font = new Font(FontFamily.GenericMonospace, 10f),
                Dock = DockStyle.Fill,
            };
            _textBox.TextChanged += (sender, e) => OnTextChanged(e);
            Controls.Add(_textBox);
            _document = new DefaultDocument(_textBox);
        }

        public IDocument Document => _document;

        public bool IsReadOnly
        {
            get { return _textBox.ReadOnly; }
            set { _textBox.ReadOnly = value; }
        }

        [System.ComponentModel.Browsable(true)]
        public override string Text
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value ?? string.Empty; }
        }
    }
}

namespace ICSharpCode.TextEditor.Document
{
    public interface IHighlightingStrategy
    {
        string Name { get; }
    }

    public interface IDocument
    {
        IHighlightingStrategy HighlightingStrategy { get; set; }
        string TextContent { get; set; }
        UndoStack UndoStack { get; }
        BookmarkManager BookmarkManager { get; }
        void Insert(int offset, string text);
    }

    public static class HighlightingStrategyFactory
    {
        /// <summary>
        /// Keeps only the name and gives no colouring, whereas the library looks up a syntax
        /// definition for the name.
        /// </summary>
        public static IHighlightingStrategy CreateHighlightingStrategy(string name)
        {
            return new NamedHighlightingStrategy(name);
        }

        private sealed class NamedHighlightingStrategy : IHighlightingStrategy
        {
            public NamedHighlightingStrategy(string name)
            {
                Name = name;
            }

            public string Name { get; }
        }
    }

    /// <summary>The undo history of the editor's text box.</summary>
    public class UndoStack
    {
        private readonly TextBoxBase _textBox;

        internal UndoStack(TextBoxBase textBox)
        {
            _textBox = textBox;
        }

        /// <summary>
        /// Clears the text box's undo buffer, which holds one step, not the library's stack of edit
        /// operations.
        /// </summary>
        public void ClearAll()
        {
            _textBox.ClearUndo();
        }
    }

    /// <summary>The line numbers marked in the document.</summary>
    public class BookmarkManager
    {
        private readonly List<int> _lines = new List<int>();

        public void Clear()
        {
            _lines.Clear();
        }
    }

    internal sealed class DefaultDocument : IDocument
    {
        private readonly TextBox _textBox;

        internal DefaultDocument(TextBox textBox)
        {
            _textBox = textBox;
            UndoStack = new UndoStack(textBox);
            BookmarkManager = new BookmarkManager();
        }

        public IHighlightingStrategy HighlightingStrategy { get; set; }

        public string TextContent
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value ?? string.Empty; }
        }

        public UndoStack UndoStack { get; }

        public BookmarkManager BookmarkManager { get; }

        public void Insert(int offset, string text)
        {
            if (offset < 0 || offset > _textBox.TextLength)
                throw new ArgumentOutOfRangeException(nameof(offset));
            _textBox.Text = _textBox.Text.Insert(offset, text ?? string.Empty);
        }
    }
}
