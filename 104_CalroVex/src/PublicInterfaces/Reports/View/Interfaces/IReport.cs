/*
 * Deprecated top-level report interface, marked Obsolete in favour of IReport2. It exposes an edit
 * switch, the token tree, the report document, ribbon support, a factory, log state, notification
 * and serialization id tables, scripting and a split ratio.
 */
using System;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.PublicInterfaces.Reports.Model.Interfaces.Graph;
using CalroVex.PublicInterfaces.Tokens.Interfaces;

namespace CalroVex.PublicInterfaces.Reports.View.Interfaces
{
    /// <summary>
    /// The attribute carries only a message, so using this interface raises a compiler warning
    /// rather than an error.
    /// </summary>
    [Obsolete("IReport is deprecated, please use IReport2 instead.")]
    public interface IReport<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        bool EnableEdit { get; set; }

        ITokenTree<TEnum> Tree { get; }

        /// <summary>
        /// Document is the only member whose type differs from IReport2, which returns
        /// IReportDocument2 here.
        /// </summary>
        [Obsolete("IReportDocument is deprecated, please use IReportDocument2 instead.")]
        Model.Interfaces.IReportDocument<TEnum> Document { get; }

        IRibbonSupport RibbonSupport { get; }

        IFactory Utility { get; }

        IResumable LogState { get; }

        IReportNotificationIds NotificationIds { get; }
        IReportSerializationIds SerializationIds { get; }
        IScripting Scripting { get; }

        double SplitRatio { get; set; }
    }
}
