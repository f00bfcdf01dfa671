using System.Collections.Generic;
using CalroVex.Utils;

namespace Trios.Analysis
{
    /// <summary>
    /// Runs a powder analysis transformation on documents behind a progress view. The
    /// transformation runs on the UI thread, as the results manager's documents belong to it.
    /// </summary>
    internal class PowderAnalysisHelper : IPerformTaskWithProgressUI
    {
        private readonly List<IAppDoc> _documents;
        private readonly string _transformation;

        public PowderAnalysisHelper(List<IAppDoc> documents, string transformation)
        {
            _documents = documents ?? new List<IAppDoc>();
            _transformation = transformation;
        }

        public void PerformTask(IPerformTaskProgressUI view)
        {
            if (_documents.Count > 0 && !string.IsNullOrEmpty(_transformation))
            {
                MainApp.App.InvokeForUI(() => EuphylliaAppWrap.Instance.ResultsManager.Transform(_documents, _transformation));
            }
            if (view != null)
            {
                view.PercentDone = 100;
            }
        }
    }
}
