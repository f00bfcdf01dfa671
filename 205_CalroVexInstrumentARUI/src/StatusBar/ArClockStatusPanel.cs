/*
 * Clock panel that keeps the shared clock behaviour and only picks image index 0.
 */
namespace CalroVex.InstrumentARUI.StatusBar
{
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.Utils;
    using CalroVex.CommonComponents.RheologyGeneralUI;

    internal class ArClockStatusPanel : ClockStatPanel
    {
        public ArClockStatusPanel(IStatusBarLabel theLabelIn)
            : base(theLabelIn)
        {
        }

        /// <summary>
        /// ArStatusBar loads the clock icon first, so it sits at index 0 of the image list.
        /// </summary>
        protected override int ClockImageId
        {
            get { return 0; }
        }
    }
}
