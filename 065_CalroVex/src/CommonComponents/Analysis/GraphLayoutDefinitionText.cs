/*
 * Holds the one localized display name that XmlSerializer reads from a layout text file.
 */
namespace CalroVex.CommonComponents.Analysis;

public class GraphLayoutDefinitionText
{
    public string? Name { get; set; }
}
