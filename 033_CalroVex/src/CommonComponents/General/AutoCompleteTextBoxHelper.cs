/*
 * Adds word completion to a WinForms TextBox. On each text change it finds the delimiter-bounded
 * word ending just before the caret and, if that word has a non-digit, shows a ListBox on the host
 * form with the vocabulary entries that contain it. Text-box keys (Tab or Return to accept,
 * Up/Down to move, Escape to close) and clicks on the list lead to ReplaceToken. ReplaceToken puts
 * the chosen entry in place of the word using the begin and end indices that GetCurrentToken last
 * stored. The list box is created when first needed and disposed whenever there is nothing to
 * show.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Point = System.Drawing.Point;

namespace CalroVex.CommonComponents.General
{
   public class AutoCompleteTextBoxHelper
   {
      public AutoCompleteTextBoxHelper(Form hostForm, TextBox autoCompleteTextBox, char[] delimiters, List<string> vocabulary)
      {
         _hostForm = hostForm;
         _autoCompleteTextBox = autoCompleteTextBox;
         // The text is cleared before the handlers are hooked, so this assignment does not run the
         // TextChanged logic.
         _autoCompleteTextBox.Text = "";
         _textDelimiters = new List<char>(delimiters);
         // The caller's list is kept by reference, so later changes to it affect the suggestions;
         // the delimiters are copied.
         _vocabulary = vocabulary;

         EquationTextBoxHookEventHandlers(true);
      }


      private List<string> GetOptionsList(string textSnippet)
      {
         var optionsList = new List<string>();
         textSnippet = textSnippet.ToLower();

         // A token made only of digits, such as "12", gets no suggestions; one non-digit
         // character, as in "1a", enables matching.
         var addToOptionsList = false;
         foreach (var c in textSnippet)
         {
            if (!char.IsNumber(c))
            {
               addToOptionsList = true;
            }
         }

         if (addToOptionsList)
         {
            foreach (var option in _vocabulary)
            {
               // Both sides are lowercased, so "Sin" matches any entry containing "sin" anywhere,
               // in any letter case.
               if (option.ToLower().Contains(textSnippet))
                  optionsList.Add(option);
            }
         }

         return optionsList;
      }


      private void CreateAutoCompleteListBox()
      {
         _autoCompleteListBox = new ListBox
         {
            Anchor = AnchorStyles.None,
            FormattingEnabled = true,
            MaximumSize = new Size(200, 82),
            MinimumSize = new Size(200, 82),
            Name = "autoCompleteListBox",
            Size = new Size(200, 82),
            Sorted = true,
            TabIndex = 99,
            TabStop = false,
            Visible = false,
            BackColor = Color.White,
            Parent = _hostForm
         };

         _autoCompleteListBox.KeyDown += autoCompleteListBox_KeyDown;
         _autoCompleteListBox.MouseDown += _autoCompleteListBox_MouseDown;
      }


      /// <summary>
      /// Disposing and nulling the box matters, because ProcessKeyPress and ReplaceToken treat a
      /// null box as "no completion open".
      /// </summary>
      private void RemoveAutoCompleteListBox()
      {
         if (_autoCompleteListBox != null)
         {
            _autoCompleteListBox.DataSource = null;
            _autoCompleteListBox.KeyDown -= autoCompleteListBox_KeyDown;
            _autoCompleteListBox.MouseDown -= _autoCompleteListBox_MouseDown;

            _autoCompleteListBox.Hide();
            _autoCompleteListBox.Dispose();
            _autoCompleteListBox = null;
         }
      }


      /// <summary>
      /// Leaving the text box only hides the list, so the instance stays non-null and Tab or Return
      /// still run ReplaceToken on a later key press.
      /// </summary>
      private void HideAutoCompleteListBox()
      {
         if (_autoCompleteListBox != null)
         {
            _autoCompleteListBox.Hide();
         }
      }


      private void ShowAutoCompleteBox(string textSnippet)
      {
         var validShowAutoComplete = false;

         if (!string.IsNullOrWhiteSpace(textSnippet))
         {
            var properties = GetOptionsList(textSnippet);

            if (properties.Count > 0)
            {
               if (_autoCompleteListBox == null)
               {
                  CreateAutoCompleteListBox();
               }

               _autoCompleteListBox.BringToFront();

               // This is the text box's top-left corner, not the caret. It is converted from its
               // parent's coordinates to screen coordinates and then to the host form's client
               // coordinates.
               var caretScreenPoint = _hostForm.PointToClient(_autoCompleteTextBox.Parent.PointToScreen(_autoCompleteTextBox.Location));
               // The list sits just above the text box: a box at client (100, 300) puts the
               // 82-pixel-high list at (102, 218).
               _autoCompleteListBox.Location = new Point(
                  caretScreenPoint.X + 2,
                  caretScreenPoint.Y - _autoCompleteListBox.Height);

               _autoCompleteListBox.DataSource = properties;
               _autoCompleteListBox.Show();

               validShowAutoComplete = true;
            }
         }

         // An empty snippet or a snippet with no matches disposes the box rather than leaving a
         // stale list visible.
         if (!validShowAutoComplete)
         {
            RemoveAutoCompleteListBox();
         }
      }


      /// <summary>
      /// Up and Down return true even when no list is open. Tab and Return return true only when a
      /// replacement was attempted.
      /// </summary>
      public bool ProcessKeyPress(Keys key)
      {
         switch (key)
         {
            case Keys.Tab:
            case Keys.Return:
               if (_autoCompleteListBox != null)
               {
                  ReplaceToken();
                  return true;
               }

               break;

            case Keys.Up:
               if (_autoCompleteListBox != null)
               {
                  if (_autoCompleteListBox.SelectedIndex > 0)
                     _autoCompleteListBox.SelectedIndex--;
               }

               return true;

            case Keys.Down:
               if (_autoCompleteListBox != null)
               {
                  if (_autoCompleteListBox.SelectedIndex < _autoCompleteListBox.Items.Count - 1)
                     _autoCompleteListBox.SelectedIndex++;
               }

               return true;

            case Keys.Escape:
               RemoveAutoCompleteListBox();
               return true;

            case Keys.Back:
            case Keys.Delete:
               break;
         }

         return false;
      }


      public void ReplaceToken()
      {
         if (_autoCompleteListBox != null && _autoCompleteListBox.SelectedItem != null)
         {
            var newSelectionStart = 0;
            var selectedItem = _autoCompleteListBox.SelectedItem as string;

            if (selectedItem != null)
            {
               // An entry ending in "()" gets the caret placed between the parentheses after
               // insertion.
               var hasOpenParenthesis = selectedItem.EndsWith("()");

               if (_activeToken.Length > 0)
               {
                  var textBeforeToken = _autoCompleteTextBox.Text.Substring(0, _tokenBeginIndex);
                  // _tokenEndIndex is inclusive, so the text after the token starts one past it.
                  var textAfterToken = _autoCompleteTextBox.Text.Substring(_tokenEndIndex + 1);

                  _autoCompleteTextBox.Text = (textBeforeToken + selectedItem + textAfterToken);
                  // For text "x+si" with token "si" at indices 2..3 and entry "sin()", the text
                  // becomes "x+sin()" and the caret goes to 2 + 5 - 1 = 6.
                  newSelectionStart = (textBeforeToken.Length + selectedItem.Length) + (hasOpenParenthesis ? -1 : 0);
               }

               _activeToken = "";
               RemoveAutoCompleteListBox();
               _autoCompleteTextBox.Focus();
               _autoCompleteTextBox.SelectionStart = newSelectionStart;
               _autoCompleteTextBox.SelectionLength = 0;
            }
         }
      }


      /// <summary>
      /// This returns -1 when the character at index is itself a delimiter. Otherwise it walks left
      /// and returns the index just after the nearest delimiter, or 0 at the start of the text.
      /// </summary>
      private int GetStartOfCurrentToken(string content, int index)
      {
         if ((index >= 0) && (index < content.Length))
         {
            var chars = content.ToCharArray();
            var currentChar = chars[index];

            if (_textDelimiters.Contains(currentChar))
            {
               return -1;
            }

            while (!_textDelimiters.Contains(currentChar))
            {
               if (index == 0)
               {
                  return 0;
               }

               currentChar = chars[--index];
            }

            return ++index;
         }

         return -1;
      }


      /// <summary>
      /// This walks right to the last non-delimiter character before the next delimiter or the end
      /// of the text, and returns that inclusive index.
      /// </summary>
      private int GetEndOfCurrentToken(string content, int index)
      {
         if ((index >= 0) && (index < content.Length))
         {
            var chars = content.ToCharArray();
            var currentChar = chars[index];

            while (!_textDelimiters.Contains(currentChar))
            {
               index++;

               if (index == content.Length)
               {
                  break;
               }

               currentChar = chars[index];
            }

            index--;

            return index;
         }

         return -1;
      }


      private string GetCurrentToken(string content, int caretPos)
      {
         // The caret sits after the character just typed, so the token is looked up around the
         // character before it. A caret at 0 yields an empty token.
         caretPos--;

         if (string.IsNullOrWhiteSpace(content) ||
             (caretPos < 0) ||
             (caretPos >= content.Length))
            return "";

         // For "a+sin" with delimiter '+' and the caret at 5, index 4 gives begin 2 and end 4, so
         // the token is "sin". Typing a delimiter makes the begin index -1, so the token is empty.
         _tokenBeginIndex = GetStartOfCurrentToken(content, caretPos);

         if (_tokenBeginIndex == -1)
         {
            return "";
         }
         else
         {
            _tokenEndIndex = GetEndOfCurrentToken(content, caretPos);

            return ((_tokenBeginIndex > -1) && (_tokenEndIndex > -1)) ?
               content.Substring(_tokenBeginIndex, _tokenEndIndex - _tokenBeginIndex + 1) :
               "";
         }
      }


      private void EquationTextBoxHookEventHandlers(bool hook)
      {
         if (hook)
         {
            _autoCompleteTextBox.TextChanged += equationTextBox_TextChanged;
            _autoCompleteTextBox.KeyDown += equationTextBox_KeyDown;
            _autoCompleteTextBox.KeyPress += equationTextBox_KeyPress;
            _autoCompleteTextBox.Leave += equationTextBox_Leave;
         }
         else
         {
            _autoCompleteTextBox.TextChanged -= equationTextBox_TextChanged;
            _autoCompleteTextBox.KeyDown -= equationTextBox_KeyDown;
            _autoCompleteTextBox.KeyPress -= equationTextBox_KeyPress;
            _autoCompleteTextBox.Leave -= equationTextBox_Leave;
         }
      }


      /// <summary>
      /// Carriage return (13) is marked handled so the text box does not process the Enter
      /// character itself; accepting a suggestion happens in KeyDown.
      /// </summary>
      private void equationTextBox_KeyPress(object sender, KeyPressEventArgs e)
      {
         if (e.KeyChar == 13) e.Handled = true;
      }


      private void equationTextBox_KeyDown(object sender, KeyEventArgs e)
      {
         // The bool result is discarded here and e.Handled is not set.
         ProcessKeyPress(e.KeyCode);
      }


      private void autoCompleteListBox_KeyDown(object sender, KeyEventArgs e)
      {
         switch (e.KeyCode)
         {
            case Keys.Return:
               ReplaceToken();
               e.Handled = true;
               break;
         }
      }


      private void equationTextBox_TextChanged(object sender, System.EventArgs e)
      {
         var selectionIndex = _autoCompleteTextBox.SelectionStart;
         _activeToken = GetCurrentToken(_autoCompleteTextBox.Text, selectionIndex);

         if (!string.IsNullOrWhiteSpace(_activeToken))
         {
            ShowAutoCompleteBox(_activeToken);
         }
         else
         {
            RemoveAutoCompleteListBox();
         }
      }


      private void equationTextBox_Leave(object sender, System.EventArgs e)
      {
         HideAutoCompleteListBox();
      }


      /// <summary>
      /// Clicking an empty area gives IndexFromPoint's no-match index, which clears the selection,
      /// so the simulated Return replaces nothing.
      /// </summary>
      private void _autoCompleteListBox_MouseDown(object sender, MouseEventArgs e)
      {
         var index = _autoCompleteListBox.IndexFromPoint(new Point(e.X, e.Y));
         _autoCompleteListBox.SelectedIndex = index;
         // Routing the click through the text box's Return handling reuses the same acceptance
         // path as the keyboard.
         equationTextBox_KeyDown(null, new KeyEventArgs(Keys.Return));
      }


      /// <summary>
      /// This is the word found at the last text change. ReplaceToken uses it, together with the
      /// two indices below, only while it is non-empty.
      /// </summary>
      private string _activeToken = "";
      private ListBox _autoCompleteListBox;
      private int _tokenBeginIndex, _tokenEndIndex;
      private readonly List<string> _vocabulary;
      private readonly List<char> _textDelimiters;
      private readonly TextBox _autoCompleteTextBox;
      private readonly Form _hostForm;
   }
}
