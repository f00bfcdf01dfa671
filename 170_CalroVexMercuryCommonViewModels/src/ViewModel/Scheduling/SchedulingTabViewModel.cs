/*
 * A tab view model that shows enabled scheduled items as time-ordered text lines and lets the user
 * remove the selected item. The constructor subscribes to the model's PropertyChanged before
 * asking it to load the schedule list, so notifications raised while loading already rebuild the
 * queue text. It then builds the text once itself. Removal asks for confirmation, deletes the
 * item's file if it exists, and removes the item from the model's collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.Common;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.MercuryCommonApplicationService;
using System.Windows.Forms;
using CalroVex.Utils;
using ICommand = System.Windows.Input.ICommand;
using CalroVex.ThermalResources.Properties;
using System.IO;

namespace CalroVex.MercuryCommonViewModels.ViewModel.Scheduling
{
  public class SchedulingTabViewModel : ViewModel<ISchedulingService>, ISchedulingTabViewModel
  {
    private readonly IApplicationService _applicationService;
    private ScheduleItem _selectedItem;
    private List<string> _scheduledQueue;

    public SchedulingTabViewModel() {

      _applicationService = Resolve<IApplicationService>();

      RemoveCommand = new StrongDelegateCommand<object>(OnRemovePressed, CanRemove);

      Model.PropertyChanged += SchedulingServiceOnPropertyChanged;
      Model.LoadInScheduleListToService();

      UpdateScheduledQueueText();
    }

    private void SchedulingServiceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
       if (
         propertyChangedEventArgs.PropertyName == SchedulingService.ScheduleItemsNotification) {
        // Only this notification re-evaluates the remove command, because CanRemove depends on the
        // item count. "ScheduledItemChanged" only rebuilds the text.
        UpdateScheduledQueueText();
        AssertCanExecuteChanges();
      }
       if (propertyChangedEventArgs.PropertyName == "ScheduledItemChanged") {
        UpdateScheduledQueueText();
      }
    }

    private void OnRemovePressed(object obj)
    {
      // This skips removal when nothing is selected or the selection is no longer in the model's
      // collection.
      if (SelectedItem == null || !Model.ScheduledItems.Contains(SelectedItem)) {
        return;
      }

      var messageBoxShowResult = TAMessageBox.Show(ThermalResources.Properties.Resources.StringWarning_, ThermalResources.Properties.Resources.AreYouSureDeleteSchedSequence,
        MessageBoxButtons.YesNo, MessageBoxIcon.Warning, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider>().MercuryCommonViewModels_ViewModel_Scheduling_SchedulingTabViewModel_PromptAreYouSureDeleteSchedSequence(), "");
      if (messageBoxShowResult == DialogResult.Yes) {
        // A missing file is not an error: the item is still removed from the collection.
        if (File.Exists(SelectedItem.FilePath)) {
          File.Delete(SelectedItem.FilePath);
        }
        Model.ScheduledItems.Remove(SelectedItem);
      }
    }

    private bool CanRemove(object arg)
    {
      // This checks only that items exist, not that one is selected, so the command can be enabled
      // with no selection and OnRemovePressed then returns early.
      return Model.ScheduledItems.Count > 0;
    }

    public ScheduleItem SelectedItem
    {
      get => _selectedItem;
      set
      {
        _selectedItem = value;
        RaisePropertyChanged("SelectedItem");
      }
    }

    public ICommand RemoveCommand { get; private set; }

    public List<string> ScheduledQueue
    {
      get => _scheduledQueue;
      private set
      {
        _scheduledQueue = value;
        RaisePropertyChanged("ScheduledQueue");
      }
    }

    private void AssertCanExecuteChanges()
    {
      StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(RemoveCommand, Dispatcher);
    }

    private void UpdateScheduledQueueText()
    {
      // Disabled items are left out. The rest are sorted ascending by ScheduledDateTime, so items
      // at 10:00 and 09:00 produce the 09:00 line first. Each line comes from the resource format
      // string with the item's name and time.
      List<IScheduleItem> itemsList = new List<IScheduleItem>(Model.ScheduledItems.Where(x => x.Enabled));
      itemsList.Sort((x, y) => x.ScheduledDateTime.CompareTo(y.ScheduledDateTime));
      List<string> list = itemsList.Select(item => string.Format(ThermalResources.Properties.Resources.LoadAndStartSequenceFormat, item.Name, item.ScheduledDateTime)).ToList();
      // A new list is assigned each time, so the setter raises ScheduledQueue and bindings
      // refresh.
      ScheduledQueue = list;
    }
  }
}
