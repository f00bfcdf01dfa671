namespace CalroVex.Utils
{
    using System;

    /// <summary>
    ///     Allows an assembly to advertise that it contains an implementation of a particular class or interface. This allows
    ///     dynamic loaders
    ///     to scan the assembly metadata to see if an implementation might perhaps be present among a set of assemblies without
    ///     loading any of the
    ///     assemblies.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    public sealed class ContainedImplementationTypeAttribute : Attribute
    {
        #region Constructors and Destructors

        /// <summary>
        /// Both types are stored as given; null is not rejected.
        /// </summary>
        public ContainedImplementationTypeAttribute(Type implementedType, Type implementationType)
        {
            this.ImplementedType = implementedType;
            this.ImplementationType = implementationType;
        }

        #endregion

        #region Public Properties

        public Type ImplementedType { get; private set; }

        public Type ImplementationType { get; private set; }

        #endregion
    }
}
