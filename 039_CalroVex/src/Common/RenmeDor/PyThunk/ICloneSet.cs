/*
 * Pairs a check of whether a document can be cloned with a call that clones its graph and
 * analysis.
 */
using CalroVex.Utils;

namespace CalroVex.Common.RenmeDor.PyThunk
{
    public interface ICloneSet
    {
        bool CanClone(IAppDoc doc);
        bool CloneGraphAndAnalysis(IAppDoc doc);
    }

}
