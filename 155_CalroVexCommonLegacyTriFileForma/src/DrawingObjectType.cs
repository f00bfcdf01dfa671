/*
 * Names seven drawable object kinds as Keyword fields, each created by Keyword.Intern from the
 * shared Namespace constant and the field's name.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat;

public static class DrawingObjectType
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.DrawingObjectType";

    public static readonly Keyword Line = Keyword.Intern(Namespace, "Line");
    public static readonly Keyword Rectangle = Keyword.Intern(Namespace, "Rectangle");
    public static readonly Keyword RoundedRectangle = Keyword.Intern(Namespace, "RoundedRectangle");
    public static readonly Keyword Ellipse = Keyword.Intern(Namespace, "Ellipse");
    /// <summary>
    /// Image also appears in BackgroundStyle, but there it is paired with a different Namespace
    /// string, so the two Keyword.Intern calls receive different arguments.
    /// </summary>
    public static readonly Keyword Image = Keyword.Intern(Namespace, "Image");
    public static readonly Keyword Annotation = Keyword.Intern(Namespace, "Annotation");
    public static readonly Keyword Arrow = Keyword.Intern(Namespace, "Arrow");
}
