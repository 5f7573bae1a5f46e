namespace ProjectMap
{
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// One feature of the project: a point, or a line through its vertices (longitude, latitude).
    /// </summary>
    public class Location
    {
        public string propGISID { get; set; }
        public List<Point> propPoints { get; set; }
        public bool propIsLinear { get; set; }

        public override string ToString()
        {
            return "GIS ID " + propGISID + (propIsLinear ? " (Line)" : " (Point)");
        }
    }
}
