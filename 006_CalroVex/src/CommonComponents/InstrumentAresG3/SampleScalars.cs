using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES;
using CalroVex.Rheology.ARES.InstrumentAresG3;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
  /// <summary>
  /// Wraps sample scalars for AresG3
  /// </summary>
  public sealed class SampleScalars : InstrControlBase, ISampleScalars
  {
    #region Ctor
    /// <summary>
    /// ctor taking instrument
    /// </summary>
    /// <param name="instr">parent</param>
    public SampleScalars(IInstrument instr)
      : base(instr, BucketGuid)
    {
      initScalars();

      // All sample scalars are made visible once they have been created.
      Bucket.SetAllScalarsVisible(true);
    }
    #endregion

    #region InitScalars
    /// <summary>
    /// Initialize the scalars for this instrument
    /// </summary>
    protected override void initScalars()
    {
      base.initScalars();

      foreach (Guid scalarId in scalarIds)
      {
        AddBucket(scalarId);
      }

      /// watch for events of bucket
      Bucket.Events.OnChanged += Scalars_Changed;
    }

    /// <summary>
    /// Gets scalars to save
    /// </summary>
    public override List<Guid> SaveScalarSet => scalarIds;
    #endregion

    public override bool InitForTest()
    {
      // The stored density is scaled by 1e-3 before being pushed, e.g. a stored 1000 is sent as
      // 1.0.
      double dens = Bucket[ScalarIds.SampleFluidDensity].GetDouble() * 1e-3;
      double pr = Bucket[ScalarIds.SamplePoissonsRatio].GetDouble();
      double ec = Bucket[RheologyScalarIds.ThermalExpansionCoefficient].GetDouble();

      pushTartDouble(TocDef.TOCDEFAnalysisDensityFluid0, dens);
      pushTartDouble(TocDef.TOCDEFAnalysisPoissonsRatio0, pr);
      pushTartDouble(TocDef.TOCDEFAnalysisExpansionCoeff0, ec);

      // The three values are pushed before the base initialisation runs. A value is silently
      // skipped when its object is not float-typed.
      return base.InitForTest();
    }

    ///push tart db unit to server.
    private bool pushTartDouble(TocDef td, double d)
    {
      // Assumes Instr is an AresG3Instrument. Any other type gives a null reference here.
      ISuperTartDB tartObj = (Instr as AresG3Instrument).SuperTart;
      TartCast type = tartObj.GetObjType(td);
      if (type == TartCast.FLOAT)
      {
        // The value is narrowed to float, because the instrument object stores single precision.
        tartObj.SetObject(td, (float)d);

        tartObj.PushObjectToServer(td);
        // Blocks until the transmission of this object completes, so the pushes happen one after
        // another.
        tartObj.WaitTx(td);
        return true;
      }
      return false;
    }

    #region Scalar Handling

    /// <summary>
    /// Copies on geometry change
    /// </summary>
    /// <param name="sender">Sending Object</param>
    /// <param name="e">Event parameters</param>
    private void Scalars_Changed(object sender, MultipleEventArgs e)
    {
      ScalarBucket bucket = sender as ScalarBucket;
      if (bucket != null)
      {
        /// See if the scalar notification applied to any particular geometry
        IGeometryScalars geometry = GetSelectedGeometry();

        if (geometry != null)
        {
          // The geometry updates run inside one transaction on the sending bucket, which groups
          // them.
          using (Transaction.On(bucket))
          {
            for (int index = 0; index < e.Count; index++)
            {
              Guid id = Guid.Empty;
              // Events come in two shapes that carry the id under different names. Events of any
              // other shape, or with an empty id, are ignored.
              ScalarChangedInBucketEventArgs changedEventArgs = e[index] as ScalarChangedInBucketEventArgs;
              if (changedEventArgs != null)
              {
                id = changedEventArgs.Id;
              }
              else
              {
                ScalarChangedEventArgs args = e[index] as ScalarChangedEventArgs;
                if (args != null)
                {
                  id = args.ScalarId;
                }
              }
              if (id != Guid.Empty)
              {
                geometry.OnRelatedScalarChanged(id, Scalars);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Gets selected geometry
    /// </summary>
    /// <returns>Valid geometry or null</returns>
    private IGeometryScalars GetSelectedGeometry()
    {
      IGeometryScalars geometry = null;
      IInstrumentGeometry instrumentGeometry = Instr as IInstrumentGeometry;

      if (null != instrumentGeometry && instrumentGeometry.GeometryManager != null)
      {
        geometry = instrumentGeometry.GeometryManager.SelectedGeometry as IGeometryScalars;
      }

      return geometry;
    }

    /// <summary>
    /// If the selected geometry has changed, move the scalars
    /// </summary>
    public void SelectedGeometryChanged()
    {
      CopyToGeometry(GetSelectedGeometry());
    }

    /// <summary>
    /// Copy to a geometry's scalars
    /// </summary>
    /// <param name="geometry">valid geometry</param>
    public void CopyToGeometry(IGeometry geometry)
    {
      // A geometry that is not an IGeometryScalars becomes null, and then nothing is copied.
      CopyToGeometry(geometry as IGeometryScalars);
    }

    /// <summary>
    /// Copy to a specific geometry
    /// </summary>
    /// <param name="geometry">geometry to copy to</param>
    private void CopyToGeometry(IGeometryScalars geometry)
    {
      if (null != geometry)
      {
        /// Set sample scalars to geometry
        foreach (Guid scalarId in scalarIds)
        {
          geometry.OnRelatedScalarChanged(scalarId, Scalars);
        }
      }
    }

    /// <summary>
    /// Copy the scalars to a given sample
    /// </summary>
    /// <param name="sample">sample to fill</param>
    public void CopyToSample(Sample sample)
    {
      ISampleScalarUpdate curSample = sample as ISampleScalarUpdate;
      if (null != curSample)
      {
        foreach (Guid scalarId in scalarIds)
        {
          curSample.OnRelatedScalarChanged(scalarId, Scalars);
        }
      }
    }
    #endregion

    /// <summary>
    /// Scalar list
    /// </summary>
    private readonly List<Guid> scalarIds = new List<Guid>() { ScalarIds.SamplePoissonsRatio, ScalarIds.SampleFluidDensity, RheologyScalarIds.ThermalExpansionCoefficient };

    #region Static
    /// <summary>
    /// Create a bucket of these scalars
    /// </summary>
    public static Guid BucketGuid = new Guid("{5AEC068C-2264-4c04-AEBF-9260CA2AC94D}");

    #endregion
  }
}
