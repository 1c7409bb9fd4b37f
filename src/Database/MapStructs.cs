/*
 * Defines Edge, one directed link of the taxi graph from SourceNode to ConnectedNode with a
 * length, heading, type and optional taxiway name, which Map walks and labels. Edge can also test
 * whether it crosses another edge. EdgeDeviation is a plain pair of doubles.
 */
using System;

namespace BellaRia.Database
{
    public class Edge
    {
        private double _length = 0;
        /// <summary>
        /// Reads return the stored length plus LengthAdjust, while writes set only the stored part:
        /// setting 500 with LengthAdjust 100 reads back 600.
        /// </summary>
        public double Length { get { return _length + LengthAdjust; } set { _length = value; } }
        public double LengthAdjust { get; set; }
        public Node SourceNode { get; set; }
        public Node ConnectedNode { get; set; }
        public int Type { get; set; }
        public double Heading { get; set; }
        /// <summary>
        /// Null or empty means unnamed; Map's searches walk through such edges until they reach a
        /// named one.
        /// </summary>
        public string TaxiWayName { get; set; }
        
        /// <summary>
        /// Treats latitude and longitude as plane coordinates, writes each edge as a*lat + b*lon =
        /// c and solves both with Cramer's rule. For example, (0,0)-(2,2) and (0,2)-(2,0) give
        /// a1=2, b1=-2, c1=0, a2=-2, b2=-2, c2=-4 and determinant -8, hence the point (1,1), which
        /// lies inside both edges' bounds.
        /// </summary>
        public GeoLocation IntersectWith(Edge other)
        {
            // Main cross-product algorithm - returns the intersection point of both edges, or null.
            GeoLocation line1P1 = new GeoLocation(0, 0);
            // Copies of the endpoints, so the nodes' own Points are not changed.
            GeoLocation line1P2 = new GeoLocation(0, 0);
            GeoLocation line2P1 = new GeoLocation(0, 0);
            GeoLocation line2P2 = new GeoLocation(0, 0);

            line1P1.Latitude = this.SourceNode.Point.Latitude;
            line1P2.Latitude = this.ConnectedNode.Point.Latitude;
            line2P1.Latitude = other.SourceNode.Point.Latitude;
            line2P2.Latitude = other.ConnectedNode.Point.Latitude;

            line1P1.Longitude = this.SourceNode.Point.Longitude;
            line1P2.Longitude = this.ConnectedNode.Point.Longitude;
            line2P1.Longitude = other.SourceNode.Point.Longitude;
            line2P2.Longitude = other.ConnectedNode.Point.Longitude;

            double a1 = line1P2.Longitude - line1P1.Longitude;
            double b1 = line1P1.Latitude - line1P2.Latitude;
            double c1 = a1 * line1P1.Latitude + b1 * line1P1.Longitude;

            double a2 = line2P2.Longitude - line2P1.Longitude;
            double b2 = line2P1.Latitude - line2P2.Latitude;
            double c2 = a2 * line2P1.Latitude + b2 * line2P1.Longitude;

            GeoLocation crossSection = new GeoLocation(0, 0);
            // Parallel or overlapping edges make the denominator zero. There is then no single
            // intersection point, so null is returned.
            if (a1 * b2 - a2 * b1 == 0)
                return null;
            crossSection.Latitude = (c1 * b2 - c2 * b1) / (a1 * b2 - a2 * b1);
            crossSection.Longitude = (a1 * c2 - a2 * c1) / (a1 * b2 - a2 * b1);
            // check if intersection point is on boundaries of both lines
            bool intersect = true;
            // Each test rejects the point when it lies past both ends of one edge on one axis; the
            // comparisons are strict, so a point exactly at an endpoint still counts.
            if (crossSection.Longitude > line1P1.Longitude && crossSection.Longitude > line1P2.Longitude)
                intersect = false;
            if (crossSection.Longitude > line2P1.Longitude && crossSection.Longitude > line2P2.Longitude)
                intersect = false;
            if (crossSection.Longitude < line1P1.Longitude && crossSection.Longitude < line1P2.Longitude)
                intersect = false;
            if (crossSection.Longitude < line2P1.Longitude && crossSection.Longitude < line2P2.Longitude)
                intersect = false;
            if (crossSection.Latitude > line1P1.Latitude && crossSection.Latitude > line1P2.Latitude)
                intersect = false;
            if (crossSection.Latitude > line2P1.Latitude && crossSection.Latitude > line2P2.Latitude)
                intersect = false;
            if (crossSection.Latitude < line1P1.Latitude && crossSection.Latitude < line1P2.Latitude)
                intersect = false;
            if (crossSection.Latitude < line2P1.Latitude && crossSection.Latitude < line2P2.Latitude)
                intersect = false;
            if (intersect)
                return crossSection;
            return null;
        }

        /// <summary>
        /// Shows the taxiway name, which is null for an unnamed edge.
        /// </summary>
        public override string ToString()
        {
            return TaxiWayName;
        }
    }

    /// <summary>
    /// Plain holder for a direction and a difference, with no logic of its own.
    /// </summary>
    public class EdgeDeviation
    {
        public double direction;
        public double difference;

        public EdgeDeviation(double dir, double diff)
        {
            this.direction = dir;
            this.difference = diff;
        }
    }
}
