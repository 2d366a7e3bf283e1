using System;
using System.Windows.Forms;

namespace AltaRex
{
    // Using Cursor as IDisposable applicable pattern
    internal abstract class CCursorVolatile : IDisposable
    {
        Cursor saved = null;

        public CCursorVolatile(Cursor newCursor)
        {
            // save the current cursor, change to the new one 
            saved = Cursor.Current;
            Cursor.Current = newCursor;
        }

        // Implement Dispose()

        // This method makes it possible to explicitly get rid of this object.
        public void Dispose()
        {
            // restore the saved cursor
            Cursor.Current = saved;
        }
    }

    internal class CCursorVolatileWait : CCursorVolatile
    {
        public CCursorVolatileWait()
            : base(Cursors.WaitCursor)
        {
        }
    }
}
