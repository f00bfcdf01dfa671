/*
 * These helpers run a function over a disposable and dispose it only when the function throws,
 * then rethrow; on success the disposable stays open for the caller.
 */
using System;
using System.Threading.Tasks;

namespace Immutable2
{
	public static class Functions
	{
		public static T ExecuteWithDisposeOnException<TDisposable, T>(Func<TDisposable, T> function, TDisposable disposable)
			where TDisposable : IDisposable
		{
			try
			{
				return function(disposable);
			}
			catch
			{
				disposable.Dispose();
				throw;
			}
		}

		public static async ValueTask<T> ExecuteWithDisposeOnExceptionAsync<TAsyncDisposable, T>(Func<TAsyncDisposable, T> function, TAsyncDisposable disposable)
			where TAsyncDisposable : IAsyncDisposable
		{
			try
			{
				return function(disposable);
			}
			catch
			{
				// The function itself is synchronous, so only the disposal is awaited, and it does
				// not resume on the captured context.
				await disposable.DisposeAsync().ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}
	}
}
