/*
 * Classes that XmlSerializer turns into KML: each public field becomes a child element named after
 * the field, and fields marked XmlAttribute become attributes. A kml root holds one Document with
 * its view, network link, styles and placemarks. Null reference fields are left out, while double
 * and int fields are always written, zero included.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace BellaRia.KML
{
    public class hotSpot
    {
        [XmlAttribute(AttributeName = "x")]
        public double x;
        [XmlAttribute(AttributeName = "y")]
        public double y;
        [XmlAttribute(AttributeName = "xunits")]
        public string xunits;
        [XmlAttribute(AttributeName = "yunits")]
        public string yunits;

        public hotSpot()
        {
        }
    }

    public class Icon
    {
        public String href;
        public Icon()
        {
        }
    }

    public class IconStyle
    {
        public String color;
        public String colorMode;
        public double scale;
        public double heading;
        public Icon Icon;
        public hotSpot hotSpot;
        public IconStyle()
        {
        }
    }

    /// <summary>
    /// As the root type, its lower-case class name gives the root element name kml.
    /// </summary>
    public class kml
    {
        public Document Document;

        public kml()
        {

        }
    }

    public class Document
    {
        public String name;
        public LookAt LookAt;
        public NetworkLink NetworkLink;
        /// <summary>
        /// XmlElement on a list writes each item as its own Style element directly inside Document,
        /// with no wrapping element.
        /// </summary>
        [XmlElement("Style")]
        public List<Style> Styles = new List<Style>();
        [XmlElement("Placemark")]
        public List<Placemark> Placemarks = new List<Placemark>();
    }

    public class Style
    {
        [XmlAttribute(AttributeName = "id")]
        public String id;
        public IconStyle IconStyle;
        public LineStyle LineStyle;
        public PolyStyle PolyStyle;
    }

    public class LineStyle
    {
        public String color;
        public double width;
    }

    public class PolyStyle
    {
        public String color;
    }

    public class Placemark
    {
        public String name;
        public String description;
        public String styleUrl;
        public Style Style;
        /// <summary>
        /// The field name, not the class name, sets the element name, so this is written as Point.
        /// </summary>
        public KmlPoint Point;
        public LineString LineString;
    }

    public class KmlPoint
    {
        public String altitudeMode;
        public String coordinates;
    }

    public class LineString
    {
        /// <summary>
        /// An int, so it is written as a number such as 0 or 1 rather than true or false.
        /// </summary>
        public int extrude;
        public String altitudeMode;
        public String coordinates;
    }

    public class LookAt
    {
        public double longitude;
        public double latitude;
        public double heading;
        public double range;
        public String altitudeMode;
    }

    public class NetworkLink
    {
        public String name;
        public Link Link;
    }

    public class Link
    {
        public String href;
        public String refreshMode;
        public int refreshInterval;
    }
}
