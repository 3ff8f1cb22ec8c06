/*
 * Constant metadata for the add-in: its name, ID, company, version, description, author and date.
 * It also holds the ID strings of its commands, all returned as fixed literals.
 */
using System;

using ESRI.ArcGIS.esriSystem;

namespace MapMagicForArcMap10REST
{
  /// <summary>
  /// ArcGIS Add-in class with constant parameters that define add-in.
  /// </summary>
  internal static class ThisAddIn
  {
    internal static string Name
    {
      get { return "MapMagic2ForArcMap"; }
    }

    internal static string AddInID
    {
      get { return "{5e55b3d3-5f06-40b9-bb5b-3d1716805c8d}"; }
    }

    internal static string Company
    {
      get { return "ObleVik"; }
    }

    internal static string Version
    {
      get { return "4.1.7146.27590"; }
    }

    internal static string Description
    {
      get { return "ArcMap v. 10.3+ toolbar providing communication with the Crash Magic Online analysis system. (version 4+)"; }
    }

    internal static String Author
    {
      get { return "ObleVik"; }
    }

    internal static String Date
    {
      get { return "9/29/2019"; }
    }

    /// <summary>
    /// Wraps the string in a new UIDClass whose Value is the string as given. Being an extension
    /// method, it is called as id.ToUID() on any ID string.
    /// </summary>
    internal static UID ToUID(this String id)
    {
      UID uid = new UIDClass();
      uid.Value = id;
      return uid;
    }

    /// <summary>
    /// The IDs of the add-in's commands.
    /// </summary>
    internal class IDs
    {
      /// <summary>
      /// Each ID joins a common prefix, the namespace name and the command name with underscores.
      /// </summary>
      internal static string SettingsControl
      {
        get { return "BelvaRia_MapMagicForArcMap10REST_SettingsControl"; }
      }

      internal static string SendRectTool
      {
        get { return "BelvaRia_MapMagicForArcMap10REST_SendRectTool"; }
      }

      internal static string SendSelectionButton
      {
        get { return "BelvaRia_MapMagicForArcMap10REST_SendSelectionButton"; }
      }

      internal static string SendStreetsTool
      {
        get { return "BelvaRia_MapMagicForArcMap10REST_SendStreetsTool"; }
      }

      internal static string MapMagicSettingsButton
      {
        get { return "BelvaRia_MapMagicForArcMap10REST_MapMagicSettingsButton"; }
      }

      internal static string SendNodeButton
      {
        get { return "BelvaRia_MapMagicForArcMap10REST_SendNodeButton"; }
      }
    }
  }
}
