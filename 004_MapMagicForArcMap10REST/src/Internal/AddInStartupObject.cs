using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime;

using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Desktop.AddIns;

namespace MapMagicForArcMap10REST.Internal
{
  /// <summary>
  /// Holds a reference to the add-in host manager object.
  /// Other add-ins must get a hook to this object to have
  /// access to other add-ins.
  /// </summary>
  [DebuggerNonUserCode]
  [StartupObject()]
  public sealed class AddInStartupObject : AddInEntryPoint
  {
    static AddInStartupObject _sAddInHostManager = null;
    
    List<object> m_addinHooks = null;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public AddInStartupObject()
    {
    }

    [DebuggerNonUserCode]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override bool Initialize(object hook)
    {
      // Only the first instance to initialize becomes the shared host manager; later calls just
      // register their hook with it, so the return value is true exactly once per load.
      bool firstTime = _sAddInHostManager == null;
      if (firstTime)
      {
        _sAddInHostManager = this;
        m_addinHooks = new List<object>();
        m_addinHooks.Add(hook);
      }
      else
      {
        //Add the hook only if it is not already in the list.
        if (!_sAddInHostManager.m_addinHooks.Contains(hook))
        {
          _sAddInHostManager.m_addinHooks.Add(hook);
        }
      }
      return firstTime;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerNonUserCode]
    protected override void Shutdown()
    {
      // Clearing the static lets a later Initialize treat itself as the first instance again.
      _sAddInHostManager = null;
      m_addinHooks = null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerNonUserCode]
    internal static T GetHook<T>() where T : class
    {
      // Returns null before Initialize has run or after Shutdown, so callers must tolerate a null
      // hook.
      if (_sAddInHostManager != null)
      {
        // The first hook assignable to T wins, so hook order decides which object is returned when
        // several match.
        foreach (object o in _sAddInHostManager.m_addinHooks)
        {
          if (o is T)
            return o as T;
        }
      }
      return null;
    }

    public static AddInStartupObject GetThis()
    {
      return _sAddInHostManager;
    }
  }
}
