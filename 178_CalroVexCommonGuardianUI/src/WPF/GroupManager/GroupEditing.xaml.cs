/*
 * Hosts the group editing screen. The constructor builds a GroupEditingViewModel on the
 * application dispatcher thread, and the click handlers pass their work to it. Becoming visible
 * reloads the groups. Cancel disposes the view model and closes the parent, and Save does the same
 * only when SaveSettings reports success. The remaining handlers make text boxes select all their
 * text when focused, double-clicked or first clicked, and keep read-only boxes from handling
 * right-button presses.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalroVex.Common.PublicInterfaces.Guardian;
using Timer = System.Timers.Timer;
using Forms = System.Windows.Forms;

namespace CalroVex.Common.GuardianUI.WPF.GroupManager
{
    /// <summary>
    /// Interaction logic for GroupEditing.xaml
    /// </summary>
    public partial class GroupEditing : UserControl
    {
        private ICloseParent _parent;
        private IGuardian _guardian;
        public GroupEditing(IGuardian guardian, Dictionary<Guid, string> settingToLocalizedString, ICloseParent parent, Forms.Form mainWindowForPopUp)
        {
            this._parent = parent;
            this._guardian = guardian;

            // Invoke runs the delegate synchronously on the dispatcher's thread, so ViewModel is
            // already set when InitializeComponent is called.
            Application.Current.Dispatcher.Invoke(() =>
            {
                ViewModel = new GroupEditingViewModel(guardian, settingToLocalizedString, mainWindowForPopUp);

            });
            this.InitializeComponent();


        }

        public GroupEditingViewModel ViewModel { get; set; }


        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs only on the change to visible, not on hiding, so the groups are re-initialised
            // every time the control is shown again.
            if (IsVisible)
            {
                ViewModel.InitializeUIGroups();
            }
        }


        private void CancelClick(object sender, RoutedEventArgs e)
        {
            // Cancel never calls SaveSettings; the view model is disposed before the parent
            // closes.
            ViewModel.Dispose();
            _parent.Close();
        }

        private void SaveChangesClick(object sender, RoutedEventArgs e)
        {
            // On a false result the control stays open and the view model is not disposed, so the
            // edits remain for another attempt.
            if (ViewModel.SaveSettings())
            {
                ViewModel.Dispose();
                _parent.Close();
            }
        }


        private void AddUser_Button_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.AddUser();
        }

        private void Remove_User_Button_Click_1(object sender, RoutedEventArgs e)
        {
            ViewModel.RemoveSelectedUser();
        }


        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textbox = sender as TextBox;
            if (textbox != null)
            {
                textbox.SelectAll();
            }
        }

        private void TextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var textbox = sender as TextBox;
            if (textbox != null)
            {
                textbox.SelectAll();
            }
        }


        private void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Walks up the visual tree from the element actually clicked, which may be a part
            // inside the box's template, until a TextBox or the root is reached.
            DependencyObject parent = e.OriginalSource as UIElement;
            while (parent != null && !(parent is TextBox))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            if (parent != null)
            {
                var textBox = (TextBox)parent;
                // Acts only on a box that does not yet hold keyboard focus, so clicks inside an
                // already focused box keep their normal caret behaviour.
                if (!textBox.IsKeyboardFocusWithin && textBox.Focusable)
                {
                    textBox.Focus();
                    textBox.SelectAll();
                }
            }
        }

        private void TextBox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var textbox = sender as TextBox;


            // Marking the press handled in the preview stage stops it from routing further, but
            // only for read-only boxes; editable ones get normal right-click handling.
            if (textbox != null && textbox.IsReadOnly)
            {
                e.Handled = true;
            }
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var textbox = sender as TextBox;
            if (textbox != null)
            {
                textbox.SelectAll();
            }
        }
    }
}
