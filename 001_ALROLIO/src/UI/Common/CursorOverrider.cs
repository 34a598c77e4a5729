using System;
using System.Windows.Input;

namespace ALROLIO.Common
{
	/// <summary>
	/// Shows the wait cursor until the returned object is disposed.
	/// </summary>
	public static class CursorOverrider
	{
		public static IDisposable Wait()
		{
			var restore = new Restorer(Mouse.OverrideCursor);
			Mouse.OverrideCursor = Cursors.Wait;
			return restore;
		}

		private sealed class Restorer : IDisposable
		{
			private readonly Cursor _cursor;

			public Restorer(Cursor cursor) => _cursor = cursor;

			public void Dispose() => Mouse.OverrideCursor = _cursor;
		}
	}
}
