// Stand-in for the ArcMap host program: loads the add-in library its add-in configuration names,
// calls Initialize on the add-in's [StartupObject] class with this application object, shows each
// configured command as a toolbar button (Enabled kept from OnUpdate, OnClick on press), and lists
// the map's layers and features, whose check boxes are the selection. A tool's button makes it the
// current tool, which gets the mouse presses of the map view (right; no map rendering, the status
// line shows the map coordinates under the mouse).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.Framework;
using Button = ESRI.ArcGIS.Desktop.AddIns.Button;

namespace ESRI.ArcGIS.StandIn
{
    /// <summary>
    /// The constructor builds the form and layer tree from the map file, but the add-in is loaded
    /// only once the window handle exists. From then on a half-second timer re-runs each command's
    /// Update, so the toolbar's Enabled and Checked states follow the add-in. mCommands pairs each
    /// button with its command for that polling.
    /// </summary>
    public class HostForm : Form, IApplication, IMxApplication, IWindowPosition
    {
        readonly MapDocument mMap;
        readonly ToolStrip mToolbar = new ToolStrip();
        readonly TreeView mLayers = new TreeView { Dock = DockStyle.Left, Width = 330, CheckBoxes = true };
        readonly MapView mMapView;
        readonly Label mStatus = new Label { Dock = DockStyle.Bottom, Height = 20 };
        readonly Timer mUpdateTimer = new Timer { Interval = 500 };
        readonly Dictionary<ToolStripButton, IHostedCommand> mCommands = new Dictionary<ToolStripButton, IHostedCommand>();
        AddInEntryPoint mAddIn;

        [STAThread]
        static int Main(string[] aArgs)
        {
            if (aArgs.Length != 2)
            {
                Console.WriteLine("Usage: ArcMap.exe <add-in configuration (.esriaddinx)> <map file>");
                return 1;
            }
            Application.EnableVisualStyles();
            Application.Run(new HostForm(aArgs[0], aArgs[1]));
            return 0;
        }

        public HostForm(string aConfigFile, string aMapFile)
        {
            mMap = MapDocument.Load(aMapFile);
            Text = "ArcMap (stand-in) - " + mMap.Name;
            Width = 900;
            Height = 560;
            mMapView = new MapView(mMap) { Dock = DockStyle.Fill, BackColor = System.Drawing.Color.White, BorderStyle = BorderStyle.FixedSingle };
            Controls.Add(mMapView);
            Controls.Add(mLayers);
            Controls.Add(mStatus);
            Controls.Add(mToolbar);
            mMapView.MouseMove += (aSender, aE) => { var lPoint = mMapView.ToMapPoint(aE.X, aE.Y); mStatus.Text = string.Format("Map: {0:0}, {1:0}", lPoint.X, lPoint.Y); };
            // Only mouse presses reach the current tool in this stub; moves and releases over the
            // view are not passed on, whereas ArcMap also calls a tool's mouse-move and mouse-up
            // handlers.
            mMapView.MouseDown += (aSender, aE) => (CurrentTool as Tool)?.MouseDown(aE.X, aE.Y);
            foreach (var lLayer in mMap.Layers)
            {
                mLayers.Nodes.Add(LayerNode(lLayer));
            }
            mLayers.ExpandAll();
            mLayers.AfterCheck += (aSender, aE) => { if (aE.Node.Tag is Feature lFeature) lFeature.Selected = aE.Node.Checked; };
            HandleCreated += (aSender, aE) => LoadAddIn(aConfigFile);
            mUpdateTimer.Tick += (aSender, aE) => UpdateCommands();
        }

        static TreeNode LayerNode(ILayer aLayer)
        {
            var lNode = new TreeNode(aLayer.Name);
            if (aLayer is GroupLayer lGroup)
            {
                lNode.Nodes.AddRange(lGroup.Layers.Select(LayerNode).ToArray());
            }
            else if (aLayer is FeatureLayer lFeatureLayer)
            {
                lNode.Text += " [" + string.Join(", ", lFeatureLayer.FieldNames) + "]" + (lFeatureLayer.Visible ? "" : " (hidden)");
                foreach (var lFeature in lFeatureLayer.Features)
                {
                    lNode.Nodes.Add(new TreeNode(string.Join(", ", lFeature.Values)) { Tag = lFeature, Checked = lFeature.Selected });
                }
            }
            return lNode;
        }

        /// <summary>
        /// Loads the library named by the configuration (beside it), initializes its startup
        /// object with this application and puts its commands on the toolbar.
        /// </summary>
        void LoadAddIn(string aConfigFile)
        {
            var lConfig = XDocument.Load(aConfigFile).Root;
            Func<XElement, string, IEnumerable<XElement>> Find = (aEl, aName) => aEl.Descendants().Where(aChild => aChild.Name.LocalName == aName);
            var lAddInEl = Find(lConfig, "AddIn").First();
            var lLibrary = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(aConfigFile)), (string)lAddInEl.Attribute("library")));
            Text += " - " + Find(lConfig, "Name").First().Value + " " + Find(lConfig, "Version").First().Value;

            var lStartupType = lLibrary.GetTypes().First(aType => aType.GetCustomAttributes(typeof(StartupObjectAttribute), false).Any());
            mAddIn = (AddInEntryPoint)Activator.CreateInstance(lStartupType);
            mAddIn.Load(this);

            var lCommands = Find(lAddInEl, "Commands").Elements().ToDictionary(aEl => (string)aEl.Attribute("id"));
            foreach (var lItem in Find(lAddInEl, "Items").Elements())
            {
                var lCommandEl = lCommands[(string)lItem.Attribute("refID")];
                var lCommand = (IHostedCommand)Activator.CreateInstance(lLibrary.GetType((string)lAddInEl.Attribute("namespace") + "." + (string)lCommandEl.Attribute("class"), true));
                var lButton = new ToolStripButton((string)lCommandEl.Attribute("caption")) { ToolTipText = (string)lCommandEl.Attribute("tip") };
                lButton.Click += (aSender, aE) =>
                {
                    if (lCommand is Button lCommandButton)
                    {
                        lCommandButton.Click();
                    }
                    else
                    {
                        CurrentTool = lCommand;
                    }
                };
                mCommands.Add(lButton, lCommand);
                mToolbar.Items.Add(lButton);
            }
            UpdateCommands();
            mUpdateTimer.Start();
        }

        void UpdateCommands()
        {
            foreach (var lPair in mCommands)
            {
                lPair.Value.Update();
                lPair.Key.Enabled = lPair.Value.Enabled;
                lPair.Key.Checked = lPair.Value == CurrentTool;
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs aE)
        {
            mUpdateTimer.Stop();
            mAddIn?.Unload();
            base.OnFormClosed(aE);
        }

        public object Document => mMap;
        public ICommand CurrentTool { get; set; }
        public int hWnd => Handle.ToInt32();
    }
}
