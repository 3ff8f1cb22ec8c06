/*
 * Handles the Send Selections button click by collecting an ID from every selected feature in the
 * configured query layers and handing the list to the send-selection dialog. OnClick reuses or
 * creates the shared dialogs held in MmGlobal, awaits the settings XML and reads each
 * QueryLayers/Layer entry as a pair of layer name and case ID field. Every top-level layer of the
 * focus map is tried against every pair through ProcessLayer, which recurses into group layers and
 * appends to one shared list with no early stop. The dialog is shown afterwards even when the list
 * is empty, unless the login failed.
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
    /// Map Magic Send Selections button
    /// </summary>
    public class SendSelectionButton : ESRI.ArcGIS.Desktop.AddIns.Button
    {
        protected override void OnUpdate()
        {
        }

        /// <summary>
        /// Unlike the node button, an empty settings result is not treated as an error here:
        /// SetCaseIds is skipped and the dialog is still shown.
        /// </summary>
        protected override async void OnClick()
        {
            if (!MmGlobal.OtherDialogVisible(typeof(VelvoMex.MapMagicCMO.SendSelectionDialog)))
            {
                if (!MmGlobal.SendSelectionDialogVisible(false))
                {
                    MmGlobal.DeactivateTools();
                    try
                    {
                        // Put an IWin32Window on the ArcMap window (ArcObjects) for modal forms
                        ArcMapWrapper arcMap = new ArcMapWrapper(ArcMap.Application);

                        // instantiate the dialog
                        // will handle changes of study or user
                        if (MmGlobal.mSendSelectionDialog == null || MmGlobal.mSendSelectionDialog.IsDisposed)
                            MmGlobal.mSendSelectionDialog = new VelvoMex.MapMagicCMO.SendSelectionDialog();
                        else
                            MmGlobal.mSendSelectionDialog.UpdateSettings();

                        // must load settings
                        if (MmGlobal.mSettingsDialog == null || MmGlobal.mSettingsDialog.IsDisposed)
                            MmGlobal.mSettingsDialog = new VelvoMex.MapMagicCMO.SettingsDialog();

                        String stringXml = await MmGlobal.mSendSelectionDialog.GetMapMagicSettingsXmlAsync(MmGlobal.mSettingsDialog, arcMap);

                        // read the relevant fields from the settings file
                        // if it doesn't exist or is empty, no need to process selections from any layer
                        if (!String.IsNullOrEmpty(stringXml))
                        {
                            XDocument xmlDoc = XDocument.Parse(stringXml);

                            // Descendants matches at any depth below each previous element. When
                            // nothing matches, no layer is checked and an empty list is passed on.
                            var queryLayers = xmlDoc
                                .Descendants("MapMagicSettings")
                                .Descendants("ArcGIS")
                                .Descendants("QueryLayers");

                            // The projection below is deferred and runs again on each Any and
                            // foreach. A Layer entry without a Name or CaseIdField child throws
                            // inside the try below and is reported as "Examining layer".
                            var layerDataElements = queryLayers.Elements("Layer");

                            // indicate  which layers and field to look for
                            var layerCaseIdPairs = layerDataElements.Select(aQueryLayer => new
                            {
                                Name = aQueryLayer.Element("Name").Value,
                                CaseIdField = aQueryLayer.Element("CaseIdField").Value
                            });

                            // prepare to compare for each layer in map document
                            List<String> resultsList = new List<string>();

                            try
                            {
                                IMxDocument mxDocument = ArcMap.Application.Document as IMxDocument;
                                // Every layer is tried with every entry. An entry listed twice, or
                                // two entries whose names differ only in case, add that layer's
                                // IDs twice.
                                for (int i = 0; i < mxDocument.FocusMap.LayerCount; i++)
                                {
                                    if (layerCaseIdPairs.Any())
                                    {
                                        foreach (var caseLayer in layerCaseIdPairs)
                                        {
                                            ILayer layer = mxDocument.FocusMap.get_Layer(i);
                                            // All calls append to the same list, so IDs come out
                                            // in top-level layer order, then entry order, then
                                            // cursor order.
                                            ProcessLayer("", layer, caseLayer.Name, caseLayer.CaseIdField, resultsList);
                                        }
                                    }
                                }
                            }
                            catch(Exception ex)
                            {
                                throw new Exception("Examining layer", ex);
                            }

                            // Tell Map Magic what we have
                            MmGlobal.mSendSelectionDialog.SetCaseIds(resultsList);
                        }

                        // If the login failed, the dialog stays hidden and nothing is reported
                        // here.
                        if (!VelvoMex.MapMagicCMO.Settings.mFailedLogin.Value)
                        {
                            // ArcMapWrapper implements the Windows Forms interface (IWin32Window) that wraps the ArcMap window
                            MmGlobal.mSendSelectionDialog.Show(arcMap);
                        }
                    }
                    catch (Exception ex)
                    {
                        MmGlobal.LastChanceException("Process layer(s) failed", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same path rule as the node button: names are joined with slashes from the top
        /// level and compared, ignoring case, with the configured name. Group layers are only
        /// recursed into. Unlike the node version, every selected feature of a matching layer is
        /// added, not just the first.
        /// </summary>
        private void ProcessLayer(string aPath, ILayer aLayer, string aLayerName, string aCaseIdField, List<string> aResultList)
        {
            // Current path of the layer name
            if (aPath == string.Empty)
                aPath = aLayer.Name;
            else
                aPath = aPath + "/" + aLayer.Name;


            // If this is a composite (such as a group) layer, then recurse down its 
            // children                  
            ICompositeLayer compositeLayer = aLayer as ICompositeLayer;
            if (compositeLayer != null)
            {
                for (int i = 0; i < compositeLayer.Count; i++)
                    ProcessLayer(aPath, compositeLayer.get_Layer(i), aLayerName, aCaseIdField, aResultList);

                // done with composite layer
                return;
            }

            // Does it have feature selections?
            IFeatureLayer featLayer = aLayer as IFeatureLayer;
            // The && means Visible is read only on a feature layer. Hidden layers with a matching
            // path contribute no IDs.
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
                            // A null query filter returns all selected rows, and passing false for
                            // recycling gives each row its own object.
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
                                            // An empty case ID field adds an empty string for each
                                            // selected feature, so the list length still equals
                                            // the selection count; three selected features give
                                            // three empty entries.
                                            String lsId = "";

                                            if (aCaseIdField != string.Empty)
                                            {
                                                int fieldIdx = feat.Fields.FindField(aCaseIdField);
                                                // FindField returns -1 for an unknown name. The
                                                // error is wrapped again at the feature loop and at
                                                // the selection block.
                                                if (fieldIdx < 0)
                                                    throw new Exception("Send selections: Case Id Field not found");

                                                // The field value is converted to text with
                                                // ToString, so numeric IDs are sent in their string
                                                // form.
                                                lsId = feat.get_Value(fieldIdx).ToString();
                                            }

                                            // add caseId to collection for eventual transfer
                                            aResultList.Add(lsId);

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
