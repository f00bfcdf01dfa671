/*
 * Context choice with a single member, Analysis, which is also the default value.
 */
namespace CalroVex.CommonComponents.General;

public enum SummaryScalarsContext
{
    Analysis
}
