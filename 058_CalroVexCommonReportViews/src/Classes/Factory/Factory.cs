/*
 * Hands out a fixed set of size, point, rectangle, color, block and node definition interfaces
 * from a Unity container, with TEnum as the enum type used in the definitions. Any other requested
 * type yields default(T), null for interfaces, without asking the container.
 */
using System;
using Unity;

using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Factory {
    public class Factory<TEnum> : CalroVex.Common.PublicInterfaces.Core.Interfaces.IFactory where TEnum : struct, IComparable, IFormattable, IConvertible {
        private IUnityContainer Container {
            get;
        }

        public Factory(IUnityContainer container) {
            // A null container fails at construction, not at the first Resolve call.
            Container = container ?? throw new ArgumentNullException();
        }

        public T Resolve<T>() {
            var type = typeof(T);

            if (type == typeof(ISize<double>) ||
                type == typeof(ISize<float>) ||
                type == typeof(ISize<int>) ||
                type == typeof(IPoint<int>) ||
                type == typeof(INodeDefinition<TEnum>) ||
                type == typeof(IColor) ||
                type == typeof(IBlockDefinitions<TEnum>) ||
                type == typeof(INodeDefinition<TEnum>) ||
                type == typeof(IRect<double>)) {
                // The result is whatever the container has registered for T.
                return Container.Resolve<T>();
            }
            return default;
        }
    }
}
