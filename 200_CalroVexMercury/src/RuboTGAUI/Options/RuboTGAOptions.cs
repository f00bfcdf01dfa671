/*
 * Serves one named page of the instrument options dialog: the name given at construction picks the
 * header text, the header image and the panel shown. The panel is built on first request, cached
 * in BasePanel and reused until DialogClosed disposes it, after which the next request builds a
 * fresh one. For the general page, the instrument model chooses between the 75 and 750 panels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentTriosRuboTGA;
using CalroVex.Mercury.GeneralUI.Options;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using TgaTempOptions = CalroVex.Mercury.GeneralUI.Options.TempCalOptions;
using RuboTGAGeneralOptions = CalroVex.Mercury.JalraRixUI.Options.JalraRixGeneralOptions;
using TriosRuboTGAInstrument = CalroVex.InstrumentTriosJalraRix.TriosJalraRixInstrument;

namespace CalroVex.Mercury.RuboTGAUI.Options
{
  internal class RuboTGAOptions : IOptionSubForm
  {
    private string _name;
    protected Panel BasePanel;
    protected IInstrument Instrument;

    public RuboTGAOptions(string optionName, IInstrument theInstrument = null)
    {
      _name = optionName;
      this.Instrument = theInstrument;
    }

    /// <summary>
    /// Leaves both the name and Instrument null. OptionForm reads Instrument.IsOnline, so an
    /// instance made this way needs Instrument set before the panel is requested.
    /// </summary>
    public RuboTGAOptions()
    {
    }

    private InstrumentModels InstrumentModel
    {
      // The as-cast yields null for any other instrument type, and reading Model then throws. This
      // is reached only from the general-page branches of OptionForm.
      get { return (this.Instrument as TriosRuboTGAInstrument).Model; }
    }

    string IOptionSubForm.ComboListString
    {
      get { return _name; }
    }

    void IOptionSubForm.DialogClosed()
    {
      if (this.BasePanel != null)
      {
        this.BasePanel.Dispose();
        this.BasePanel = null;
      }
    }

    string IOptionSubForm.LabelHeader
    {
      get
      {
        // Names are compared with the resource strings; an unrecognised name gives an empty
        // header.
        if (_name == Resources.AutoSampler)
        {
          return Resources.DSCOptionAutoSamplerText;
        }
        if (_name == Resources.AutoLoader)
        {
          return Resources.AutoLoaderSettings;
        }
        if (_name == Resources.DSCOptionDSC)
        {
          return Resources.DSCOptionDSCText;
        }
        if (_name == Resources.InformationTitle)
        {
          return Resources.InformationTitle;
        }
        if (_name == Resources.CuriePointStandards)
        {
          return Resources.CuriePoint;
        }
        return "";
      }
    }

    Panel IOptionSubForm.OptionForm
    {
      get
      {
        // An offline instrument gets no panel, and nothing is cached in that case.
        if (!this.Instrument.IsOnline)
        {
          return null;
        }

        if (this.BasePanel == null)
        {
          if (_name == Resources.DSCOptionDSC && this.InstrumentModel == InstrumentModels.HPTGA75)
          {
            this.BasePanel = new RuboTGAGeneralOptions(this.Instrument);
          }
          else if ((_name == Resources.DSCOptionDSC && this.InstrumentModel == InstrumentModels.HPTGA750) ||
                   (_name == Resources.DSCOptionDSC && this.InstrumentModel == InstrumentModels.HPTGA750S))
          {
            this.BasePanel = new RuboTGA750GeneralOptions(this.Instrument);
          }
          else if (_name == Resources.AutoSampler || _name == Resources.AutoLoader)
          {
            this.BasePanel = new RuboTGAAutoSamplerOptions(this.Instrument);
          }
          else if (_name == Resources.InformationTitle)
          {
            this.BasePanel = new InformationOptions(this.Instrument);
          }
          else if (_name == Resources.CuriePointStandards)
          {
            this.BasePanel = new TgaTempOptions(this.Instrument);
          }
          else
          {
            // Reached on first request by any name outside the five recognised ones, or by the
            // general page for a model other than HPTGA75, HPTGA750 or HPTGA750S.
            throw new Exception(Resources.NGDSCOptions_OptionForm_Unknown_option);
          }
        }

        return this.BasePanel;
      }
    }

    Image IOptionSubForm.PictureHeader
    {
      get
      {
        if (_name == Resources.AutoSampler || _name == Resources.AutoLoader)
        {
          return Resources.AutoSamplerImage;
        }
        if (_name == Resources.DSCOptionDSC)
        {
          return Resources.GlobalSettingsImage;
        }
        if (_name == Resources.InformationTitle)
        {
          return Resources.Computer;
        }
        if (_name == Resources.CuriePointStandards)
        {
          return Resources.Computer;
        }
        return null;
      }
    }
  }
}
