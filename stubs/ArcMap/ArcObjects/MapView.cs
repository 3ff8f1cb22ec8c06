// Stand-in for ArcMap's map view: a panel whose pixels map linearly onto the map extent. It draws
// nothing; it passes mouse presses to the host (which hands them to the current tool) and tracks
// the rectangle the user drags.
using System.Drawing;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.StandIn
{
    public class MapView : Panel, IActiveView, IScreenDisplay, IDisplayTransformation
    {
        readonly MapDocument mMap;
        Point mDown;
        Point? mUp;

        public MapView(MapDocument aMap)
        {
            mMap = aMap;
            aMap.View = this;
        }

        public IScreenDisplay ScreenDisplay => this;
        public IDisplayTransformation DisplayTransformation => this;

        public IPoint ToMapPoint(int aX, int aY)
        {
            var lPoint = new EnvelopeClass { SpatialReference = mMap.SpatialReference };
            double lX = mMap.Extent[0] + (mMap.Extent[2] - mMap.Extent[0]) * aX / ClientSize.Width;
            double lY = mMap.Extent[3] - (mMap.Extent[3] - mMap.Extent[1]) * aY / ClientSize.Height;
            lPoint.PutCoords(lX, lY, lX, lY);
            return lPoint;
        }

        /// <summary>
        /// Waits until the mouse button pressed on the view is released and returns the dragged
        /// rectangle in map coordinates.
        /// </summary>
        public IGeometry TrackRectangle()
        {
            while (mUp == null)
            {
                Application.DoEvents();
            }
            IPoint lFrom = ToMapPoint(mDown.X, mDown.Y), lTo = ToMapPoint(mUp.Value.X, mUp.Value.Y);
            var lEnvelope = new EnvelopeClass { SpatialReference = mMap.SpatialReference };
            lEnvelope.PutCoords(lFrom.X, lFrom.Y, lTo.X, lTo.Y);
            return lEnvelope;
        }

        protected override void OnMouseDown(MouseEventArgs aE)
        {
            mDown = aE.Location;
            mUp = null;
            base.OnMouseDown(aE);
        }

        protected override void OnMouseUp(MouseEventArgs aE)
        {
            mUp = aE.Location;
            base.OnMouseUp(aE);
        }
    }
}
