/*
 * Stores three conditioning settings as scalars in a bucket keyed by
 * ArOptions.ConditioningOptionsBucketId and exposes them as typed properties: velocity wait
 * tolerance, zero speed after preshear mode and the zero normal force before run flag. Each
 * constructor fills the bucket in its own way. One registers it in a given pool and seeds it from
 * an instrument, one attaches it to the inherited pool and fills it by merging another instance,
 * and one builds it standalone with no instrument. Set and Clone both copy values through bucket
 * merges, so no property keeps a value outside the bucket.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Options;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning;

/// <summary>
///     Class that holds the procedure options
/// </summary>
public class ConditioningOptions : BaseOptions, IArConditioningOptions, IArBaseOptions {
    /// <summary>
    /// The instrument is cast with as, so a null instrument or any implementation other than
    /// ArInstrument reaches InitializeScalars as null.
    /// </summary>
    public ConditioningOptions(ScalarPool scalarPool, IInstrumentAr instrument) : base(scalarPool) {
        CheckParameter.ForNull(scalarPool);

        ScalarBucket = scalarPool.AddBucket(ArOptions.ConditioningOptionsBucketId);

        InitializeScalars(instrument as ArInstrument);
    }

    /// <summary>
    /// No scalars are added here; the new bucket gets its contents only from merging the source's
    /// bucket, which is how Clone copies values.
    /// </summary>
    public ConditioningOptions(ConditioningOptions source) {
        ScalarBucket = ScalarPool.AddBucket(ArOptions.ConditioningOptionsBucketId);
        ScalarBucket.Merge(source.ScalarBucket);
    }

    public ConditioningOptions() {
        // The bucket is built directly instead of through a pool, so this instance is registered
        // with no ScalarPool.
        ScalarBucket = new ScalarBucket(ArOptions.ConditioningOptionsBucketId);

        InitializeScalars(null);
    }

    public double VelocityWaitTolerance {
        get =>
            ScalarBucket[VelocityWaitToleranceScalarId].GetDouble();
        set =>
            ScalarBucket[VelocityWaitToleranceScalarId].SetValue(value);
    }

    public ZeroSpeedAfterPreshearType ZeroSpeedAfterPreshear {
        // The enum is stored as its int value and cast back on every read.
        get => (ZeroSpeedAfterPreshearType)ScalarBucket[ZeroSpeedAfterPreshearScalarId].GetInt();
        set => ScalarBucket[ZeroSpeedAfterPreshearScalarId].SetValue((int)value);
    }

    public bool ZeroNormalForceBeforeRun {
        get => ScalarBucket[ZeroNormalForceBeforeRunScalarId].GetBool();
        set => ScalarBucket[ZeroNormalForceBeforeRunScalarId].SetValue(value);
    }

    public void Set(IArConditioningOptions source) {
        CheckParameter.ForNull(source);
        // Merging copies the source's scalars into the existing bucket instead of replacing it, so
        // the ScalarBucket reference itself does not change.
        ScalarBucket.Merge(source.GetScalarBucket());
    }

    public override IArBaseOptions Clone() {
        return new ConditioningOptions(this);
    }

    /// <summary>
    /// The three properties index the bucket by these same ids, and the instrument, which may be
    /// null, is passed through to each AddScalar call.
    /// </summary>
    private void InitializeScalars(IInstrumentAr instrument) {
        AddScalar(VelocityWaitToleranceScalarId, instrument);
        AddScalar(ZeroSpeedAfterPreshearScalarId, instrument);
        AddScalar(ZeroNormalForceBeforeRunScalarId, instrument);
    }

    #region Private Members

    private static readonly Guid VelocityWaitToleranceScalarId = ARScalarIds.ARVelocityWaitTolerance;
    private static readonly Guid ZeroSpeedAfterPreshearScalarId = ARScalarIds.ARZeroSpeedAfterPreshear;
    private static readonly Guid ZeroNormalForceBeforeRunScalarId = ARScalarIds.ARZeroNormalForceBeforeRun;

    #endregion //Private Members
}
