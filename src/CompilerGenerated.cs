using System;
using Boo.Lang;

// Callable wrappers for handlers that take one argument, passed where an ICallable is wanted.
namespace CompilerGenerated {

	public sealed class ai : ICallable {
		private readonly Action<bool> method;
		public ai(Action<bool> method) { this.method = method; }
		public object Call(object[] args) { method((bool)args[0]); return null; }
	}

	public sealed class am : ICallable {
		private readonly Action<int> method;
		public am(Action<int> method) { this.method = method; }
		public object Call(object[] args) { method((int)args[0]); return null; }
	}

	public sealed class ak : ICallable {
		private readonly Action<string> method;
		public ak(Action<string> method) { this.method = method; }
		public object Call(object[] args) { method((string)args[0]); return null; }
	}
}
