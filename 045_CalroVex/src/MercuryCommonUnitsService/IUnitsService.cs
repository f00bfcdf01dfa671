/*
 * Converts between doubles and display strings, addressing each variable either by Guid or by
 * IVariableDisplay. Parsing returns the double and reports a NumberParseErrorCode through an out
 * parameter, which callers should check; TryGetVariablePrecision follows the Try pattern,
 * returning a bool with the precision as out.
 */
using System;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using System.ComponentModel;

namespace CalroVex.MercuryCommonUnitsService
{
    public interface IUnitsService : IService, INotifyPropertyChanged, IDisposable
    {
        IVariablesHandler VariablesHandler { get; set; }
        double ConvertFromDisplay(Guid id, string value, out NumberParseErrorCode error);
        double ConvertFromDisplay(IVariableDisplay variable, string value, out NumberParseErrorCode error);
        string ConvertToDisplay(Guid id, double value, bool returnTrailingZeroes = false, int precision = 0 );
        string ConvertToDisplay(IVariableDisplay variable, double value, bool returnTrailingZeroes = false, int precision = 0 );

        string GetDisplayUnits(Guid id);
        string GetDisplayUnits(IVariableDisplay variable);
        bool TryGetVariablePrecision(Guid id, out int precision);
    }
}
