using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BellaRia.Database;

namespace BellaRia.OfflineTraffic
{
    public class OfflineModel
    {
        public string title { get; set; }
        public string icaoCode { get; set; }
        public string icaoPreference { get; set; }
        public bool isMilitary { get; set; }
        public bool melbetraFDE { get; set;  }
        [System.ComponentModel.Browsable(false)] public bool attachRotor { get; set; }
        /// <summary>
        /// X, Y and Z use the same reference point; shiftPitch is the matching pitch offset.
        /// </summary>
        [System.ComponentModel.Browsable(false)] public double shiftX { get; set; }   //in meters, reflects the shift of the xml propeller pivot point from the airplane reference point
        [System.ComponentModel.Browsable(false)] public double shiftY { get; set; }
        [System.ComponentModel.Browsable(false)] public double shiftZ { get; set; }
        [System.ComponentModel.Browsable(false)] public double shiftPitch { get; set; } //in degrees

        /// <summary>
        /// XmlSerializer needs a parameterless constructor to rebuild models from the database
        /// file.
        /// </summary>
        public OfflineModel() { }

        public OfflineModel (string title, string icaoCode, bool mil, bool melbetraFDE)
        {
            this.title = title;
            this.icaoCode = icaoCode;
            this.isMilitary = mil;
            this.melbetraFDE = melbetraFDE;
        }

        public OfflineModel(string title, string icaoCode, string icaoPreference, bool mil, bool melbetraFDE)
        {
            this.title = title;
            this.icaoCode = icaoCode;
            this.icaoPreference = icaoPreference;
            this.melbetraFDE = melbetraFDE;
            this.isMilitary = mil;
        }


        /// <summary>
        /// Leaves melbetraFDE false and icaoPreference null.
        /// </summary>
        public OfflineModel(string title, string icaoCode, bool mil)
        {
            this.title = title;
            this.icaoCode = icaoCode;
            this.isMilitary = mil;
        }

        public OfflineModel(string title, string icaoCode, string icaoPreference, bool mil)
        {
            this.title = title;
            this.icaoCode = icaoCode;
            this.icaoPreference = icaoPreference;
            this.isMilitary = mil;
        }
    }

    public class OfflineModelDB
    {
        public List<OfflineModel> helicopters;
        public List<OfflineModel> militaryplanes;
        public List<OfflineModel> gaplanes;
        /// <summary>
        /// Virtual helipads defined by the user, they are place holders that can set a specific aircraft type for used in that location
        /// </summary>
        public List<VirtualHelipad> virtualHelipads;
    }

    /// <summary>
    /// User-placed helipad loaded from XML; it can set the aircraft type to use at that location
    /// through icao and isMilitary.
    /// </summary>
    public class VirtualHelipad
    {
        /// <summary>
        /// Built lazily from the serialized fields by the Node getter, so it is not saved in the
        /// XML itself.
        /// </summary>
        [XmlIgnore] private BellaRia.Database.Node _node;
        /// <summary>
        /// Runtime state only; it is left out of the XML, so it starts as false after each load.
        /// </summary>
        [XmlIgnore] public bool padObjectCreated = false;
        [XmlIgnore] public uint objectId = 0;

        public string icao { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public double altitude { get; set; }
        public double headingDegrees { get; set; }
        public bool isMilitary { get; set; }
        public bool showPadObject { get; set; }
        public string padObjectType { get; set; }
        [XmlIgnore]
        public Node Node //Access via Node
        {
            get
            {
                // The node is built once and cached; later changes to latitude, longitude,
                // altitude, heading, icao or isMilitary do not reach it.
                if (_node == null)
                {
                    _node = new Node (null); //turn it into a Node, so we can use it consistently with other items we want to position for traffic later
                    _node.Point = new GeoLocation(latitude, longitude, altitude);
                    _node.Point.Heading = headingDegrees;
                    _node.StrId = icao;
                    _node.isMilitary = isMilitary;
                    _node.isVirtualHelipad = true;
                    // A null pad type is resolved here and written back into padObjectType, so the
                    // choice is saved with the helipad from then on.
                    if(padObjectType == null) //if nothing is set by the user, but we have a pad object, we use "small" by default
                    {
                        if(showPadObject == true)
                        {
                            padObjectType = "small";
                        }
                        else
                        {
                            padObjectType = "none"; 
                        }
                    }
                    
                }
                    // Runs on every get, so a later change to padObjectType, or setting it to
                    // "none", still updates showsPadObject on the cached node.
                    _node.showsPadObject = !padObjectType.Equals("none");
                return _node;
            }
        }
    }
}
