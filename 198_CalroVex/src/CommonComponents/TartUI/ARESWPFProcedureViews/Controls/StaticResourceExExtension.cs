/*
 * A StaticResource variant for resources that are FrameworkElements. It looks up the element by
 * key, then applies style, visibility, enabled state and grid placement from its extra properties
 * before returning it to the target. A resource that is not a FrameworkElement resolves to null.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls
{
    public class StaticResourceExExtension : StaticResourceExtension
    {
        public StaticResourceExExtension() : base() {
            // Nothing special...
        }

        public StaticResourceExExtension(object resourceKey) : base(resourceKey) {
            // Nothing special....
        }

        /// <summary>
        /// Typed as object so markup can pass a direct value or a Binding or MultiBinding; a null
        /// property leaves the element's setting untouched.
        /// </summary>
        [ConstructorArgument("style")]
        public object Style { get; set; }

        [ConstructorArgument("visibility")]
        public object Visibility { get; set; }

        [ConstructorArgument("isEnabled")]
        public object IsEnabled { get; set; }

        [ConstructorArgument("row")]
        public object Row { get; set; }

        [ConstructorArgument("column")]
        public object Column { get; set; }

        [ConstructorArgument("columnSpan")]
        public object ColumnSpan { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider) {
            var ret = base.ProvideValue(serviceProvider) as FrameworkElement;
            if (ret == null) return null;

            if (Style != null) {
                // A non-null value that is not a Style becomes null through the as cast, which
                // clears the element's style.
                ret.Style = Style as Style;
            }

            // Type checks choose between a direct value, a single binding and a multibinding; a
            // value of any other type is ignored.
            if (Visibility is Visibility) {
                ret.Visibility = (Visibility)Visibility;
            } else if (Visibility is Binding) {
                ret.SetBinding(UIElement.VisibilityProperty, Visibility as Binding);
            } else if (Visibility is MultiBinding) {
                ret.SetBinding(UIElement.VisibilityProperty, Visibility as MultiBinding);
            }

            if (IsEnabled is bool) {
                ret.IsEnabled = (bool)IsEnabled;
            } else if (IsEnabled is Binding) {
                ret.SetBinding(UIElement.IsEnabledProperty, IsEnabled as Binding);
            } else if (IsEnabled is MultiBinding) {
                ret.SetBinding(UIElement.IsEnabledProperty, IsEnabled as MultiBinding);
            }

            // Grid positions arrive as strings and go through int.Parse, so "2" puts the element
            // in row 2 while non-numeric text throws FormatException.
            if (Row is string) {
                Grid.SetRow(ret, int.Parse(Row as string));
            }

            if (Column is string) {
                Grid.SetColumn(ret, int.Parse(Column as string));
            }

            if (ColumnSpan is string) {
                Grid.SetColumnSpan(ret, int.Parse(ColumnSpan as string));
            }

            return ret;
        }
    }
}
