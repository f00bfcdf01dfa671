using System;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{
    /// <summary>
    /// The fields the ElectroForce (LS1) data reduction options write. Entity references are
    /// Field&lt;long&gt;, enum values Field&lt;Keyword&gt;.
    /// </summary>
    public static partial class Fields
    {
        public static readonly Field<Keyword> DataReductionTechnique = new Field<Keyword>(Keyword.Intern(Namespace, "DataReductionTechnique"));
        public static readonly Field<long> EveryXthPointDataReductionOptions = new Field<long>(Keyword.Intern(Namespace, "EveryXthPointDataReductionOptions"));
        public static readonly Field<bool> PerformReductionWhenLoadingTdf = new Field<bool>(Keyword.Intern(Namespace, "PerformReductionWhenLoadingTdf"));
        public static readonly Field<int> X = new Field<int>(Keyword.Intern(Namespace, "X"));
    }
}
