/*
 * Markup extension that looks up a resource by key as StaticResource does; when the resource is a
 * binding, it returns what that binding provides for the target, so the binding gets applied, and
 * any other resource gives null.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls
{
    public class BindingResourceExtension : StaticResourceExtension
    {
        public BindingResourceExtension() : base() {
            // Nothing special...
        }

        public BindingResourceExtension(object resourceKey) : base(resourceKey) {
            // Nothing special....
        }

        public override object ProvideValue(IServiceProvider serviceProvider) {
            var ret = base.ProvideValue(serviceProvider) as BindingBase;
            if (ret != null) return ret.ProvideValue(serviceProvider);
            return null;
        }
    }
}
