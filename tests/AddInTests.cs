using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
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
