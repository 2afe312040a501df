// Part of the device stand-in: the app's main (UI) thread, a looper with its SynchronizationContext; it counts pending work (async-void methods, background tasks, HTTP requests) so a caller can wait until the app is idle.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.App
{
	internal sealed class MainThread : SynchronizationContext, IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
	{
		readonly Queue<(SendOrPostCallback, object)> queue = new Queue<(SendOrPostCallback, object)> ();
		readonly Thread thread;
		int pending;
		bool running;

		internal MainThread ()
		{
			thread = new Thread (Loop) { IsBackground = true, Name = "main" };
			thread.Start ();
			DiagnosticListener.AllListeners.Subscribe (this);
		}

		internal bool IsCurrent => Thread.CurrentThread == thread;

		public override void Post (SendOrPostCallback d, object state)
		{
			lock (queue) {
				queue.Enqueue ((d, state));
				Monitor.PulseAll (queue);
			}
		}

		/// <summary>Runs d on this thread and waits for it (20 s at most: then the app is not responding); its exception is thrown to the caller.</summary>
		public override void Send (SendOrPostCallback d, object state)
		{
			if (IsCurrent) {
				d (state);
				return;
			}
			Exception error = null;
			var done = new ManualResetEventSlim ();
			Post (_ => {
				try {
					d (state);
				} catch (Exception e) {
					error = e;
				} finally {
					done.Set ();
				}
			}, null);
			if (!done.Wait (TimeSpan.FromSeconds (20)))
				throw new TimeoutException ("The app is not responding: its main thread is busy");
			if (error != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (error).Throw ();
		}

		public override SynchronizationContext CreateCopy () => this;

		public override void OperationStarted () => Begin ();

		public override void OperationCompleted () => End ();

		internal void Begin ()
		{
			lock (queue)
				pending++;
		}

		internal void End ()
		{
			lock (queue) {
				pending--;
				Monitor.PulseAll (queue);
			}
		}

		void Loop ()
		{
			SetSynchronizationContext (this);
			while (true) {
				(SendOrPostCallback d, object state) item;
				lock (queue) {
					while (queue.Count == 0)
						Monitor.Wait (queue);
					item = queue.Dequeue ();
					running = true;
				}
				try {
					item.d (item.state);
				} catch (Exception e) {
					Device.Crash (e);
				}
				lock (queue) {
					running = false;
					Monitor.PulseAll (queue);
				}
			}
		}

		bool Busy => pending > 0 || running || queue.Count > 0;

		/// <summary>Waits until nothing is queued or pending and nothing new arrives for a moment (quietMs); false on timeout.</summary>
		internal bool WaitIdle (TimeSpan timeout, int quietMs = 50)
		{
			var end = DateTime.UtcNow + timeout;
			lock (queue)
				while (true) {
					var left = end - DateTime.UtcNow;
					if (left <= TimeSpan.Zero)
						return false;
					if (Busy)
						Monitor.Wait (queue, left);
					else if (!Monitor.Wait (queue, quietMs) && !Busy)
						return true;
				}
		}

		// HTTP requests (HttpClient and HttpWebRequest) count as pending work from request to response.
		void IObserver<DiagnosticListener>.OnNext (DiagnosticListener l)
		{
			if (l.Name == "HttpHandlerDiagnosticListener")
				l.Subscribe (this, (name, a, b) => name == "System.Net.Http.Request" || name == "System.Net.Http.Response");
		}

		void IObserver<KeyValuePair<string, object>>.OnNext (KeyValuePair<string, object> e)
		{
			if (e.Key == "System.Net.Http.Request")
				Begin ();
			else
				End ();
		}

		public void OnError (Exception error)
		{
		}

		public void OnCompleted ()
		{
		}
	}
}
