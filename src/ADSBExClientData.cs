/*
 * Data contracts for the JSON returned by the aircraft-list request. Each DataMember Name is the
 * JSON key, so a C# field can be renamed but that attribute must still match the wire key.
 * ADSBExClient reads only acList from the response and only Type, From and To from each aircraft.
 */
using System;
using System.Runtime.Serialization;

namespace BellaRia
{
    /// <summary>
    /// One entry of acList. Keys in the JSON that have no field here are ignored when it is
    /// deserialized.
    /// </summary>
    [DataContract]
    public class ADSBExAircraft
    {
        [DataMember(Name = "Type")]
        public string Type;
        [DataMember(Name = "From")]
        public string From;
        [DataMember(Name = "To")]
        public string To;
    }

    [DataContract]
    public class ADSBExResponse
    {
        [DataMember(Name = "lastDv")]
        public long time;

        [DataMember(Name = "totalAc")]
        public int totalAc;

        [DataMember(Name = "src")]
        public int src;

        [DataMember(Name = "showSil")]
        public bool showSil;

        [DataMember(Name = "showFlg")]
        public bool showFlg;

        [DataMember(Name = "showPic")]
        public bool showPic;

        [DataMember(Name = "flgW")]
        public int flgW;

        [DataMember(Name = "flgH")]
        public int flgH;

        [DataMember(Name = "shtTrlSec")]
        public int shtTrlSec;

        [DataMember(Name = "stm")]
        public long stm;

        /// <summary>
        /// When the key is absent or null, this stays null, which is why ADSBExClient checks for
        /// null before reading Length.
        /// </summary>
        [DataMember(Name = "acList")]
        public ADSBExAircraft[] acList;

        [DataMember(Name = "feeds")]
        public object[] feeds;

        [DataMember(Name = "srcFeed")]
        public int srcFeed;

        [DataMember(Name = "configChanged")]
        public bool configChanged;
    }
}
