/*
 * Describes a loader that builds WPF forms from a file name, a procedure, a geometry file or
 * end-of-test data, returning each as object. It also pushes limit pools into a given UserControl.
 * UseFormLoader reports whether this loader is to be used.
 */
using System.Collections.Generic;

using System.Windows.Controls;

using CalroVex.CommonComponents.General;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IXAMLFormLoader
    {
        object LoadXAMLFormFromName(string fileName);
        bool UseFormLoader { get; }

        object GetEndOfTestControl(IResultsDoc doc, ScalarPool pool, ILimitsPool limits);
        object LoadXAMLFormFromProcedure(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits);
        object LoadXAMLFormFromGeometry(string fileName, ScalarPool pool, IScalarsEditable scalarsEditable, ILimitsPool limitsPool,
            bool doEnableGeometryForm, DocumentViewType documentViewType);

        void PushLimitsIntoNewForms(List<ILimitsPool> limits, UserControl view);
    }
}
