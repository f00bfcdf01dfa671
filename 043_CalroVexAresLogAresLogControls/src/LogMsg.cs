using System.Windows.Forms;
using ILogMsg = CalroVex.AresLog.AresLogControlsG3.ILogMsg;

namespace CalroVex.AresLog.AresLogControls
{
    /// <summary>
    /// provides logging engine. This simple inmplentation takes a textbox as the out.
    /// Since it should be cross thread and textboxes aren't normally that, we have to
    /// talk the callback delegate game.
    /// </summary>
    public class LogMsg : ILogMsg
    {
        /// <summary>
        /// Delegate used to marshal text onto the text box's owning thread.
        /// </summary>
        delegate void setTextDel(string s);

        private readonly TextBox tbSink;
        readonly setTextDel setText;

        public LogMsg( TextBox tb )
        {
            this.tbSink = tb;
            setText = new setTextDel( doSetText );
        }

        public void Flush()
        {
            if ( tbSink.InvokeRequired )
            {
                tbSink.Invoke( new MethodInvoker( Flush ) );
                return;
            }
            tbSink.Text = "";
        }
        public void Append()
        {
            Append( "" );
        }
        public void Append( string msg )
        {
            // Calls from a worker thread are handed to the UI thread and block until the text is
            // appended there.
            if ( tbSink.InvokeRequired )
            {
                tbSink.Invoke( setText, msg );
                return;
            }
            doSetText( msg );
        }

        private void doSetText( string s )
        {
            // Each message becomes one line; the whole text is rewritten every time, so cost grows
            // with log length.
            tbSink.Text = tbSink.Text + s + "\r\n";
            
            scrollEnd();
        }

        private void scrollEnd()
        {
            // Moving the caret to the end and scrolling keeps the newest line in view.
            tbSink.Select( tbSink.Text.Length, 0 );
            tbSink.ScrollToCaret();
        }
    }
}
