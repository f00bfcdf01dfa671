using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Criteria for ResultsMatrix.GetVariables. The values can be or'ed together: a column is
    /// returned when it matches each kind of criterion given (IsData or IsCalculated, IsStored,
    /// IsAttribute or IsNumeric, LimsExportColumn).
    /// </summary>
    [Flags]
    public enum ResultsVariableCriteria
    {
        None = 0,
        /// <summary>A column of measured data, i.e. not calculated.</summary>
        IsData = 0x0001,
        /// <summary>A column calculated from other columns.</summary>
        IsCalculated = 0x0002,
        /// <summary>A column stored with the file.</summary>
        IsStored = 0x0004,
        /// <summary>A column of non-numeric attribute values (such as text).</summary>
        IsAttribute = 0x0008,
        /// <summary>A column of numeric values.</summary>
        IsNumeric = 0x0010,
        /// <summary>A column exported to LIMS: one visible to the user.</summary>
        LimsExportColumn = 0x0020
    }
}
