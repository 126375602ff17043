/*
 * Exposes a raw window handle, given at construction, through the WinForms IWin32Window interface
 * unchanged.
 */
using System;
using System.Windows.Forms;

namespace DraroRio.Classes
{
  public class WindowWrapper : IWin32Window
  {
    private IntPtr _hwnd;
    public virtual IntPtr Handle
    {
      get
      {
        return this._hwnd;
      }
    }

    public WindowWrapper(IntPtr handle)
    {
      this._hwnd = handle;
    }
  }
}
