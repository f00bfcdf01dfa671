/*
 * Lets a user view, edit and reset the robotic gripper closed offset for each pan type on the
 * connected Mercury instrument. The constructor builds one PanItemViewModel per enum value with
 * offset 0, reads the real offsets from the instrument, then selects the first pan. The apply and
 * single-reset commands act on SelectedPanType and send autosampler commands through Model. Both
 * reset commands re-read the offsets afterwards so the list matches the instrument, while apply
 * does not, so the list keeps the edited value.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.AutoSampler;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.Thermal.Mercury.Dsc.MercuryDscViewModels.ViewModels.Calibrations.PanType
{
   public class PanTypeViewModel : ViewModel<IMercuryInstrument>, IPanTypeViewModel
   {
      private PanItemViewModel _selectedPanType;
      /// <summary>
      /// Changing the selection re-evaluates the apply and single-reset commands, which are enabled
      /// only while a pan is selected.
      /// </summary>
      public PanItemViewModel SelectedPanType { get => _selectedPanType; set
         {
            SetProperty(ref _selectedPanType, value);
            RaiseCanExecuteChanged((ApplyGripperOffsetCommand as StrongDelegateCommand<object>));
            RaiseCanExecuteChanged((ResetToDefaultCommand as StrongDelegateCommand<object>));
         }
      }

      public ObservableCollection<PanItemViewModel> PanTypes { get; set; } = new ObservableCollection<PanItemViewModel>();

      public ICommand ApplyGripperOffsetCommand { get; set; }

      public ICommand ResetToDefaultCommand { get; set; }

      public ICommand ResetAllToDefaultCommand { get; set; }

      public PanTypeViewModel()
      {
         // The commands are created first so that the RaiseCanExecuteChanged calls below and the
         // SelectedPanType setter have command objects to notify.
         SetupCommands();

         foreach(MercuryPanTypesEnum panType in Enum.GetValues(typeof(MercuryPanTypesEnum)))
         {
            // An offset of 0 is a placeholder until GetGripperOffsets replaces it with the
            // instrument's value.
            PanTypes.Add(new PanItemViewModel(MercuryPanTypes.GetName(panType), panType, 0));
         }

         GetGripperOffsets();
         RaiseCanExecuteChanged((ApplyGripperOffsetCommand as StrongDelegateCommand<object>));
         RaiseCanExecuteChanged((ResetToDefaultCommand as StrongDelegateCommand<object>));

         SelectedPanType = PanTypes.First();
      }

      private void SetupCommands()
      {
         ApplyGripperOffsetCommand = new StrongDelegateCommand<object>(OnApplyGripperOffset, CanApplyGripperOffset);
         ResetToDefaultCommand = new StrongDelegateCommand<object>(OnResetToDefault, CanResetToDefault);
         // No CanExecute is given, so reset-all stays enabled whatever the selection.
         ResetAllToDefaultCommand = new StrongDelegateCommand<object>(OnResetAllToDefault);
      }

      private void OnResetAllToDefault(object obj)
      {
         if (Model.IsConnected)
         {
            // One command object is reused, with only its PanType changed before each send, giving
            // one send per pan in the list. The offsets are then read back once at the end.
            DscAutoSamplerSetGripperClosedOffsetDefaultCommand command = new DscAutoSamplerSetGripperClosedOffsetDefaultCommand();

            foreach (PanItemViewModel panItem in PanTypes)
            {
               command.PanType = (uint)panItem.PanId;
               Model.SendCommand(command);
            }

            GetGripperOffsets();
         }
      }

      private bool CanResetToDefault(object arg)
      {
         return IsPanTypeSelected();
      }

      private bool CanApplyGripperOffset(object arg)
      {
         return IsPanTypeSelected();
      }

      /// <summary>
      /// Checks if selected PanType is not null.
      /// PanType will be "null" before query for Gripper Offsets has responded.
      /// </summary>
      /// <returns></returns>
      private bool IsPanTypeSelected()
      {
         return SelectedPanType != null;
      }

      private void OnResetToDefault(object obj)
      {
         DscAutoSamplerSetGripperClosedOffsetDefaultCommand command = new DscAutoSamplerSetGripperClosedOffsetDefaultCommand();
         // This resets only the selected pan, then re-reads all offsets so the shown value becomes
         // the instrument's default.
         command.PanType = (uint)SelectedPanType.PanId;
         Model.SendCommand(command);
         GetGripperOffsets();
      }

      private void OnApplyGripperOffset(object obj)
      {
         DscAutoSamplerSetGripperClosedOffsetCommand command = new DscAutoSamplerSetGripperClosedOffsetCommand();
         command.PanType = (uint)SelectedPanType.PanId;
         // This sends the value held in the item, which the item's setter has kept within -7..7.
         command.GripperOffset = SelectedPanType.GripperOffset;
         Model.SendCommand(command);
      }

      private void GetGripperOffsets()
      {
         // The list is left unchanged unless the instrument is connected, the autosampler reports
         // available, the result is OK and the response has the expected type.
         if (Model.IsConnected)
         {
            if (Model.AutoSampler?.IsAvailable == true)
            {
               InstrumentCommand response = Model.SendCommand(new DscAutoSamplerGetGripperClosedOffsetsCommand());

               if (response.Result == InstrumentCommandResult.OK)
               {
                  if (response.Response is DscAutoSamplerGetGripperClosedOffsetsResponse payload)
                  {
                     //update the pantypes for any already initilized item.
                     int i = 0;
                     // Each offset's position in the list is treated as the pan id. For example,
                     // the offset at index 2 goes to the item whose PanId casts to 2.
                     foreach (int gripperOffset in payload.SamplerOffsets)
                     {
                        PanItemViewModel existingItem = PanTypes.FirstOrDefault(x => (int)x.PanId == i);

                        //if the item is null it should be a panType not initialized so we will add it.
                        if (existingItem == null)
                        {
                           // A position with no matching item is added as a new pan by casting the
                           // index to the enum.
                           MercuryPanTypesEnum panId = (MercuryPanTypesEnum)i;
                           PanTypes.Add(new PanItemViewModel(MercuryPanTypes.GetName(panId), panId, gripperOffset));
                        }
                        else
                        {
                           // This goes through the range-checked setter, so a reported value
                           // outside -7..7 leaves the item's previous offset in place.
                           existingItem.GripperOffset = gripperOffset;
                        }
                        i++;
                     }
                  }
               }
            }
         }
      }

      private void RaiseCanExecuteChanged<T>(StrongDelegateCommand<T> command) => command?.RaiseCanExecuteChanged(); // null-conditional operator since the command variable could be null when this is called
   }
}
