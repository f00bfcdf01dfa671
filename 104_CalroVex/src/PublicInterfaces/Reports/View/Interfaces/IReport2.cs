/*
 * Current top-level report interface, matching IReport member for member except that Document
 * returns IReportDocument2. It offers an edit switch, the token tree, ribbon support, a factory,
 * log state, notification and serialization id tables, scripting and a settable split ratio.
 */
using System;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.PublicInterfaces.Reports.Model.Interfaces.Graph;
using CalroVex.PublicInterfaces.Tokens.Interfaces;

namespace CalroVex.PublicInterfaces.Reports.View.Interfaces
{
    public interface IReport2<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        bool EnableEdit { get; set; }

        ITokenTree<TEnum> Tree { get; }

        Model.Interfaces.IReportDocument2<TEnum> Document { get; }

        IRibbonSupport RibbonSupport { get; }

        IFactory Utility { get; }

        IResumable LogState { get; }

        IReportNotificationIds NotificationIds { get; }
        IReportSerializationIds SerializationIds { get; }
        IScripting Scripting { get; }

        double SplitRatio { get; set; }
    }
}
