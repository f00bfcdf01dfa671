namespace CalroVex.AresLink.Toc09Def
{
    /// <summary>
    /// Motor and gap control objects of the TOC 09 table under the names the motor control uses;
    /// each is the TocDef id of the same name.
    /// </summary>
    public static class TartToc009
    {
        public const TocDef ZeroPos = TocDef.ZeroPos;
        public const TocDef ZeroPosRate = TocDef.ZeroPosRate;
        public const TocDef aa_aal = TocDef.aa_aal;
        public const TocDef cmdresult = TocDef.cmdresult;
        public const TocDef gapcurrangl = TocDef.gapcurrangl;
        public const TocDef gapcurrstrain = TocDef.gapcurrstrain;
        public const TocDef gapexpectedangle = TocDef.gapexpectedangle;
        public const TocDef gapexpectedstrain = TocDef.gapexpectedstrain;
        public const TocDef mecopid = TocDef.mecopid;
        public const TocDef mecstate = TocDef.mecstate;
        public const TocDef stestcmdlock = TocDef.stestcmdlock;
        public const TocDef stestmode = TocDef.stestmode;
        public const TocDef stestpwr = TocDef.stestpwr;
        public const TocDef stestsel = TocDef.stestsel;
        public const TocDef strainconstanthw = TocDef.strainconstanthw;
        public const TocDef stressconstanthw = TocDef.stressconstanthw;
        public const TocDef tcmdop = TocDef.tcmdop;
        public const TocDef tdactivefmr = TocDef.tdactivefmr;
        public const TocDef teotfrlock = TocDef.teotfrlock;
        public const TocDef teotlostesttime = TocDef.teotlostesttime;
        public const TocDef tgapcurrdisp = TocDef.tgapcurrdisp;
        public const TocDef tttm1_torquetrim_bd = TocDef.tttm1_torquetrim_bd;
        public const TocDef wctlgdvgap = TocDef.wctlgdvgap;
        public const TocDef wctlgdvzctorque = TocDef.wctlgdvzctorque;
        public const TocDef xaa_aakrot = TocDef.xaa_aakrot;
        public const TocDef xaa_aaktc = TocDef.xaa_aaktc;
        public const TocDef zctlgdvztorque = TocDef.zctlgdvztorque;
    }

    /// <summary>
    /// Server command objects by their index names. A new stage op is written to, and
    /// acknowledged on, the base op object.
    /// </summary>
    public static class TDEF_SERVER_CMD
    {
        public static class STAGE_OP_INDEX
        {
            public const TocDef NEW_OP = TocDef.TOC_BASE_OP;
        }
    }
}
