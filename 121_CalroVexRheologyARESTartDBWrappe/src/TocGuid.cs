namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public partial class TocGuid
    {
        /// <summary>
        /// TocDef to container Guid table; the data channels' table is the one the project holds.
        /// </summary>
        public static TocGuidDef[] TartGuidID
        {
            get { return CalroVex.CommonComponents.InstrumentAresG3.DataTocDefGuid.TartGuidID; }
        }
    }
}
