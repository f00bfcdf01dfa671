/*
 * An abstract rheology geometry that adds a material selector and a flag for showing it. Both are
 * stored as miscellaneous scalars and read and written under the shared key lock. Setting
 * Material, or any change reported for the material scalar, refreshes the cached material name;
 * UpdateCachedNames also refreshes the environmental system name. The dimension and
 * optional-parameter lists extend the base lists with a material entry.
 */
using System.Collections.Generic;
using CalroVex.Common.DataExportSchema;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    /// <summary>
    /// Rheology Geometry that has a material scalar 
    /// </summary>
    public abstract class GeometryWithMaterial : RheologyGeometry
    {
        private readonly GeometryParameterDefinition _materialDefinition = new GeometryParameterDefinition(RheologyScalarIds.GeometryMaterial, 0.0, 5.0, 0.0);
        public virtual int Material
        {
            get
            {
                lock (key)
                {
                    // The stored value is cast to int on read, and the setter writes an int.
                    return (int)GetMiscellaneous(MaterialDefinition.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(MaterialDefinition.ScalarId, (int)value);
                    // The name is refreshed inside the same lock, so other lock holders never see
                    // a new material with the old name.
                    UpdateMaterialName();
                }
            }
        }

        public virtual bool ShowMaterial
        {
            get
            {
                lock (key)
                {
                    // True whenever the stored show flag is non-zero.
                    return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowMaterial));
                }
            }
            protected set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowMaterial, value);
                }
            }
        }

        public virtual GeometryParameterDefinition MaterialDefinition
        {
            get { return _materialDefinition; }
        }

        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                // The list from the base is extended and returned, so the material entry always
                // comes after the base entries.
                List<GeometryDimensionInformation> retValue = base.DimensionScalars;
                retValue.Add(GeometryDimensionInformation.CreateString(MaterialDefinition.ScalarId, Geometry.Material));
                return retValue;
            }
        }

        protected override List<OptionalParameter> AdditionalOptionalParameters
        {
            get
            {
                var parameters =  base.AdditionalOptionalParameters;
                // Pairs the material scalar with the ShowMaterial scalar, which controls whether
                // it is shown.
                parameters.Add(new OptionalParameter() { ParameterId = MaterialDefinition.ScalarId, ShowParameterId = RheologyScalarIds.ShowMaterial });
                return parameters;
            }
        }

        /// <summary>
        /// The following is called when there is a change in Scalar Values
        /// So far this is used to see if the material in miscellaneous
        /// changed and causes the name of the material aspect of the geometry
        /// to set again
        /// </summary>
        /// <param name="scalarId"></param>
        protected override void OnMiscellaneousChanged(System.Guid scalarId)
        {
            // The base runs first. Only the material scalar id triggers a name refresh; other ids
            // pass through unchanged.
            base.OnMiscellaneousChanged(scalarId);

            //Updates the material names
            if ((scalarId == MaterialDefinition.ScalarId))
            {
                UpdateMaterialName();
            }
        }

        public override void UpdateCachedNames()
        {
            UpdateMaterialName();
            UpdateEnvironmentalSystemName();
        }

        protected void UpdateMaterialName()
        {
            // Passes this geometry's material definition and current Material value to the base
            // overload.
            UpdateMaterialName(MaterialDefinition, Material);
        }
    }
}
