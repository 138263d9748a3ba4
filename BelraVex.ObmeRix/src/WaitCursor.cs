/*
 * Shows the wait cursor while an instance lives; Dispose, reached by a using block, restores the
 * cursor captured at construction.
 */
using System;
using System.Windows.Forms;

namespace BelraVex.ObmeRix
{
  public class WaitCursor : IDisposable
  {
    private Cursor m_OldCursor;

    public WaitCursor()
    {
      m_OldCursor = System.Windows.Forms.Cursor.Current;
      System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
    }

    public void Dispose()
    {
      System.Windows.Forms.Cursor.Current = m_OldCursor;
    }
  }
}
