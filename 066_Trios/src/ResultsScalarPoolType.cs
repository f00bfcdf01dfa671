/*
 * Two sources for a results scalar pool: file scalars or options.
 */
namespace Trios
{
    public enum ResultsScalarPoolType
    {
        FileScalars,
        Options
    }
}
