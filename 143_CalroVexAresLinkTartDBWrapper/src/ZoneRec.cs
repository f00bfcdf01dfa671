/*
 * A plain property bag for one zone: data ids, a time, an ident byte, a point count, a test type,
 * a sequential zone number, two option fields and a file time. ITartWrap.GetZone returns this
 * type.
 */
namespace CalroVex.AresLink.TartDBWrapper
{
    public class ZoneRec
    {
        #region Public Properties

        public int[] DataID { get; set; }

        public double DTime { get; set; }

        public byte Ident { get; set; }

        public int PtCnt { get; set; } // How many data points we have in array

        public int TestType { get; set; }

        public int ZoneNumber { get; set; } // Sequential Count

        public ushort ZoneOpt { get; set; }

        public byte ZoneOpt2 { get; set; }

        public long FileTime { get; set; }

        #endregion Public Properties
    }
}
