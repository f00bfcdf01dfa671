using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Threading;

using CalroVex.Utils;

namespace CalroVex.VelroLio.Controls
{
    public class TextBoxDelayLostMouseUpdate : TextBox
    {
        private Timer _timer;

        public TextBoxDelayLostMouseUpdate()
        {
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (AcceptsReturn == false)
            {
                // Update the binding source on enter
                if (e.Key == Key.Enter || e.Key == Key.Return)
                {
                    // Pressing Enter in a single-line box pushes the text at once instead of
                    // waiting for the timer.
                    BindingExpression bindingExpression = GetBindingExpression(TextBox.TextProperty);
                    bindingExpression?.UpdateSource();
                }
            }
            base.OnKeyDown(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Detect whether the textbox has mouse focus before updating source.
            if (!IsFocused) return;
            BindingExpression bindingExpression = GetBindingExpression(TextBox.TextProperty);
            bindingExpression?.UpdateSource();
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // Get the Binding expression
            BindingExpression bindingExpression = GetBindingExpression(TextBox.TextProperty);
            // Every text change starts a new one-shot 200 ms timer; earlier timers are not
            // cancelled, so fast typing causes several updates.
            if (CanBind(bindingExpression))
            {
                Timer timer = null;
                _timer = timer = new Timer(o =>
                {
                    // The callback runs on a thread pool thread, so the binding update is sent to
                    // the UI thread.
                    timer.Dispose();

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Here a potential cross threading situation may arise. When the timer stops the
                        // controller on the gui thread may be disposed. In this case we shouldn't update.
                        if (!CanBind(bindingExpression) ||
                            LifetimeProvidingElementHost.CheckIfLifetimeEnded(this)) return;
                        if (bindingExpression == null) return;
                        try
                        {
                            bindingExpression.UpdateSource();
                        }
                        catch (Exception ex)
                        {
                            // The failure is rethrown with context, on the UI thread, through
                            // Dispatcher.BeginInvoke.
                            throw new Exception(
                            "An exception was thrown while executing a delayed property binding update. This may be due to the TextBoxDelayLostMouseUpdate instance being used in a context that doesn't use the LifetimeProvidingElementHost as the parent of the top most WPF UI element.",
                             ex);
                        }
                    }));
                }, null, 200, Timeout.Infinite);
            }
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Checks whether the binding expression can take a delayed source update.
        /// </summary>
        /// <param name="bindingExpression">Desired Binding Expression</param>
        /// <returns></returns>
        private bool CanBind(BindingExpression bindingExpression)
        {
            if (bindingExpression == null) return false;
            if (bindingExpression.ParentBinding == null) return false;
            if (bindingExpression.DataItem == null) return false;
            if (bindingExpression.Status != BindingStatus.Active) return false;
            // With PropertyChanged the binding already updates on every keystroke, so no delay is
            // added.
            if (bindingExpression.ParentBinding.UpdateSourceTrigger == UpdateSourceTrigger.PropertyChanged)
                return false;

            return true;
        }
    }
}
