/*
 * One switch, SizeAllParts, readable and settable for an axis font.
 */
namespace CalroVex.CommonComponents.Graph
{
    public interface IAxisFont
    {
        bool SizeAllParts { get; set; }
    }
}
