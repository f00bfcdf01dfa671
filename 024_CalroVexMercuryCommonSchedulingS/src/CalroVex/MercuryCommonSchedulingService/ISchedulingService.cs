using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryCommonSchedulingService
{
    /// <summary>
    /// The scheduling service: keeps the scheduled items and loads them into the test service.
    /// </summary>
    public interface ISchedulingService : IService, INotifyPropertyChanged, IDisposable
    {
        void LoadInScheduleListToService();
        void PopUpAddNewSchedule(IList<ITest> tests);
        ObservableCollection<IScheduleItem> ScheduledItems { get; set; }
    }
}
