// Part of the device stand-in: the context of background work (an AsyncTask's DoInBackground). Continuations run on the thread pool, as with none, but async-void methods started there count as the app's pending work, and their failures are crashes.
using System;
using System.Threading;

namespace Android.App
{
	internal sealed class BackgroundContext : SynchronizationContext
	{
		readonly MainThread main;

		internal BackgroundContext (MainThread main) => this.main = main;

		public override void OperationStarted () => main?.Begin ();

		public override void OperationCompleted () => main?.End ();

		public override void Post (SendOrPostCallback d, object state)
		{
			main?.Begin ();
			ThreadPool.QueueUserWorkItem (_ => Run (() => d (state)));
		}

		public override SynchronizationContext CreateCopy () => this;

		/// <summary>Runs work with this context, then counts it as done.</summary>
		internal void Run (Action work)
		{
			var previous = Current;
			SetSynchronizationContext (this);
			try {
				work ();
			} catch (Exception e) {
				Device.Crash (e);
			} finally {
				SetSynchronizationContext (previous);
				main?.End ();
			}
		}
	}
}
