using System;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// How a member may be shown in a user interface.
    /// </summary>
    public enum UiVisibleSupport
    {
        /// <summary>
        /// Not to be shown.
        /// </summary>
        Negative
    }

    /// <summary>
    /// Marks whether a member may be shown in a user interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class UiVisibleAttribute : Attribute
    {
        public UiVisibleAttribute(UiVisibleSupport support)
        {
            Support = support;
        }

        public UiVisibleSupport Support { get; private set; }
    }
}
