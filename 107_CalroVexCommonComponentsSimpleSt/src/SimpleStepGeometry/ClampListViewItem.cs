/*
 * Represents one DMA clamp as a list row. The caption is the clamp's name, the icon index comes
 * from its geometry type, and two subitems hold localized type and shape names. The item also
 * keeps the id of the document the clamp came from. It encodes the active state in the icon index
 * itself, relying on the list's image lists holding ticked copies nine positions after the plain
 * icons.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;

namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry
{
    using Properties = CalroVex.CommonComponents.SimpleStep.Properties.Resources;

    public class ClampListViewItem : ListViewItem
    {
        /// <summary>
        /// Distance from a plain icon to its ticked copy in the control's image lists.
        /// </summary>
        private const int selectOffset = 9;         // select offset for the icon list

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="theClamp">clamp being displayed</param>
        /// <param name="docId">document id for identification</param>
        public ClampListViewItem(IDmaClamp theClamp, Guid docId)
            : base( theClamp.Name, (int)theClamp.GeomType )
        {
            // theClamp must be non-null, because the base call has already read its Name and
            // GeomType.
            Clamp = theClamp;
            DocId = docId;

            // The two subitems fill the type and shape columns that follow the name column.
            SubItems.Add( getGeomTypeName( Clamp ) );
            SubItems.Add( getGeomShapeName( Clamp ) );
            
        }

        public IDmaClamp Clamp { get; set; }

        public Guid DocId { get; set; }

        /// <summary>
        /// Derived from ImageIndex rather than stored, so any index of 9 or more counts as
        /// selected. For example, a clamp whose GeomType casts to 2 shows icon 2, or icon 11 when
        /// flagged.
        /// </summary>
        public bool SelectFlag
        {
            get
            {
                return ( this.ImageIndex >= selectOffset );
            }
            set
            {
                this.ImageIndex = value ?
                    ( (int)Clamp.GeomType + selectOffset ) :
                    (int)Clamp.GeomType;
            }
        }

        private static string getGeomTypeName(IDmaClamp clamp)
        {
            switch (clamp.GeomType)
            {
                case SimpleStepGeomType.Cantilever:
                    return Properties.Geom0;
                case SimpleStepGeomType.Film:
                    return Properties.Geom1;
                case SimpleStepGeomType.Compression:
                    return Properties.Geom2;
                case SimpleStepGeomType.ShearSandwich:
                    return Properties.Geom3;
                case SimpleStepGeomType.ThreePtBend:
                    return Properties.Geom4;
                case SimpleStepGeomType.Fiber:
                    return Properties.Geom5;
                case SimpleStepGeomType.Penetration:
                    return Properties.Geom6;
                case SimpleStepGeomType.Manual:
                    return Properties.Geom7;
                case SimpleStepGeomType.SingleCantilever:
                    return Properties.Geom8;
                // Type values outside the listed cases fall back to the same text as Manual.
                default:
                    return Properties.Geom7;
            }
        }

        private static string getGeomShapeName(IDmaClamp clamp)
        {
              switch ( clamp.GeomShape )
              {
                  case DMAClampShape.Rectangular:
                      return Properties.DmaShapeRectangular;
                  case DMAClampShape.Cylindrical:
                      return Properties.DmaShapeCylindrical;
                  case DMAClampShape.Tubular:
                      return Properties.DmaShapeTubular;
                  case DMAClampShape.ThinRectangle:
                      return Properties.DmaShapeThinRectangle;
                  case DMAClampShape.ThinDisk:
                      return Properties.DmaShapeThinDisk;
                  case DMAClampShape.Ring:
                      return Properties.DmaShapeRing;
                  case DMAClampShape.Generic:
                      return Properties.DmaShapeGeneric;
                  case DMAClampShape.Fiber:
                      return Properties.DmaShapeFiber;
                  case DMAClampShape.KSKT:
                      return Properties.DmaShapeKSKT;
                  // Unknown shapes leave the shape column empty.
                  default:
                      return String.Empty;
              }
        }

    }
}
