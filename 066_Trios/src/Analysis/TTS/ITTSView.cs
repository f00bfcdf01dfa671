/*
 * Command surface of a TTS view, apart from the SupportsTTS flag. Every action method is paired
 * with a TTSCan property, so a caller such as a menu can check whether an action is available
 * before it invokes it. Session begin, reference curve, shift-all and options return bool, and the
 * reference and shift-all actions take alwaysPrompt.
 */
namespace Trios.Analysis.TTS
{
    public interface ITTSView
    {
        bool SupportsTTS { get; }

        bool TTSCanBeginSession { get; }
        bool TTSBeginSession();

        bool TTSCanQuickWizard { get; }
        void TTSQuickWizard();

        bool TTSCanEndSession { get; }
        void TTSEndSession();

        bool TTSCanSetReferenceCurve { get; }
        bool TTSSetReferenceCurve(bool alwaysPrompt);

        bool TTSCanShiftAllCurves { get; }
        bool TTSShiftAllCurves(bool alwaysPrompt);

        bool TTSCanResetAllShiftFactors { get; }
        void TTSResetAllShiftFactors();

        bool TTSCanResetAllYShiftFactors { get; }
        void TTSResetAllYShiftFactors();

        bool TTSCanGenerateMasterCurve { get; }
        void TTSGenerateMasterCurve();

        bool TTSCanShowOptions { get; }
        bool TTSShowOptions();

        bool TTSCanToggleShiftDirection { get; }
        void TTSToggleShiftDirection();

        /// <summary>
        /// The Large moves and the plain Left, Right, Up and Down moves give two step sizes for the
        /// same four directions.
        /// </summary>
        bool TTSCanLargeLeft { get; }
        void TTSLargeLeft();

        bool TTSCanLargeRight { get; }
        void TTSLargeRight();

        bool TTSCanLargeUp { get; }
        void TTSLargeUp();

        bool TTSCanLargeDown { get; }
        void TTSLargeDown();

        bool TTSCanLeft { get; }
        void TTSLeft();

        bool TTSCanRight { get; }
        void TTSRight();

        bool TTSCanUp { get; }
        void TTSUp();

        bool TTSCanDown { get; }
        void TTSDown();
    }
}
