using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.StandIn;
using MapMagicForArcMap10REST;
using MapMagicForArcMap10REST.Internal;
using Xunit;

namespace MapMagic.Tests
{
    /// <summary>
    /// The application object the add-in is initialized with, holding the map under test.
    /// </summary>
    public class TestApplication : IApplication, IMxApplication
    {
        public static readonly TestApplication Instance = new TestApplication();
        public MapDocument Map = new MapDocument();
        public object Document => Map;
        public ICommand CurrentTool { get; set; }
        public int hWnd => 0;

        static TestApplication()
        {
            new AddInStartupObject().Load(Instance);
        }
    }

    public class AddInTests
    {
        /// <summary>
        /// Safety (group) holding Crashes (two of three selected), Nodes (second and third
        /// selected) and a hidden layer with a selection; then a top-level Crashes layer.
        /// </summary>
        static MapDocument SampleMap()
        {
            var lGroup = new GroupLayer { Name = "Safety" };
            lGroup.Layers.Add(Layer("Crashes", "CASE_ID,SEVERITY", true, "1001,PDO*", "1002,Injury", "1003,Fatal*"));
            lGroup.Layers.Add(Layer("Nodes", "NODE_ID", true, "N100", "N101*", "N102*"));
            lGroup.Layers.Add(Layer("Hidden", "CASE_ID", false, "0901*"));
            var lMap = new MapDocument();
            lMap.Layers.Add(lGroup);
            lMap.Layers.Add(Layer("Crashes", "CASE_ID,X", true, "2001,1*"));
            return lMap;
        }

        /// <summary>
        /// A feature layer; a feature whose values end in '*' is selected.
        /// </summary>
        static FeatureLayer Layer(string aName, string aFields, bool aVisible, params string[] aFeatures)
        {
            var lLayer = new FeatureLayer { Name = aName, Visible = aVisible, FieldNames = aFields.Split(',').ToList() };
            lLayer.Features.AddRange(aFeatures.Select(aValues => new Feature { Layer = lLayer, Values = aValues.TrimEnd('*').Split(',').ToList(), Selected = aValues.EndsWith("*") }));
            return lLayer;
        }

        static object CallPrivate(object aTarget, string aMethod, params object[] aArgs)
        {
            try
            {
                return aTarget.GetType().GetMethod(aMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(aTarget, aArgs);
            }
            catch (TargetInvocationException lE)
            {
                throw lE.InnerException;
            }
        }

        static List<string> Collect(object aCommand, string aLayerName, string aField)
        {
            TestApplication.Instance.Map = SampleMap();
            var lResults = new List<string>();
            foreach (var lLayer in TestApplication.Instance.Map.Layers)
            {
                CallPrivate(aCommand, "ProcessLayer", "", lLayer, aLayerName, aField, lResults);
            }
            return lResults;
        }

        [Fact]
        public void SettingsButtonGathersLayerPathsAndFieldsOnce()
        {
            TestApplication.Instance.Map = SampleMap();
            var lNames = (Dictionary<string, List<string>>)CallPrivate(new MapMagicSettingsButton(), "GetLayerNames");
            Assert.Equal(new[] { "Safety/Crashes", "Safety/Nodes", "Safety/Hidden", "Crashes" }, lNames.Keys);
            Assert.Equal(new[] { "CASE_ID", "SEVERITY" }, lNames["Safety/Crashes"]);
            Assert.Equal(new[] { "CASE_ID", "X" }, lNames["Crashes"]);

            TestApplication.Instance.Map.Layers.Add(Layer("Crashes", "OTHER", true));
            lNames = (Dictionary<string, List<string>>)CallPrivate(new MapMagicSettingsButton(), "GetLayerNames");
            Assert.Equal(new[] { "CASE_ID", "X" }, lNames["Crashes"]);
        }

        [Fact]
        public void SendSelectionCollectsSelectedCaseIdsOfVisibleMatchingLayers()
        {
            var lButton = new SendSelectionButton();
            Assert.Equal(new[] { "1001", "1003" }, Collect(lButton, "SAFETY/crashes", "CASE_ID"));
            Assert.Empty(Collect(lButton, "Safety/Hidden", "CASE_ID"));
            Assert.Equal(new[] { "" }, Collect(lButton, "Crashes", ""));
            var lError = Assert.Throws<Exception>(() => Collect(lButton, "Crashes", "CASEID"));
            Assert.Equal("Send selections: Case Id Field not found", lError.InnerException.InnerException.Message);
        }

