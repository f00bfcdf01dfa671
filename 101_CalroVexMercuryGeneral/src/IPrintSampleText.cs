/*
 * Lets an implementer supply the sample text it prints.
 */
namespace CalroVex.Mercury.General
{
    public interface IPrintSampleText
    {
        string GetSampleText();
    }
}
