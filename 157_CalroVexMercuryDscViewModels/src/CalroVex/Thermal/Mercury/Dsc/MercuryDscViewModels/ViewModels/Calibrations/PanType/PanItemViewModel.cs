/*
 * Holds one pan type's display name, fixed identifier and gripper offset for the pan type
 * calibration page. Changes raise property notifications through SetProperty, so bound views
 * update.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.Thermal.Mercury.Dsc.MercuryDscViewModels.ViewModels.Calibrations.PanType
{
   public class PanItemViewModel : CalroVex.Common.PrismUtility.ViewModel
   {
      /// <summary>
      /// These are inclusive bounds, so the allowed gripper offsets run from -7 to 7.
      /// </summary>
      private const int MAX_GRIPPER_OFFSET = 7;
      private const int MIN_GRIPPER_OFFSET = -7;

      private int _gripperOffset;

      //can be modified by the service tool page to adjust how the robotic sample gripper functions.
      public int GripperOffset
      {
         get => _gripperOffset;
         set
         {
            // A value outside -7..7 is dropped without notice and the old value stays. For
            // example, setting 9 leaves the offset unchanged.
            if (value <= MAX_GRIPPER_OFFSET && value >= MIN_GRIPPER_OFFSET)
            {
               SetProperty(ref _gripperOffset, value);
            }
         }
      }
      private string _panName;
      public string PanName
      {
         get => _panName;
         set => SetProperty(ref _panName, value);
      }
      public MercuryPanTypesEnum PanId
      {
         get;
         private set;
      }

      public PanItemViewModel(string panName, MercuryPanTypesEnum panId, int gripperOffset)
      {
         PanName = panName;
         PanId = panId;
         // This goes through the range-checked setter, so an out-of-range start value leaves the
         // offset at its default of 0.
         GripperOffset = gripperOffset;
      }
   }
}
