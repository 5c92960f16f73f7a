using System;
using UnityEngine;

namespace JalneRel {
	/// <summary>
	/// Logs each Dispose call together with the supplied message before passing the call on.
	/// </summary>
	public class DisposableDebugWrapper : IDisposable {
		public DisposableDebugWrapper(IDisposable disposable, string message) {
			_disposable = disposable;
			_message    = message;
		}

		public void Dispose() {
			Debug.Log("Dispose() : " + _message);
			// A second Dispose call throws, because the wrapped object has been set to null.
			_disposable.Dispose();
			_disposable = null;
		}

		#region Private Members
		private IDisposable _disposable;
		private readonly string _message;
		#endregion
	}


	public static class DisposableExtensions {
		//provides a wrapper that logs any dispose calls, useful for working out where dispose is being called
		public static IDisposable Debug(this IDisposable disposable, string message) {
			return new DisposableDebugWrapper(disposable, message);
		}
	}
}
