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
    }
}
