/*
 * Describes the powder flow cell geometry on top of PowderGeometryBase: its icons and type text,
 * its three dimensions (diameter, gap and helix angle), its defaults and which values are shown.
 * Instances come from the static Create factory because the constructor is protected, and Clone
 * builds a new instance and fills it through CopyFrom. Factors are not derived from the
 * dimensions; CalculateFactors hands back a copy of the factors already held, and IsValid reports
 * true in every case.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CmdProxy;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using System.Collections.ObjectModel;
using System.Globalization;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    ///    class Flowcell: a class that represents a powder flow cell.
    /// </summary>
    public class FlowCellPowder : PowderGeometryBase
    {
        /// <summary>
        /// An icon for the flow cell powder geometry type
        /// </summary>
        public static Icon Icon
        {
            get { return Properties.Resources.PowderFlowCell; }
        }

        /// <summary>
        /// An icon for the flow cell powder geometry type
        /// </summary>
        public override Icon TypeImage
        {
            get { return Icon; }
        }

        public override Icon TypeImageActive
        {
            get { return Properties.Resources.PowderFlowCellActive; }
        }

        public override Icon TypeImageCalibrating
        {
            get { return Properties.Resources.PowderFlowCellCalibrating; }
        }

        public override String TypeString
        {
            get { return Properties.Resources.FlowCellPowderGeometryType; }
        }

        /// <summary>
        /// Shared by LocalDimensions and GetDimensionDefinitions, so both report the same three
        /// dimensions in the same order.
        /// </summary>
        private static readonly GeometryParameterDefinition[] _localDimensions =
            new[]
            {
                LocalDiameterDimensionDefinition,
                LocalGapDimensionDefinition,
                LocalHelixAngleDimensionDefinition
            };

        protected override GeometryParameterDefinition[] LocalDimensions
        {
            get
            {
                return _localDimensions;
            }
        }

        protected override short ObjectTypeId
        {
            get { return (short)ObjectTypeIds.FlowCellPowder; }
        }

        /// <summary>
        /// Protected, so code outside the class hierarchy creates instances through Create.
        /// </summary>
        protected FlowCellPowder()
            : base(GeometryType.FlowCellPowder)
        {
            
        }

        /// <summary>
        /// Sets the defaults.
        /// </summary>
        protected override void SetDefaults()
        {
            // Base defaults run first so the diameter and gap set here replace them.
            base.SetDefaults();
            Diameter = .028;
            Gap = .03;
        }
        /// <summary>
        /// Base show defaults run first, then strain constants, normal force factor and rotational
        /// constants are hidden and the helix angle shown, so these four flags end up as set here.
        /// </summary>
        protected override void SetShowDefaults()
        {
            base.SetShowDefaults();
            SetMiscellaneous(ARScalarIds.ShowStrainConstants, false);
            SetMiscellaneous(RheologyScalarIds.ShowNormalForceFactor, false);
            SetMiscellaneous(RheologyScalarIds.ShowRotationalConstants, false);
            ShowHelixAngle = true;
        }
        /// <summary>
        /// Creates the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public static IGeometry Create(GeometryType type)
        {
            // The type argument is ignored; every call yields a flow cell.
            return new FlowCellPowder();
        }

        /// <summary>
        /// Retrieves the dimension definitions.
        /// </summary>
        /// <returns>readonly collection for dimension definitions</returns>
        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                // Wraps the shared static array in a read-only view, so callers cannot replace its
                // entries.
                return new ReadOnlyCollection<GeometryParameterDefinition>(_localDimensions);
            }
        }

        /// <summary>
        /// Gets the name of the default.
        /// </summary>
        /// <param name="variablesHandler">The variables handler.</param>
        /// <param name="preferences">The preferences.</param>
        /// <returns></returns>
        public override String GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return String.Format(CultureInfo.CurrentCulture, 
                    Properties.Resources.FlowCellPowderNameFull, SerialNumberText);
            }
        }

        /// <summary>
        /// Reapplies the flow-cell show flags after the base update, so any of them the base
        /// changes are set back to the values above.
        /// </summary>
        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        /// <summary>
        /// Copies values from another instance of the same class.
        /// </summary>
        /// <param name="sourceObject"></param>
        public override void CopyFrom(object sourceObject)
        {
            lock (key)
            {
                CheckParameter.ForNull(sourceObject, null);
                // A direct cast, so a source of another type throws InvalidCastException rather
                // than being skipped.
                var sourceObj = (FlowCellPowder)sourceObject;

                base.CopyFrom(sourceObj);
                // Runs after the base copy, adding the data handled by
                // GeometryArHelper.CopyDhrDataFrom.
                GeometryArHelper.CopyDhrDataFrom(sourceObj, this);
            }
        }

        /// <summary>
        /// Custom clone
        /// </summary>
        /// <returns></returns>
        public override Object Clone()
        {
            lock (key)
            {
                // A fresh default instance is overwritten by CopyFrom while this object's lock is
                // held.
                var clone = new FlowCellPowder();
                clone.CopyFrom(this);
                return clone;
            }
        }
        /// <summary>
        /// The dimensions passed in are not used; a copy of the stored factors is returned, so
        /// changing dimensions does not recompute factors here.
        /// </summary>
        protected override CommonComponents.General.ScalarBucket CalculateFactors(CommonComponents.General.ScalarBucket dimensions)
        {
            // Do nothing
            return GetFactorsCopy();
        }

        /// <summary>
        /// Reports valid whatever the dimension values are.
        /// </summary>
        public override bool IsValid => true;
    }
}
