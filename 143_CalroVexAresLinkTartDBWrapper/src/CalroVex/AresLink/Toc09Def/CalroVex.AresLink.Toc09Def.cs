namespace CalroVex.AresLink.Toc09Def
{
    public partial class TocGuid
    {
        /// <summary>
        /// Declared explicitly so a no-argument constructor exists alongside any others.
        /// </summary>
        public TocGuid()
        {

        }

        /// <summary>
        /// TocDef to container Guid table; the data channels' table is the one the project holds.
        /// </summary>
        public static TocGuidDef[] TartGuidID
        {
            get { return CalroVex.CommonComponents.InstrumentAresG2.DataTocDefGuid.TartGuidID; }
        }
    }
}
