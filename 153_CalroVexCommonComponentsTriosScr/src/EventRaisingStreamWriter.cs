using System;
using System.IO;

namespace CalroVex.CommonComponents.TriosScripting
{
    public class MyEvtArgs<T> : EventArgs
    {
        /// <summary>
        /// The setter is private, so the value is fixed at construction.
        /// </summary>
        public T Value { get; private set; }
        public MyEvtArgs(T value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// this class was built as a simple wrapper around
    /// stream writer to allow it to raise a message
    /// that can be latched so that text is processed
    /// on the main thread.
    /// </summary>
    public class EventRaisingStreamWriter : StreamWriter
    {
        public event EventHandler<MyEvtArgs<string>> StringWritten;
        public EventRaisingStreamWriter(Stream s)
            : base(s)
        {

        }

        /// <summary>
        /// invokes the string written event and pass along
        /// the written text
        /// </summary>
        /// <param name="txtWritten"></param>
        void LaunchEvent(string txtWritten)
        {
            // Checking for null avoids calling the event when nobody has subscribed.
            if (StringWritten != null)
            {
                // Raised on the writer's thread after the base write, and before any flush.
                // Subscribers must marshal the text to the UI thread themselves.
                StringWritten(this, new MyEvtArgs<string>(txtWritten));
            }
        }

        /// <summary>
        /// Only string and bool writes raise the event. Other Write overloads, such as char or
        /// WriteLine, go only to the base writer unless they route through these.
        /// </summary>
        public override void Write(string value)
        {
            base.Write(value);
            LaunchEvent(value);
        }

        public override void Write(bool value)
        {
            base.Write(value.ToString());
            LaunchEvent(value.ToString());
        }

        
    }
}
