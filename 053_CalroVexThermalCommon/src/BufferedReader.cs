/*
 * Splits Count items into consecutive blocks of at most MaxBufferSize. StartIndex marks a block's
 * first item, BufferSize gives its length, and NextBlock advances until Completed. For example,
 * Count 2500 with the default maximum gives blocks of 1000, 1000 and 500.
 */
namespace CalroVex.ThermalCommon
{
    public class BufferedReader
    {
        public BufferedReader(int count, int maxBufferSize = 1000)
        {
            Count = count; 
            MaxBufferSize = maxBufferSize;
            BufferSize = Count > MaxBufferSize ? MaxBufferSize : count;
        }
        int MaxBufferSize { get; set; }

        public int Count { get; set; }
        public int StartIndex { get; set; }
        public int BufferSize { get; set; }

        public bool Completed
        {
            get { return StartIndex >= Count; }
        }

        public void NextBlock()
        {
            StartIndex += MaxBufferSize;
            BufferSize = Count - StartIndex > MaxBufferSize ? MaxBufferSize : Count-StartIndex;            
        }
    }
}
