/*
 * Presents a time-data block setup as a section with a header, holding the scan count, scan time,
 * points per scan and time between scans. The constructor copies these four values from the setup
 * once through the property setters. The view model keeps no reference to the setup and subscribes
 * to no events, so later changes to the setup are not reflected here.
 */
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.BlockAcqTypes
{
  public class TimeDataBlockSetupViewModel : UISectionViewModel
  {
    #region Declarations
    private int _numberOfScans;

    private double _scanTime;

    private int _scanPoints;

    private double _timeBetweenScans;
    #endregion //Declarations

    #region Public Properties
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

    public double ScanTime
    {

      get
      {
        return _scanTime;
      }
      set
      {
        SetProperty(ref _scanTime, value);
      }
    }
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
    /// Values pass through the setters rather than straight into the fields, so bound views are
    /// notified of them like any later edit.
    /// </summary>
    public TimeDataBlockSetupViewModel(TimeDataBlockSetup timeDataBlockSetup)
    {
      Header.HeaderText = Resources.TimeDataBlock;
      NumberOfScans = timeDataBlockSetup.NumberOfScans;
      ScanTime = timeDataBlockSetup.ScanTime;
      ScanPoints = timeDataBlockSetup.ScanPoints;
      TimeBetweenScans = timeDataBlockSetup.TimeBetweenScans;
    }
  }
}
