using System.IO;
using System.Text;
using ZedGraph;

namespace CalroVex.AresLog.AresLogControls
{
    internal partial class ZedGraphBufferSave
    {
        /// <summary>
        /// Writes one series as a two-column RAD file (time and the series), with the same header
        /// layout as the combined matrix file.
        /// </summary>
        static void saveBuffer(string fileName, string seriesName, RollingPointPairList points)
        {
            using (StreamWriter sw = File.CreateText(fileName))
            {
                sw.WriteLine("0");
                sw.WriteLine(points.Count);
                sw.WriteLine(2);

                sw.WriteLine("time");
                sw.WriteLine("s");
                sw.WriteLine(seriesName);
                sw.WriteLine("---");

                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < points.Count; ++i)
                {
                    builder.Clear();
                    builder.Append(points[i].X.ToString(fmtStr));
                    builder.Append("\t");
                    builder.Append(points[i].Y.ToString(fmtStr));
                    sw.WriteLine(builder.ToString());
                }
            }
        }
    }
}
