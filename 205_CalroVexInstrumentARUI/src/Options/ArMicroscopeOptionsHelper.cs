using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.InstrumentARUI.Options
{
  /// <summary>
  /// Class to manage the microscope specific options for displaying in the Tools tab
  /// </summary>
  internal class ArMicroscopeOptionsHelper : ArOptionsHelperBase
  {
    /// <summary>
    /// Constructor that takes an instrument 
    /// </summary>
    /// <param name="instrument">An instance of an instrument to be set to <see cref="OptionsHelperBase.Instrument"/> </param>
    public ArMicroscopeOptionsHelper(IInstrumentAr instrument) : base(instrument)
    {
    }
    /// <summary>
    /// Default constructor
    /// </summary>
    protected ArMicroscopeOptionsHelper() : base()
    {
    }

    /// <summary>
    /// Gets the text to be displayed in the "section" combo box in the Instrument Settings dialog box.
    /// </summary>
    public override string ComboListString
    {
      get { return Resources.MicroscopeOptions; }
    }

    /// <summary>
    /// Gets the text to be displayed in the header for this section in the Instrument settings dialog box.
    /// </summary>
    public override string LabelHeader
    {
      get { return Resources.MicroscopeOptionsTitle; }
    }

    /// <summary>
    /// Gets the image to be displayed in the header for this section in the Instrument settings dialog box.
    /// </summary>
    public override Image PictureHeader
    {
      get
      {
        // A DHR-X instrument is also a DHR instrument, so the DHR-X test has to come after the DHR
        // test.
        return Instrument.IsDhrInstrument ? 
          (Instrument.IsDhrXInstrument ? Resources.HRXSmall : Resources.dhrinstrument_small) : 
          Resources.arinstrument_small;
      }
    }

    /// <summary>
    /// The <see cref="Control"/> that will be displayed in the options dialog box.
    /// </summary>
    public override Panel OptionForm
    {
      get
      {
        // The options panel is created once, on first request, and reused afterwards.
        if (Form == null)
        {
          Form = new ArMicroscopeOptions(Instrument);
        }

        return Form.MasterForm;
      }
    }
  }
}
