using System.Threading;

namespace CalroVex.CommonComponents.General
{
   /// <summary>
   /// This class is used to create a thread safe lock semaphore that will always
   /// execute the lock region from the last thread to request entering the
   /// lock semaphore. This is useful to filter combined registration notifications
   /// that the OS delivers en-mass.
   /// </summary>
   public sealed class SemaphoreExecutesLast
   {
      //private fields
      private object _innerLock;
      /// <summary>
      /// Guards the ticket counter and the reset of both counters.
      /// </summary>
      private object _numberItemsLock;
      private int _numberThreads = 0;
      /// <summary>
      /// Turns start at 1, so the first ticket issued, 1, runs at once.
      /// </summary>
      private int _numberRunning = 1;

      public SemaphoreExecutesLast() 
      {
         _innerLock = new object();
         _numberItemsLock = new object();
      }

      /// <summary>
      /// This function is similar to any semaphore. It creates
      /// a lock region that runs in the first thread that call
      /// Enter
      /// </summary>
      /// <returns> Returns the idex (or turn) of the Entry into this
      /// method for tracking purposes. Should prove to be thread safe,
      /// as this function sits behind it's own internal lock region.</returns>
      public int Enter()
      {
         int turn = 0;
         lock( _numberItemsLock )
         {
            // Each caller draws the next ticket; it waits below until the running number reaches
            // that ticket.
            turn = Interlocked.Increment( ref _numberThreads );
         }

         Monitor.Enter( _innerLock );
         while( true )
         {
            if( turn == _numberRunning )
            {
               break;
            }
            // Wait releases the inner lock and sleeps until an Exit pulses, then the ticket is
            // checked again.
            Monitor.Wait( _innerLock );
         }

         return turn;
      }

      /// <summary>
      /// This function is just like releasing any lock. However, is setup
      /// to permit skipping over stack'd up threads between Exit and Enter
      /// calls.
      /// </summary>
      public void Exit()
      {
         // Advancing the running number and pulsing lets the next ticket holder proceed once this
         // thread leaves the lock.
         Interlocked.Increment( ref _numberRunning );
         Monitor.PulseAll( _innerLock );

         lock( _numberItemsLock )
         {
            // When every issued ticket has run, both counters reset so they never grow without
            // bound.
            if( _numberRunning > _numberThreads )
            {
               _numberRunning = 1;
               _numberThreads = 0;
            }
         }

         // The inner lock stays held from Enter until here, so only one ticket holder runs at a
         // time.
         Monitor.Exit( _innerLock );
      }
      
      public bool MoreToQueue
      { get { return (_numberRunning < _numberThreads); } }

      public int CurrentRunning
      { get { return _numberRunning; } }

      public int NumberThreads
      { get { return _numberThreads; } }
   }
}
