using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CalroVex.VelroLio.Controls;
using System.Windows.Input;
using System.Windows.Controls;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
	public class CFileEditPath : TextBox
	{
		private bool templateBox = false;

		public bool TemplateBox
		{
			get { return templateBox; }
			set { templateBox = value; }
		}

		private bool changingText = false;
		/// <summary>
		/// Strips characters not allowed in paths; in template mode it also keeps &lt;...&gt;
		/// placeholders whole when deleting and repairs unmatched brackets.
		/// </summary>
		protected override void OnTextChanged(TextChangedEventArgs e)
		{
			//do the normal logic first
			base.OnTextChanged(e);

			//watch for change text type calls
			if (!changingText)
			{
				//save our current spot
				int currSelectionStart = this.SelectionStart;
				string currText = Text;
				//was a > char deleted
				bool endDeleted = false;

				//not template box means an invisible combo box...don't allow > | <
				if (!TemplateBox)
				{
					currText = currText.Replace("<", "").Replace(">", "");
				}
				else
				{
					//deal with delete/back of templates
					if (currText.Contains('>') || currText.Contains('<'))
					{
						//remove enclosed bracked in delete
						if (Keyboard.IsKeyDown(Key.Delete))
						{
							int posOpen = currText.IndexOf('<', this.SelectionStart);
							int posClose = currText.IndexOf('>', this.SelectionStart);

							// Delete removes up to the next '>' only when no '<' comes first,
							// meaning the caret sits inside a placeholder.
							if (posClose != -1 && ((posOpen == -1) || (posOpen > posClose)))
							{
								currText = currText.Remove(this.SelectionStart, (posClose - this.SelectionStart + 1));
								endDeleted = true;
							}
						}
						//remove enclosed bracked in backspace
						else if (Keyboard.IsKeyDown(Key.Back) && this.SelectionStart != 0)
						{
							int posOpen = currText.LastIndexOf('<', this.SelectionStart - 1);
							int posClose = currText.LastIndexOf('>', this.SelectionStart - 1);

							// Backspace inside an open placeholder removes back to its '<'.
							if (posOpen != -1 && posClose < posOpen)
								currText = currText.Remove(posOpen, (this.SelectionStart - posOpen));
						}
						else //deal with paste, menu entry, direct entry, and every entry
						{
							//first off if any combination of <> are wrong, fix it.
							int currPos = -1;

							List<int> posToRemove = new List<int>();

							// Marks a '<' that is followed by another '<' before '>', and any '>'
							// without a pending '<'; e.g. "a<b<c>d>" removes the first '<' and the
							// last '>'.
							for (int i = 0; i < currText.Length; i++)
							{
								if ('<' == currText[i])
								{
									//nested bracket prior to close, remove it
									if (currPos != -1)
										posToRemove.Add(currPos);

									currPos = i;
								}
								else if ('>' == currText[i])
								{
									//bracket order problem, fix it
									if (currPos == -1)
										posToRemove.Add(i);

									//this is to account for our stepping back.
									//if we see another > later we should remove it
									currPos = -1;
								}
							}

							//only the > delimiters can have a problem at end of text
							if (currPos != -1)
								posToRemove.Add(currPos);

							// Positions are ascending, so each earlier removal shifts later ones
							// left by one.
							for (int delPosOffset = 0; delPosOffset < posToRemove.Count; delPosOffset++)
								currText = currText.Remove(posToRemove[delPosOffset] - delPosOffset, 1);

						}
					}
				}


				//filter out some standard invalid chars always
				currText = currText.Replace(",", "").Replace("[", "").Replace("]", "").Replace("'", "").Replace("/", "").Replace(";", "").Replace("*", "").Replace("?", "").Replace("\"", "").Replace("|", "").Replace("..", "");
				//filter out ':' char if this is template mode
				if (TemplateBox)
					currText = currText.Replace(":", "");

				//something changed?  Update it
				if (currText != Text)
				{
					// Caret moves back by the count of removed characters, except when a
					// placeholder after the caret was deleted.
					int posOffset = Text.Length - currText.Length;

					// Guards against re-entering this handler, since setting Text raises
					// OnTextChanged again.
					changingText = true;
					//this triggers OnTextChanged event
					Text = currText;
					changingText = false;

					//there are 3 ways to get to >/< char
					// - typed where last char is >/<
					// - deleted prior to >
					// - deleted after 
					//3rd option messes with position...don't need to move anything
					this.Select(Math.Max(0, Math.Min(currSelectionStart - (endDeleted ? 0 : posOffset), this.Text.Length)), 0);
				}
			}
		}

		private bool changingSelection = false;
		protected override void OnSelectionChanged(RoutedEventArgs e)
		{
			//do the normal logic first
			base.OnSelectionChanged(e);

			//watch for change text type calls
			if (TemplateBox && !changingSelection)
			{
				int selStart = SelectionStart;
				string selText = SelectedText;

				//if selected text contains a < or > char, leave the selection as it is;
				//otherwise the mouse cursor has pressed, see if we can auto widen
				if (!selText.Contains('>') && !selText.Contains('<'))
				{
					// Clicking inside a placeholder widens the selection to the whole <...>, but
					// only if no '>' lies between the '<' found and the click.
					if (selStart > 0 && selStart < this.Text.Length)
					{
						if (this.Text.Contains('<') && this.Text.Contains('>'))
						{
							//start at the current click point and look both ways for < and > chars
							int preOpen = this.Text.LastIndexOf('<', selStart - 1);
							int postClose = this.Text.IndexOf('>', selStart);

							//check for open/close validity
							if (preOpen != -1 && postClose != -1)
							{
								int nextClose = this.Text.IndexOf('>', preOpen);
								if (nextClose == postClose)
								{
									//adjust selection size
									changingSelection = true;
									this.Select(preOpen, (postClose - preOpen + 1));
									changingSelection = false;
								}
							}
						}
					}
				}
			}
		}

		public CFileEditPath()
		{

		}
	}

	public partial class ProcedureName : UserControl
	{
		public ProcedureName()
		{
			InitializeComponent();
		}
	}

	/// <summary>
	/// this class allows us to use attached DependencyProperties to accomplish our goals in xaml source view
	/// Name came from a WPF tutorial site.
	/// http://www.switchonthecode.com/tutorials/wpf-tutorial-attached-behaviors
	/// </summary>
	public class RichTextBoxBehaviour
	{
		#region SelectAll Property

		public static readonly DependencyProperty SelectAllProperty = DependencyProperty.RegisterAttached("SelectAll", typeof(bool), typeof(RichTextBoxBehaviour), new UIPropertyMetadata(false, OnSelectAllPropertyChanged));

		public static bool GetSelectAll(RichTextBox target)
		{
			return (bool)target.GetValue(SelectAllProperty);
		}

		public static void SetSelectAll(RichTextBox target, bool value)
		{
			target.SetValue(SelectAllProperty, value);
		}

		private static void OnSelectAllPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			RichTextBox textbox = o as RichTextBox;
			if (textbox != null)
			{
				textbox.SelectAll();
			}
		}

		#endregion
	}
}
