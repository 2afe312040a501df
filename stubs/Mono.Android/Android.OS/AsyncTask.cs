// Stand-in for Android.OS.AsyncTask: OnPreExecute at once, DoInBackground on a worker, then OnPostExecute (or OnCancelled) through the UI thread.
using Android.App;

namespace Android.OS
{
	public abstract class AsyncTask : Java.Lang.Object
	{
		bool started, finished;

		public bool IsCancelled { get; private set; }

		protected abstract Java.Lang.Object DoInBackground (params Java.Lang.Object[] @params);

		protected virtual void OnPreExecute ()
		{
		}

		protected virtual void OnPostExecute (Java.Lang.Object result)
		{
		}

		protected virtual void OnCancelled ()
		{
		}

		public AsyncTask Execute (params Java.Lang.Object[] @params)
		{
			if (started)
				throw new Java.Lang.IllegalStateException ("Cannot execute task: the task has already been executed (a task can be executed only once)");
			started = true;
			OnPreExecute ();
			Device.RunInBackground (() => {
				var result = IsCancelled ? null : DoInBackground (@params);
				Device.RunOnUiThread (() => {
					finished = true;
					if (IsCancelled)
						OnCancelled ();
					else
						OnPostExecute (result);
				});
			});
			return this;
		}

		public bool Cancel (bool mayInterruptIfRunning)
		{
			if (finished || IsCancelled)
				return false;
			IsCancelled = true;
			return true;
		}
	}
}
