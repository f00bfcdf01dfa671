/*
 * Holds the fields of one coded geometry entry: description, geometry type, three dimensions,
 * material, surface finish and two flags. Each field starts as "not specified" (null, NaN or a
 * NOTSPECIFIED value), and the setters ignore null and NaN, so a field that was never given a real
 * value keeps its default. Two extra flags record whether SolvTrap and Disposable were ever
 * assigned, because their false default looks the same as an explicit false. Static mappers turn
 * the geometry enum into the generic GeometryType and the material enum into an index, and the
 * instance methods apply them to this entry's own fields.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;
using CalroVex.Utils;
using System.Linq;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral

{
    public class GeometryCodingEntry
    {
        #region Fields

        /// <summary>
        /// Because the Description setter ignores null, this field can only be null until the first
        /// non-null value is assigned.
        /// </summary>
        private string           _description = null;
        private CTGeometryTypeEnum _geomType    = CTGeometryTypeEnum.gtNOTSPECIFIED;
        /// <summary>
        /// NaN marks a dimension that was never given. The setters refuse NaN, so a dimension that
        /// has been set can never go back to NaN.
        /// </summary>
        private double           _dimA        = Double.NaN;
        private double           _dimB        = Double.NaN;
        private double           _dimC        = Double.NaN;
        private CTMaterialEnum   _material    = CTMaterialEnum.mNOTSPECIFIED;
        private CTSurfaceFinish  _surface     = CTSurfaceFinish.sfNOTSPECIFIED;
        /// <summary>
        /// These two fields are false both before and after an explicit false is assigned;
        /// SolventTrapSet and DisposableSet tell those cases apart.
        /// </summary>
        private bool             _solvTrap    = false;
        private bool             _disposable  = false;

        #endregion

        #region Construction

        public GeometryCodingEntry()
        {
            // Auto-properties already start false. These two lines state that no flag counts as
            // assigned when the object is new.
            DisposableSet  = false;
            SolventTrapSet = false;
        }

        #endregion

        #region Properties

        public string Description
        {
            get { return _description; }
            set
            {
                // Null is ignored and the earlier value stays; an empty string is accepted.
                if (value != null)
                {
                    _description = value;
                }
            }
        }

        public CTGeometryTypeEnum GeomType
        {
            get { return _geomType; }
            set { _geomType = value; }
        }

        public double DimensionA
        {
            get { return _dimA; }
            set
            {
                // Only NaN is refused; infinities and negative numbers are stored. For example,
                // DimensionA = 25 followed by DimensionA = NaN leaves 25.
                if (!Double.IsNaN(value))
                {
                    _dimA = value;
                }
            }
        }

        public double DimensionB
        {
            get { return _dimB; }
            set
            {
                if (!Double.IsNaN(value))
                {
                    _dimB = value;
                }
            }
        }

        public double DimensionC
        {
            get { return _dimC; }
            set
            {
                if (!Double.IsNaN(value))
                {
                    _dimC = value;
                }
            }
        }

        public CTMaterialEnum Material
        {
            get { return _material; }
            set { _material = value; }
        }

        public CTSurfaceFinish Surface
        {
            get { return _surface; }
            set { _surface = value; }
        }

        /// <summary>
        /// Becomes true the first time SolvTrap is assigned, even if the value is false, and
        /// nothing in this class sets it back to false.
        /// </summary>
        public bool SolventTrapSet
        {
            get;
            private set;
        }

        public bool SolvTrap
        {
            get { return _solvTrap; }
            set
            {
                _solvTrap = value;
                // The flag is raised after the value is stored, on every assignment, whether or
                // not the value changed.
                SolventTrapSet = true;
            }
        }

        /// <summary>
        /// Same pattern as SolventTrapSet: only the Disposable setter raises it, and it stays
        /// raised.
        /// </summary>
        public bool DisposableSet
        {
            get;
            private set;
        }

        public bool Disposable
        {
            get { return _disposable; }
            set
            {
                _disposable = value;
                DisposableSet = true;
            }
        }
        #endregion

        #region CT to Gen Utils

        /// <summary>
        /// Convert from CT enum to generic GeometryType.
        /// </summary>
        /// <returns>Generic type called GeometryType.</returns>
        public GeometryType GetFormGeometryType()
        {
            // Applies the static mapping to this entry's own geometry type.
            return EnumToGeometryType(_geomType);
        }

        /// <summary>
        /// Convert from CT enum to generic GeometryType.
        /// </summary>
        /// <returns>Generic type called GeometryType.</returns>
        public static GeometryType EnumToGeometryType(CTGeometryTypeEnum typeEnum)
        {
            // convert form enum to geometry name
            switch (typeEnum)
            {
                // The mapping is many-to-one: a group value and its members give the same generic
                // type, so the original geometry enum cannot be recovered from the result. For
                // example, gtCC_DIN and gtCC_VANE both give Couette.
                case CTGeometryTypeEnum.gtCONE:
                case CTGeometryTypeEnum.gtUTSCONE:
                    return GeometryType.ConeAndPlate;
                case CTGeometryTypeEnum.gtPLATE:
                case CTGeometryTypeEnum.gtUTSPLATE:
                    return GeometryType.ParallelPlate;
                case CTGeometryTypeEnum.gtERPLATE:
                    return GeometryType.ElectroRheologyParallelPlate;
                case CTGeometryTypeEnum.gtSSRECTANGULAR:
                    return GeometryType.SolidSampleRectangular;
                case CTGeometryTypeEnum.gtSSSUBMERSION:
                    return GeometryType.SolidSampleSubmersionClamps;
                case CTGeometryTypeEnum.gtSSCYLINDRICAL:
                    return GeometryType.SolidSampleCylindrical;
                case CTGeometryTypeEnum.gtCC_GROUP:
                case CTGeometryTypeEnum.gtCC_DIN:
                case CTGeometryTypeEnum.gtCC_RECESSED_STANDARD:
                case CTGeometryTypeEnum.gtCC_VANE:
                    return GeometryType.Couette;
                case CTGeometryTypeEnum.gtERCC_DIN:
                    return GeometryType.ElectroRheologyConcentricCylinders;
                case CTGeometryTypeEnum.gtDWCC:
                    return GeometryType.DoubleWallCouette;
                case CTGeometryTypeEnum.gtPRESSURE_GROUP:
                case CTGeometryTypeEnum.gtPRESSURE_CONICAL:
                case CTGeometryTypeEnum.gtPRESSURE_VANE:
                case CTGeometryTypeEnum.gtPRESSURE_STARCH:
                    return GeometryType.PressureCell;
                case CTGeometryTypeEnum.gtSTARCHCELL:
                    return GeometryType.StarchCell;
                case CTGeometryTypeEnum.gtEXTENSIONAL:
                    return GeometryType.ExtensionalFixture;
                // gtSPECIAL maps to the shear manual type, while gtSPECIALLINEAR further down maps
                // to LinearManual.
                case CTGeometryTypeEnum.gtSPECIAL:
                    return GeometryType.ShearManual;
                case CTGeometryTypeEnum.gtINTERFACIAL_GROUP:
                case CTGeometryTypeEnum.gtINTERFACIAL_BICONE:
                case CTGeometryTypeEnum.gtINTERFACIAL_DWR:
                case CTGeometryTypeEnum.gtINTERFACIAL_DUNOUYRING:
                case CTGeometryTypeEnum.gtINTERFACIAL_SURFACEDIFFUSION:
                    return GeometryType.Interfacial;
                case CTGeometryTypeEnum.gtTRIBOLOGY_GROUP:
                case CTGeometryTypeEnum.gtTRIBOLOGY_RINGPLATE:
                case CTGeometryTypeEnum.gtTRIBOLOGY_BALL3PLATE:
                case CTGeometryTypeEnum.gtTRIBOLOGY_3BALLPLATE:
                case CTGeometryTypeEnum.gtTRIBOLOGY_4BALL:
                    return GeometryType.Tribology;
                case CTGeometryTypeEnum.gtTHREEPOINTBEND:
                    return GeometryType.Linear3ptBending;
                case CTGeometryTypeEnum.gtMIXEDCLAMPBEND_GROUP:
                case CTGeometryTypeEnum.gtMIXEDCLAMPBEND_SINGLE:
                case CTGeometryTypeEnum.gtMIXEDCLAMPBEND_DUAL:
                    return GeometryType.Linear2ptBending;
                case CTGeometryTypeEnum.gtCLAMPEDBEND_GROUP:
                case CTGeometryTypeEnum.gtCLAMPEDBEND_SINGLECANTILVER:
                case CTGeometryTypeEnum.gtCLAMPEDBEND_DUALCANTILEVER:
                    return GeometryType.SingleCantilever;
                case CTGeometryTypeEnum.gtLINEARTENSION_GROUP:
                case CTGeometryTypeEnum.gtLINEARTENSION_CYLINDRICAL:
                case CTGeometryTypeEnum.gtLINEARTENSION_RECTANGULAR:
                    return GeometryType.TensionRectangular;
                case CTGeometryTypeEnum.gtCOMPRESSION_GROUP:
                case CTGeometryTypeEnum.gtCOMPRESSION_CYLINDRICAL:
                case CTGeometryTypeEnum.gtCOMPRESSION_RECTANGULAR:
                    return GeometryType.CompressionRectangular;
                case CTGeometryTypeEnum.gtSPECIALLINEAR:
                    return GeometryType.LinearManual;
                case CTGeometryTypeEnum.gtANNULARRING:
                    return GeometryType.AnnularRingAndPlate;
                case CTGeometryTypeEnum.gtHSPC_GROUP:
                case CTGeometryTypeEnum.gtHSPC_CONICAL:
                case CTGeometryTypeEnum.gtHSPC_VANE:
                case CTGeometryTypeEnum.gtHSPC_STARCH:
                    return GeometryType.HighSensitivityPressureCell;
                case CTGeometryTypeEnum.gtOSP:
                    return GeometryType.DoubleWallOSP;
                case CTGeometryTypeEnum.gtPOWDERCOMPRESSIBILITY:
                    return GeometryType.CompressibilityPowder;
                case CTGeometryTypeEnum.gtPOWDERFLOWCELL:
                    return GeometryType.FlowCellPowder;
                case CTGeometryTypeEnum.gtPOWDERSHEARCELL:
                    return GeometryType.ShearCellPowder;
                case CTGeometryTypeEnum.gtPOWDERWALLFRICTION:
                    return GeometryType.WallFrictionPowder;
                case CTGeometryTypeEnum.gtRHEOIS:
                    return GeometryType.RheoImpedanceParallelPlate;
            }
            // Any value not listed above, gtNOTSPECIFIED included, falls through to Unknown.
            return GeometryType.Unknown;
        }
        #endregion

        #region Material Utils

        /// <summary>
        /// Applies the static material mapping to this entry's own material.
        /// </summary>
        public int GetMaterialIndex()
        {
            return EnumToMaterialIndex(_material);
        }

        /// <summary>
        /// Steel, aluminium, titanium, acrylic and heat break get indexes 0 to 4 in that order.
        /// Every other value, mNOTSPECIFIED included, gets 5, so 5 is the catch-all.
        /// </summary>
        public static int EnumToMaterialIndex(CTMaterialEnum materialEnum)
        {
            switch (materialEnum)
            {
                case CTMaterialEnum.mSTEEL:
                    return 0;
                case CTMaterialEnum.mALUMINIUM:
                    return 1;
                case CTMaterialEnum.mTITANIUM:
                    return 2;
                case CTMaterialEnum.mACRYLIC:
                    return 3;
                case CTMaterialEnum.mSSHEATBREAK:
                    return 4;
                default:
                    return 5;
            }
        }
        #endregion
    }

}
