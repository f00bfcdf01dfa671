using System;
using System.Collections.Generic;

using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// A set of dynamically loaded wpf procedure forms will use an implementation
    /// of this interface.  On wpf parameter form selection for print, this interface
    /// be used to extract the currently visible parameters in an analysis workflow
    /// procedure form though it will be required to look thru different wpf controls.
    /// </summary>
    public interface IWpfFormScalarExtracter
    {
        /// <summary>
        /// The mustInclude and mustExclude lists override what is visible in the form.
        /// </summary>
        List<ScalarExtracted> GetVisibleScalars(Object mainPanel,
            List<Guid> mustIncludeScalarIds, List<Guid> mustExcludeScalarIds);
        /// <summary>
        /// Scalars that are always left out for this procedure form.
        /// </summary>
        List<Guid> GetProcedureMustExcludeScalarIds();
    }
}
