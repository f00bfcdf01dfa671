/*
 * Collects the six option sub-forms for one AresG3 instrument and titles them with that
 * instrument's name, which is read once at construction. The options are marked unavailable
 * offline.
 */
using CalroVex.Utils;

using CalroVex.CommonComponents.InstrumentAresG3;

using CalroVex.CommonComponents.TartUI.G3.Options;

namespace CalroVex.CommonComponents.TartUI.G3
{
  public class AresG3Options : IOptionItem
  {
    public bool AvailableOffline { get; } = false;

    // data
    readonly string instrumentName;
    // ctor

    public AresG3Options(IAresG3Instrument aresG3)
    {
      int i = 0;

      // The array is sized for exactly the six forms below, which the post-incremented index fills
      // in the order listed.
      OptionItems = new IOptionSubForm[6];

      OptionItems[i++] = new AresMainOptions (aresG3);
      OptionItems[i++] = new AresInfoOptions (aresG3);
      OptionItems[i++] = new AresHwOptions   (aresG3);
      OptionItems[i++] = new AresCalOptions  (aresG3);
      OptionItems[i++] = new AresSampleOptions(aresG3);
      OptionItems[i++] = new AresGapOptions  (aresG3);
      // The instrument must also implement ITartInstrument, or this cast throws.
      instrumentName   = ((ITartInstrument)aresG3).TartUI.InstrumentName;
    }

    public string Title
    {
      get
      {
        return instrumentName;
      }
    }
    public IOptionSubForm[] OptionItems { get; set; }
  }
}
