using System;
using Boo.Lang;

// Callable wrapper for a handler that takes one argument, passed where an ICallable is wanted.
public sealed class CallableAction<T> : ICallable {
	private readonly Action<T> method;
	public CallableAction(Action<T> method) { this.method = method; }
	public object Call(object[] args) { method((T)args[0]); return null; }
}
