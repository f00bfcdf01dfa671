/*
 * Represents the two pan-mass settings, NotEnabled and Enabled, as Keyword values made by
 * Keyword.Intern with this class's Namespace string.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat;

public static class EnablePanMass
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.EnablePanMass";

    public static readonly Keyword NotEnabled = Keyword.Intern(Namespace, "NotEnabled");
    public static readonly Keyword Enabled = Keyword.Intern(Namespace, "Enabled");
}
