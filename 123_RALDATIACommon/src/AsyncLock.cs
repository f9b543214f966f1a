using NLog;

namespace RALDATIA.Common;

/// <summary>
/// Runs a function while holding a SemaphoreSlim(1, 1), so calls on the same lock object run one at
/// a time, also across awaits. Called as AsyncLock.Lock(semaphore, ...) or semaphore.Lock(...).
/// </summary>
public static class AsyncLock
{
	public static SemaphoreSlim CreateLockObject() => new SemaphoreSlim(1, 1);

	public static async Task<T> Lock<T>(this SemaphoreSlim lockObject, Func<Task<T>> func, Logger logger = null, string operationName = null)
	{
		await Enter(lockObject, logger, operationName);
		try
		{
			return await func();
		}
		finally
		{
			lockObject.Release();
		}
	}

	public static async Task Lock(this SemaphoreSlim lockObject, Func<Task> func, Logger logger = null, string operationName = null)
	{
		await Enter(lockObject, logger, operationName);
		try
		{
			await func();
		}
		finally
		{
			lockObject.Release();
		}
	}

	/// <summary>
	/// Synchronous form: blocks the calling thread until the lock is free.
	/// </summary>
	public static T Lock<T>(this SemaphoreSlim lockObject, Func<T> func)
	{
		lockObject.Wait();
		try
		{
			return func();
		}
		finally
		{
			lockObject.Release();
		}
	}

	public static void Lock(this SemaphoreSlim lockObject, Action action)
	{
		lockObject.Wait();
		try
		{
			action();
		}
		finally
		{
			lockObject.Release();
		}
	}

	// Without these two, an async lambda given without logger binds to the synchronous Lock<T>(Func<T>)
	// (T = Task), which releases the lock at the lambda's first await.
	public static Task<T> Lock<T>(this SemaphoreSlim lockObject, Func<Task<T>> func) => Lock(lockObject, func, null, null);

	public static Task Lock(this SemaphoreSlim lockObject, Func<Task> func) => Lock(lockObject, func, null, null);

	private static async Task Enter(SemaphoreSlim lockObject, Logger logger, string operationName)
	{
		if (!lockObject.Wait(0))
		{
			logger?.Trace($"{operationName}: waiting for the lock");
			await lockObject.WaitAsync();
		}
	}
}
