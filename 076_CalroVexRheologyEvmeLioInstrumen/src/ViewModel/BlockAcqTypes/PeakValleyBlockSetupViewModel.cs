/*
 * Presents a peak-valley block setup as a section with a header and four bindable values. The
 * constructor copies each value once from the setup data through a property setter that calls
 * SetProperty, so bound views see it the same way as a later edit. Nothing here listens for
 * updates, so a newer setup needs a new instance or direct property assignment.
 */
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.BlockAcqTypes
{
  public class PeakValleyBlockSetupViewModel : UISectionViewModel
  {
    #region Declarations
    private int _scanPoints;

    private int _numberOfScans;

    private int _subsequentScanType;

    private double _timeBetweenScans;

    #endregion //Declarations
    #region Public Properties
    public int ScanPoints
    {

      get
      {
        return _scanPoints;
      }
      set
      {
        SetProperty(ref _scanPoints, value);
      }
    }
    public int NumberOfScans
    {

      get
      {
        return _numberOfScans;
      }
      set
      {
        SetProperty(ref _numberOfScans, value);
      }
    }
    public int SubsequentScanType
    {
      get
      {
        return _subsequentScanType;
      }
      set
      {
        SetProperty(ref _subsequentScanType, value);
      }
    }
    public double TimeBetweenScans
    {
      get
      {
        return _timeBetweenScans;
      }
      set
      {
        SetProperty(ref _timeBetweenScans, value);
      }
    }
    #endregion //Public Properties
    /// <summary>
    /// A null setup throws NullReferenceException on the first read, after the header text has
    /// already been set.
    /// </summary>
    public PeakValleyBlockSetupViewModel(PeakValleyBlockSetup peakValleyBlockSetup)
    {
      Header.HeaderText = Resources.PeakValleyBlock;
      ScanPoints = peakValleyBlockSetup.ScanPoints;
      NumberOfScans = peakValleyBlockSetup.NumberOfScans;
      SubsequentScanType = peakValleyBlockSetup.SubsequentScanType;
      TimeBetweenScans = peakValleyBlockSetup.TimeBetweenScans;
    }
  }
}
