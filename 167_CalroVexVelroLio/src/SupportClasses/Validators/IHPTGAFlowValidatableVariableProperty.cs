using System;
using System.ComponentModel;
using CalroVex.CommonComponents.General;

namespace CalroVex.VelroLio.SupportClasses.Validators
{
    /// <summary>
    /// Scalar Property with N number of scalarproperties that all add together for a total, limited by a max allowed value when added all together. Where N is the number of presentation options
    /// </summary>
    public interface IHPTGAFlowValidatableVariableProperty : IValidatableVariableProperty, INotifyDataErrorInfo, ICloneable, IDeepCopyableFrom
    {
        /// <summary>
        /// Each property sums its own value with its linked references into TotalValue, which must
        /// stay within MaxTotalValue.
        /// </summary>
        bool Enabled { get; set; }
        double TotalValue { get; }
        double MaxTotalValue { get; }

        /// <summary>
        /// Links another flow property into the shared total; ClearReferences removes all links.
        /// </summary>
        void AddReferenceProperty(ref IHPTGAFlowValidatableVariableProperty property);
        void ClearReferences();
    }
}
