/*
 * Pure visibility predicates that combine ITestSettings show-flags with values read through
 * ITestSettingsValues; TestSettingsPrintHelper uses them to decide which scalars to print.
 */
namespace CalroVex.CommonComponents.TartUI.DMAProcedures
{
    internal static class TestSettingsEnableHelper
    {
        public static bool DoShowEnableDirectStrain(ITestSettings settings, ITestSettingsValues settingsValues)
        {
            // Shows only when the control's flag and amplitude control are both true.
            return settings.ShowEnableDirectStrain && settingsValues.ControllingAmplitude;
        }

        public static bool DoShowDataSamplingMode(ITestSettings settings)
        {
            return settings.ShowDataSamplingMode;
        }

        public static bool DoShowSamplingInterval(ITestSettingsValues settingsValues)
        {
            // Sampling interval and point count match codes 0 and 1 respectively, so any other
            // sampling-rate type shows neither.
            return (settingsValues.SamplingRateType == 0);
        }

        public static bool DoShowPointCount(ITestSettingsValues settingsValues)
        {
            return (settingsValues.SamplingRateType == 1);
        }

        public static bool DoShowUserDataAcquisition(ITestSettingsValues settingsValues)
        {
            return settingsValues.OscillationCorrelationMode == 3; //correlationMode - 3 is UserDataAcquisitionMode
        }

        public static bool DoShowAutoRangeMode(ITestSettings settings)
        {
            return settings.ShowAutoRangeMode;
        }

        public static bool DoShowAutoRangeAmplitude(ITestSettingsValues settingsValues)
        {
            // With auto-range mode 1, exactly one of amplitude or force is true because
            // ControllingAmplitude splits them. Mode 2 shows the enhanced set instead, and any
            // other mode shows none of the three.
            return (settingsValues.AutoRangeMode == 1 && settingsValues.ControllingAmplitude);
        }

        public static bool DoShowAutoRangeForce(ITestSettingsValues settingsValues)
        {
            return (settingsValues.AutoRangeMode == 1 && !settingsValues.ControllingAmplitude);
        }

        public static bool DoShowAutoRangeEnhanced(ITestSettingsValues settingsValues)
        {
            return (settingsValues.AutoRangeMode == 2);
        }
    }
}
