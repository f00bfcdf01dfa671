// Stand-in for TXTextControl (TX Text Control, a word-processing control): text fields, page
// number fields, application (merge) fields and their collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TXTextControl
{
    /// <summary>A marked piece of text. Before it is added to a collection it only keeps its text.</summary>
    public class TextField
    {
        private string _text = string.Empty;

        public TextField()
        {
            Anchor = new Anchor(false, () => Collection?.Detach(this, true));
        }

        internal Anchor Anchor { get; }
        internal TextFieldCollectionBase Collection { get; set; }
        private bool Attached => Collection != null;

        public int ID { get; set; }
        public string Name { get; set; } = string.Empty;
        public bool Editable { get; set; } = true;
        public bool DoubledInputPosition { get; set; }
        public HighlightMode HighlightMode { get; set; } = HighlightMode.Never;

        /// <summary>1-based position of the first character.</summary>
        public int Start => Attached ? Anchor.Start0 + 1 : 0;

        public int Length => Attached ? Anchor.End0 - Anchor.Start0 : _text.Length;

        public string Text
        {
            get => Attached ? Anchor.Part.GetText(Anchor.Start0, Anchor.End0 - Anchor.Start0) : _text;
            set
            {
                if (Attached)
                    Anchor.Part.Replace(Anchor.Start0, Anchor.End0 - Anchor.Start0, value, Anchor);
                else
                    _text = TextPart.Normalize(value);
            }
        }

        /// <summary>Whether the input position of its part is at or in the field.</summary>
        public bool ContainsInputPosition => Attached && Anchor.Part.Caret >= Anchor.Start0 && Anchor.Part.Caret < Anchor.End0;

        /// <summary>The text to put in when the field is added.</summary>
        internal virtual string InitialText(TextPart part) => _text;

        internal void KeepText(string text) => _text = text;
    }

    /// <summary>A field showing the page number, or the number of pages.</summary>
    public class PageNumberField : TextField
    {
        public bool ShowNumberOfPages { get; set; }
        public int StartNumber { get; set; } = 1;
        public bool ShowActivated { get; set; }

        internal override string InitialText(TextPart part)
        {
            return (ShowNumberOfPages ? part.Document.Pages : StartNumber).ToString();
        }
    }

    /// <summary>A field of a named kind, such as a merge field.</summary>
    public class ApplicationField : TextField
    {
        internal ApplicationField()
        {
        }
    }

    public abstract class TextFieldCollectionBase : IEnumerable
    {
        internal readonly List<TextField> Items = new List<TextField>();

        internal TextFieldCollectionBase(TextPart part)
        {
            Part = part;
        }

        internal TextPart Part { get; }

        public int Count => Items.Count;

        /// <summary>Enumerates a copy, so fields can be removed while enumerating.</summary>
        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();

        /// <summary>Puts the field's text in at the input position and the input position after it.</summary>
        internal bool Insert(TextField field)
        {
            if (field == null || field.Collection != null)
                return false;
            int position = Part.Caret;
            string text = TextPart.Normalize(field.InitialText(Part));
            Part.Replace(position, 0, text);
            field.Anchor.Start0 = position;
            field.Anchor.End0 = position + text.Length;
            Part.Add(field.Anchor);
            field.Collection = this;
            Items.Add(field);
            Part.SetSelection(position + text.Length, 0);
            return true;
        }

        /// <summary>Takes the field out; its text stays in the document when keepText is true.</summary>
        internal bool Detach(TextField field, bool keepText)
        {
            if (field == null || field.Collection != this)
                return false;
            string text = field.Text;
            Items.Remove(field);
            Part.Remove(field.Anchor);
            field.Collection = null;
            field.KeepText(text);
            if (!keepText)
                Part.Replace(field.Anchor.Start0, field.Anchor.End0 - field.Anchor.Start0, string.Empty);
            return true;
        }

        protected TextField ItemAtInputPosition() => Items.FirstOrDefault(f => f.ContainsInputPosition);
    }

    public class TextFieldCollection : TextFieldCollectionBase
    {
        internal TextFieldCollection(TextPart part)
            : base(part)
        {
        }

        public bool Add(TextField textField)
        {
            if (!Insert(textField))
                return false;
            Part.Host?.TextFieldCreated(textField);
            return true;
        }

        public TextField GetItem(int id) => Items.FirstOrDefault(f => f.ID == id);

        /// <summary>The field at the input position, or null.</summary>
        public TextField GetItem() => ItemAtInputPosition();

        /// <summary>Removes the field and its text.</summary>
        public bool Remove(TextField textField) => Detach(textField, false);

        public bool Remove(TextField textField, bool keepText) => Detach(textField, keepText);
    }

    public class ApplicationFieldCollection : TextFieldCollectionBase
    {
        internal ApplicationFieldCollection(TextPart part)
            : base(part)
        {
        }

        public bool Add(ApplicationField applicationField) => Insert(applicationField);
    }

    public class PageNumberFieldCollection : TextFieldCollectionBase
    {
        internal PageNumberFieldCollection(TextPart part)
            : base(part)
        {
        }

        public bool Add(PageNumberField pageNumberField) => Insert(pageNumberField);

        public bool Remove(PageNumberField pageNumberField) => Detach(pageNumberField, false);
    }
}

namespace TXTextControl.DocumentServer.Fields
{
    /// <summary>A mail merge field, shown as an application field.</summary>
    public class MergeField
    {
        public MergeField()
        {
            ApplicationField = new ApplicationField();
        }

        public ApplicationField ApplicationField { get; }

        public string Name
        {
            get => ApplicationField.Name;
            set => ApplicationField.Name = value;
        }

        public string Text
        {
            get => ApplicationField.Text;
            set => ApplicationField.Text = value;
        }
    }
}
