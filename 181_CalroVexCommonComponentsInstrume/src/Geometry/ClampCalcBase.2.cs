using System;
using CalroVex.Rheology.EvmeLio.ElectroForceData;

namespace CalroVex.CommonComponents.InstrumentElectroForce.Geometry
{
    // Piece of ClampCalcBase (ClampCalcBase.cs): the field, constructor, IsValidLengthWidthAndThickness and UpdateFactors stand there.
    public partial class ClampCalcBase
    {
    }
}
