/*
 * Provides five blending-channel choices as Keyword fields: None and four numbered channels. Each
 * comes from Keyword.Intern applied to this class's Namespace and the field's own name.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat;

public static class BlendingChannelSelection
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.BlendingChannelSelection";

    public static readonly Keyword None = Keyword.Intern(Namespace, "None");
    public static readonly Keyword Channel1 = Keyword.Intern(Namespace, "Channel1");
    public static readonly Keyword Channel2 = Keyword.Intern(Namespace, "Channel2");
    public static readonly Keyword Channel3 = Keyword.Intern(Namespace, "Channel3");
    public static readonly Keyword Channel4 = Keyword.Intern(Namespace, "Channel4");
}
