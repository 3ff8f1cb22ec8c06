/*
 * Lets the user choose, for one saved Map Magic settings record, which map layers serve as crash,
 * centerline and node layers, which field of each holds the case id, street name parts or node id,
 * and which study definition to use for each of four study kinds. The caller fills the three grids
 * with SetLayerAndFieldNames and supplies the settings dialog and owner with SetSettingsDialog
 * before the form is shown. On Shown the form logs in through a SendDialog, lists the study
 * definitions in the four combo boxes, then reads the stored settings XML and checks and fills the
 * matching rows. OK rebuilds that XML from the grids and combo boxes and writes it back under the
 * same settings name. The SendDialog field is the shared session; when login fails or no settings
 * name exists it stays null and the form closes itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace VelvoMex.MapMagicCMO {
	public partial class EditMmSettingsDialog : Form {
		/// <summary>
		/// Passed to SendDialog.Login in GetStudyDefs, so SetSettingsDialog has to run before the
		/// form is shown.
		/// </summary>
		private SettingsDialog mSettingsDialog;
		private IWin32Window mOwner;
		/// <summary>
		/// Maps a layer name to its chosen field. It is filled by the three GetSelected methods in
		/// turn and never cleared, so a layer name already written by an earlier method is not
		/// written again by a later one.
		/// </summary>
		private readonly Dictionary<string, string> mLayerFieldNames;
		/// <summary>
		/// These are copied from the combo boxes' Text on OK, so a typed name that is not in the
		/// list is saved as well.
		/// </summary>
		private string mCaseIdStudyDef;
		private string mXyRectStudyDef;
		private string mIntersectionStudyDef;
		private string mNodeStudyDef;
		/// <summary>
		/// The logged-in session. It is null until GetStudyDefs runs, and null again after OK,
		/// Cancel, a failed login or a missing settings name.
		/// </summary>
		private SendDialog mSendDialog;
		/// <summary>
		/// Column indices. CaseIdCol, PrefixCol and NodeIdCol are all 2 because each indexes a
		/// different grid (crash, centerline, node), matching the column order set in
		/// InitializeComponent.
		/// </summary>
		private const int SelectCol = 0;
		private const int LayerCol = 1;
		private const int CaseIdCol = 2;
		private const int PrefixCol = 2;
		private const int StreetCol = 3;
		private const int PostfixCol = 4;
		private const int NodeIdCol = 2;

		/// <summary>
		/// GetStudyDefs appends the quoted settings name to this text.
		/// </summary>
		private const string MapMagicSettingsNameLeadIn = "Saving to: ";

		/// <summary>
		/// Passed to the link dialog that dgv_CellEnter shows when a layer's combo cell has no
		/// field names.
		/// </summary>
		private const string EmptyLayerFieldsHelpUrl =
			"http://www.apps-help.example/apps?app=mapmagic&id=EmptyLayerFields";

		/// <summary>
		/// Created lazily by dgv_CellEnter and reused until disposed, so only one warning window is
		/// open at a time.
		/// </summary>
		private LinkDialog mLinkDialog;

		public EditMmSettingsDialog() {
			InitializeComponent();
			mLayerFieldNames = new Dictionary<string, string>();

			lbl_MapMagicSettingsName.Text = MapMagicSettingsNameLeadIn;
			mLinkDialog = null;
		}

		public void SetSettingsDialog(SettingsDialog aSettingsDialog, IWin32Window aParent) {
			mSettingsDialog = aSettingsDialog;
			mOwner = aParent;
		}

		/// <summary>
		/// OK stays disabled until the grids show the saved settings. GetStudyDefs must finish
		/// first because it sets mSendDialog, which GetExistingLayers reads. The null check closes
		/// the form after a failed login or when there are no settings to edit.
		/// </summary>
		protected async void EditMmSettingsDialog_Shown(object aSender, EventArgs aE) {
			EnableButtons(false);
			await GetStudyDefs(mSettingsDialog, mOwner);
			await GetExistingLayers();
			EnableButtons(true);
			if (mSendDialog == null) {
				Close();
			}
		}

		/// <summary>
		/// Loads the stored settings XML and, for each saved layer whose name matches a grid row,
		/// checks that row and selects the saved fields. When mSendDialog is null or the XML is
		/// empty, nothing changes.
		/// </summary>
		private async Task GetExistingLayers() {
			Task<string> xmlTask = mSendDialog?.GetMapMagicSettingsXmlAsync(null, mOwner);
			if (xmlTask != null) {
				string xml = await (xmlTask);
				if (!string.IsNullOrEmpty(xml)) {
					List<XElement> arcgisEls = XDocument.Parse(xml).Descendants("MapMagicSettings").Descendants("ArcGIS").ToList();
					List<XElement> queryLayerEls = arcgisEls.Descendants("QueryLayers").ToList();
					List<XElement> centerLayerEls = arcgisEls.Descendants("CenterlineLayers").ToList();
					List<XElement> nodeLayerEls = arcgisEls.Descendants("NodeLayers").ToList();

					// Field1 always holds the required field. Centerline passes StreetNameField
					// first, so there Field1 is the street name, Field2 the prefix and Field3 the
					// postfix.
					List<LayerFieldNames> crashLayers = GetLayerList(queryLayerEls, "CaseIdField");
					List<LayerFieldNames> centerLayers = GetLayerList(centerLayerEls, "StreetNameField", "PrefixNameField",
						"PostfixNameField");
					List<LayerFieldNames> nodeLayers = GetLayerList(nodeLayerEls, "NodeIdField");

					// Each row is compared with each saved layer by name. A saved field is applied
					// only if the combo already lists it; otherwise the cell keeps the default
					// from SetLayerAndFieldNames. Saved layers with no matching row are ignored.
					foreach (DataGridViewRow row in dgv_CrashLayers.Rows) {
						foreach (LayerFieldNames layer in crashLayers) {
							if (row.Cells[LayerCol].Value.Equals(layer.LayerName)) {
								if (row.Cells[SelectCol] is DataGridViewCheckBoxCell selectCell) {
									selectCell.Value = true;
								}
								DataGridViewComboBoxCell caseCombo = (DataGridViewComboBoxCell)row.Cells[CaseIdCol];
								if (caseCombo.Items.Contains(layer.Field1)) {
									caseCombo.Value = layer.Field1;
								}
							}
						}
					}

					foreach (DataGridViewRow row in dgv_CenterLayers.Rows) {
						foreach (LayerFieldNames layer in centerLayers) {
							if (row.Cells[LayerCol].Value.Equals(layer.LayerName)) {
								if (row.Cells[SelectCol] is DataGridViewCheckBoxCell selectCell) {
									selectCell.Value = true;
								}
								DataGridViewComboBoxCell streetCombo = (DataGridViewComboBoxCell)row.Cells[StreetCol];
								if (streetCombo.Items.Contains(layer.Field1)) {
									streetCombo.Value = layer.Field1;
								}

								DataGridViewComboBoxCell prefixCombo = (DataGridViewComboBoxCell)row.Cells[PrefixCol];
								if (prefixCombo.Items.Contains(layer.Field2)) {
									prefixCombo.Value = layer.Field2;
								}

								DataGridViewComboBoxCell postfixCombo = (DataGridViewComboBoxCell)row.Cells[PostfixCol];
								if (postfixCombo.Items.Contains(layer.Field3)) {
									postfixCombo.Value = layer.Field3;
								}
							}
						}
					}

					foreach (DataGridViewRow row in dgv_NodeLayers.Rows) {
						foreach (LayerFieldNames layer in nodeLayers) {
							if (row.Cells[LayerCol].Value.Equals(layer.LayerName)) {
								if (row.Cells[SelectCol] is DataGridViewCheckBoxCell selectCell) {
									selectCell.Value = true;
								}
								DataGridViewComboBoxCell nodeCombo = (DataGridViewComboBoxCell)row.Cells[NodeIdCol];
								if (nodeCombo.Items.Contains(layer.Field1)) {
									nodeCombo.Value = layer.Field1;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads every Layer child of the given container elements and keeps only those that have a
		/// Name and an aField1 element. Example: a Layer with Name "Roads" and StreetNameField "ST"
		/// but no PrefixNameField yields Field1 "ST" and Field2 "". An optional field that is not
		/// requested or not present becomes "".
		/// </summary>
		private static List<LayerFieldNames> GetLayerList(List<XElement> aLayerEls, string aField1,
			string aField2 = "", string aField3 = "") {
			return (from lLayerEl in aLayerEls.Elements("Layer").ToList()
				let lNameEl = lLayerEl.Element("Name")
				where lNameEl != null
				let lF1 = lLayerEl.Element(aField1)
				where lF1 != null
				let lF2 = String.IsNullOrEmpty(aField2) ? null : lLayerEl.Element(aField2)
				let lF3 = String.IsNullOrEmpty(aField3) ? null : lLayerEl.Element(aField3)
				select new LayerFieldNames {
					LayerName = lNameEl.Value,
					Field1 = lF1.Value,
					Field2 = lF2?.Value ?? "",
					Field3 = lF3?.Value ?? ""
				}).ToList();
		}

		/// <summary>
		/// One saved layer entry. The meaning of Field1 to Field3 depends on which field names were
		/// passed to GetLayerList.
		/// </summary>
		public class LayerFieldNames {
			public string LayerName { get; set; }
			public string Field1 { get; set; }
			public string Field2 { get; set; }
			public string Field3 { get; set; }
		}

		/// <summary>
		/// Builds pdroot/MapMagicSettings/ArcGIS holding the three layer lists and the four study
		/// definition names, then writes it back over the settings attribute.
		/// </summary>
		private async void btn_Ok_Click(object aSender, EventArgs aE) {
			mCaseIdStudyDef = cmb_CaseIdStudyDef.Text;
			mXyRectStudyDef = cmb_XyStudyDef.Text;
			mIntersectionStudyDef = cmb_IntersectionStudyDef.Text;
			mNodeStudyDef = cmb_NodeStudyDef.Text;
			// The call order crash, centerline, node decides which list receives a layer selected
			// in more than one grid, because all three share mLayerFieldNames.
			XElement crashEls = GetSelectedCrashLayers();
			XElement centerEls = GetSelectedCenterlineLayers();
			XElement nodeEls = GetSelectedNodeLayers();

			var xDoc = new XDocument(
				new XElement("pdroot",
					new XElement("MapMagicSettings",
						new XElement("ArcGIS",
							new XElement("QueryLayers",
								from lEl in crashEls.Elements()
								select lEl
							),
							new XElement("CenterlineLayers",
								from lEl in centerEls.Elements()
								select lEl
							),
							new XElement("NodeLayers",
								from lEl in nodeEls.Elements()
								select lEl
							),
							new XElement("CaseIdStudyDefinition", mCaseIdStudyDef),
							new XElement("XyRectStudyDefinition", mXyRectStudyDef),
							new XElement("IntersectionStudyDefinition", mIntersectionStudyDef),
							new XElement("NodeStudyDefinition", mNodeStudyDef)
						)
					)
				)
			);
			string xml = xDoc.ToString(SaveOptions.DisableFormatting);
			// Saving happens only while logged in with a settings name; otherwise the form just
			// closes.
			if (!string.IsNullOrEmpty(mSendDialog?.GetMapMagicPsrAttrName())){
				await mSendDialog.WritePsrAttrXmlAsync("", "", "", "", mSendDialog.GetMapMagicPsrAttrName(), Settings.MapMagicPsrAttrObjType,
					xml, "Saving Map Magic Settings...", this);

				mSendDialog.Logout(this);
				mSendDialog.Dispose();
				mSendDialog = null;
			}

			Close();
		}

		/// <summary>
		/// Returns a logged-in SendDialog, or null when login returns no response or throws. On
		/// failure the dialog is disposed before null is returned.
		/// </summary>
		private async Task<SendDialog> Login(SettingsDialog aSettingsDialog, IWin32Window aOwner) {
			var lSendDialog = new SendDialog();

			try {
				var response = await lSendDialog.Login(true, aSettingsDialog, aOwner);
				if (response == null) {
					lSendDialog.Dispose();
					return null;
				}
			}
			catch (Exception) {
				lSendDialog.Dispose();
				return null;
			}
			return lSendDialog;
		}

		/// <summary>
		/// Rows whose checkbox Value is null count as unselected. The values read are the committed
		/// cell values that the CurrentCellDirtyStateChanged handlers keep up to date. A row whose
		/// values cannot be cast to string is skipped.
		/// </summary>
		private XElement GetSelectedCrashLayers() {
			var queryEls = new XElement("QueryLayers");
			foreach (DataGridViewRow row in dgv_CrashLayers.Rows) {
				if ((bool?)((DataGridViewCheckBoxCell)row.Cells[SelectCol]).Value ?? false) {
					try {
						var layerName = (string)((DataGridViewTextBoxCell)row.Cells[LayerCol]).Value;
						var comboBoxValue = (string)((DataGridViewComboBoxCell)row.Cells[CaseIdCol]).Value;
						if (!mLayerFieldNames.ContainsKey(layerName)) {
							mLayerFieldNames.Add(layerName, comboBoxValue);
							var queryEl = new XElement("Layer",
								new XElement("Name", layerName),
								new XElement("CaseIdField", comboBoxValue)
							);
							queryEls.Add(queryEl);
						}
					}
					catch (Exception) {
					}
				}
			}
			return queryEls;
		}

		/// <summary>
		/// Same rule as GetSelectedCrashLayers, using the node grid and its NodeIdField.
		/// </summary>
		private XElement GetSelectedNodeLayers() {
			var nodeEls = new XElement("NodeLayers");
			foreach (DataGridViewRow row in dgv_NodeLayers.Rows) {
				if ((bool?)((DataGridViewCheckBoxCell)row.Cells[SelectCol]).Value ?? false) {
					try {
						var layerName = (string)((DataGridViewTextBoxCell)row.Cells[LayerCol]).Value;
						var comboBoxValue = (string)((DataGridViewComboBoxCell)row.Cells[NodeIdCol]).Value;
						if (!mLayerFieldNames.ContainsKey(layerName)) {
							mLayerFieldNames.Add(layerName, comboBoxValue);
							var nodeEl = new XElement("Layer",
								new XElement("Name", layerName),
								new XElement("NodeIdField", comboBoxValue)
							);
							nodeEls.Add(nodeEl);
						}
					}
					catch (Exception) {
					}
				}
			}
			return nodeEls;
		}

		/// <summary>
		/// Same rule as GetSelectedCrashLayers, but each Layer element gets all three street name
		/// fields; a blank prefix or postfix combo gives an empty element.
		/// </summary>
		private XElement GetSelectedCenterlineLayers() {
			var centerlineEls = new XElement("CenterlineLayers");
			foreach (DataGridViewRow row in dgv_CenterLayers.Rows) {
				if ((bool?)((DataGridViewCheckBoxCell)row.Cells[SelectCol]).Value ?? false) {
					try {
						string layerName = (string)((DataGridViewTextBoxCell)row.Cells[LayerCol]).Value;
						string comboStreetValue = (string)((DataGridViewComboBoxCell)row.Cells[StreetCol]).Value;
						string comboPrefixValue = (string)((DataGridViewComboBoxCell)row.Cells[PrefixCol]).Value;
						string comboPostfixValue = (string)((DataGridViewComboBoxCell)row.Cells[PostfixCol]).Value;
						if (!mLayerFieldNames.ContainsKey(layerName)) {
							mLayerFieldNames.Add(layerName, comboStreetValue);
							var centerlineEl = new XElement("Layer",
								new XElement("Name", layerName),
								new XElement("StreetNameField", comboStreetValue),
								new XElement("PrefixNameField", comboPrefixValue),
								new XElement("PostfixNameField", comboPostfixValue)
							);
							centerlineEls.Add(centerlineEl);
						}
					}
					catch (Exception) {
					}
				}
			}
			return centerlineEls;
		}

		/// <summary>
		/// Ends the session without writing anything.
		/// </summary>
		private void btn_Cancel_Click(object aSender, EventArgs aE) {
			mSendDialog?.Logout(this);
			mSendDialog?.Dispose();
			mSendDialog = null;
			Close();
		}

		/// <summary>
		/// Opens a combo cell for editing as soon as it is entered. If the cell has items, the list
		/// is dropped down; if not, the warning dialog asks the user to type a field name. Header
		/// cells (index -1) are excluded.
		/// </summary>
		private void dgv_CellEnter(object aSender, DataGridViewCellEventArgs aE) {
			bool setDropState = aE.RowIndex != -1 && !(aE.ColumnIndex == -1);
			var dgv = aSender as DataGridView;
			if ((dgv?.Columns[aE.ColumnIndex] is DataGridViewComboBoxColumn) & setDropState) {
				dgv.BeginEdit(true);
				if ((dgv.Rows[aE.RowIndex].Cells[aE.ColumnIndex] as DataGridViewComboBoxCell)?.Items.Count > 0) {
					((ComboBox)dgv.EditingControl).DroppedDown = true;
				} else {
					if (mLinkDialog == null || mLinkDialog.IsDisposed) {
						mLinkDialog = new LinkDialog();
						mLinkDialog.SetWarningText("Unable to Get Field Names for Layer",
							"Unable to get field names for this layer. Please type in the appropriate field name for this layer.",
							EmptyLayerFieldsHelpUrl);
					}

					if (!mLinkDialog.Visible) {
						mLinkDialog.Show(this);
					}
				}
			}
		}

		/// <summary>
		/// DropDown style lets the user type a field name that is not in the list; the
		/// CellValidating handlers then add that text to the cell's items so the cell accepts it.
		/// </summary>
		private void dgv_EditingControlShowing(object aSender,
			DataGridViewEditingControlShowingEventArgs aE) {
			if (aE.Control is ComboBox combo) {
				combo.DropDownStyle = ComboBoxStyle.DropDown;
			}
		}

		/// <summary>
		/// Shared by the centerline and node grids. Columns 2 to 4 cover the prefix, street,
		/// postfix and node id columns, while the Select and Layer columns are skipped. Non-empty
		/// typed text that is not yet listed is added as an item and stored as the value.
		/// </summary>
		private void dgv_CenterLayers_CellValidating(object aSender, DataGridViewCellValidatingEventArgs aE) {
			var dgv = aSender as DataGridView ?? dgv_CenterLayers;
			if (aE.ColumnIndex == CaseIdCol || aE.ColumnIndex == PostfixCol || aE.ColumnIndex == StreetCol ||
			    aE.ColumnIndex == PrefixCol) {
				var cell = dgv.Rows[aE.RowIndex].Cells[aE.ColumnIndex] as DataGridViewComboBoxCell;
				object valObj = aE.FormattedValue;
				if (cell != null && !cell.Items.Contains(valObj) && !string.IsNullOrEmpty(valObj.ToString())) {
					cell.Items.Add(valObj);
					dgv.Rows[aE.RowIndex].Cells[aE.ColumnIndex].Value = valObj;
				}
			}
		}

		/// <summary>
		/// Same as the shared handler, but for the crash grid's case id column only.
		/// </summary>
		private void dgv_CrashLayers_CellValidating(object sender, DataGridViewCellValidatingEventArgs e) {
			if (e.ColumnIndex == CaseIdCol) {
				var cell = dgv_CrashLayers.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewComboBoxCell;
				object valObj = e.FormattedValue;
				if (cell != null && !cell.Items.Contains(valObj) && !string.IsNullOrEmpty(valObj.ToString())) {
					cell.Items.Add(valObj);
					dgv_CrashLayers.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = valObj;
				}
			}
		}

		/// <summary>
		/// Commits each change at once, so a checkbox click or combo pick reaches the cell's Value
		/// without the user leaving the cell.
		/// </summary>
		private void dgv_CrashLayers_CurrentCellDirtyStateChanged(object aSender, EventArgs aE) {
			dgv_CrashLayers.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		/// <summary>
		/// Shared by the centerline and node grids, so it commits on whichever grid raised the
		/// event.
		/// </summary>
		private void dgv_CenterLayers_CurrentCellDirtyStateChanged(object aSender, EventArgs aE) {
			(aSender as DataGridView ?? dgv_CenterLayers).CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		/// <summary>
		/// Logs in and fills the four study definition combo boxes. On failure, or when there is no
		/// settings name, mSendDialog is left null, which makes Shown close the form.
		/// </summary>
		private async Task GetStudyDefs(SettingsDialog aSettingsDialog, IWin32Window aOwner) {
			mSendDialog = await Login(aSettingsDialog, aOwner);
			if (mSendDialog == null) {
				return;
			}

			if (string.IsNullOrEmpty(mSendDialog.GetMapMagicPsrAttrName())) {
				MessageBox.Show(this,
					@"No Map Magic Settings exist to update. Create new Map Magic Settings in Settings dialog.",
					@"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);

				mSendDialog.Logout(this);
				mSendDialog.Dispose();
				mSendDialog = null;

				return;
			}
			// Example: the settings name MM1 gives the label text Saving to: "MM1".
			string quotedMmSettingsName = @"""" + mSendDialog.GetMapMagicPsrAttrName() + @"""";
			lbl_MapMagicSettingsName.Text = MapMagicSettingsNameLeadIn + quotedMmSettingsName;

			// The first callback handles the attribute list and the second runs when retrieval
			// fails. The lists are cleared first so that each run starts empty.
			await mSendDialog.GetPsrAttrListAsync(true, "Retrieving study definitions...", aResultJson => {
				cmb_XyStudyDef.Items.Clear();
				cmb_CaseIdStudyDef.Items.Clear();
				cmb_IntersectionStudyDef.Items.Clear();
				cmb_NodeStudyDef.Items.Clear();
				// get just the ones we need by type
				foreach (string lAttrName in SendDialog.GetCmSqlObjects(aResultJson["PSRattrList"].ToString())
					.Elements("ObjType").Where(lObj => lObj.Value == "studydefinition")
					.Select(lObj => lObj.Parent).Elements("Name").Select(lNameEl => lNameEl.Value)) {
					string xmlAttrVal = mSendDialog.LoadPsrAttrXml(lAttrName, "studydefinition", this);
					if (!string.IsNullOrEmpty(xmlAttrVal)) {

						IEnumerable<XElement> lStudyDefEls = XDocument.Parse(xmlAttrVal).Descendants("StudyDefinition");
						//needed because we use the enumerable multiple times below
						IList<XElement> elementList = lStudyDefEls as IList<XElement> ?? lStudyDefEls.ToList();
						// One attribute goes into at most one combo box, checked in the order case
						// id, XY rectangle, intersection, node. A definition containing both cid
						// and xyrect studies is listed only under case id.
						bool isCid = elementList.Any(aStudyDef => aStudyDef.Element("StudyType")?.Value == "cid" ||
							aStudyDef.Element("StudyType")?.Value == "cidsecondary");
						bool isXyRect = elementList.Any(aStudyDef => 
							aStudyDef.Element("StudyType")?.Value == "xyrect");
						bool isIntStudy = elementList.Any(aStudyDef => 
							aStudyDef.Element("StudyType")?.Value == "intersection");
						bool isNodeStudy = elementList.Any(aStudyDef => 
							aStudyDef.Element("StudyType")?.Value == "node");
						if (isCid) {
							cmb_CaseIdStudyDef.Items.Add(lAttrName);
						} else if (isXyRect) {
							cmb_XyStudyDef.Items.Add(lAttrName);
						} else if (isIntStudy) {
							cmb_IntersectionStudyDef.Items.Add(lAttrName);
						} else if (isNodeStudy) {
							cmb_NodeStudyDef.Items.Add(lAttrName);
						}
					}
				}

				// Preselects the first entry of each non-empty list so OK saves a definition even
				// if the user never opens the list.
				if (cmb_XyStudyDef.Items.Count > 0) {
					cmb_XyStudyDef.SelectedIndex = 0;
				}

				if (cmb_CaseIdStudyDef.Items.Count > 0) {
					cmb_CaseIdStudyDef.SelectedIndex = 0;
				}

				if (cmb_IntersectionStudyDef.Items.Count > 0) {
					cmb_IntersectionStudyDef.SelectedIndex = 0;
				}
				if (cmb_NodeStudyDef.Items.Count > 0) {
					cmb_NodeStudyDef.SelectedIndex = 0;
				}
			}, () => {
				string lErrorText = "Unable to retrieve study defintions.";
				MessageBox.Show(this, lErrorText,
					@"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}, this);
		}

		/// <summary>
		/// Adds one unchecked row per layer to each of the three grids and fills all five combo
		/// cells with that layer's field names. This must run before the form is shown, because
		/// GetExistingLayers matches rows by layer name. For fields ["A","B"], the items become "",
		/// "A", "B"; the case id, street and node cells are set to "A", and the prefix and postfix
		/// cells stay blank.
		/// </summary>
		public void SetLayerAndFieldNames(Dictionary<string, List<string>> aLayerFieldNames) {
			foreach (string layerName in aLayerFieldNames.Keys) {
				int crashRow = dgv_CrashLayers.Rows.Add();
				dgv_CrashLayers.Rows[crashRow].Cells[SelectCol].Value = false;
				dgv_CrashLayers.Rows[crashRow].Cells[LayerCol].Value = layerName;
				int centerRow = dgv_CenterLayers.Rows.Add();
				dgv_CenterLayers.Rows[centerRow].Cells[SelectCol].Value = false;
				dgv_CenterLayers.Rows[centerRow].Cells[LayerCol].Value = layerName;
				int nodeRow = dgv_NodeLayers.Rows.Add();
				dgv_NodeLayers.Rows[nodeRow].Cells[SelectCol].Value = false;
				dgv_NodeLayers.Rows[nodeRow].Cells[LayerCol].Value = layerName;
				var caseCombo = (DataGridViewComboBoxCell)dgv_CrashLayers.Rows[crashRow].Cells[CaseIdCol];
				var nodeCombo = (DataGridViewComboBoxCell)dgv_NodeLayers.Rows[nodeRow].Cells[NodeIdCol];
				var streetCombo = (DataGridViewComboBoxCell)dgv_CenterLayers.Rows[centerRow].Cells[StreetCol];
				var prefixCombo = (DataGridViewComboBoxCell)dgv_CenterLayers.Rows[centerRow].Cells[PrefixCol];
				var postfixCombo = (DataGridViewComboBoxCell)dgv_CenterLayers.Rows[centerRow].Cells[PostfixCol];
				// The blank entry is inserted once, at index 0, after the first field is added. A
				// layer with no fields gets no items at all, which makes dgv_CellEnter show its
				// warning.
				bool first = true;
				foreach (string fieldName in aLayerFieldNames[layerName]) {
					caseCombo.Items.Add(fieldName);
					nodeCombo.Items.Add(fieldName);
					streetCombo.Items.Add(fieldName);
					prefixCombo.Items.Add(fieldName);
					postfixCombo.Items.Add(fieldName);
					if (first) {
						caseCombo.Value = fieldName;
						streetCombo.Value = fieldName;
						nodeCombo.Value = fieldName;
						first = false;
						caseCombo.Items.Insert(0,"");
						nodeCombo.Items.Insert(0,"");
						streetCombo.Items.Insert(0,"");
						prefixCombo.Items.Insert(0,"");
						postfixCombo.Items.Insert(0,"");
					}
				}
			}
		}

		private void btn_Help_Click(object aSender, EventArgs aE) {
			// Opens the help address from Settings with the system's default handler.
			System.Diagnostics.Process.Start(Settings.MapMagicHelpUrl);
		}

		/// <summary>
		/// Only the OK button is toggled; Cancel stays usable while data loads.
		/// </summary>
		private void EnableButtons(bool aEnable) {
			btn_Ok.Enabled = aEnable;
			btn_Ok.Focus();
		}
	}
}
