using System;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
   public class MultiEventTransacted
   {
      private const int timeoutMs = 10000;
      private MultipleEventArgs _args;
      private object keyLock = new object();

      public MultiEventTransacted()
      { _args = new MultipleEventArgs(); }

      /// <summary>
      /// Merges into this class the multievent args passed in. When
      /// The object is done being used be the calling context, 
      /// Release needs to be called in a finally block to release
      /// the transaction.
      /// </summary>
      public void Merge(MultipleEventArgs args)
      {
         // Waits up to 10 seconds for the lock, then throws rather than dropping the events.
         if( System.Threading.Monitor.TryEnter(keyLock, timeoutMs) )
         {
            for (int i=0; i<args.Count; i++)
                _args.Add(args[i]);

            // The lock is released directly with no finally, so an exception from Add leaves it
            // held.
            System.Threading.Monitor.Exit(keyLock);
         }
         else
            throw new ApplicationException( ExceptionResources.MultiEventTransacted_Merge_MultiEventTransacted_Merge_timeout );
      }

	  /// <summary>
	  /// Attempt to fetch the current contents of MultipleEventArgs when their is contention, otherwise
	  /// you will get errors where the event args are modified while being asynchronously copied.
	  /// You are expected to check the return status of TryFetch and may decide to ignore the results
	  /// or try again to fetch the argument list.
	  /// </summary>
	  /// <param name="argCopy"></param>
	  /// <returns></returns>
	  public bool TryFetch(out MultipleEventArgs argCopy)
	  {
		  argCopy = new MultipleEventArgs();
		  // Does not wait: under contention it returns false at once with an empty copy.
		  if (System.Threading.Monitor.TryEnter(keyLock))
		  {
			  _args.ShallowCopyTo(argCopy);
			  // Fetching takes the events, so each merged event is handed out once.
			  _args.Clear();
			  System.Threading.Monitor.Exit(keyLock);
			  return true;
		  }

		  return false;
	  }
   }
}
