using CalroVex.Utils;

namespace Trios.DocTabs
{
    /// <summary>
    /// The view types the experiment tabs ask scalar editability for: the sample's scalars as
    /// edited before the run, and the geometry panel's scalars in an experiment not yet run.
    /// </summary>
    internal static class ScalarVisibility
    {
        public const int Edit = (int)DocumentViewType.SampleNotRun;
        public const int EditPanel = (int)DocumentViewType.ExperimentGeometryNotRun;
    }
}
