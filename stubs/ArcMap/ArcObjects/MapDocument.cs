// Stand-in for ArcMap's map document: an in-memory map of group and feature layers with fields,
// features (attribute values and a point or line shape) and a selection, read from a small XML map
// file:
// <Map Name=".." Extent="xmin ymin xmax ymax" SpatialReference="factory code">
//   <Group Name="..">
//     <Layer Name=".." Fields="A,B" Visible="true">
//       <Feature Values="1,x" Shape="x y" Selected="true" />   (a line shape: "x1 y1, x2 y2")
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.StandIn
{
    /// <summary>
    /// Load builds the whole layer tree in one pass from the map file, recursing through Group
    /// elements. The document serves as its own focus map and layer list, so FocusMap and Layer
    /// return this object. ActiveView stays null until a MapView is constructed around the
    /// document, which sets View.
    /// </summary>
    public class MapDocument : IMxDocument, IMap, ILayerList
    {
        public string Name { get; private set; }
        public double[] Extent { get; private set; }
        public List<ILayer> Layers { get; } = new List<ILayer>();
        public ISpatialReference SpatialReference { get; set; }
        /// <summary>
        /// The map view the host shows this map in.
        /// </summary>
        public MapView View { get; set; }

        public static MapDocument Load(string aFile)
        {
            var lRoot = XDocument.Load(aFile).Root;
            var lDoc = new MapDocument
            {
                Name = (string)lRoot.Attribute("Name"),
                Extent = ((string)lRoot.Attribute("Extent") ?? "0 0 1 1").Split(' ').Select(aValue => double.Parse(aValue, CultureInfo.InvariantCulture)).ToArray(),
                SpatialReference = new SpatialReference { FactoryCode = (int?)lRoot.Attribute("SpatialReference") ?? 0 }
            };
            lDoc.Layers.AddRange(lRoot.Elements().Select(ReadLayer));
            return lDoc;
        }

        static ILayer ReadLayer(XElement aEl)
        {
            if (aEl.Name == "Group")
            {
                var lGroup = new GroupLayer { Name = (string)aEl.Attribute("Name") };
                lGroup.Layers.AddRange(aEl.Elements().Select(ReadLayer));
                return lGroup;
            }
            var lLayer = new FeatureLayer
            {
                Name = (string)aEl.Attribute("Name"),
                Visible = (bool?)aEl.Attribute("Visible") ?? true,
                FieldNames = ((string)aEl.Attribute("Fields") ?? "").Split(',').ToList()
            };
            foreach (var lFeatureEl in aEl.Elements("Feature"))
            {
                lLayer.Features.Add(new Feature
                {
                    Layer = lLayer,
                    Values = ((string)lFeatureEl.Attribute("Values") ?? "").Split(',').ToList(),
                    Shape = ((string)lFeatureEl.Attribute("Shape") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(aPoint => aPoint.Trim().Split(' ').Select(aValue => double.Parse(aValue, CultureInfo.InvariantCulture)).ToArray()).ToList(),
                    Selected = (bool?)lFeatureEl.Attribute("Selected") ?? false
                });
            }
            return lLayer;
        }

        public IMap FocusMap => this;
        public IActiveView ActiveView => View;
        public int LayerCount => Layers.Count;
        public ILayerList Layer => this;
        ILayer ILayerList.this[int aIndex] => Layers[aIndex];
        public ILayer get_Layer(int aIndex) => Layers[aIndex];
    }

    public class GroupLayer : ILayer, ICompositeLayer
    {
        public string Name { get; set; }
        public List<ILayer> Layers { get; } = new List<ILayer>();
        public int Count => Layers.Count;
        public ILayer this[int aIndex] => Layers[aIndex];
        public ILayer get_Layer(int aIndex) => Layers[aIndex];
    }

    public class FeatureLayer : IFeatureLayer, ILayerFields, IFeatureSelection, ISelectionSet, IFields
    {
        public string Name { get; set; }
        public bool Visible { get; set; }
        public List<string> FieldNames { get; set; }
        public List<Feature> Features { get; } = new List<Feature>();

        public int FieldCount => FieldNames.Count;
        public IField get_Field(int aIndex) => new Field { Name = FieldNames[aIndex] };
        public int FindField(string aName) => FieldNames.IndexOf(aName);

        public ISelectionSet SelectionSet => this;

        public IFeatureCursor Search(IQueryFilter aFilter, bool aRecycling)
        {
            // Only the envelope of a spatial filter's geometry is tested, through Feature.Meets.
            // The filter's where clause and spatial relation are ignored in this stub, whereas
            // ArcObjects applies both, and tests against the actual geometry.
            var lArea = (aFilter as ISpatialFilter)?.Geometry?.Envelope;
            return new FeatureCursor(Features.Where(aFeature => lArea == null || aFeature.Meets(lArea)));
        }

        public void Search(IQueryFilter aFilter, bool aRecycling, out ICursor aCursor)
        {
            // This stub returns every selected feature whatever the filter, whereas an ArcObjects
            // selection set applies the query filter to its selected rows.
            aCursor = new FeatureCursor(Features.Where(aFeature => aFeature.Selected).ToList());
        }
    }

    public class Field : IField
    {
        public string Name { get; set; }
    }

    public class Feature : IFeature
    {
        public FeatureLayer Layer { get; set; }
        public List<string> Values { get; set; }
        /// <summary>
        /// One point for a point feature, the vertices of a line otherwise.
        /// </summary>
        public List<double[]> Shape { get; set; }
        public bool Selected { get; set; }

        public IFields Fields => Layer;

        /// <summary>
        /// True when the point, or a segment of the line, lies in or crosses the envelope.
        /// </summary>
        public bool Meets(IEnvelope aArea)
        {
            Func<double[], bool> Inside = aPoint => aPoint[0] >= aArea.XMin && aPoint[0] <= aArea.XMax && aPoint[1] >= aArea.YMin && aPoint[1] <= aArea.YMax;
            if (Shape.Any(Inside))
            {
                return true;
            }
            for (int i = 1; i < Shape.Count; i++)
            {
                // Clips the segment against the envelope (Liang-Barsky).
                double[] lFrom = Shape[i - 1], lTo = Shape[i];
                double lDx = lTo[0] - lFrom[0], lDy = lTo[1] - lFrom[1], lEnter = 0, lLeave = 1;
                var lEdges = new[] { new[] { -lDx, lFrom[0] - aArea.XMin }, new[] { lDx, aArea.XMax - lFrom[0] }, new[] { -lDy, lFrom[1] - aArea.YMin }, new[] { lDy, aArea.YMax - lFrom[1] } };
                bool lMisses = false;
                foreach (var lEdge in lEdges)
                {
                    if (lEdge[0] == 0)
                    {
                        lMisses |= lEdge[1] < 0;
                    }
                    else if (lEdge[0] < 0)
                    {
                        lEnter = Math.Max(lEnter, lEdge[1] / lEdge[0]);
                    }
                    else
                    {
                        lLeave = Math.Min(lLeave, lEdge[1] / lEdge[0]);
                    }
                }
                if (!lMisses && lEnter <= lLeave)
                {
                    return true;
                }
            }
            return false;
        }
        public object get_Value(int aIndex) => aIndex < Values.Count ? Values[aIndex] : "";
    }

    public class FeatureCursor : ICursor, IFeatureCursor
    {
        readonly Queue<Feature> mFeatures;

        public FeatureCursor(IEnumerable<Feature> aFeatures)
        {
            mFeatures = new Queue<Feature>(aFeatures);
        }

        public IFeature NextFeature() => mFeatures.Count > 0 ? mFeatures.Dequeue() : null;
    }
}
