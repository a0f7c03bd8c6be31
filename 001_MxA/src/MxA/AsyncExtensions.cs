using System;
using System.Net.Http;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Sockets;
using Newtonsoft.Json;

namespace MxA
{
	public static class AsyncExtensions
	{
		/// <summary>
		/// Throws OperationCanceledException once the token fires, but the awaited task keeps
		/// running; otherwise returns or rethrows that task's own result.
		/// </summary>
		public static async Task<T> WithCancellation<T>(this Task<T> task, CancellationToken cancellationToken)
		{
			var tcs = new TaskCompletionSource<bool>();
			using (cancellationToken.Register(s => ((TaskCompletionSource<bool>)s).TrySetResult(true), tcs))
				if (task != await Task.WhenAny(task, tcs.Task))
					cancellationToken.ThrowIfCancellationRequested();
			return await task;
		}
	}
}
