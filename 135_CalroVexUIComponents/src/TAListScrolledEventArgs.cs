namespace CalroVex.UIComponents
{
    public class TAListScrolledEventArgs
    {

        /// <summary>
        /// Carries the top visible index and the message ID supplied by the caller.
        /// </summary>
        public TAListScrolledEventArgs(int topIndex, int messageID)
        {
            this.TopIndex = topIndex;
            this.MessageID = messageID;
        }

        // Get or set the number of topmost visible index. 
        public int TopIndex { get; set; }
        public int MessageID { get; set; }
    }
}
