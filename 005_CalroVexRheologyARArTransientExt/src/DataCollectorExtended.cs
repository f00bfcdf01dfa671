/*
 * Streams binary sample records from the instrument link into a tab-separated text file until
 * cancellation or a stop condition ends the loop. Three setup commands go out first. Four text
 * lines then come back in order: the tag count, comma-separated multipliers, comma-separated field
 * sizes and a header. Each record is decoded field by field, scaled, and written with the
 * provider's extra signals appended. Afterwards a carriage return and a flush drain the link.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace CalroVex.Rheology.AR.ArTransientExtended
{
    public class DataCollectorExtended
    {
        private const int TIMEOUT = 2000;
        /// <summary>
        /// RXREADTIME keeps each record read short, so the loop rechecks cancellation every few
        /// milliseconds; TIMEOUT caps each header line read.
        /// </summary>
        private const int RXREADTIME = 10;
        private const int INT64LENGTH = 8;
        private const int INT32LENGTH = 4;

        public static void CollectData(
            SimpleArComms arComms,
            int sampleMode, int sampleRate, int binaryMode,
            IExtendedSignalsProvider extendedSignalsProvider,
            string fileName, double baselineTimeSecOnMotorStop,
            ManualResetEventSlim dataCollectionStartedEvent,
            CancellationToken cancellationToken)
        {
            arComms.SendCommandAndReceiveLine(string.Format("sampleb {0} {1} 1e8 0", sampleMode, sampleRate), TIMEOUT);
            arComms.SendCommandAndGetStatus("sampletrig");
            arComms.SendCommandAndGetStatus(string.Format("binary {0}", binaryMode));
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            using (StreamWriter sw = new StreamWriter(fs, new UTF8Encoding(false)))
            {
                // The four header lines must be read in this order. An empty line returned on
                // timeout makes int.Parse throw before the started event is set.
                int numberOfTags = int.Parse(arComms.ReceiveLine(TIMEOUT));
                string multipliersData = arComms.ReceiveLine(TIMEOUT);
                string structureData = arComms.ReceiveLine(TIMEOUT);
                string headerData = arComms.ReceiveLine(TIMEOUT);
                // The event is set as soon as the header lines arrive and before they are parsed,
                // so a waiting caller resumes even if a later parse throws.
                dataCollectionStartedEvent.Set();
                double[] multipliers = new double[numberOfTags];
                string[] multipliersArr = multipliersData.Split(',');
                int[] structure = new int[numberOfTags];
                string[] structureArr = structureData.Split(',');
                int totalLength = 0;
                double vel = 0d;
                double velStopped = 0d;
                int halfCycleCnt = 0;
                // The magnitude of each structure entry is that field's byte width, and its sign
                // decides whether the value is scaled by period; e.g. "4,-8,4" gives a 16-byte
                // record.
                for (int i = 0; i < numberOfTags; i++)
                {
                    multipliers[i] = double.Parse(multipliersArr[i], CultureInfo.InvariantCulture);
                    int val = int.Parse(structureArr[i]);
                    structure[i] = val;
                    totalLength += Math.Abs(val);
                }
                string data = headerData + extendedSignalsProvider.GetHeader();
                sw.WriteLine(data);
                sw.Flush();
                while (!cancellationToken.IsCancellationRequested)
                {
                    // An empty array means a full record did not arrive within RXREADTIME ms, so
                    // the record is skipped and the loop polls again.
                    byte[] raw = arComms.ReceiveFixed(totalLength, RXREADTIME);
                    if (raw.Length > 0)
                    {
                        int info = 0;
                        double period = 1d;
                        for (int i = 0; i < numberOfTags; i++)
                        {
                            int sign = structure[i];
                            long outL = 0;
                            if (Math.Abs(sign) == INT64LENGTH)
                            {
                                outL = BitConverter.ToInt64(raw, info);
                                info += INT64LENGTH;
                            }
                            else
                            {
                                outL = BitConverter.ToInt32(raw, info);
                                info += INT32LENGTH;
                            }
                            // Tag 0 is never written. Its reciprocal becomes the period for later
                            // positive-signed tags, or 1 when it is zero or negative. E.g. tag 0 =
                            // 1000 gives period 0.001, so a raw 500 with multiplier 2 becomes 1.
                            if (i == 0)
                            {
                                period = outL > 0 ? 1d / outL : 1d;
                            }
                            else
                            {
                                double val = outL * multipliers[i];
                                if (sign > 0)
                                {
                                    val *= period;
                                }
                                // Tag 1's scaled value is kept as vel. Each record with a nonzero
                                // tag 4 adds to halfCycleCnt and copies vel into velStopped.
                                if (i == 1)
                                {
                                    vel = val;
                                }
                                if (i == 4 && val != 0d)
                                {
                                    halfCycleCnt++;
                                    velStopped = vel;
                                }
                                sw.Write(val.ToString() + "\t");
                            }
                        }
                        foreach (var item in extendedSignalsProvider.GetSignalsRecord())
                        {
                            sw.Write(item.ToString() + "\t");
                        }
                        sw.Write("\n");
                        // Collection ends early only when halfCycleCnt is exactly 2 and vel
                        // exceeds velStopped by more than baselineTimeSecOnMotorStop.
                        if (halfCycleCnt == 2 && (vel - velStopped) > baselineTimeSecOnMotorStop)
                        {
                            break;
                        }
                    }
                }
            }
            // Once the file is closed, a lone carriage return is sent, and Flush discards whatever
            // still arrives and empties the receive buffer.
            arComms.TxBytes(Encoding.UTF8.GetBytes("\r"));
            arComms.Flush(50);
        }
    }
}
