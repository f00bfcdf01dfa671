/*
 * Validatable variable property that also reports errors through INotifyDataErrorInfo and can be
 * cloned. It adds limit pools, an int ValueAsInt and a Guid OverridenRangeId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.VelroLio.SupportClasses.ScalarWrappers
{
    public interface IValidatableScalarProperty : IValidatableVariableProperty, INotifyDataErrorInfo, ICloneable, IScalarProperty
    {
        List<ILimitsPool> Limits { get; }
        int ValueAsInt { get; set; }

        Guid OverridenRangeId { get; set; }
    }
}