        [Fact]
        public void SendNodeTakesTheFirstSelectedNodeOnly()
        {
            var lButton = new SendNodeButton();
            Assert.Equal(new[] { "N101" }, Collect(lButton, "Safety/Nodes", "NODE_ID"));
            var lError = Assert.Throws<Exception>(() => Collect(lButton, "Safety/Nodes", "NODE"));
            Assert.Equal("Send Node: Node Id Field not found", lError.InnerException.InnerException.Message);
        }

        static EnvelopeClass Envelope(double aXMin, double aYMin, double aXMax, double aYMax)
        {
            var lEnvelope = new EnvelopeClass { SpatialReference = new SpatialReference { FactoryCode = 2232 } };
            lEnvelope.PutCoords(aXMin, aYMin, aXMax, aYMax);
            return lEnvelope;
        }

        [Fact]
        public void SendStreetsFindsTheStreetsNearThePointAndPairsThem()
        {
            var lStreets = Layer("Streets", "PREFIX,NAME,POSTFIX", true, ",MAIN,ST", "W,OAK,ST", ",1ST,AVE");
            lStreets.Features[0].Shape = new List<double[]> { new[] { 0.0, 100 }, new[] { 1000.0, 100 } };
            lStreets.Features[1].Shape = new List<double[]> { new[] { 0.0, 500 }, new[] { 1000.0, 500 } };
            lStreets.Features[2].Shape = new List<double[]> { new[] { 200.0, 0 }, new[] { 200.0, 1000 } };
            var lTool = new SendStreetsTool();
            var lNames = new List<string>();
            CallPrivate(lTool, "ProcessLayer", "", lStreets, "streets", new[] { "PREFIX", "NAME", "POSTFIX" }, Envelope(195, 95, 205, 105), lNames);
            Assert.Equal(new[] { "MAIN ST", "1ST AVE" }, lNames);
            CallPrivate(lTool, "ProcessLayer", "", lStreets, "Streets", new[] { "", "NAME", "" }, Envelope(190, 490, 210, 510), lNames);
            Assert.Equal(new[] { "MAIN ST", "1ST AVE", "OAK", "1ST" }, lNames);

            var lPairs = (List<List<string>>)CallPrivate(lTool, "GetIntersections", new List<string> { "A", "B", "C" });
            Assert.Equal(new[] { "A & B", "A & C", "B & C" }, lPairs.Select(aPair => aPair[0] + " & " + aPair[1]));
            Assert.Empty((List<List<string>>)CallPrivate(lTool, "GetIntersections", new List<string> { "A" }));
            var lError = Assert.Throws<Exception>(() => CallPrivate(lTool, "ProcessLayer", "", lStreets, "Streets", new[] { "STREET" }, Envelope(0, 0, 1000, 1000), lNames));
            Assert.Equal("Send Streets: Street Name Field not found", lError.Message);
        }

        [Fact]
        public void SendRectangleHandsTheDialogTheProjectedRectangle()
        {
            var lDialog = typeof(SendRectTool).Assembly.GetType("MapMagicForArcMap10REST.MmGlobal").GetField("mSendRectDialog").GetValue(null);
            Func<string, string> Box = aName => ((TextBox)lDialog.GetType().GetField(aName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lDialog)).Text;
            CallPrivate(new SendRectTool(), "SetRectangle", Envelope(3141000, 1696000, 3142500, 1695500), "2232");
            Assert.Equal(new[] { "3141000", "1695500", "3142500", "1696000" }, new[] { Box("tb_Xmin"), Box("tb_Ymin"), Box("tb_Xmax"), Box("tb_Ymax") });
            Assert.Throws<NotSupportedException>(() => CallPrivate(new SendRectTool(), "SetRectangle", Envelope(0, 0, 1, 1), "4326"));
        }

        [Fact]
        public void StartupObjectKeepsOneHostManagerAndFindsHooksByType()
        {
            var lGetHook = typeof(AddInStartupObject).GetMethod("GetHook", BindingFlags.Static | BindingFlags.NonPublic);
            var lManager = AddInStartupObject.GetThis();
            var lOther = new AddInStartupObject();
            Assert.False(lOther.Load("second hook"));
            Assert.False(lOther.Load("second hook"));
            Assert.Same(lManager, AddInStartupObject.GetThis());
            Assert.Equal("second hook", lGetHook.MakeGenericMethod(typeof(string)).Invoke(null, null));
            Assert.Same(TestApplication.Instance, lGetHook.MakeGenericMethod(typeof(IMxApplication)).Invoke(null, null));

            lManager.Unload();
            Assert.Null(lGetHook.MakeGenericMethod(typeof(IMxApplication)).Invoke(null, null));
            Assert.True(lManager.Load(TestApplication.Instance));
            Assert.Null(lGetHook.MakeGenericMethod(typeof(string)).Invoke(null, null));
        }
    }
}
