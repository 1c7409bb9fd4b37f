/*
 * Reads records out of a binary BGL file through an open FileStream, turning packed integers and
 * floats into positions, headings, sizes and identifiers. A Section reads its 20-byte table entry.
 * AddSubSections then seeks to the section's offset, reads every SubSection header in a row, and
 * afterwards lets each SubSection seek to and parse its own records into SubSectionData objects.
 * The runway, taxi path, taxi point and waypoint readers each start with a 6-byte record header
 * holding a type and a total size, then decode fields at fixed offsets. Every reader starts at the
 * stream's current position, so the stream must sit at a record start before one is constructed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BellaRia.Bgl
{
    /// <summary>
    /// Geometry and identity of one runway, decoded from a single runway record; the record gives a
    /// centre point, and both end points are derived from it.
    /// </summary>
    public class RunwaySubSection
    {
        public GeoLocation startPoint;
        public GeoLocation endPoint;
        public double direction;
        public double reverese;
        public double length;
        public double width;
        public bool closed;
        /// <summary>
        /// Runway number byte plus 100 times the designator byte, so runways with the same number
        /// but different designators get different values.
        /// </summary>
        public int rwnum;
        public string rwid;

        public RunwaySubSection() { }

        public RunwaySubSection(FileStream fsSource)
        {
            // Read out Runway Subsection record header (6 bytes)
            byte[] buffer = new byte[6];
            int c = fsSource.Read(buffer, 0, 6);
            short sType = BitConverter.ToInt16(buffer, 0);
            int iSize = BitConverter.ToInt32(buffer, 2);
            // The size in the header counts the 6 header bytes, so only the rest is read; every
            // offset below is relative to the first byte after the header.
            buffer = new byte[iSize - 6];
            c = fsSource.Read(buffer, 0, iSize - 6);

            // Offsets 14, 18 and 22 hold longitude, latitude and elevation. The elevation is
            // stored in thousandths and divided by Definitions.FeetInMeters, and this position is
            // used below as the runway midpoint.
            double lon = BglCalc.LongitudeFromDword(BitConverter.ToInt32(buffer, 14));
            double lat = BglCalc.LatitudeFromDword(BitConverter.ToInt32(buffer, 18));
            double alt = 0.0 + ((double)BitConverter.ToInt32(buffer, 22)/1000.0/Definitions.FeetInMeters);
            // Length and width are stored as floats and scaled by Definitions.MetersInFeet; half
            // of this length places the end points below.
            length = 0.0 + (double)BitConverter.ToSingle(buffer, 26) * Definitions.MetersInFeet;
            width = 0.0 + (double)BitConverter.ToSingle(buffer, 30) * Definitions.MetersInFeet;
            direction = (double)BitConverter.ToSingle(buffer, 34);
            // Example: a direction of 270 gives 450, which wraps to 90; a direction of exactly 180
            // gives 360, which stays 360 because the test is strictly greater.
            reverese = direction + 180.0;
            if (reverese > 360.0)
                reverese -= 360.0;
            // 3 << 9 is 0x600, so bits 9 and 10 of the flag word at offset 42 are tested; either
            // bit set marks the runway closed, otherwise closed keeps its default false.
            short mask = 3 << 9;
            int float2 = BitConverter.ToInt16(buffer, 42) & mask;
            if (float2 > 0) closed = true;

            GeoLocation geo = new GeoLocation(lat, lon, alt);
            // The ends lie half the length from the midpoint, one along the heading and one along
            // its reciprocal, with the half length divided by Definitions.NmInFeet before the
            // call.
            endPoint = GeoCalc.FindPointAtDistanceFrom(geo, direction, (length/2.0) / Definitions.NmInFeet);       // for Runway Traffic
            startPoint = GeoCalc.FindPointAtDistanceFrom(geo, reverese, (length / 2.0) / Definitions.NmInFeet);    // for Runway Traffic

            // Example: number byte 27 with designator byte 1 gives rwnum 127 and rwid 27L; with
            // designator 0 it gives 27 and 27.
            rwnum = Convert.ToInt32(buffer[2]) + 100 * Convert.ToInt32(buffer[3]);
            rwid = GetRunwayNumber(buffer[2]) + GetRunwayDesignator(buffer[3]);
        }
        
        /// <summary>
        /// Bytes 37 to 44 stand for compass-direction runways and become lower-case letters; any
        /// other value is written as its plain decimal number without padding, so 9 gives 9.
        /// </summary>
        private string GetRunwayNumber( byte val )
        {
            switch( val )
            {
                case 37: return "n";        //NORTH
                case 38: return "ne";       //NORTH_EAST
                case 39: return "e";        //EAST
                case 40: return "se";       //SOUTH_EAST
                case 41: return "s";        //SOUTH
                case 42: return "sw";       //SOUTH_WEST
                case 43: return "w";        //WEST
                case 44: return "nw";       //NORTH_WEST
                default: return "" + Convert.ToInt32(val);
            }
        }

        /// <summary>
        /// Maps the designator byte to a single letter; 0 and any value above 6 give an empty
        /// suffix.
        /// </summary>
        private string GetRunwayDesignator( byte val )
        {
            switch( val )
            {
                case 1:  return "L";        //LEFT
                case 2:  return "R";        //RIGHT
                case 3:  return "C";        //CENTER
                case 4:  return "W";        //WATER
                case 5:  return "A";        //DESIGNATOR_A
                case 6:  return "B";        //DESIGNATOR_B
                default: return "";         //NONE or invalid value
            }
        }
    }

    /// <summary>
    /// One entry of the section table: its type, the header size of its subsections, how many
    /// subsections it has and where they start.
    /// </summary>
    public class Section
    {
        public uint type;
        public uint subSectionSize, numSubSections, fileOffset, dataSize;
        public List<SubSection> subSections = new List<SubSection>();

        /// <summary>
        /// Reads the 20-byte table entry at the current position and leaves the stream just after
        /// it, ready for the next entry.
        /// </summary>
        public Section(FileStream fsSource)
        {
            byte[] buffer = new byte[20];
            int c = fsSource.Read(buffer, 0, 20);

            type = BitConverter.ToUInt32(buffer, 0);
            // The & binds tighter than |, so 0x40000 is always kept and the result is 16, or 20
            // when bit 0x10000 is set: 0x50000 shifted right by 14 gives 20.
            subSectionSize = (BitConverter.ToUInt32(buffer, 4) & 0x10000 | 0x40000 ) >> 14;
            numSubSections = BitConverter.ToUInt32(buffer, 8);
            fileOffset = BitConverter.ToUInt32(buffer, 12);
            dataSize = BitConverter.ToUInt32(buffer, 16);
        }

        /// <summary>
        /// Every subsection header is read before any data, because the headers lie one after
        /// another from fileOffset and each ReadData call seeks elsewhere in the stream.
        /// </summary>
        public void AddSubSections(FileStream fsSource)
        {
            fsSource.Seek(fileOffset, SeekOrigin.Begin);
            for (int i = 0; i < numSubSections; i++)
            {
                // Header size comes from the section type, not from subSectionSize: the listed
                // types use 20-byte headers with a second id word, and all others use 16.
                int nb = 16;
                switch (type)
                {
                    case 0x67:
                    case 0x68:
                    case 0x69:
                    case 0x6a:
                    case 0x6c:
                    case 0x6e:
                    case 0x8c:
                    case 0x8d:
                    case 0x8e:
                    case 0x8f:
                    case 0x90:
                    case 0x91:
                    case 0x92:
                    case 0x93:
                    case 0x94:
                    case 0x95:
                    case 0x96:
                    case 0x97:
                    case 0x98:
                        nb = 20;
                        break;
                }

                SubSection newSubSection = new SubSection(fsSource, type, nb);
                subSections.Add(newSubSection);
            }
            for (int i = 0; i < subSections.Count; i++)
            {
                // A failing subsection is logged with its message and skipped, so later
                // subsections are still read and records it had already added are kept.
                try
                {
                    subSections[i].ReadData(fsSource);
                }
                catch (Exception e)
                {
                    Definitions.Instance.logIt("ex " + e.Message);
                }
            }
        }

        public override string ToString()
        {
            string ss = type.ToString();
            ss = ss + "," + subSectionSize.ToString();
            ss = ss + "," + numSubSections.ToString();
            ss = ss + "," + fileOffset.ToString();
            ss = ss + "," + dataSize.ToString();
            return ss;
        }
    }

    /// <summary>
    /// Header of one subsection plus the records read from it; the section type passed in decides
    /// which record reader ReadData uses.
    /// </summary>
    public class SubSection
    {
        public uint type, qmidA, qmidB, numRecords, fileOffset;
        public int dataSize;
        public List<SubSectionData> subSectionData;

        /// <summary>
        /// Reads a 16- or 20-byte header; in the 16-byte form qmidB is absent and keeps 0.
        /// </summary>
        public SubSection(FileStream fsSource, uint type, int sizeInBytes)
        {
            this.type = type;
            byte[] buffer = new byte[sizeInBytes];
            int c = fsSource.Read(buffer, 0, sizeInBytes);

            qmidA = BitConverter.ToUInt32(buffer, 0);
            if (sizeInBytes == 16)
            {
                numRecords = BitConverter.ToUInt32(buffer, 4);
                fileOffset = BitConverter.ToUInt32(buffer, 8);
                dataSize = BitConverter.ToInt32(buffer, 12);
            }
            else
            {
                this.qmidB = BitConverter.ToUInt32(buffer, 4);
                this.numRecords = BitConverter.ToUInt32(buffer, 8);
                this.fileOffset = BitConverter.ToUInt32(buffer, 12);
                this.dataSize = BitConverter.ToInt32(buffer, 16);
            }

            subSectionData = new List<SubSectionData>();
        }

        public void ReadData(FileStream fsSource)
        {
            // Records are packed back to back, so each record's own size moves offset to the next
            // record, and the stream is re-seeked before each read.
            uint offset = fileOffset;

            for (int i = 0; i < numRecords; i++)
            {
                fsSource.Seek(offset, SeekOrigin.Begin);
                // Only types 0x03 and 0x22 produce records; for any other type nothing is added
                // and offset does not move, so the loop only seeks numRecords times.
                if (type == 0x03)
                {
                    AirportSubSection airportdata = new AirportSubSection(fsSource);
                    subSectionData.Add(airportdata);
                    offset += airportdata.size;
                }
                if (type == 0x22)
                {
                    WayPointSubSection waypoint = new WayPointSubSection(fsSource);
                    subSectionData.Add(waypoint);
                    offset += waypoint.size;
                }
            }
        }

        public override string ToString()
        {
            string data = qmidA.ToString();
            data = data + "," + qmidB.ToString();
            data = data + "," + numRecords.ToString();
            data = data + "," + fileOffset.ToString();
            data = data + "," + dataSize.ToString();

            return data;
        }
    }

    /// <summary>
    /// Common base that lets airport and waypoint records share one subSectionData list.
    /// </summary>
    public abstract class SubSectionData
    {
    }

    /// <summary>
    /// One parking spot with its position, heading, radius and gate codes; the constructor does not
    /// set altitude, which stays 0.0, and icaoCodes starts empty.
    /// </summary>
    public class TaxiwayParking
    {
        public int index, gateNameCode, gateNumber, gateTypeCode;
        public double latitude, longitude, altitude, heading, radius, teeOffset_1, teeOffset_2, teeOffset_3, teeOffset_4;
        public List<string> icaoCodes = new List<string>();

        public TaxiwayParking(int index, int gateNameCode, int gateNumber, int gateTypeCode,
                              double latitude, double longitude, double heading, double radius,
                              double teeOffset_1, double teeOffset_2, double teeOffset_3, double teeOffset_4)
        {
            this.gateNameCode = gateNameCode;
            this.gateNumber = gateNumber;
            this.gateTypeCode = gateTypeCode;
            this.latitude = latitude;
            this.longitude = longitude;
            this.heading = heading;
            this.radius = radius;
            this.index = index;
            this.teeOffset_1 = teeOffset_1;
            this.teeOffset_2 = teeOffset_2;
            this.teeOffset_3 = teeOffset_3;
            this.teeOffset_4 = teeOffset_4;
        }

        /// <summary>
        /// Codes 2 to 13 have their own names; 0, 1 and any other code fall back to RAMP_GA.
        /// </summary>
        public String GateType
        {
            get
            {
                switch (gateTypeCode)
                {
                    case 2: return "RAMP_GA_SMALL";
                    case 3: return "RAMP_GA_MEDIUM";
                    case 4: return "RAMP_GA_LARGE";
                    case 5: return "RAMP_CARGO";
                    case 6: return "RAMP_MIL_CARGO";
                    case 7: return "RAMP_MIL_COMBAT";
                    case 8: return "GATE_SMALL";
                    case 9: return "GATE_MEDIUM";
                    case 10: return "GATE_HEAVY";
                    case 11: return "DOCK_GA";
                    case 12: return "FUEL";
                    case 13: return "VEHICLES";
                    default: return "RAMP_GA";
                }
            }
        }

        /// <summary>
        /// Codes 1 to 11 put a fixed word, with a direction for some, in front of the number; code
        /// 0 gives an empty name whatever the number.
        /// </summary>
        public String GateName
        {
            get
            {
                switch (gateNameCode)
                {
                    case 0: return "";
                    case 1: return "PARKING " + gateNumber;
                    case 2: return "N PARKING " + gateNumber;
                    case 3: return "NE PARKING " + gateNumber;
                    case 4: return "E PARKING " + gateNumber;
                    case 5: return "SE PARKING " + gateNumber;
                    case 6: return "S PARKING " + gateNumber;
                    case 7: return "SW PARKING " + gateNumber;
                    case 8: return "W PARKING " + gateNumber;
                    case 9: return "NW PARKING " + gateNumber;
                    case 10: return "GATE " + gateNumber;
                    case 11: return "DOCK " + gateNumber;
                    // Codes above 11 become a letter by character code: 53 + 12 is 65, so code 12
                    // with gate 5 gives GATE A 5, and code 13 gives GATE B.
                    default: return "GATE " + ((char)(53 + gateNameCode)).ToString() + " " + gateNumber;
                }
            }
        }
    }

    /// <summary>
    /// One taxi path between two taxi point indices, with its kind, runway link, width and weight
    /// limit.
    /// </summary>
    public class TaxiwayPath
    {
        public Int16 startIndex, endIndex, runwayDesign;
        public byte type, rwIndex;
        public double width, weightLimit;

        public TaxiwayPath() { }
    }

    /// <summary>
    /// Reads a taxi path list record; the stype argument, not the type in the header, sets the
    /// stride between path entries.
    /// </summary>
    public class TaxiwayPathSubSection
    {
        public int numTaxiPaths;
        public List<TaxiwayPath> paths = new List<TaxiwayPath>();

        public TaxiwayPathSubSection(FileStream fsSource, int stype)
        {
            // Read out Taxiway Path Subsection record header (6 bytes)
            byte[] buffer = new byte[6];
            int c = fsSource.Read(buffer, 0, 6);
            short sType = BitConverter.ToInt16(buffer, 0);
            int iSize = BitConverter.ToInt32(buffer, 2);
            buffer = new byte[iSize - 6];
            c = fsSource.Read(buffer, 0, iSize - 6);

            numTaxiPaths = BitConverter.ToInt16(buffer, 0);

            int offset = 2;
            // If the count is larger than the buffer can hold, the out-of-range read throws and is
            // swallowed, and the paths parsed so far are kept.
            try
            {
                for (int i = 0; i < numTaxiPaths; i++)
                {
                    TaxiwayPath tp = new TaxiwayPath();
                    tp.startIndex = BitConverter.ToInt16(buffer, offset);

                    // The second word packs the end index in its low 12 bits and a runway
                    // designator in its top 4. For example, 0x1005 gives endIndex 5 and
                    // runwayDesign 1; because the word is signed, 0xF005 gives 5 and -1.
                    Int16 start = BitConverter.ToInt16(buffer, offset + 2);
                    tp.endIndex = Convert.ToInt16(Convert.ToInt32(start) & 0xFFF);
                    tp.runwayDesign = Convert.ToInt16(Convert.ToInt32(start) >> 12);

                    // Only the low 4 bits of byte 4 give the path type, byte 5 is the runway
                    // index, and bytes 6 and 7 are not read.
                    tp.type = Convert.ToByte(Convert.ToInt32(buffer[offset + 4]) & 0x0F);
                    tp.rwIndex = buffer[offset + 5];

                    tp.width = Convert.ToDouble(BitConverter.ToSingle(buffer, offset + 8));
                    tp.weightLimit = 0.0 + BitConverter.ToUInt32(buffer, offset + 12);

                    paths.Add(tp);

                    // Example: with stype 28 and three entries, the entries start at payload
                    // offsets 2, 22 and 42.
                    if (stype == 0xae) offset += 40;
                    else if (stype == 28) offset += 20;
                    else offset += 36; 
                }
            }
            catch { }
        }
    }

    /// <summary>
    /// A taxi point with its sequential index, type and flag bytes and position; altitude stays 0.0
    /// unless the record layout carries an elevation.
    /// </summary>
    public class TaxiwayPoint
    {
        public int index;
        public byte type, flag;
        public double latitude, longitude, altitude;
    }

    /// <summary>
    /// A waypoint record with its identifier, region and apIcao codes, its position and the route
    /// entries attached to it.
    /// </summary>
    public class WayPointSubSection : SubSectionData
    {
        /// <summary>
        /// Total record size from the header, header included; SubSection.ReadData adds it to
        /// offset to reach the next record.
        /// </summary>
        public uint size;
        public string ident;
        public Int32 region;
        public string apIcao;
        public double latitude, longitude;
        public Byte type, numRoute;

        public List<RouteSection> routes = new List<RouteSection>();

        public WayPointSubSection(FileStream fsSource)
        {
            byte[] buffer = new byte[6];
            int c = fsSource.Read(buffer, 0, 6);
            short stype = BitConverter.ToInt16(buffer, 0);
            size = BitConverter.ToUInt32(buffer, 2);

            int nSize = Convert.ToInt32(size);
            // Unlike the other readers, this one steps back over the header so the buffer holds
            // the whole record, and every offset below counts from the record start.
            fsSource.Seek(-6, SeekOrigin.Current);
            buffer = new byte[nSize];
            c = fsSource.Read(buffer, 0, nSize);

            ident = BglCalc.IcaoFromDword(BitConverter.ToInt32(buffer, 20), true);
            // Region is the low 10 bits; the shift by 11 also drops bit 10, and the remaining bits
            // are decoded as apIcao.
            Int32 data = BitConverter.ToInt32(buffer, 24);
            region = data & 0x3FF;
            data >>= 11;
            apIcao = BglCalc.IcaoFromDword(data, true);

            longitude = BglCalc.LongitudeFromDword(BitConverter.ToInt32(buffer, 8));
            latitude = BglCalc.LatitudeFromDword(BitConverter.ToInt32(buffer, 12));

            // Byte 6 is the waypoint type and byte 7 the number of route entries, which follow
            // from offset 28.
            type = buffer[6];
            numRoute = buffer[7];
            int offset = 0;
            // Each route entry is 33 bytes. For the first entry, the type is at 28, an 8-byte name
            // at 29, and the next and previous code words at 37 and 49.
            for (int i = 0; i < numRoute; i++)
            {
                RouteSection route = new RouteSection();
                route.routeType = buffer[offset + 28];
                byte[] routeBytes = new byte[8];
                Array.Copy(buffer, offset + 29, routeBytes, 0, 8);
                // The name bytes are decoded with the platform default encoding, and the NUL
                // padding is then removed.
                route.routeIdent = System.Text.Encoding.Default.GetString(routeBytes);
                route.routeIdent = route.routeIdent.Replace("\0", "");
                data = BitConverter.ToInt32(buffer, offset + 37);
                // The cast to uint makes the shift logical, so the low 5 bits are discarded and
                // zeros fill the top before decoding.
                data = (int)((uint)data >> 5);
                route.nextIdent = BglCalc.IcaoFromDword(data, false);
                data = BitConverter.ToInt32(buffer, offset + 49);
                data = (int)((uint)data >> 5);
                route.previousIdent = BglCalc.IcaoFromDword(data, false);
                routes.Add(route);
                offset += 33;
            }
        }
    }

    /// <summary>
    /// Reads a taxi point list record, numbering the points onward from the index argument.
    /// </summary>
    public class TaxiwayPointSubSection
    {
        public int numTaxiPoints;
        public List<TaxiwayPoint> points = new List<TaxiwayPoint>();

        public TaxiwayPointSubSection(FileStream fsSource, int index, short sType)
        {
            // Read out Taxiway Point Subsection record header (6 bytes)
            byte[] buffer = new byte[6];
            int c = fsSource.Read(buffer, 0, 6);
            short stype = BitConverter.ToInt16(buffer, 0);
            int iSize = BitConverter.ToInt32(buffer, 2);
            buffer = new byte[iSize - 6];
            c = fsSource.Read(buffer, 0, iSize - 6);

            numTaxiPoints = BitConverter.ToInt16(buffer, 0);

            int offset = 2;
            // Running past the buffer end throws and is swallowed, and the points read so far are
            // kept.
            try
            {
                for (int i = 0; i < numTaxiPoints; i++)
                {
                    TaxiwayPoint tp = new TaxiwayPoint();
                    // The increment changes only the local copy of index, so the points get
                    // consecutive indices here while the caller's value stays as passed.
                    tp.index = index++;
                    tp.type = buffer[offset];
                    tp.flag = buffer[offset + 1];
                    tp.longitude = BglCalc.LongitudeFromDword(BitConverter.ToInt32(buffer, offset + 4));
                    tp.latitude = BglCalc.LatitudeFromDword(BitConverter.ToInt32(buffer, offset + 8));

                    // The sType argument chooses the layout: 0xac entries are 16 bytes with an
                    // elevation at +12, and other entries are 12 bytes with altitude left at 0.0.
                    // The type read from the header plays no part in this.
                    if (sType == 0xac)
                    {
                        tp.altitude = 0.0 + BitConverter.ToInt32(buffer, offset + 12) / 1000.0 / Definitions.FeetInMeters;

                        offset += 16;
                    }
                    else
                    {
                        offset += 12;
                    }
                    points.Add(tp);
                }
            }
            catch { }
        }
    }
}
