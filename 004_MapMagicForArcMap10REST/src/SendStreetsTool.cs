/*
 * Turns a click on the map into a pair of street names for the Send Streets dialog. OnMouseDown
 * builds a small search envelope around the click, awaits the settings XML through the shared
 * dialog, and passes every top-level map layer with every configured centerline layer to
 * ProcessLayer. ProcessLayer walks group layers recursively and appends distinct street names from
 * features that meet the envelope into one shared list. GetIntersections turns that list into
 * pairs, and the chosen pair is handed to the dialog. The dialogs live in MmGlobal fields, reused
 * across clicks and created again once disposed.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;

namespace MapMagicForArcMap10REST
{
    /// <summary>
    /// Map Magic Send Streets tool: the user clicks at an intersection.
    /// </summary>
    public class SendStreetsTool : ESRI.ArcGIS.Desktop.AddIns.Tool
    {
        /// <summary>
        /// Centerlines this many pixels around the click count as meeting there.
        /// </summary>
        private const int SearchTolerance = 5;

        /// <summary>
        /// Finds the streets of the configured centerline layers at the click. Two streets go
        /// straight to the Send Streets dialog; more are offered as pairs in the intersection list
        /// first; fewer give a warning and no dialog.
        /// </summary>
        protected override async void OnMouseDown(MouseEventArgs arg)
        {
            // When either check returns true the click does nothing at all, not even a message.
            if (!MmGlobal.OtherDialogVisible(typeof(VelvoMex.MapMagicCMO.SendStreetsDialog)))
            {
                if (!MmGlobal.SendStreetsDialogVisible(false))
                {
                    // This call sits outside the try, so anything it throws does not reach the
                    // exception box below.
                    MmGlobal.DeactivateTools();

                    try
                    {
                        // The search area around the click, in map coordinates.
                        IDisplayTransformation transformation = ArcMap.Document.ActiveView.ScreenDisplay.DisplayTransformation;
                        // The corners are SearchTolerance pixels either side of the click: a click
                        // at (100, 50) spans pixels (95, 45) to (105, 55), a 10 by 10 pixel square
                        // whatever the map scale.
                        IPoint corner1 = transformation.ToMapPoint(arg.X - SearchTolerance, arg.Y - SearchTolerance);
                        IPoint corner2 = transformation.ToMapPoint(arg.X + SearchTolerance, arg.Y + SearchTolerance);
                        IEnvelope searchArea = new EnvelopeClass();
                        // The corners go in as given; EnvelopeClass.PutCoords sorts each pair into
                        // min and max, so the screen's downward Y does not matter.
                        searchArea.PutCoords(corner1.X, corner1.Y, corner2.X, corner2.Y);

                        // Put an IWin32Window on the ArcMap window (ArcObjects) for modal forms
                        ArcMapWrapper arcMap = new ArcMapWrapper(ArcMap.Application);

                        // instantiate the dialog
                        // will handle changes of study or user
                        if (MmGlobal.mSendStreetsDialog == null || MmGlobal.mSendStreetsDialog.IsDisposed)
                            MmGlobal.mSendStreetsDialog = new VelvoMex.MapMagicCMO.SendStreetsDialog();
                        else
                            MmGlobal.mSendStreetsDialog.UpdateSettings();

                        // must load settings
                        if (MmGlobal.mSettingsDialog == null || MmGlobal.mSettingsDialog.IsDisposed)
                            MmGlobal.mSettingsDialog = new VelvoMex.MapMagicCMO.SettingsDialog();

                        // A null or empty result skips the layer search, leaving the street list
                        // empty so the warning below is shown.
                        String stringXml = await MmGlobal.mSendStreetsDialog.GetMapMagicSettingsXmlAsync(MmGlobal.mSettingsDialog, arcMap);

                        List<String> streets = new List<string>();
                        if (!String.IsNullOrEmpty(stringXml))
                        {
                            // Each Layer must have Name and the three field children, as saved by
                            // the Map Magic Settings dialog.
                            var centerlineLayers = XDocument.Parse(stringXml)
                                .Descendants("MapMagicSettings")
                                .Descendants("ArcGIS")
                                .Descendants("CenterlineLayers")
                                .Elements("Layer")
                                .Select(aLayer => new
                                {
                                    Name = aLayer.Element("Name").Value,
                                    Fields = new[] { aLayer.Element("PrefixNameField").Value, aLayer.Element("StreetNameField").Value, aLayer.Element("PostfixNameField").Value }
                                }).ToList();

                            // Wraps any failure of the layer walk, such as a missing name field,
                            // as "Examining layer" with the original as inner exception; the outer
                            // catch then shows it.
                            try
                            {
                                IMxDocument mxDocument = ArcMap.Application.Document as IMxDocument;
                                // Because ProcessLayer starts each path at a top-level layer, a
                                // configured name must be the full slash path from the top, such
                                // as "Roads/Centerlines". Streets are collected in map layer
                                // order, then in configuration order.
                                for (int i = 0; i < mxDocument.FocusMap.LayerCount; i++)
                                {
                                    foreach (var centerlineLayer in centerlineLayers)
                                    {
                                        ProcessLayer("", mxDocument.FocusMap.get_Layer(i), centerlineLayer.Name, centerlineLayer.Fields, searchArea, streets);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new Exception("Examining layer", ex);
                            }
                        }

                        // n distinct names give n(n-1)/2 pairs, so one name or none gives no pair
                        // and the warning.
                        List<List<String>> intersections = GetIntersections(streets);
                        if (intersections.Count == 0)
                        {
                            String loTitle = "Unable to Determine Intersection";
                            String loMessage = "Unable to find two streets at this point. In Map Magic Settings, verify Intersection Study Definition is set, centerline layer(s) selected, and street name fields are set, then click on the intersection.";
                            MessageBox.Show(arcMap, loMessage, loTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Returning here shows no Send Streets dialog, though its settings
                            // were already updated above.
                            return;
                        }

                        List<String> intersection = intersections[0];
                        // Three streets A, B and C give the pairs A-B, A-C and B-C, offered in
                        // that order.
                        if (intersections.Count > 1)
                        {
                            // Cancelling the list ends the click with no dialog; the using block
                            // disposes the list form either way.
                            using (var selectDialog = new VelvoMex.MapMagicCMO.SelectIntersectionDialog())
                            {
                                selectDialog.SetIntersectionList(intersections);
                                if (selectDialog.ShowDialog(arcMap) != DialogResult.OK)
                                    return;
                                intersection = selectDialog.GetSelectedIntersection();
                            }
                        }

                        // The two names go in pair order, which follows the order in which the
                        // streets were found.
                        MmGlobal.mSendStreetsDialog.SetStreetNames(intersection[0], intersection[1]);

                        // When the last login failed, nothing is shown.
                        if (!VelvoMex.MapMagicCMO.Settings.mFailedLogin.Value)
                        {
                            MmGlobal.mSendStreetsDialog.Show(arcMap);
                        }
                    }
                    catch (Exception ex)
                    {
                        // This one message covers every failure in the try: the settings request,
                        // XML parsing and the wrapped layer errors.
                        MmGlobal.LastChanceException("Process layer(s) failed", ex);
                    }
                }
            }
        }

        protected override void OnUpdate()
        {
            Enabled = (ArcMap.Application != null);
        }

        /// <summary>
        /// Every pair of the streets found, in the order found.
        /// </summary>
        private List<List<String>> GetIntersections(List<String> aStreets)
        {
            // Pairs every street with each later one: j starts at i + 1, so no street is paired
            // with itself and each unordered pair appears once.
            List<List<String>> intersections = new List<List<string>>();
            for (int i = 0; i < aStreets.Count; i++)
                for (int j = i + 1; j < aStreets.Count; j++)
                    intersections.Add(new List<String> { aStreets[i], aStreets[j] });
            return intersections;
        }

        /// <summary>
        /// Adds the name (prefix, street and postfix fields joined by spaces) of each feature of a
        /// visible leaf layer whose full group path matches aLayerName, ignoring case, that meets
        /// the search area; each name once.
        /// </summary>
        private void ProcessLayer(string aPath, ILayer aLayer, string aLayerName, string[] aNameFields, IEnvelope aSearchArea, List<String> aStreets)
        {
            // Builds the slash path of group names: a layer "Centerlines" inside the top-level
            // group "Streets" gets "Streets/Centerlines".
            if (aPath == string.Empty)
                aPath = aLayer.Name;
            else
                aPath = aPath + "/" + aLayer.Name;

            ICompositeLayer compositeLayer = aLayer as ICompositeLayer;
            // Group layers are never matched themselves; the recursion reaches their leaves at any
            // depth, and each leaf is checked against the same configured name.
            if (compositeLayer != null)
            {
                for (int i = 0; i < compositeLayer.Count; i++)
                    ProcessLayer(aPath, compositeLayer.get_Layer(i), aLayerName, aNameFields, aSearchArea, aStreets);
                return;
            }

            IFeatureLayer featLayer = aLayer as IFeatureLayer;
            // The match ignores case through ToLower on both sides; hidden layers and leaves that
            // are not feature layers add nothing.
            if (featLayer != null && aPath.ToLower().Equals(aLayerName.ToLower()) && featLayer.Visible)
            {
                ISpatialFilter spatialFilter = new SpatialFilterClass();
                spatialFilter.Geometry = aSearchArea;
                IFeatureCursor featCursor = featLayer.Search(spatialFilter, false);
                for (IFeature feat = featCursor.NextFeature(); feat != null; feat = featCursor.NextFeature())
                {
                    List<String> nameParts = new List<string>();
                    // Blank field names are skipped, so a layer with only a street name field uses
                    // that field alone.
                    foreach (String field in aNameFields.Where(aField => aField != string.Empty))
                    {
                        int fieldIdx = feat.Fields.FindField(field);
                        // A configured field missing from a feature throws, ending the whole
                        // search; it reaches the user through the wrapping catch in OnMouseDown.
                        if (fieldIdx < 0)
                            throw new Exception("Send Streets: Street Name Field not found");
                        // Each part is trimmed and empty parts dropped, so prefix "N", street
                        // "Main" and an empty postfix give "N Main" with no trailing space.
                        String part = feat.get_Value(fieldIdx).ToString().Trim();
                        if (part != string.Empty)
                            nameParts.Add(part);
                    }

                    String street = String.Join(" ", nameParts);
                    // Duplicates across features and layers are dropped by exact, case-sensitive
                    // comparison, so "Main St" and "MAIN ST" are both kept.
                    if (street != string.Empty && !aStreets.Contains(street))
                        aStreets.Add(street);
                }
            }
        }
    }
}
