using System;

using System.Collections.Generic;







namespace CalroVex.Rheology.ARES.TartDBWrapperG3

{
	/// <summary>
	/// Trace lines collected from the instrument's trace buffer. The callback only sets a flag, and
	/// CheckMsg pulls the lines in.
	/// </summary>
	public class TartTrace : List<string>

	{

		#region Declarations

		char[] traceDelim = { '\n', '\r' };



		// allow for shutting off trace.

		volatile bool updateFlag;



		readonly TartWrap tart;

		readonly object lockFlag;



		public delegate void ListChanged(int offset, int count);

		public event ListChanged OnListChanged;



		#endregion

		#region Constructors

		public TartTrace(TartWrap tart)

		{

			this.tart = tart;



			lockFlag = new object();



			// Hooks the trace trigger. The subscriptions below are set to Aperiodic, so trace data
			// does not arrive on a timed period.
			tart.SetRxTrig((int)TartTrigEnum.ChngTrig.Trace, traceUpdate);



			//Can't use HI libraries direclt in here...Set the enum by IDs

			tart.RegisterRxTrig(TocDef.TRACE_DATA, (int)TartTrigEnum.RxTrig.Trace);



			// For now turn this off irregardless of the 300 range where it could affect performance...

			tart.SetTimedSubscribe(TocDef.TRACE_DATA, (int)TrigSub.Aperiodic);		// The DB trace mechanism is NOT changed even if we don't use it.

			tart.SetTimedSubscribe(TocDef.TRACE_HEAD, (int)TrigSub.Aperiodic);

			tart.SetTimedSubscribe(TocDef.TRACE_TAIL, (int)TrigSub.Aperiodic);



			updateFlag = false; //Only when the user wants to trace do we push data in to the list!

		}



		#endregion

		#region MyRegion



		private int traceUpdate(IntPtr TcxPtr, int objId, int iStart, int iEnd)
		{
			// Runs on the database callback thread and only marks that new data is present.
			updateFlag = true;



			//Posted to the evemtual to display, or read by the user, each cycle should send a trace message...

			return 1;

		}



		/// <summary>

		/// Pull the message of the Trace and send out a OnListChanged call when necessary

		/// </summary>

		void pushMsg()
		{
			String traceStr = tart.TartDBX.GetTraceBuffer();

			// Splitting on both CR and LF gives empty pieces between them, and these are dropped
			// below.
			String[] lines = traceStr.Split(traceDelim);



			//push the buffer contents onto the List<String>

			int offset = Count;

			int addedLines = 0;



			lock (lockFlag)

			{

				foreach (String line in lines)

				{

					if (line.Length > 0)

					{

						Add(line);

						addedLines++;

					}

				}

			}



			// The event reports where the new lines start and how many there are, for example
			// offset 10 with 3 lines means entries 10 to 12.
			if (addedLines != 0)

			{

				if (OnListChanged != null)

					OnListChanged(offset, addedLines);

			}



		}





		/// <summary>

		/// Test the message flag to determine if we should update lines of the CodeTrace

		/// Should be called in the context of the GUI rx

		/// checks if we have updated and if so pulls the new lines into the list

		/// </summary>

		public bool CheckMsg()

		{
			// The flag is cleared before pulling, so an update that arrives during pushMsg is
			// picked up by the next call.
			if (updateFlag)

			{

				updateFlag = false;

				pushMsg();

				return true;

			}
			else

				return false;

		}



		#endregion

	}

}
