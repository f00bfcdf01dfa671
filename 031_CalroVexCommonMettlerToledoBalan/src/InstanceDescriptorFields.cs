/*
 * Declares the optional descriptor entries that CreateBalanceInstance looks for. One is a function
 * that opens the balance stream and replaces the COM-port opener. The other two are channels that
 * receive raw input and raw output message strings.
 */
using System.IO;
using CalroVex.Common.BalanceContracts;
using CalroVex.Common.General;
using Channels;
using Immutable2;

namespace CalroVex.Common.MettlerToledoBalance
{
    public static class InstanceDescriptorFields
    {
        /// <summary>
        /// Evaluates to "MettlerToledoBalance", the qualifier for all three keys below.
        /// </summary>
        public const string Namespace = nameof(MettlerToledoBalance);
        public static readonly Field<System.Func<IImmutableDictionary, Stream>> CreateBalanceStream = new Field<System.Func<IImmutableDictionary, Stream>>(Keyword.Intern(Namespace, nameof(CreateBalanceStream)));
        public static readonly Field<IChannel<string>> RawInputMessageChannel = new Field<IChannel<string>>(Keyword.Intern(Namespace, nameof(RawInputMessageChannel)));
        public static readonly Field<IChannel<string>> RawOutputMessageChannel = new Field<IChannel<string>>(Keyword.Intern(Namespace, nameof(RawOutputMessageChannel)));
    }
}
