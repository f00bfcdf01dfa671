namespace CalroVex.Common.LegacyTriFileFormat
{
    using System;
    using Immutable2;

    /// <summary>
    /// Value storage type
    /// </summary>
    public static class ValueStorageType
    {
        /// <summary>
        /// Every storage type keyword is interned under this namespace, so changing it would stop
        /// stored type tags from matching these fields.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.ValueStorageType";

        /// <summary>
        /// Long Value (Int64)
        /// </summary>
        public static readonly Keyword Long = Keyword.Intern(Namespace, "Long");

        /// <summary>
        /// Float value
        /// </summary>
        public static readonly Keyword Float = Keyword.Intern(Namespace, "Float");

        /// <summary>
        /// Double value
        /// </summary>
        public static readonly Keyword Double = Keyword.Intern(Namespace, "Double");

        /// <summary>
        /// DateTime value
        /// </summary>
        public static readonly Keyword DateTime = Keyword.Intern(Namespace, "DateTime");

        /// <summary>
        /// String value
        /// </summary>
        public static readonly Keyword String = Keyword.Intern(Namespace, "String");

        /// <summary>
        /// Bool value
        /// </summary>
        public static readonly Keyword Bool = Keyword.Intern(Namespace, "Bool");

        /// <summary>
        /// Guid value
        /// </summary>
        public static readonly Keyword Guid = Keyword.Intern(Namespace, "Guid");

        /// <summary>
        /// Int value (Int32)
        /// </summary>
        public static readonly Keyword Int = Keyword.Intern(Namespace, "Int");

        /// <summary>
        /// Short value (Int16)
        /// </summary>
        public static readonly Keyword Short = Keyword.Intern(Namespace, "Short");

        /// <summary>
        /// Byte value (Byte)
        /// </summary>
        public static readonly Keyword Byte = Keyword.Intern(Namespace, "Byte");

        /// <summary>
        /// Unsigned Short value (UInt16)
        /// </summary>
        public static readonly Keyword UShort = Keyword.Intern(Namespace, "UShort");

        /// <summary>
        /// Unsigned Int value (UInt32)
        /// </summary>
        public static readonly Keyword UInt = Keyword.Intern(Namespace, "UInt");

        /// <summary>
        /// Unsigned Long value (UInt64)
        /// </summary>
        public static readonly Keyword ULong = Keyword.Intern(Namespace, "ULong");
    }
}
