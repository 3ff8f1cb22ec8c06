/*
 * Handles the Send Node button click by finding the node ID of the selected feature in a
 * configured node layer and passing it to the send-node dialog. OnClick first reuses or creates
 * the shared dialogs held in MmGlobal, then awaits the settings XML and reads each
 * NodeLayers/Layer entry as a pair of layer name and ID field. It walks the focus map's top-level
 * layers and tries every pair on each one through ProcessLayer, which recurses into group layers
 * and appends IDs to one shared result list. The walk stops as soon as that list holds anything.
 * Only the first result is used, and when there is none an error box is shown instead of the
 * dialog.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using System.Xml.Linq;
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geometry;

namespace MapMagicForArcMap10REST
{
    /// <summary>
    /// Map Magic Send Node button
    /// </summary>
    public class SendNodeButton : ESRI.ArcGIS.Desktop.AddIns.Button
    {
        /// <summary>
        /// Acts only when neither another dialog nor the send-node dialog is already open. Any
        /// exception from setup, from reading settings or from the layer walk, including one thrown
        /// after the await, is caught below and handed to MmGlobal.LastChanceException.
        /// </summary>
        protected override async void OnClick()
        {
            if (!MmGlobal.OtherDialogVisible(typeof(VelvoMex.MapMagicCMO.SendNodeDialog)))
            {
                if (!MmGlobal.SendNodeDialogVisible(false))
                {
                    MmGlobal.DeactivateTools();

                    try
                    {
                        // Put an IWin32Window on the ArcMap window (ArcObjects) for modal forms
                        ArcMapWrapper arcMap = new ArcMapWrapper(ArcMap.Application);

                        // instantiate the dialog
                        // will handle changes of study or user
                        if (MmGlobal.mSendNodeDialog == null || MmGlobal.mSendNodeDialog.IsDisposed)
                            MmGlobal.mSendNodeDialog = new VelvoMex.MapMagicCMO.SendNodeDialog();
                        else
                            MmGlobal.mSendNodeDialog.UpdateSettings();

                        // must load settings
                        if (MmGlobal.mSettingsDialog == null || MmGlobal.mSettingsDialog.IsDisposed)
                            MmGlobal.mSettingsDialog = new VelvoMex.MapMagicCMO.SettingsDialog();

                        // The dialog and the settings dialog must both exist before this await. A
                        // null or empty result skips the layer search entirely and leads straight
                        // to the error message.
                        String stringXml = await MmGlobal.mSendNodeDialog.GetMapMagicSettingsXmlAsync(MmGlobal.mSettingsDialog, arcMap);

                        // read the relevant fields from the settings file
                        // if it doesn't exist or is empty, we don't need to process layers
                        bool lbCheckLayer = false;
                        if (!String.IsNullOrEmpty(stringXml))
                        {
                            XDocument xmlDoc = XDocument.Parse(stringXml);

                            // Descendants at each step matches elements at any depth below the
                            // previous one, not only direct children. When nothing matches, the
                            // chain is empty and no layer is checked.
                            var theNodeStudy = xmlDoc
                                .Descendants("MapMagicSettings")
                                .Descendants("ArcGIS")
                                .Descendants("NodeLayers");

                            // The projection below is deferred, so it runs again on each Any and
                            // foreach inside the loop. A Layer entry without a Name or NodeIdField
                            // child makes Element return null, and reading Value then throws
                            // inside the layer-walk try, where it is reported as "Examining
                            // layer".
                            var nodeLayerIt = theNodeStudy.Elements("Layer");

                            // indicate  which layers and field to look for
                            var layerNodeIdPairs = nodeLayerIt.Select(aNodeLayer => new
                            {
                                Name = aNodeLayer.Element("Name").Value,
                                NodeIdField = aNodeLayer.Element("NodeIdField").Value
                            });

                            // prepare to compare for each layer in map document
                            List<String> resultsList = new List<string>();

                            try
                            {
                                IMxDocument mxDocument = ArcMap.Application.Document as IMxDocument;
                                // Only top-level layers are indexed here, and ProcessLayer handles
                                // nesting. For example, with layers A and B and entries X and Y,
                                // the order is A/X, A/Y, B/X, B/Y, stopping after the first pair
                                // that adds a result.
                                for (int i = 0; i < mxDocument.FocusMap.LayerCount; i++)
                                {
                                    // prepare to have name and id field field

                                    if (layerNodeIdPairs.Any())
                                    {
                                        foreach (var layerNode in layerNodeIdPairs)
                                        {
                                            ILayer layer = mxDocument.FocusMap.get_Layer(i);
                                            // An empty path makes ProcessLayer start the path with
                                            // this layer's own name.
                                            ProcessLayer("", layer, layerNode.Name, layerNode.NodeIdField, resultsList);

                                            // if found it, no need to keep checking
                                            if (resultsList.Any())
                                                break;
                                        }
                                    }

                                    // if found it, no need to keep checking
                                    if (resultsList.Any())
                                        break;
                                }
                            }
                            catch(Exception ex)
                            {
                                // Wraps any failure from the walk, including a malformed settings
                                // entry or a missing ID field, before it reaches the outer catch.
                                throw new Exception("Examining layer", ex);
                            }

                            // An ID whose text is empty still ends the search above but is
                            // rejected here. A selected feature with an empty ID value therefore
                            // produces the error box rather than an empty node ID.
                            if (resultsList.Count > 0 && !String.IsNullOrEmpty(resultsList[0]))
                            {
                                // populate the text box
                                MmGlobal.mSendNodeDialog.SetNodeId(resultsList[0]);
                                lbCheckLayer = true;
                            }
                        }

                        // don't show the dialog if we didn't find what we need in the map layer
                        if (!lbCheckLayer)
                        {
                            String loTitle = "Unable to Determine Node";
                            String loMessage = "Unable to find Node layer or Node Id field. In Map Magic Settings, verify Node Study Definition is set, node layer(s) selected, and node id field is set.";
                            MessageBox.Show(arcMap, loMessage, loTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            // If the login failed, the dialog is not shown and no message appears
                            // here.
                            if (!VelvoMex.MapMagicCMO.Settings.mFailedLogin.Value)
                            {
                                // ArcMapWrapper implements the Windows Forms interface (IWin32Window) that wraps the ArcMap window
                                MmGlobal.mSendNodeDialog.Show(arcMap);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MmGlobal.LastChanceException("Process layer(s) failed", ex);
                    }
                }
            }
        }

        protected override void OnUpdate()
        {
        }

        /// <summary>
        /// Builds a slash-joined path of layer names from the top level down and compares it,
        /// ignoring case, with the configured name. A layer Nodes inside group Network must
        /// therefore be configured as Network/Nodes. Group layers are never matched themselves,
        /// only their descendants. The method does not check aResultList before recursing, so
        /// several matches within one group can each append an ID.
        /// </summary>
        private void ProcessLayer(string aPath, ILayer aLayer, string aLayerName, string aNodeIdField, List<String> aResultList)
        {
            // Current path of the layer name
            if (aPath == string.Empty)
                aPath = aLayer.Name;
            else
                aPath = aPath + "/" + aLayer.Name;


            // If this is a composite (such as a group) layer, then recurse down its 
            // children                  
            ICompositeLayer compositeLayer = aLayer as ICompositeLayer;
            // Recursion visits every child in order. The caller's early stop applies only between
            // top-level layers and between entries.
            if (compositeLayer != null)
            {
                for (int i = 0; i < compositeLayer.Count; i++)
                    ProcessLayer(aPath, compositeLayer.get_Layer(i), aLayerName, aNodeIdField, aResultList);

                // done with composite layer
                return;
            }

            // Does it have feature selections?
            IFeatureLayer featLayer = aLayer as IFeatureLayer;
            // The && guards the rest, so Visible is read only on a feature layer; the single &
            // evaluates both the name test and Visible. A hidden layer with a matching path adds
            // nothing.
            if (featLayer != null && aPath.ToLower().Equals(aLayerName.ToLower()) & featLayer.Visible == true)
            {
                // Feature selections are optional
                try
                {
                    IFeatureSelection featSel = featLayer as IFeatureSelection;  // Dynamic Cast
                    if (featSel != null)
                    {
                        ISelectionSet selSet = featSel.SelectionSet;
                        if (selSet != null)
                        {
                            ICursor cursor;
                            // A null query filter returns every row in the selection, and passing
                            // false for recycling gives each row its own object.
                            selSet.Search(null, false, out cursor);
                            if (cursor != null)
                            {
                                IFeatureCursor featCursor = cursor as IFeatureCursor;
                                if (featCursor != null)
                                {
                                    IFeature feat = featCursor.NextFeature();

                                    try
                                    {
                                        // Examine the selected features
                                        while (feat != null)
                                        {
                                            String lsId = "";

                                            // With an empty ID field name nothing is added, and
                                            // the loop runs through every selected feature without
                                            // effect.
                                            if (aNodeIdField != string.Empty)
                                            {
                                                int fieldIdx = feat.Fields.FindField(aNodeIdField);
                                                // FindField returns -1 for an unknown name. The
                                                // thrown error is wrapped again at the feature loop
                                                // and at the selection block on its way up.
                                                if (fieldIdx < 0)
                                                    throw new Exception("Send Node: Node Id Field not found");

                                                lsId = feat.get_Value(fieldIdx).ToString();

                                                // Only the first feature the cursor returns is used,
                                                // even when several are selected.
                                                aResultList.Add(lsId);

                                                // only support one feature (shouldn't be multiple)
                                                break;
                                            }

                                            // Find next selection
                                            feat = featCursor.NextFeature();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        throw new Exception("Adding selected feature - check field names in Map Magic Advanced Settings", ex);
                                    }
                                }
                            }
                        }

                        featSel = null;
                        selSet = null;
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("Examining selected features", ex);
                }
            }
        }
    }
}
