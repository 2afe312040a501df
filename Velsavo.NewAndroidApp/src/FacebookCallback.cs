/*
 * Adapts the Facebook SDK callback interface to three optional delegates, and an event is ignored
 * when its delegate is unset. On success, the raw Java object is converted with JavaCast to
 * TResult before it is passed on.
 */
using System;
using Android.Runtime;
using Xamarin.Facebook;

namespace Velsavo.NewAndroidApp
{
	public class FacebookCallback<TResult> : Java.Lang.Object, IFacebookCallback
	where TResult : Java.Lang.Object
	{
		public Action HandleCancel { get; set; }

		public Action<FacebookException> HandleError { get; set; }

		public Action<TResult> HandleSuccess { get; set; }

		public void OnCancel()
		{
			var c = HandleCancel;
			if (c != null)
				c();
		}

		public void OnError(FacebookException error)
		{
			var c = HandleError;
			if (c != null)
				c(error);
		}

		public void OnSuccess(Java.Lang.Object result)
		{
			var c = HandleSuccess;
			if (c != null)
				c(result.JavaCast<TResult>());
		}
	}
}
