namespace CalroVex.Rheology.EvmeLio.ElectroForceData
{
    public enum ShapeTypeEnum
    {
        Invalid = 0,
        TenRect,
        TenCyl,
        CompRect,
        CompCyl,
        ThreePtBend,
        SingleMixed,
        DualMixed,
        SingleCant,
        DualCant,
        ShearSand,
        LapShear,
        FourPtBend,
        SpecialGeom,
        /// <summary>
        /// None is set apart at 99, away from the run of shape values.
        /// </summary>
        None = 99

    }
}
