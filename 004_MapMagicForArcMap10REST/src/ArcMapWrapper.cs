/*
 * Adapts ArcMap's main window handle to the WinForms IWin32Window interface, so dialogs can be
 * shown with ArcMap as their owner.
 */
using System;
using ESRI.ArcGIS.Framework;

namespace MapMagicForArcMap10REST
{
  public class ArcMapWrapper : System.Windows.Forms.IWin32Window
  {
    private IApplication mArcMapApplication;

    public ArcMapWrapper(IApplication aApplication)
    {
      mArcMapApplication = aApplication;
    }

    #region IWin32Window Members

    public IntPtr Handle
    {
      get { return new IntPtr(mArcMapApplication.hWnd); }
    }

    #endregion
  }
}
