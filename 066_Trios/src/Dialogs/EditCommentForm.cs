/*
 * Comment editor over a working list. The Comments setter builds a new CommentList from the given
 * items, and FillList mirrors it into the list box so that list item i shows ListText of comment
 * i. Selecting an item loads its text into the box. Typing replaces that comment at the same index
 * with a new Comment. Delete removes it from both lists at that index. The getter returns the
 * working list whichever button closed the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;

namespace Trios.Dialogs
{
    /// <summary>
    /// Edits a list of comments: the selected comment's text may be changed or the comment
    /// deleted. Comments gives the list as edited.
    /// </summary>
    public class EditCommentForm : Form
    {
        private readonly ListBox _commentsListBox = new ListBox();
        private readonly TextBox _commentTextBox = new TextBox();
        private readonly Button _deleteButton = new Button();
        private CommentList _comments = new CommentList();

        public EditCommentForm()
        {
            Text = "Comments";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 300);

            _commentsListBox.SetBounds(12, 12, 396, 140);
            _commentsListBox.SelectedIndexChanged += CommentsListBox_SelectedIndexChanged;

            _commentTextBox.Multiline = true;
            _commentTextBox.ScrollBars = ScrollBars.Vertical;
            _commentTextBox.SetBounds(12, 160, 396, 96);
            _commentTextBox.TextChanged += CommentTextBox_TextChanged;

            _deleteButton.Text = "Delete";
            _deleteButton.SetBounds(12, 266, 75, 23);
            _deleteButton.Click += DeleteButton_Click;

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(252, 266, 75, 23);
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(333, 266, 75, 23);
            CancelButton = cancel;

            Controls.AddRange(new Control[] { _commentsListBox, _commentTextBox, _deleteButton, ok, cancel });
            // With no comments yet nothing is selected, so the text box and Delete start disabled.
            UpdateControls();
        }

        /// <summary>
        /// The comments: a copy of the list given is edited.
        /// </summary>
        public CommentList Comments
        {
            get { return _comments; }
            set
            {
                // The list is new, so adding or removing here never changes the caller's list; a
                // null value leaves it empty.
                _comments = new CommentList();
                if (value != null)
                {
                    foreach (Comment comment in value)
                    {
                        _comments.Add(new Comment(comment));
                    }
                }
                FillList();
            }
        }

        private void FillList()
        {
            _commentsListBox.Items.Clear();
            foreach (Comment comment in _comments)
            {
                _commentsListBox.Items.Add(ListText(comment));
            }
            if (_commentsListBox.Items.Count > 0)
            {
                // Setting the index raises SelectedIndexChanged, which loads the first comment's
                // text into the box.
                _commentsListBox.SelectedIndex = 0;
            }
            UpdateControls();
        }

        private static string ListText(Comment comment)
        {
            // Line breaks are flattened so each comment fits on one list line. For user U with
            // text "a", a line break and "b", the item reads "U: a b".
            string text = (comment.Text ?? string.Empty).Replace(Environment.NewLine, " ");
            return string.IsNullOrEmpty(comment.UserName) ? text : comment.UserName + ": " + text;
        }

        private void UpdateControls()
        {
            bool selected = _commentsListBox.SelectedIndex >= 0;
            _commentTextBox.Enabled = selected;
            _deleteButton.Enabled = selected;
        }

        private void CommentsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = _commentsListBox.SelectedIndex;
            // A cleared selection (-1) empties the box.
            _commentTextBox.Text = index >= 0 ? _comments[index].Text : string.Empty;
            UpdateControls();
        }

        private void CommentTextBox_TextChanged(object sender, EventArgs e)
        {
            int index = _commentsListBox.SelectedIndex;
            // The text check skips the case where the box was just loaded from the selected
            // comment, so merely selecting an item never rewrites it.
            if (index >= 0 && _comments[index].Text != _commentTextBox.Text)
            {
                Comment old = _comments[index];
                // The comment is replaced, not changed: the new one carries the new text plus the
                // old user name and user id.
                _comments[index] = new Comment(_commentTextBox.Text, old.UserName, old.UserId);
                _commentsListBox.Items[index] = ListText(_comments[index]);
            }
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            int index = _commentsListBox.SelectedIndex;
            if (index >= 0)
            {
                _comments.RemoveAt(index);
                _commentsListBox.Items.RemoveAt(index);
                // Selects the item that moved into the deleted slot, or the new last item.
                // Deleting index 2 of 3 gives Min(2, 1) = 1. Deleting the only comment gives -1,
                // no selection, which disables the box and Delete.
                _commentsListBox.SelectedIndex = Math.Min(index, _commentsListBox.Items.Count - 1);
                UpdateControls();
            }
        }
    }
}
