/*
 * Looks up a resource like StaticResource and, when it is a FrameworkElement, adjusts that element
 * in place before returning it. Optional properties set its style, visibility, enabled state and
 * grid placement. Visibility and enabled state accept a plain value, a Binding or a MultiBinding.
 * A resource that is not a FrameworkElement yields null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls
{
    /////////////////////////////////////////////////////////////////////////////////
    // StaticResourceExExtension
    /////////////////////////////////////////////////////////////////////////////////
    #region StaticResourceExExtension
    public class StaticResourceExExtension : StaticResourceExtension
    {
        #region ctor
        public StaticResourceExExtension()
        { }

        public StaticResourceExExtension(object resourceKey)
          : base(resourceKey)
        { }
        #endregion

        #region ctor - ConstructorArgument(x)

        /// <summary>
        /// Each property is typed object so markup can pass a literal, a resource or a binding; an
        /// unset property leaves the element unchanged.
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
        #endregion ctor - ConstructorArgument(x)

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (!(base.ProvideValue(serviceProvider) is FrameworkElement control))
                return null;

            if (Style != null)
            {
                control.Style = Style as Style;
            }

            // Checked in the order value, Binding, MultiBinding; any other type is ignored and the
            // element keeps its current visibility.
            if (Visibility is Visibility visibility)
            {
                control.Visibility = visibility;
            }
            else
            if (Visibility is Binding visibilityBinding)
            {
                control.SetBinding(FrameworkElement.VisibilityProperty, visibilityBinding);
            }
            else
            if (Visibility is MultiBinding multiVisibilityBinding)
            {
                control.SetBinding(FrameworkElement.VisibilityProperty, multiVisibilityBinding);
            }

            // Same scheme as visibility: a bool is set directly, a binding is attached, anything
            // else is skipped.
            if (IsEnabled is bool isEnabled)
            {
                control.IsEnabled = isEnabled;
            }
            else
            if (IsEnabled is Binding isEnabledBinding)
            {
                control.SetBinding(FrameworkElement.IsEnabledProperty, isEnabledBinding);
            }
            else
            if (IsEnabled is MultiBinding multiIsEnabledBinding)
            {
                control.SetBinding(FrameworkElement.IsEnabledProperty, multiIsEnabledBinding);
            }

            // Grid placement is applied only when given as a string, as XAML attribute text is;
            // "2" puts the element in the third row, while non-numeric text makes int.Parse throw
            // a FormatException.
            if (Row is string row)
            {
                Grid.SetRow(control, int.Parse(row));
            }

            if (Column is string column)
            {
                Grid.SetColumn(control, int.Parse(column));
            }
            if (ColumnSpan is string columnSpan)
            {
                Grid.SetColumnSpan(control, int.Parse(columnSpan));
            }

            return control; ;
        }
    }
    #endregion
}
