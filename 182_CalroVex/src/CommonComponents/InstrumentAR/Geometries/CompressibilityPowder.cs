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
    ///    class CompressibilityPowder: a class that represents a powder compressibility.
    /// </summary>
    public class CompressibilityPowder : PowderGeometryBase
    {
  
        /// <summary>
        /// An icon for the Compressibility Powder geometry type
        /// </summary>
        public static Icon Icon
        {
            get { return Properties.Resources.PowderCompressibility; }
        }

        /// <summary>
        /// An icon for the Compressibility Powder geometry type
        /// </summary>
        public override Icon TypeImage
        {
            get { return Icon; }
        }

        public override Icon TypeImageActive
        {
            get { return Properties.Resources.PowderCompressibilityActive; }
        }

        public override Icon TypeImageCalibrating
        {
            get { return Properties.Resources.PowderCompressibilityCalibrating; }
        }

        public override String TypeString
        {
            get { return Properties.Resources.CompressibilityPowderGeometryType; }
        }

        /// <summary>
        /// Compressibility cells have only a diameter and a gap.
        /// </summary>
        private static readonly GeometryParameterDefinition[] _localDimensions =
            new[] { LocalDiameterDimensionDefinition, LocalGapDimensionDefinition };

        protected override GeometryParameterDefinition[] LocalDimensions
        {
            get
            {
                return _localDimensions;
            }
        }
        protected override short ObjectTypeId
        {
            get { return (short)ObjectTypeIds.CompressibilityPowder; }
        }

        /// <summary>
        /// Protected so instances come from Create or Clone; the base constructor receives the
        /// geometry type.
        /// </summary>
        protected CompressibilityPowder()
            : base(GeometryType.CompressibilityPowder)
        {
        }


        /// <summary>
        /// Sets the defaults.
        /// </summary>
        protected override void SetDefaults()
        {
            base.SetDefaults();
            // Default gap 0.03 m, which is 30 mm.
            Gap = .03;
        }

        /// <summary>
        /// Creates the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public static IGeometry Create(GeometryType type)
        {
            return new CompressibilityPowder();
        }

        /// <summary>
        /// Retrieves the dimension definitions.
        /// </summary>
        /// <returns>readonly collection for dimension definitions</returns>
        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                // A new read-only wrapper stops callers changing the shared static array.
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
                    Properties.Resources.CompressibilityPowderNameFull, SerialNumberText);
            }
        }

        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            // Show defaults are reapplied after the base update so this class's settings are not
            // lost.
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
                // than copying nothing.
                var sourceObj = (CompressibilityPowder)sourceObject;

                base.CopyFrom(sourceObj);
                // Copies the AR-specific data not handled by the base copy.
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
                var clone = new CompressibilityPowder();
                clone.CopyFrom(this);
                return clone;
            }
        }
    }
}
