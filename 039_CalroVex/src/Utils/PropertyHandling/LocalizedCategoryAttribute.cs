using System;
using System.ComponentModel;

namespace CalroVex.Utils.PropertyHandling
{
    /// <summary>
    /// Puts a property in a property-grid category named by a resource (for example
    /// "Border_Category"); the type converter of the object looks the name up in its own
    /// resources. CategoryOrder places the category among the others, lowest first.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event, AllowMultiple = false)]
    public class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute(string resourceName)
            : base(resourceName)
        {
            ResourceName = resourceName;
        }

        /// <summary>
        /// The name of the resource holding the category text.
        /// </summary>
        public string ResourceName { get; private set; }

        public int CategoryOrder { get; set; }
    }
}
