/*
 * Shared state and helpers for the add-in's dialogs: one static instance of each dialog form,
 * created when the class is first used, plus checks that keep only one of them open at a time.
 * When its dialog is open, each visibility check restores it from minimized, brings it to the
 * front, moves it near ArcMap's top-left corner and can warn the user. OtherDialogVisible combines
 * the checks for every dialog except the caller's own. The class also holds registry read helpers,
 * tool deactivation and a last-resort exception box.
 */
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using Microsoft.SqlServer.MessageBox;
using ESRI.ArcGIS.ArcMapUI;
using Microsoft.Win32;

namespace MapMagicForArcMap10REST
{
  static class MmGlobal
  {
    public const string MapMagicCmoKeyName = @"Software\VelvoMex\MapMagic\CMO";

    /// <summary>
    /// The forms are created eagerly, and callers may replace an instance, as the settings button
    /// does when its form has been disposed.
    /// </summary>
    public static VelvoMex.MapMagicCMO.SettingsDialog mSettingsDialog = new VelvoMex.MapMagicCMO.SettingsDialog();
    public static VelvoMex.MapMagicCMO.SendRectDialog mSendRectDialog = new VelvoMex.MapMagicCMO.SendRectDialog();
    public static VelvoMex.MapMagicCMO.SendSelectionDialog mSendSelectionDialog = new VelvoMex.MapMagicCMO.SendSelectionDialog();
    public static VelvoMex.MapMagicCMO.EditMmSettingsDialog mEditMmSettingsDialog = new VelvoMex.MapMagicCMO.EditMmSettingsDialog();
    public static VelvoMex.MapMagicCMO.SendStreetsDialog mSendStreetsDialog = new VelvoMex.MapMagicCMO.SendStreetsDialog();
    public static VelvoMex.MapMagicCMO.SendNodeDialog mSendNodeDialog = new VelvoMex.MapMagicCMO.SendNodeDialog();

    public static void DeactivateTools()
    {
      // Setting the current tool to null deactivates whatever tool was active in ArcMap.
      ArcMap.Application.CurrentTool = null;
    }

    /// <summary>
    /// The || chain stops at the first open dialog, so only that one is brought forward and warned
    /// about. An unrecognised type returns true, which callers treat as another dialog being open.
    /// </summary>
    public static bool OtherDialogVisible(Type aSelfType)
    {
      if (aSelfType == typeof(VelvoMex.MapMagicCMO.SettingsDialog))
        return SendRectDialogVisible(true) || SendSelectionDialogVisible(true) || EditMmSettingsDialogVisible(true) || SendStreetsDialogVisible(true) || SendNodeDialogVisible(true);
      else if (aSelfType == typeof(VelvoMex.MapMagicCMO.SendRectDialog))
        return SettingsDialogVisible(true) || SendSelectionDialogVisible(true) || EditMmSettingsDialogVisible(true) || SendStreetsDialogVisible(true) || SendNodeDialogVisible(true);
      else if (aSelfType == typeof(VelvoMex.MapMagicCMO.SendSelectionDialog))
        return SendRectDialogVisible(true) || SettingsDialogVisible(true) || EditMmSettingsDialogVisible(true) || SendStreetsDialogVisible(true) || SendNodeDialogVisible(true);
      else if (aSelfType == typeof(VelvoMex.MapMagicCMO.EditMmSettingsDialog))
        return SendRectDialogVisible(true) || SettingsDialogVisible(true) || SendSelectionDialogVisible(true) || SendStreetsDialogVisible(true) || SendNodeDialogVisible(true);
      else if (aSelfType == typeof(VelvoMex.MapMagicCMO.SendStreetsDialog))
        return SendRectDialogVisible(true) || SettingsDialogVisible(true) || SendSelectionDialogVisible(true) || EditMmSettingsDialogVisible(true) || SendNodeDialogVisible(true);
      else if (aSelfType == typeof(VelvoMex.MapMagicCMO.SendNodeDialog))
        return SendRectDialogVisible(true) || SettingsDialogVisible(true) || SendSelectionDialogVisible(true) || EditMmSettingsDialogVisible(true) || SendStreetsDialogVisible(true);
      else
        return true;
    }

    /// <summary>
    /// Returns whether the dialog is open. The side effects happen before it returns true, so
    /// callers only need to abort.
    /// </summary>
    public static bool SettingsDialogVisible(bool aShowMessage = true)
    {
      if (mSettingsDialog != null && mSettingsDialog.Visible)
      {
        mSettingsDialog.BringToFront();

        // BringToFront does not restore a minimized form, so its state is reset to Normal.
        if (mSettingsDialog.WindowState == FormWindowState.Minimized)
          mSettingsDialog.WindowState = FormWindowState.Normal;

        MoveToApplicationWindow(mSettingsDialog);

        // The message box is given a null owner, so it is not tied to ArcMap's window.
        if (aShowMessage)
          MessageBox.Show(null, "Please close the Login dialog.", "Login Dialog Open", MessageBoxButtons.OK, MessageBoxIcon.Warning);

        return true;
      }
      else
        return false;
    }

