/*
 * Turns one channel's flat data points into a tab-separated RAD text file. The constructor stores
 * the channel and point range and builds two lookup tables. These tables map TocDef names to
 * column names and to unit strings. DumpRangeRad refreshes zone blocks, waits, and then fills a
 * raw byte buffer. The points come either from the database or from a downloaded local copy. It
 * then writes a header of version, name, flags, row count and column count, followed by a name
 * line and a unit line for each column. Last, it walks the packed buffer point by point through
 * ParsePoint, writing one line per point, and logs the write rate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.AresLog.AresLogControlsG3;


namespace CalroVex.Rheology.ARES.AresLink.AresLogControlsG3
{
    internal class PointDumper
    {
        public PointDumper(ILogMsg logMsg, ISuperTartDB tart, int channel, long iStart, long iEnd)
        {
            Msg = logMsg;
            // The "as" cast yields null when the given database is not a SuperTartDB. Every later
            // TartDB call then throws NullReferenceException.
            TartDB = tart as SuperTartDB;
            Channel = channel;
            Start = iStart;
            End = iEnd;
            initDictionaries();
        }


        private SuperTartDB TartDB { get; set; }
        private int Channel { get; set; }
        private long Start { get; set; }
        private long End { get; set; }
        private ILogMsg Msg { get; set; }
        private Dictionary<string, string> NameDict { get; set; }
        private Dictionary<string, string> UnitsDict { get; set; }
        public void Dump()
        {
            int[] dataDef = new int[2000]; // info about format for each ToR
            float[] datablock = new float[200]; // the data itself
            TartDB.TartDBX.PullZoneBlocks();

            int settlingflag, zone, datacount;
            byte flag;
            double time; 
            TartDB.GetFlatDataRow(Channel, Start, out settlingflag, out flag, out time,  out zone, datablock, out datacount, dataDef);
        }

        public unsafe void DumpRangeRad(String filename, String localSourceFileName = null)
        {

            int settlingflag = 0, zone = 0, datacount = 0;
            byte flag = 0;
            double time = 0;
            int[] dataDef = new int[200];  // info about format for each ToR
            byte[] datablock = new byte[1000000000];

            TartDB.TartDBX.PullZoneBlocks();
            // A fixed three-second pause after pulling zone blocks, before any points are read.
            System.Threading.Thread.Sleep(3000);  // give the datablob time to settle
            // End is passed by reference as the requested count. The call may change it, and the
            // count it returns sets the number of rows written.
            long nPts = End;
            Stopwatch watch = Stopwatch.StartNew();
            // With no local file the points are read from the database; otherwise they are parsed
            // from the file downloaded over SFTP.
            long iCount = (localSourceFileName == null) ?
                TartDB.GetFlatDataRange(Channel, Start, ref nPts, out settlingflag, out flag, out time, out zone, datablock, out datacount, dataDef) :
                TartDB.GetFlatDataRangeLocal(localSourceFileName, Channel, Start, ref nPts, out settlingflag, out flag, out time, out zone, datablock, out datacount, dataDef);
            using (StreamWriter w = new StreamWriter(filename))
            {
                w.WriteLine("2");  // Version   
                w.WriteLine("Some Name");  // Name 
                w.WriteLine("0");  // Flags
                w.WriteLine(iCount);  // no. of points (rows)
                // Two fixed leading columns are added to the stream's data columns. For example,
                // datacount 5 gives 7 columns.
                w.WriteLine(datacount + 2);  // no. of columns
                // Each column is described by a name line followed by a unit line: "Point" with
                // unit "Count", then "Time" with unit "s".
                w.WriteLine("Point");
                w.WriteLine("Count");
                w.WriteLine("Time");
                w.WriteLine("s");
                for (int i = 0; i < datacount; i++)
                {
                    // Each format id in dataDef is turned into its TocDef name and then into a
                    // display name and a unit. Unlisted names pass through unchanged.
                    w.WriteLine(getName(TartWrap.GetTocDefName(dataDef[i])));
                    w.WriteLine(getUnits(TartWrap.GetTocDefName(dataDef[i])));
                }

                // Write the points

                String separators = "\t";

                // Pins both arrays so the garbage collector cannot move them while raw pointers
                // walk through them.
                fixed (byte* fPoints = datablock)
                {
                    fixed (int* fDataDef = dataDef)
                    {
                        void* currentPoint = fPoints;
                        for (long i = 0; i < iCount ; i++)
                        {
           
                            String line = "";
                            // ParsePoint formats the point at currentPoint into line and returns a
                            // pointer to the next point. The line is written before the null
                            // check, so the last parsed point is kept. The loop stops early if the
                            // buffer runs out before iCount rows.
                            currentPoint = TartDB.TartDBX.ParsePoint(currentPoint, datacount, fDataDef, separators, ref line);
                            w.WriteLine(line);

                            if (currentPoint == null)
                                break;
                        }
                    }
                }

            }
            watch.Stop();
            // For example, 50,000 points written in 250 ms gives a rate of 200,000 points per
            // second.
            long elapsedTime = (long)watch.ElapsedMilliseconds;
            // Divides by whole milliseconds, counting a write taking under 1 ms as
            // 1 ms.
            long rate = 1000 * iCount / Math.Max(1L, elapsedTime) ;

            Msg.Append("Filewrite Elapsed time: " + (0.001 * watch.ElapsedMilliseconds).ToString() + " [s] for " + iCount.ToString("N0") + " points rate: " + rate.ToString("N0") + " pps");

        }
        private void initDictionaries()
        {
            // Keys are the names returned by TartWrap.GetTocDefName; values are the column titles
            // written to the RAD header.
            NameDict = new Dictionary<string, string>() {
                {"TEMP_DATA", "Temperature" },
                {"DYN_RATE_DATA", "Frequency" },
                {"DYN_STRAIN_CMD_DATA", "Displacement(Cmd)" },
                {"DYN_NORMAL_FORCE", "OscNormalForce" },
                {"STATIC_TENSION_Z_DATA", "AxialForce" },
                {"DYN_TORQUE_MAG_DATA", "OscTorqueMag" },
                {"DYN_TORQUE_PHASE_DATA", "OscTorquePhase" },
                {"DYN_STRAIN_MAG_DATA", "OscDisplacement" },
                {"DYN_STRAIN_PHASE_DATA", "OscDisplacementPhase" },
                {"SAMPLE_GAP_DATA", "Gap" },
                {"DELTA_LENGTH_DATA", "DeltaL" },
                {"ALPHA_DATA", "Alpha" },
                {"BITFLAGS_DATA", "BitFlags" },
                {"DYN_COMPLMAG_DATA", "ComplianceMagnitude" },
                {"DYN_COMPLPHASE_DATA", "CompliancePhase" },
                {"DYN_NORMAL_MAG_DATA", "OscNormalForce" },
                {"DYN_NORMAL_PHASE_DATA", "OscNormalPhase" },
                {"STEADY_RATE_DATA", "SteadyRate" },
                {"STDY_TORQUE_MAG_DATA", "SteadyTorque" },
                {"TORQ_WAVE_DATA", "TorqueWave" },
                {"STRN_WAVE_DATA", "DisplacementWave" },
                {"NORM_WAVE_DATA", "NormalWave" },
                {"SCALE_TORQWAVE_DATA", "TorqueWaveScale" },
                {"SCALE_STRNWAVE_DATA", "DisplacementWaveScale" },
                {"SCALE_NORMWAVE_DATA", "NormalWaveScale" },
                {"BITFLAGS2_DATA", "BitFlags2" },
                {"TRANS_TORQUE_MAG_DATA", "Torque" },
                {"TRANS_RATE_DATA", "Velocity" },
                {"TRANS_STRAIN_MAG_DATA", "Displacement" },
                {"TRANS_NORMAL_FORCE", "NormalForce" },
                {"TRANS_COMPL_DATA", "TransientCompliance" },
                {"TRANS_MOT_TORQ_MAG_DATA", "MotorTorque" }            };
            // Units use the same keys as NameDict. Several entries map to an empty string, which
            // writes a blank unit line.
            UnitsDict = new Dictionary<string, string>() {
                {"TEMP_DATA", "DegC" },
                {"DYN_RATE_DATA", "rad/s" },
                {"DYN_STRAIN_CMD_DATA", "rad" },
                {"DYN_NORMAL_FORCE", "g" },
                {"STATIC_TENSION_Z_DATA", "g" },
                {"DYN_TORQUE_MAG_DATA", "g.cm" },
                {"DYN_TORQUE_PHASE_DATA", "rad" },
                {"DYN_STRAIN_MAG_DATA", "rad" },
                {"DYN_STRAIN_PHASE_DATA", "rad" },
                {"SAMPLE_GAP_DATA", "mm" },
                {"DELTA_LENGTH_DATA", "mm" },
                {"ALPHA_DATA", "mm/DegC" },
                {"BITFLAGS_DATA", "" },
                {"DYN_COMPLMAG_DATA", "rad/g" },
                {"DYN_COMPLPHASE_DATA", "rad" },
                {"DYN_NORMAL_MAG_DATA", "g" },
                {"DYN_NORMAL_PHASE_DATA", "rad" },
                {"STEADY_RATE_DATA", "rad/s" },
                {"STDY_TORQUE_MAG_DATA", "g.cm" },
                {"TORQ_WAVE_DATA", "" },
                {"STRN_WAVE_DATA", "" },
                {"NORM_WAVE_DATA", "" },
                {"SCALE_TORQWAVE_DATA", "" },
                {"SCALE_STRNWAVE_DATA", "" },
                {"SCALE_NORMWAVE_DATA", "" },
                {"BITFLAGS2_DATA", "" },
                {"TRANS_TORQUE_MAG_DATA", "g.cm" },
                {"TRANS_RATE_DATA", "rad/s" },
                {"TRANS_STRAIN_MAG_DATA", "rad" },
                {"TRANS_NORMAL_FORCE", "g" },
                {"TRANS_COMPL_DATA", "rad/g" },
                {"TRANS_MOT_TORQ_MAG_DATA", "g.cm" }};
        }
        /// <summary>
        /// Returns the mapped column title, or the TocDef name itself when it has no entry.
        /// </summary>
        private string getName(string name)
        {
           if(NameDict.ContainsKey(name))
           {
                return NameDict[name];
           }
            return name;
        }
        /// <summary>
        /// On a miss this returns the TocDef name itself as the unit text, not an empty string.
        /// </summary>
        private string getUnits(string name)
        {
           if(UnitsDict.ContainsKey(name))
           {
                return UnitsDict[name];
           }
            return name;
        }
    }
}
