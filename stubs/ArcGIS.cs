// Stand-in for the ArcGIS API for WPF (ESRI.ArcGIS.Client), which no package registry serves.
// GisCore's IMapPlugin only names these types as parameter and return types, so they are empty:
// a map renderer is not rebuilt here.

namespace ESRI.ArcGIS.Client
{
    /// <summary>
    /// A map layer.
    /// </summary>
    public class Layer
    {
    }
}

namespace ESRI.ArcGIS.Client.Map
{
    /// <summary>
    /// Data of a gesture on the map.
    /// </summary>
    public class MapGestureEventArgs
    {
    }
}

namespace ESRI.ArcGIS.Client.Geometry
{
    /// <summary>
    /// A rectangular map extent.
    /// </summary>
    public class Envelope
    {
    }

    /// <summary>
    /// A point on the map.
    /// </summary>
    public class MapPoint
    {
    }

    /// <summary>
    /// The spatial reference of the map.
    /// </summary>
    public class SpatialReference
    {
    }
}
