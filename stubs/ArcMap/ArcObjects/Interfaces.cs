// Stand-in for the ArcMap host (ESRI ArcObjects and the add-in framework), which can't be had here:
// the interfaces the add-in calls, with only the members it calls. MapDocument.cs implements them
// over an in-memory map; the host program (../Host) loads the add-in.
using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.GISClient;

namespace ESRI.ArcGIS.Framework
{
    public interface ICommand
    {
    }

    public interface IApplication
    {
        object Document { get; }
        ICommand CurrentTool { get; set; }
        int hWnd { get; }
    }

    public interface IWindowPosition
    {
        int Left { get; }
        int Top { get; }
        int Width { get; }
        int Height { get; }
    }

    public interface IDockableWindowManager
    {
    }
}

namespace ESRI.ArcGIS.ArcMapUI
{
    public interface IMxApplication
    {
    }

    public interface IMxDocument
    {
        IMap FocusMap { get; }
        IActiveView ActiveView { get; }
    }

    public interface IDocumentEvents_Event
    {
    }
}

namespace ESRI.ArcGIS.Carto
{
    public interface ILayer
    {
        string Name { get; }
    }

    public interface ILayerList
    {
        ILayer this[int aIndex] { get; }
    }

    public interface IActiveView
    {
        IScreenDisplay ScreenDisplay { get; }
    }

    public interface IMap
    {
        int LayerCount { get; }
        ILayerList Layer { get; }
        ILayer get_Layer(int aIndex);
    }

    public interface ICompositeLayer
    {
        int Count { get; }
        ILayer this[int aIndex] { get; }
        ILayer get_Layer(int aIndex);
    }

    public interface IFeatureLayer : ILayer
    {
        bool Visible { get; }
        IFeatureCursor Search(IQueryFilter aFilter, bool aRecycling);
    }

    public interface ILayerFields
    {
        int FieldCount { get; }
        IField get_Field(int aIndex);
    }

    public interface IFeatureSelection
    {
        ISelectionSet SelectionSet { get; }
    }

    public interface IFind
    {
        object FindFields { get; }
    }

    public interface IMapServerLayer
    {
        void GetConnectionInfo(out IAGSServerObjectName aServerObjectName, out string aServiceName, out string aLayerName);
    }

    /// <summary>
    /// A sublayer of a map service; the stand-in map has none.
    /// </summary>
    public class MapServerQuerySublayer : ILayer, IFind
    {
        public string Name { get; set; }
        public object FindFields { get; set; }
    }
}

namespace ESRI.ArcGIS.Geodatabase
{
    public interface IQueryFilter
    {
    }

    public interface ISpatialFilter : IQueryFilter
    {
        IGeometry Geometry { get; set; }
    }

    /// <summary>
    /// Selects the features whose shape meets the filter's geometry (an envelope here).
    /// </summary>
    public class SpatialFilterClass : ISpatialFilter
    {
        public IGeometry Geometry { get; set; }
    }

    public interface IField
    {
        string Name { get; }
    }

    public interface IFields
    {
        int FindField(string aName);
    }

    public interface IFeature
    {
        IFields Fields { get; }
        object get_Value(int aIndex);
    }

    public interface ICursor
    {
    }

    public interface IFeatureCursor
    {
        IFeature NextFeature();
    }

    public interface ISelectionSet
    {
        void Search(IQueryFilter aFilter, bool aRecycling, out ICursor aCursor);
    }
}

namespace ESRI.ArcGIS.GISClient
{
    public interface IAGSServerObjectName
    {
        string URL { get; }
    }
}

namespace ESRI.ArcGIS.Geometry
{
    public interface ISpatialReference
    {
        int FactoryCode { get; }
    }

    public class SpatialReferenceEnvironmentClass
    {
        public ISpatialReference CreateProjectedCoordinateSystem(int aCode)
        {
            return new SpatialReference { FactoryCode = aCode };
        }
    }

    public class SpatialReference : ISpatialReference
    {
        public int FactoryCode { get; set; }
    }

    public interface IGeometry
    {
        IEnvelope Envelope { get; }
        void Project(ISpatialReference aSpatialReference);
    }

    public interface IPoint : IGeometry
    {
        double X { get; }
        double Y { get; }
    }

    public interface IEnvelope : IGeometry
    {
        double XMin { get; }
        double YMin { get; }
        double XMax { get; }
        double YMax { get; }
        void PutCoords(double aXMin, double aYMin, double aXMax, double aYMax);
    }

    /// <summary>
    /// An envelope (a point is one with no extent). There is no projection engine here: projecting
    /// to the spatial reference it already has leaves it as it is, any other one fails.
    /// </summary>
    public class EnvelopeClass : IEnvelope, IPoint
    {
        public double XMin { get; private set; }
        public double YMin { get; private set; }
        public double XMax { get; private set; }
        public double YMax { get; private set; }
        public double X => XMin;
        public double Y => YMin;
        public IEnvelope Envelope => this;
        public ISpatialReference SpatialReference { get; set; }

        public void PutCoords(double aXMin, double aYMin, double aXMax, double aYMax)
        {
            XMin = Math.Min(aXMin, aXMax);
            YMin = Math.Min(aYMin, aYMax);
            XMax = Math.Max(aXMin, aXMax);
            YMax = Math.Max(aYMin, aYMax);
        }

        public void Project(ISpatialReference aSpatialReference)
        {
            if (SpatialReference?.FactoryCode != aSpatialReference?.FactoryCode)
            {
                throw new NotSupportedException("The ArcMap stand-in has no projection engine: cannot project from " + SpatialReference?.FactoryCode + " to " + aSpatialReference?.FactoryCode);
            }
        }
    }
}

namespace ESRI.ArcGIS.Display
{
    public interface IDisplayTransformation
    {
        IPoint ToMapPoint(int aX, int aY);
    }

    public interface IScreenDisplay
    {
        IDisplayTransformation DisplayTransformation { get; }
    }

    public interface ISymbol
    {
    }

    /// <summary>
    /// Tracks the rectangle the user drags on the map view from the mouse-down point to where the
    /// button is released.
    /// </summary>
    public class RubberEnvelopeClass
    {
        public IGeometry TrackNew(IScreenDisplay aDisplay, ISymbol aSymbol)
        {
            return ((StandIn.MapView)aDisplay).TrackRectangle();
        }
    }
}

namespace ESRI.ArcGIS.esriSystem
{
    public interface UID
    {
        object Value { get; set; }
    }

    public class UIDClass : UID
    {
        public object Value { get; set; }
    }
}
