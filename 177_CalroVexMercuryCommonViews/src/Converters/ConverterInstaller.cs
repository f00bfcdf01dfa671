/*
 * Attached property that swaps the converter on a TextBox's existing Text binding. When
 * TextPropertyConverter changes, the callback queues work on the TextBox's dispatcher; that work
 * reads the current Text binding, builds a new Binding copying its settings but using the attached
 * converter, and installs it in place of the old one. Deferring the work lets a Text binding
 * declared on the same element be applied before it is read.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;

namespace CalroVex.MercuryCommonViews.Converters
{
    public class ConverterInstaller : DependencyObject
    {
        /// <summary>
        /// The callback ignores the old and new values and reads the converter through
        /// GetTextPropertyConverter when the queued work runs, so the value current at that moment
        /// is used.
        /// </summary>
        public static readonly DependencyProperty TextPropertyConverterProperty =
            DependencyProperty.RegisterAttached("TextPropertyConverter", typeof(IValueConverter), typeof(ConverterInstaller), new PropertyMetadata((obj, e) =>
            {
                // Direct cast: attaching this property to anything other than a TextBox throws
                // InvalidCastException.
                var textBox = (TextBox)obj;
                textBox.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    var existingBinding = BindingOperations.GetBinding(textBox, TextBox.TextProperty);
                    // Without a Text binding there is nothing to rewrap, and the attached
                    // converter is never applied.
                    if (existingBinding == null)
                    {
                        return;
                    }
                    // A Binding cannot be changed once in use, so a fresh one is built from the
                    // old settings; only Converter is replaced, while ConverterParameter and
                    // ConverterCulture carry over to the new converter.
                    var binding = new Binding {
                        Converter = GetTextPropertyConverter(textBox),
                        AsyncState = existingBinding.AsyncState,
                        BindingGroupName = existingBinding.BindingGroupName,
                        BindsDirectlyToSource = existingBinding.BindsDirectlyToSource,
                        ConverterCulture = existingBinding.ConverterCulture,
                        ConverterParameter = existingBinding.ConverterParameter,
                        FallbackValue = existingBinding.FallbackValue,
                        IsAsync = existingBinding.IsAsync,
                        Mode = existingBinding.Mode,
                        NotifyOnSourceUpdated = existingBinding.NotifyOnSourceUpdated,
                        NotifyOnTargetUpdated = existingBinding.NotifyOnTargetUpdated,
                        NotifyOnValidationError = existingBinding.NotifyOnValidationError,
                        Path = existingBinding.Path,
                        StringFormat = existingBinding.StringFormat,
                        TargetNullValue = existingBinding.TargetNullValue,
                        UpdateSourceExceptionFilter = existingBinding.UpdateSourceExceptionFilter,
                        UpdateSourceTrigger = existingBinding.UpdateSourceTrigger,
                        ValidatesOnDataErrors = existingBinding.ValidatesOnDataErrors,
                        ValidatesOnExceptions = existingBinding.ValidatesOnExceptions,
                        XPath = existingBinding.XPath,
                    };
                    // A Binding accepts only one kind of source, so only the non-null one among
                    // Source, RelativeSource and ElementName is copied.
                    if (existingBinding.Source != null)
                    {
                        binding.Source = existingBinding.Source;
                    }
                    if (existingBinding.RelativeSource != null)
                    {
                        binding.RelativeSource = existingBinding.RelativeSource;
                    }
                    if (existingBinding.ElementName != null)
                    {
                        binding.ElementName = existingBinding.ElementName;
                    }
                    // SetBinding replaces the old binding on Text, so from here the value flows
                    // through the attached converter.
                    BindingOperations.SetBinding(textBox, TextBox.TextProperty, binding);
                }
                ));
            }));

        /// <summary>
        /// Returns null when the property has not been set, since the metadata gives no default.
        /// </summary>
        public static IValueConverter GetTextPropertyConverter(DependencyObject obj)
        {
            return (IValueConverter)obj.GetValue(TextPropertyConverterProperty);
        }

        public static void SetTextPropertyConverter(DependencyObject obj, IValueConverter value)
        {
            obj.SetValue(TextPropertyConverterProperty, value);
        }
    }
}
