using System;
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;

namespace MapMagicForArcMap10REST
{
    /// <summary>
    /// Map Magic Send Rectangle tool: the user drags a rectangle on the map.
    /// </summary>
    public class SendRectTool : ESRI.ArcGIS.Desktop.AddIns.Tool
    {
        /// <summary>
        /// Tracks the dragged rectangle, then fills and shows the Send Rectangle dialog. As in the
        /// buttons, an exception past the await ends in the shared exception box.
        /// </summary>
        protected override async void OnMouseDown(MouseEventArgs arg)
        {
            if (!MmGlobal.OtherDialogVisible(typeof(VelvoMex.MapMagicCMO.SendRectDialog)))
            {
                if (!MmGlobal.SendRectDialogVisible(false))
                {
                    try
                    {
                        // The rectangle comes back in map coordinates once the button is released.
                        IScreenDisplay screenDisplay = ArcMap.Document.ActiveView.ScreenDisplay;
                        IEnvelope envelope = new RubberEnvelopeClass().TrackNew(screenDisplay, null).Envelope;

                        MmGlobal.DeactivateTools();

                        // Put an IWin32Window on the ArcMap window (ArcObjects) for modal forms
                        ArcMapWrapper arcMap = new ArcMapWrapper(ArcMap.Application);

                        // instantiate the dialog
                        // will handle changes of study or user
                        if (MmGlobal.mSendRectDialog == null || MmGlobal.mSendRectDialog.IsDisposed)
                            MmGlobal.mSendRectDialog = new VelvoMex.MapMagicCMO.SendRectDialog();
                        else
                            MmGlobal.mSendRectDialog.UpdateSettings();

                        // must load settings
                        if (MmGlobal.mSettingsDialog == null || MmGlobal.mSettingsDialog.IsDisposed)
                            MmGlobal.mSettingsDialog = new VelvoMex.MapMagicCMO.SettingsDialog();

                        // The projection of the XY study definition; empty when it has none or
                        // the login failed.
                        String projection = await MmGlobal.mSendRectDialog.GetCoordinateMetadata(MmGlobal.mSettingsDialog, arcMap);
                        SetRectangle(envelope, projection);

                        // When the last login failed, nothing is shown.
                        if (!VelvoMex.MapMagicCMO.Settings.mFailedLogin.Value)
                        {
                            MmGlobal.mSendRectDialog.Show(arcMap);
                        }
                    }
                    catch (Exception ex)
                    {
                        MmGlobal.LastChanceException("Send rectangle failed", ex);
                    }
                }
            }
        }

        protected override void OnUpdate()
        {
            Enabled = (ArcMap.Application != null);
        }

        /// <summary>
        /// Projects the rectangle into the study definition's projection (a factory code) when
        /// there is one, and hands it to the dialog in its Ymin, Xmin, Ymax, Xmax order.
        /// </summary>
        private void SetRectangle(IEnvelope aEnvelope, string aProjection)
        {
            if (int.TryParse(aProjection, out int factoryCode))
            {
                ISpatialReference spatialReference = new SpatialReferenceEnvironmentClass().CreateProjectedCoordinateSystem(factoryCode);
                aEnvelope.Project(spatialReference);
            }

            MmGlobal.mSendRectDialog.SetXyValues(aEnvelope.YMin, aEnvelope.XMin, aEnvelope.YMax, aEnvelope.XMax);
        }
    }
}
