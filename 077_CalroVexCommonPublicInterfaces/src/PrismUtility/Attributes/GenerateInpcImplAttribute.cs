using System;

namespace CalroVex.Common.PrismUtility.Attributes
{
    /// <summary>
    /// Marks a class whose properties raise PropertyChanged (INotifyPropertyChanged), for the
    /// tools that look for such classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class GenerateInpcImplAttribute : Attribute
    {
    }
}
