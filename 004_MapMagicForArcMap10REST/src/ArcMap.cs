/*
 * Gives the rest of the add-in one place to reach ArcMap. The application object is fetched from
 * the add-in's stored hooks and cached after the first successful lookup. The document,
 * window-manager and event views are derived from it by casting on every access, and each yields
 * null when the cast fails.
 */
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;

namespace MapMagicForArcMap10REST
{
  /// <summary>
  /// Static class that wraps ArcMap drilling and provides
  /// access to the various ArcMap objects.
  /// </summary>
  internal static class ArcMap
  {
    private static IApplication s_app = null;
    private static IDocumentEvents_Event s_docEvent;

    public static IApplication Application
    {
      get
      {
        // The hook is looked up only while nothing is cached, so a null result is tried again on
        // the next access instead of being kept.
        if (s_app == null)
          s_app = Internal.AddInStartupObject.GetHook<IMxApplication>() as IApplication;
        return s_app;
      }
    }

    public static IMxDocument Document
    {
      get { return Application != null ? Application.Document as IMxDocument : null; }
    }

    public static IMxApplication ThisApplication
    {
      get { return Application as IMxApplication; }
    }

    public static IDockableWindowManager DockableWindowManager
    {
      get { return Application as IDockableWindowManager; }
    }

    public static IDocumentEvents_Event Events
    {
      get
      {
        s_docEvent = ArcMap.Document as IDocumentEvents_Event;
        return s_docEvent;
      }
    }
  }
}
