using System;
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.PrismUtility;

namespace CalroVex.MercuryCommonSignalsService
{
    /// <summary>
    /// The signals service: the instrument's signals and the variables made from them.
    /// </summary>
    public interface ISignalsService : IService, INotifyPropertyChanged, IDisposable
    {
    }
}
