using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentElectroForce.Geometry
{
    /// <summary>
    /// The geometry-scalar, wizard and after-run members of the clamp geometry. Its scalars live in
    /// the dimension, factor and miscellaneous buckets of GeometryBase.
    /// </summary>
    public partial class ElectroForceClampGeometry
    {
        /// <summary>
        /// Clamp geometries define no invalid-geometry reasons, so there is no reason text.
        /// </summary>
        public string InvalidGeometryText
        {
            get { return string.Empty; }
        }

        public Icon TypeImage
        {
            get { return null; }
        }

        /// <summary>
        /// Clamp geometries are built from the specimen metadata, not by the new-geometry wizard,
        /// so they have no wizard pages.
        /// </summary>
        public ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            return new ReadOnlyCollection<GeometryPageDefinition>(new List<GeometryPageDefinition>());
        }

        public ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            return new ReadOnlyCollection<GeometryParameterDefinition>(new List<GeometryParameterDefinition>());
        }

        public double GetDimension(Guid scalarId)
        {
            lock (key)
            {
                return DimBucket[scalarId].GetDouble();
            }
        }

        public void SetDimension(Guid scalarId, double value)
        {
            lock (key)
            {
                DimBucket[scalarId].SetValue(value);
            }
        }

        public void SetDimensionIfAlreadyPresent(Guid scalarId, double value)
        {
            lock (key)
            {
                if (DimBucket.Contains(scalarId))
                {
                    SetDimension(scalarId, value);
                }
            }
        }

        public double GetFactor(Guid scalarId)
        {
            lock (key)
            {
                return FactorsBucket[scalarId].GetDouble();
            }
        }

        public void SetFactor(Guid scalarId, double value)
        {
            lock (key)
            {
                FactorsBucket[scalarId].SetValue(value);
            }
        }

        public double GetMiscellaneous(Guid scalarId)
        {
            lock (key)
            {
                return MiscBucket[scalarId].GetDouble();
            }
        }

        public void SetMiscellaneous(Guid scalarId, double value)
        {
            lock (key)
            {
                MiscBucket[scalarId].SetValue(value);
            }
        }

        public void SetMiscellaneous(Guid scalarId, bool value)
        {
            lock (key)
            {
                MiscBucket[scalarId].SetValue(value);
            }
        }

        public void SetValue(Guid scalarId, double value)
        {
            ScalarPool[scalarId].SetValue(value);
        }

        public void SetValue(Guid scalarId, string value)
        {
            ScalarPool[scalarId].SetValue(value);
        }

        public bool HasLimit(Guid scalarId)
        {
            return Limits.HasLimit(scalarId);
        }

        public LimitsRecord GetLimits(Guid scalarId)
        {
            return Limits.GetLimits(scalarId);
        }

        /// <summary>
        /// Every dimension must be within range (IsValueInRange).
        /// </summary>
        public bool AreDimensionsValid()
        {
            lock (key)
            {
                foreach (Scalar dimension in DimBucket)
                {
                    string message;
                    if (!IsValueInRange(dimension.Id, dimension.GetDouble(), out message))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Another clamp geometry matches when its dimension, factor and miscellaneous scalars hold
        /// the same values as this one's.
        /// </summary>
        public bool Matches(IGeometry geometry)
        {
            ElectroForceClampGeometry other = geometry as ElectroForceClampGeometry;
            if (other == null)
            {
                return false;
            }
            return BucketsMatch(DimBucket, other.DimBucket) &&
                   BucketsMatch(FactorsBucket, other.FactorsBucket) &&
                   BucketsMatch(MiscBucket, other.MiscBucket);
        }

        private static bool BucketsMatch(ScalarBucket bucket, ScalarBucket otherBucket)
        {
            foreach (Scalar scalar in bucket)
            {
                if (!otherBucket.Contains(scalar.Id) || otherBucket[scalar.Id].ToString() != scalar.ToString())
                {
                    return false;
                }
            }
            foreach (Scalar scalar in otherBucket)
            {
                if (!bucket.Contains(scalar.Id))
                {
                    return false;
                }
            }
            return true;
        }

        public void OnStartNewGeometryWizard() { }

        public void OnFinishNewGeometryWizard() { }

        public void OnNextPage(IGeometryPage page) { }

        public void OnPreviousPage(IGeometryPage page) { }

        /// <summary>
        /// Clamp geometry values are not edited after a run, so a change leaves nothing to record.
        /// </summary>
        public void GeometryChanged(MultipleEventArgs e, IGeometry backupGeometry) { }
    }
}
