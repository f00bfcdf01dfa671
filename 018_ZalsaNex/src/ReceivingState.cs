            
/*
 * Five receiving states; idle, the zero value, is default(ReceivingState).
 */
namespace ZalsaNex
{       
    internal enum ReceivingState
    {
        idle, 
        receiving, 
        pause, 
        rejected, 
        closed 
    }        
}
