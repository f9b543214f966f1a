using System;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Common;

/// <summary>
/// Creates the value once, on first use, with the first caller's cancellation token, and hands
/// the same value to every caller until Reset. A failed or cancelled creation is not kept, so the
/// next call tries again.
/// </summary>
public class AsyncLazyWithCancellation<T>
{
	private readonly Func<CancellationToken, Task<T>> _factory;
	private readonly SemaphoreSlim _lock = new SemaphoreSlim(1, 1);
	private bool _hasValue;
	private T _value;

	public AsyncLazyWithCancellation(Func<CancellationToken, Task<T>> factory)
	{
		_factory = factory;
	}

	public async Task<T> GetValueAsync(CancellationToken cancellationToken)
	{
		await _lock.WaitAsync(cancellationToken);
		try
		{
			if (!_hasValue)
			{
				_value = await _factory(cancellationToken);
				_hasValue = true;
			}

			return _value;
		}
		finally
		{
			_lock.Release();
		}
	}

	public void Reset()
	{
		_lock.Wait();
		try
		{
			_hasValue = false;
			_value = default;
		}
		finally
		{
			_lock.Release();
		}
	}
}
