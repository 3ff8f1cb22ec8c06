/*
 * Toolbar button that opens the modeless settings-editing dialog held in MmGlobal, but only when
 * no other add-in dialog is open. Before showing it, the button walks every layer of ArcMap's
 * focus map, descending through group layers. It builds a dictionary from slash-joined layer paths
 * to field names and hands it to the dialog, together with the shared settings dialog and an
 * ArcMap owner window. Failures while building or showing are reported through
 * MmGlobal.LastChanceException rather than propagated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.GISClient;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Desktop.AddIns;

namespace MapMagicForArcMap10REST
{
  public class MapMagicSettingsButton : Button
  {
    public MapMagicSettingsButton()
    {
    }

    protected override void OnClick()
    {
      // If another add-in dialog is open, that dialog is brought forward with a warning and this
      // click does nothing more.
      if (MmGlobal.OtherDialogVisible(typeof(VelvoMex.MapMagicCMO.EditMmSettingsDialog)))
        return;

      // If this dialog is already open, it is only brought forward, without a message.
      if (MmGlobal.EditMmSettingsDialogVisible(false))
        return;

      MmGlobal.DeactivateTools();

      ArcMapWrapper win32Window = new ArcMapWrapper(ArcMap.Application);

      try
      {
        // A modeless form closed by the user is disposed and cannot be shown again, so a new
        // instance replaces it.
        if (MmGlobal.mEditMmSettingsDialog == null || MmGlobal.mEditMmSettingsDialog.IsDisposed)
          MmGlobal.mEditMmSettingsDialog = new VelvoMex.MapMagicCMO.EditMmSettingsDialog();

        // Layer and field names are rebuilt on each click, so they reflect the map's current
        // layers.
        Dictionary<string, List<string>> LayerFieldNames = GetLayerNames();

        MmGlobal.mEditMmSettingsDialog.SetSettingsDialog(MmGlobal.mSettingsDialog, win32Window);
        MmGlobal.mEditMmSettingsDialog.SetLayerAndFieldNames(LayerFieldNames);

        if (!MmGlobal.mEditMmSettingsDialog.Visible)
          MmGlobal.mEditMmSettingsDialog.Show(win32Window);
      }
      catch (Exception exc)
      {
        MmGlobal.LastChanceException("MapMagicSettingsControl failed", exc);
      }
    }

    protected override void OnUpdate()
    {
      // The button is enabled only once the ArcMap application hook can be resolved.
      Enabled = (ArcMap.Application != null);
    }
    
    private void AddFieldNames(ILayer aLayer, List<string> aNames)
    {
      ICompositeLayer compLay = aLayer as ICompositeLayer;
      if (compLay == null) // did not have composite layer
      {
        ILayerFields lyrFlds = aLayer as ILayerFields;
        if (lyrFlds != null)
        {
          for (int i = 0; i < lyrFlds.FieldCount; i++)
          {
            string fldName = lyrFlds.get_Field(i).Name;
            if (aNames.IndexOf(fldName) == -1)
              aNames.Add(fldName);
          }
        }
      }
      else // did have composite layer
      {
        for (int i = 0; i < compLay.Count; i++)
          this.AddFieldNames(compLay[i], aNames);
      }
    }

    private List<string> GetFieldNames()
    {
      List<string> names = new List<string>();
      try
      {
        IMxDocument mxDoc = ArcMap.Application.Document as IMxDocument;

        for (int i = 0; i < mxDoc.FocusMap.LayerCount; i++)
          this.AddFieldNames(mxDoc.FocusMap.Layer[i], names);

        names.Sort();
        return names;
      }
      catch (Exception exception)
      {
        throw new Exception("GetFieldNames", exception);
      }
    }

    /// <summary>
    /// The key for aParent is its name appended to aPath with a slash; for example, group "Roads"
    /// holding "Streets" gives "Roads/Streets". Group layers get no entry themselves and only
    /// recurse into their children. A leaf whose path is already present keeps its first list and
    /// is not read again.
    /// </summary>
    private void AddLayerNames(string aPath, ILayer aParent, Dictionary<string, List<string>> aLayerFieldNames)
    {
      if (aPath == string.Empty)
        aPath = aParent.Name;
      else
        aPath = aPath + '/' + aParent.Name;

      ICompositeLayer compLay = aParent as ICompositeLayer;
      if (compLay == null) // did not have composite layer
      {
        if (!aLayerFieldNames.ContainsKey(aPath))
        {
          aLayerFieldNames.Add(aPath, new List<string>());

          ILayerFields lyrFlds = aParent as ILayerFields;
          if (lyrFlds != null)
          {
            for (int i = 0; i < lyrFlds.FieldCount; i++)
            {
              string fldName = lyrFlds.get_Field(i).Name;
              aLayerFieldNames[aPath].Add(fldName);
            }
          }
          else if (aParent is MapServerQuerySublayer)
          {
            // Map service sublayers that do not expose ILayerFields are read through IFind
            // instead: FindFields is accessed dynamically and each element is added as a field
            // name.
            MapServerQuerySublayer msqs = aParent as MapServerQuerySublayer;

            // based on recommendation:
            // http://gis.stackexchange.com/questions/145345/getting-more-from-ifind-in-c-sharp

            IFind fnd = msqs as IFind; // Cast the MapServerSubLayer as an IFind.
            if (fnd != null)
            {
              dynamic dyn = fnd.FindFields;
              
              for (int i = 0; i < dyn.Length; i++)
                aLayerFieldNames[aPath].Add(dyn[i]);
            }
          }
        }
      }
      else // did have composite layer
      {
        for (int i = 0; i < compLay.Count; i++)
          AddLayerNames(aPath, compLay[i], aLayerFieldNames);
      }
    }

    /// <summary>
    /// Returns the URL of the server connection behind a map server layer, or an empty string for
    /// null or any other kind of layer.
    /// </summary>
    public string GetServerLayerUrl(ILayer layer)
    {
      string sLayerUrl = "";

      if (layer != null && layer is IMapServerLayer)
      {
        // Get the service and layer info from the connection properties
        IMapServerLayer pMapServerLayer = layer as IMapServerLayer;

        string sServiceName;
        string sLayerName;
        IAGSServerObjectName pIAGSSvrObjectName;
        // Use this method if the ArcMap project uses connections made through ArcCatalog
        pMapServerLayer.GetConnectionInfo(out pIAGSSvrObjectName, out sServiceName, out sLayerName);
        sLayerUrl = pIAGSSvrObjectName.URL;
      }

      return sLayerUrl;
    }

    /// <summary>
    /// Each top-level layer of the focus map starts with an empty path. Any failure, including a
    /// missing document, is rethrown wrapped in an exception named after this method.
    /// </summary>
    private Dictionary<string, List<string>> GetLayerNames()
    {
      Dictionary<string, List<string>> LayerFieldNames = new Dictionary<string, List<string>>();

      try
      {
        IMxDocument mxDoc = ArcMap.Application.Document as IMxDocument;

        for (int i = 0; i < mxDoc.FocusMap.LayerCount; i++)
        {
          ILayer layer = mxDoc.FocusMap.Layer[i];

          AddLayerNames("", layer, LayerFieldNames);
        }

        return LayerFieldNames;
      }
      catch (Exception exception)
      {
        throw new Exception("GetLayerNames", exception);
      }
    }
  }
}
