using System;
using ESRI.ArcGIS.Desktop.AddIns;

namespace MapMagicForArcMap10REST
{
    /// <summary>
    /// Map Magic Settings (Login dialog) button
    /// </summary>
    public class SettingsControl : ESRI.ArcGIS.Desktop.AddIns.Button
    {
        protected override void OnClick()
        {
            // Only one Map Magic dialog is allowed at a time; an open Login dialog is brought
            // forward instead of opened again.
            if (!MmGlobal.OtherDialogVisible(typeof(VelvoMex.MapMagicCMO.SettingsDialog)))
            {
                if (!MmGlobal.SettingsDialogVisible(false))
                {
                    MmGlobal.DeactivateTools();

                    try
                    {
                        // Put an IWin32Window on the ArcMap window (ArcObjects) for modal forms
                        ArcMapWrapper arcMap = new ArcMapWrapper(ArcMap.Application);

                        // A closed dialog is disposed, so it is created again with the saved
                        // settings.
                        if (MmGlobal.mSettingsDialog == null || MmGlobal.mSettingsDialog.IsDisposed)
                            MmGlobal.mSettingsDialog = new VelvoMex.MapMagicCMO.SettingsDialog();

                        MmGlobal.mSettingsDialog.Show(arcMap);
                    }
                    catch (Exception ex)
                    {
                        MmGlobal.LastChanceException("Settings dialog failed", ex);
                    }
                }
            }
        }

        protected override void OnUpdate()
        {
            // Disabled until the host application hook is available.
            Enabled = (ArcMap.Application != null);
        }
    }
}
