/*
 * Holds one trace message with a millisecond timestamp and sequence number, and shows it with the
 * time in seconds, so 1234 ms and sequence 7 print as "1.234 : 7" plus the text.
 */
using System;

namespace CalroVex.AresLink.TartDBWrapper
{
	public class TraceMsg
	{
		readonly int iTime;
		readonly int iSeq;
		readonly String msg;

		public TraceMsg(int time, int seq, String msg)
		{
			this.iTime = time;
			this.iSeq = seq;
			this.msg = msg;
		}

		public int ITime{ get { return iTime; } }
		public float Time { get { return iTime / 1000.0f; } }
		public int Seq { get { return iSeq; } }
		public string Msg { get { return msg; } }

		public override int GetHashCode()
		{
			// The time fills the upper bits and the low 16 bits of the sequence fill the rest.
			return (iTime << 16) | (iSeq & 0xFFFF);
		}

		public override string ToString()
		{
			return string.Format("{0} : {1} {2}",Time.ToString("F3"),Seq,Msg);
		}
	}
}
