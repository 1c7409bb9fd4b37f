using System;

namespace BellaRia.RunwayCam
{
    /// <summary>
    /// A camera that can observe a target aircraft moving around or a 
    /// static ground location by looking at it and panning.
    /// </summary>
    public class Observer : IEquatable<Observer>
    {
        public string szName;                     //name of the config pointed at
        public uint targetId;                     // the id of the acft or GEOID_LOCATION
		public uint attachedToId;                 // 0 if not attached to acft, else target id
        public GeoLocation ownLoc;                // this camera's own location

		// Camera target GeoLocation, can be set explcitly for
		// static objects or taken from target aircraft data feed
		public double tglatitude;
		public double tglongitude;

		// Sim settings that determine camera field of view and aspect ratio
		public	double focalLength;               // sim focal length setting, range 35-135mm, defaults to 100mm
        public double foV;                        // the above gives 24mm image width on a 35mm film
        public double hAspect;                    // Aspect 16x9 gives HD contents (16 widths), could be 4x3
        public double vAspect;                    // (9 heights) while 35mm film aspect is 36x24 (3:2 or 1.5)

		// object position and pan direction
		public bool attached;                     // is camera attached to target aircraft?
		public double z;                          // orthogonal z distance behind target a/c (in Feet)
		public double y;                          // orthogonal hight distance over target a/c (in Feet)
		public double lookingDir;                 // Looking at target (-1.0) or down camera's forward vector or -180 : +180 degrees

        /// <summary>
        /// This constructor leaves szName and ownLoc null, so ToString returns null and Equals
        /// throws until they are set.
        /// </summary>
        public Observer() { }

        public Observer(string szName, GeoLocation where)
        {
            // The location is cloned so that later changes to the caller's GeoLocation do not move
            // this camera.
            this.ownLoc = where.clone();
            this.szName = szName;
            this.tglatitude = 0;
            this.tglongitude = 0;
            this.focalLength = 100.0;     //Set to default value of 100mm
            // foV is set as a fixed number and is not worked out from focalLength, so changing one
            // does not update the other.
            this.foV = 15;
            this.hAspect = 16;            // use landscape
            this.vAspect = 9;
		}

        /// <summary>
        /// These methods are required component of IEquatable(Of T) interface.
        /// </summary>
        public override string ToString() => this.szName;

        /// <summary>
        /// Equality goes only by szName, so two cameras with the same name count as equal whatever
        /// their positions. A null other or a null szName on this camera throws here. Object.Equals
        /// and GetHashCode are not overridden, so hash-based collections do not use this rule.
        /// </summary>
        bool IEquatable<Observer>.Equals(Observer other) => this.szName.Equals(other.szName);
    }
}
