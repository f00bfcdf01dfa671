/*
 * Declares the callbacks used to fill report blocks during deserialization; two of them are
 * obsolete.
 */
using CalroVex.PublicInterfaces.Reports.Model.Interfaces;
using CalroVex.PublicInterfaces.Reports.View.Interfaces.Blocks;

namespace CalroVex.PublicInterfaces.Reports.Model.Delegates
{
    // view passes this to the model delegate
    [System.Obsolete("DEPRECATED: DO NOT USE, USE IViewSettingsProvider instead")]
    public delegate object RequestViewSettingsDelegate(short objectTypeId);

    /// <summary>
    /// This receives the blocks wrapped in IReportDataSettings, while BlockLoadDelegate takes the
    /// same list directly.
    /// </summary>
    [System.Obsolete("DEPRECATED: USE BlockLoadDelegate instead!")]
    public delegate void LoadBlocksDelegate<TEnum>(IReportDataSettings<TEnum> dataSettings)
        where TEnum : struct, System.IComparable, System.IFormattable, System.IConvertible;

    /// <summary>
    /// The TEnum constraints match those on ISerialize, so one enum type flows from the serializer
    /// to this callback.
    /// </summary>
    public delegate void BlockLoadDelegate<TEnum>(System.Collections.Generic.IList<IBlockDefinition<TEnum>> blocks)
        where TEnum : struct, System.IComparable, System.IFormattable, System.IConvertible;
}
