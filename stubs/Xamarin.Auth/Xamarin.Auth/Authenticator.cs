// Stand-in for Xamarin.Auth.Authenticator: a sign-in flow that ends once, raising Completed with or without an account.
using System;
using Android.Content;

namespace Xamarin.Auth
{
	public abstract class Authenticator
	{
		public bool AllowCancel { get; set; } = true;

		public bool HasCompleted { get; private set; }

		public event EventHandler<AuthenticatorCompletedEventArgs> Completed;

		public abstract Intent GetUI (Context context);

		/// <summary>Ends the flow signed in (the user approved the app on the provider's page).</summary>
		public void OnSucceeded (Account account) => Complete (account);

		/// <summary>Ends the flow not signed in.</summary>
		public void OnCancelled () => Complete (null);

		void Complete (Account account)
		{
			if (HasCompleted)
				return;
			HasCompleted = true;
			Completed?.Invoke (this, new AuthenticatorCompletedEventArgs (account));
		}
	}

	public class AuthenticatorCompletedEventArgs : EventArgs
	{
		public AuthenticatorCompletedEventArgs (Account account)
		{
			Account = account;
		}

		public Account Account { get; }
		public bool IsAuthenticated => Account != null;
	}
}
