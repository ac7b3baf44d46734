/*
 * Shows the wait cursor from construction until Dispose restores the default one, for use in a
 * using block.
 */
using System;
using System.Windows.Forms;

namespace Dranetia
{
	public class WaitCursor : IDisposable
	{
		public WaitCursor()
		{
			Cursor.Current = Cursors.WaitCursor;
		}

		public void Dispose()
		{
			Cursor.Current = Cursors.Default;
		}
	}
}
