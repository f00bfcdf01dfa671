using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Helpers
{
    /// <summary>
    /// Helper class for setting the custom text box controls on XAML forms.
    /// Highlights the text in the controls on focus
    /// </summary>
    public static class WpfPanelHelper
    {
        /// <summary>
        /// overload for use with Panel
        /// </summary>
        /// <param name="panel">The Panel control to be updated</param>
        public static void AddTextBoxBehaviours(Panel panel)
        {
            // The style is applied only when IsKeyboardFocusWithin is true, so text is selected
            // when focus enters the box.
            Setter setterTextBox = new Setter(){Property = TextBoxBehaviour.SelectAllProperty, Value = true};

            // An existing implicit TextBox style is left alone, because Add with the same key
            // would throw.
            if (!HasStyle<TextBox>(panel.Resources))
            {
                AddTrigger(panel.Resources, setterTextBox, typeof(TextBox));
            }

            // The same check applies to an existing implicit RichTextBox style.
            if (!HasStyle<RichTextBox>(panel.Resources))
            {
                setterTextBox = new Setter(){ Property = RichTextBoxBehaviour.SelectAllProperty, Value = true };
                AddTrigger(panel.Resources, setterTextBox, typeof(RichTextBox));
            }
        }

        /// <summary>
        /// overload for use with resource dictionary
        /// </summary>
        /// <param name="resourceDictionary">The ResourceDictionary control to be updated.</param>
        public static void AddTextBoxBehaviours(ResourceDictionary resourceDictionary)
        {
            Setter setterTextBox = new Setter() { Property = TextBoxBehaviour.SelectAllProperty, Value = true };

            if (!HasStyle<TextBox>(resourceDictionary))
            {
                AddTrigger(resourceDictionary, setterTextBox, typeof(TextBox));
            }

            if (!HasStyle<RichTextBox>(resourceDictionary))
            {
                setterTextBox = new Setter() { Property = RichTextBoxBehaviour.SelectAllProperty, Value = true };
                AddTrigger(resourceDictionary, setterTextBox, typeof(RichTextBox));
            }
        }

        /// <summary>
        /// Adds the setter trigger code to the resource dictionary
        /// </summary>
        /// <param name="resourceDictionary">The ResourceDictionary control being updated</param>
        /// <param name="setterTextBox">The Setter to be added</param>
        /// <param name="targetType">The target Type for the setter depending on the Wpf container</param>
        private static void AddTrigger(ResourceDictionary resourceDictionary, Setter setterTextBox, Type targetType)
        {
            // IsKeyboardFocusWithin is declared on UIElement, so going through TextBox also works
            // for RichTextBox.
            Trigger trigger = new Trigger() { Property = TextBox.IsKeyboardFocusWithinProperty, Value = true };
            trigger.Setters.Add(setterTextBox);

            Style style = new Style();
            style.Triggers.Add(trigger);
            style.TargetType = targetType;

            // The type is used as the key, which makes this an implicit style for every control of
            // that type within the scope.
            resourceDictionary.Add(targetType, style);
        }

        /// <summary>
        /// Tests the WPF control's resource dictionary for an included Style
        /// </summary>
        /// <typeparam name="T">the generic for .NET</typeparam>
        /// <param name="resourceDictionary">the WPF control's resource dictionary</param>
        /// <returns>a bool indicating if the style has been applied to this WPF control</returns>
        private static bool HasStyle<T>(ResourceDictionary resourceDictionary)
        {
            bool keyExists = resourceDictionary.Contains(typeof(T));
            return keyExists;
        }
    }
}
