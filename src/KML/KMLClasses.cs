using System;
using System.Xml.Serialization;


namespace BellaRia.KML
{
    /// <summary>
    /// Field names stay lowercase to match the KML element names used in serialization.
    /// </summary>
    public class hotSpot
    {
        /// <summary>
        /// Serialized as attributes, not child elements, as the hotSpot element expects.
        /// </summary>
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
    /// Root type; its lowercase class name becomes the serialized root element name.
    /// </summary>
    public class kml
    {
        public Document Document;

        public kml()
        {

        }
    }
}
