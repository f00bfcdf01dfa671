/*
 * Records one communications event: its time, category, result, optional sequence number, text and
 * acknowledgement time. ToString picks one of three text layouts by category and by whether a
 * sequence number is present. Clone builds a new item and fills it through CopyFrom.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.MercuryDeviceSupport
{
    public class CommsEventItem : ICloneable, IDeepCopyableFrom
    {
        public DateTime Time { get; set; }
        public CommsEventCategory Event { get; set; }
        public CommsEventResult Result { get; set; }
        public uint? SequenceNumber { get; set; }
        public string Description { get; set; }
        public string ExceptionMessage { get; set; }
        public long AckTimeMilliSeconds { get; set; }

        public override string ToString()
        {
            // Only SendCommand lines include the acknowledgement time, printed with an "ms" suffix
            // before the sequence number.
            if (Event == CommsEventCategory.SendCommand)
            {
                // Timestamps use two fractional digits, which gives hundredths of a second.
                return string.Format("{0} {1} {2}ms {3} {4} {5} {6}",
                    Time.ToString("MM/dd/yyyy HH:mm:ss.ff"), Event, AckTimeMilliSeconds, SequenceNumber, Result, Description, ExceptionMessage);
            }
            else if (!SequenceNumber.HasValue)
            {
                return string.Format("{0} {1} {2} {3} {4}",
                    Time.ToString("MM/dd/yyyy HH:mm:ss.ff"), Event, Result, Description, ExceptionMessage);
            }

            return string.Format("{0} {1} {2} {3} {4} {5}",
                    Time.ToString("MM/dd/yyyy HH:mm:ss.ff"), Event, SequenceNumber, Result, Description, ExceptionMessage);
        }
        public void CopyFrom(object o)
        {
            var copyObj = o as CommsEventItem;

            // The argument is cast with "as" and checked right away, so a wrong type or null is
            // caught before any field is copied.
            CheckParameter.ForAsFailure(copyObj);

            Time = copyObj.Time;
            Event = copyObj.Event;
            Result = copyObj.Result;
            SequenceNumber = copyObj.SequenceNumber;
            Description = copyObj.Description;
            ExceptionMessage = copyObj.ExceptionMessage;
            AckTimeMilliSeconds = copyObj.AckTimeMilliSeconds;
        }

        public object Clone()
        {
            CommsEventItem newObj = new CommsEventItem();

            // Clone relies on CopyFrom copying all seven properties; a property added later must
            // be added there too, or clones will lose it.
            newObj.CopyFrom(this);

            return newObj;
        }
    }
}
