using System.Collections.Generic;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// Lists the tests of the queue by filter and loads sequences into it.
    /// </summary>
    public interface IQueueInfo
    {
        Model.Enums.FilterType FilterType { get; set; }
        List<ITest> GetListFilteredTests(Model.Enums.FilterType filterType);
        bool LoadSequenceSequential(MercuryTestStatus status, string filename);
    }
}
