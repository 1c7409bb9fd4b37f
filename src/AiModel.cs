using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BellaRia {
    /// <summary>
    /// one AI model entry, as read from an aircraft.cfg file
    /// </summary>
    public class AiModel {

        ///////// serialized properties

        // folder name like "airbusa320" or "A320_CFM"
        public string folderName;

        // short name like "A320_CFM", which is detected in sim name
        public string modelName;

        // ATC airline like "Generic ATC Airlines" or "British Airways"
        // [fltsim.0]
        // atc_airline=...
        public string atcAirline;

        // UI variation like "A320"
        // [General]
        // ui_variation=...
        // can be multiple different variations, typically a[0]
        public string uiVariation;

        // type mappings
        // [fltsim.n]
        // texture=...
        // variation=...
        // "B736_VARIANTS_LX,Initial", "B736_VARIANTS_LX,Transavia"
        // maybe: "815"
        // maybe: "ALL"
        public List<string> typeMappings;

        // airline compat: ICAO code
        // airline_mapping=...
        // "BAW"
        public string airlineMapping;

        // ATC parking types
        // [GeneralSection]
        // atc_parking_types=...
        // "ICAO RAMP_GA_SMALL RAMP_GENERAL"
        // parking types found in AIRPORTS.CFG
        public string atcParkingTypes;

        // wingspan in meters
        public double wingSpan;

        ///////// helpers

        // broken object counter in this session
        [XmlIgnore]
        public int brokenCounter = 0;

        // Runway length in Meters
        [XmlIgnore]
        public double runwayLength;



        /// <summary>
        /// serialization needs a parameterless constructor
        /// </summary>
        public AiModel() { }



        ///
        /// constructor
        /// 
        public AiModel(  string folderName,
                         string modelName,
                         string atcAirline,
                         string uiVariation,
                         string atcParkingTypes,
                         double wingSpan ) {

            // Trimming keeps stray spaces from the cfg values out of name and airline comparisons
            // against sim names.
            this.folderName = folderName.Trim();
            this.modelName = modelName.Trim();
            this.atcAirline = atcAirline.Trim();
            this.uiVariation = uiVariation.Trim();
            // Parking types may be null and then become "", so IsCargoPlane is false rather than
            // throwing; the other string arguments are trimmed without a null check and must not
            // be null.
            this.atcParkingTypes = atcParkingTypes?.Trim() ?? "";
            // Wingspan is stored as given, in meters, with no range check; zero or negative values
            // pass through.
            this.wingSpan = wingSpan;
        }



        // Parking types like "CARGO", "XXX_CARGO"
        [XmlIgnore]
        public bool IsCargoPlane {
            // Plain substring test, case-sensitive: any parking type containing "CARGO" or "CRG"
            // anywhere counts, so "RAMP_CARGO" matches but "cargo" does not. The null check
            // matters because the parameterless constructor leaves atcParkingTypes unset when the
            // XML has no value for it.
            get => atcParkingTypes != null && ( atcParkingTypes.Contains( "CARGO" ) || atcParkingTypes.Contains( "CRG" ) );
        }



    } // AiModel class





    /// <summary>
    /// AI model database
    /// </summary>
    public class AiModelDatabase {

        ///////// serialized properties

        // revision
        public int version;

        // AI model database
        public List<AiModel> models;

        // Broken AI models
        public List<string> brokenModels;

    } // AiModelDatabase class





} // BellaRia namespace