    public static bool EditMmSettingsDialogVisible(bool aShowMessage = true)
    {
      if (mEditMmSettingsDialog != null && mEditMmSettingsDialog.Visible)
      {
        mEditMmSettingsDialog.BringToFront();

        if (mEditMmSettingsDialog.WindowState == FormWindowState.Minimized)
          mEditMmSettingsDialog.WindowState = FormWindowState.Normal;

        MoveToApplicationWindow(mEditMmSettingsDialog);

        if (aShowMessage)
          MessageBox.Show(null, "Please close the Map Magic Settings dialog.", "Map Magic Settings Dialog Open", MessageBoxButtons.OK, MessageBoxIcon.Warning);

        return true;
      }
      else
        return false;
    }

    public static bool SendSelectionDialogVisible(bool aShowMessage = true)
    {
      if (mSendSelectionDialog != null && mSendSelectionDialog.Visible)
      {
        mSendSelectionDialog.BringToFront();

        if (mSendSelectionDialog.WindowState == FormWindowState.Minimized)
          mSendSelectionDialog.WindowState = FormWindowState.Normal;

        MoveToApplicationWindow(mSendSelectionDialog);

        if (aShowMessage)
          MessageBox.Show(null, "Please close the Send Selection dialog.", "Send Selection Dialog Open", MessageBoxButtons.OK, MessageBoxIcon.Warning);

        return true;
      }
      else
        return false;
    }

    public static bool SendRectDialogVisible(bool aShowMessage = true)
    {
      if (mSendRectDialog != null && mSendRectDialog.Visible)
      {
        mSendRectDialog.BringToFront();

        if (mSendRectDialog.WindowState == FormWindowState.Minimized)
          mSendRectDialog.WindowState = FormWindowState.Normal;

        MoveToApplicationWindow(mSendRectDialog);

        if (aShowMessage)
          MessageBox.Show(null, "Please close the Send Rectangle dialog.", "Send Rectangle Dialog Open", MessageBoxButtons.OK, MessageBoxIcon.Warning);

        return true;
      }
      else
        return false;
    }

    public static bool SendStreetsDialogVisible(bool aShowMessage = true)
    {
      if (mSendStreetsDialog != null && mSendStreetsDialog.Visible)
      {
        mSendStreetsDialog.BringToFront();

        if (mSendStreetsDialog.WindowState == FormWindowState.Minimized)
          mSendStreetsDialog.WindowState = FormWindowState.Normal;

        MoveToApplicationWindow(mSendStreetsDialog);

        if (aShowMessage)
          MessageBox.Show(null, "Please close the Send Streets dialog.", "Send Streets Dialog Open", MessageBoxButtons.OK, MessageBoxIcon.Warning);

        return true;
      }
      else
        return false;
    }

    public static bool SendNodeDialogVisible(bool aShowMessage = true)
    {
      if (mSendNodeDialog != null && mSendNodeDialog.Visible)
      {
        mSendNodeDialog.BringToFront();

        if (mSendNodeDialog.WindowState == FormWindowState.Minimized)
          mSendNodeDialog.WindowState = FormWindowState.Normal;

        MoveToApplicationWindow(mSendNodeDialog);

        if (aShowMessage)
          MessageBox.Show(null, "Please close the Send Node dialog.", "Send Node Dialog Open", MessageBoxButtons.OK, MessageBoxIcon.Warning);

        return true;
      }
      else
        return false;
    }

    public static void MoveToApplicationWindow(Form aDialog)
    {
      IWindowPosition windowPosition = ArcMap.Application as IWindowPosition;
      if (windowPosition != null)
      {
        // Places the dialog one fifth of ArcMap's width and height in from its top-left corner,
        // using integer division; a window at Left 100 with Width 1000 puts the dialog at Left
        // 300. Nothing moves when the application does not expose IWindowPosition.
        aDialog.Left = windowPosition.Width / 5 + windowPosition.Left;
        aDialog.Top = windowPosition.Height / 5 + windowPosition.Top;
      }
    }

    public static string RegistryKeyString(RegistryKey aParent, string aKeyName)
    {
      // A missing value makes GetValue return null, so ToString throws NullReferenceException
      // here.
      return aParent.GetValue(aKeyName).ToString();
    }

    public static DateTime RegistryKeyDate(RegistryKey aParent, string aKeyName)
    {
      // The stored text is parsed with the current culture's date rules, and text it cannot read
      // throws FormatException.
      return DateTime.Parse(aParent.GetValue(aKeyName).ToString());
    }

    public static bool RegistryKeyBool(RegistryKey aParent, string aKeyName)
    {
      // Unlike the string helpers, a missing value gives false, because Convert.ToBoolean maps
      // null to false; text other than True or False throws FormatException.
      return Convert.ToBoolean(aParent.GetValue(aKeyName));
    }

    public static void LastChanceException(string aMessage, Exception aException)
    {
      // Shows the exception in an exception message box with aMessage as its text and no owner
      // window; the settings button's catch block routes its failures here.
      ExceptionMessageBox exceptionBox = new ExceptionMessageBox(aException);
      exceptionBox.Caption = "Map Magic Exception";
      exceptionBox.Text = aMessage;
      exceptionBox.Show(null);
    }
  }
}
