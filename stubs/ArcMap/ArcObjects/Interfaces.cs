// Stand-in for the ArcMap host (ESRI ArcObjects and the add-in framework), which can't be had here:
// the interfaces the add-in calls, with only the members it calls. MapDocument.cs implements them
// over an in-memory map; the host program (../Host) loads the add-in.
using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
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
    public interface IPoint
    {
        double X { get; }
        double Y { get; }
    }

    public interface IEnvelope
    {
        double XMin { get; }
        double YMin { get; }
        double XMax { get; }
        double YMax { get; }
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
