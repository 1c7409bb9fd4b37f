/*
 * Parses airport data from a BGL scenery file into object trees. Header reads the file header and
 * section list, then lets each kept section parse its subsections. AirportSubSection walks an
 * airport record's child records by their 2-byte type and 4-byte length, hands each known type to
 * its own parser class and skips the rest. Most child parsers read a 6-byte type/length header,
 * check the length against the bytes left in the file, then decode a buffer; ApproachSubSection in
 * turn carves legs and transitions out of its own buffer by offset. BglCalc turns packed integers
 * into degrees and identifier strings for all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaRia.Bgl
{
    /// <summary>
    /// Decodes one transition of an approach from a buffer that already holds the whole approach
    /// record, with offset pointing at the transition's own header. The caller advances by size, so
    /// the local offset arithmetic below only matters for finding the leg list.
    /// </summary>
    public class Transition
    {
        /// <summary>
        /// Total byte length of this transition as stored in its header; ApproachSubSection adds it
        /// to its offset to reach the next transition.
        /// </summary>
        public int size;
        public byte transType;
        public byte numLegs;
        public int fixType;
        public string fixIdent;
        public int fixRegion;
        public string apIcao;
        public double altitude;

        public List<ApproachLeg> transLegs = new List<ApproachLeg>();

        public Transition(byte[] dataStream, int offset)
        {

            ushort type = BitConverter.ToUInt16(dataStream, offset);
            size = BitConverter.ToInt16(dataStream, offset + 2);
            transType = dataStream[offset + 6];
            numLegs = dataStream[offset + 7];
            // The fix dword packs a type in its low 4 bits and an identifier from bit 5 up; the
            // unsigned shift keeps a set high bit from sign-extending into the identifier.
            int dword = BitConverter.ToInt32(dataStream, offset + 8);
            fixType = dword & 15;
            dword = (int)((uint)dword >> 5);
            fixIdent = BglCalc.IcaoFromDword(dword, false);
            // The next dword holds a region in its low 10 bits and an airport identifier from bit
            // 11 up.
            dword = BitConverter.ToInt32(dataStream, offset + 12);
            fixRegion = dword & 1023;
            dword = (int)((uint)dword >> 11);
            apIcao = BglCalc.IcaoFromDword(dword, false);
            // Stored as a float and converted by dividing by Definitions.FeetInMeters.
            altitude = (0.0 + System.BitConverter.ToSingle(dataStream, offset + 16)) / Definitions.FeetInMeters;
            offset += 20;

            // The 20-byte header is followed either directly by the leg list (tag 47) or by a
            // 16-byte block that is stepped over before the tag is checked again; if the tag still
            // differs, no legs are read.
            type = BitConverter.ToUInt16(dataStream, offset);
            if (type != 47)
                offset += 16;

            type = BitConverter.ToUInt16(dataStream, offset);
            if (type == 47)
            {
                // Leg list header: 2-byte tag, a 4-byte value and a 2-byte count. Legs start 8
                // bytes in and are 44 bytes each, so a count of 3 covers bytes 8 through 139.
                int typ = BitConverter.ToInt32(dataStream, offset + 2);
                Int16 num = BitConverter.ToInt16(dataStream, offset + 6);
                offset += 8;
                for (int i = 0; i < num; i++)
                {
                    ApproachLeg leg = new ApproachLeg(dataStream, offset);
                    transLegs.Add(leg);
                    offset += 44;
                }
            }

        }
    }

    /// <summary>
    /// One fixed 44-byte leg record, used for both approach and transition leg lists. Only bytes 0
    /// to 11 and the two floats at 36 and 40 are decoded.
    /// </summary>
    public class ApproachLeg
    {
        public byte legId;
        public byte altDescr;
        public Int16 flags;
        public int fixType;
        public string fixIdent;
        public int fixRegion;
        public string apIcao;
        public double altitude1;
        public double altitude2;

        public ApproachLeg(byte[] dataStream, int offset)
        {
            legId = dataStream[offset];
            altDescr = dataStream[offset + 1];
            flags = BitConverter.ToInt16(dataStream, offset + 2);
            // Same packing as a transition fix: type in the low 4 bits, identifier from bit 5; the
            // next dword has region in the low 10 bits and airport identifier from bit 11.
            int dword = BitConverter.ToInt32(dataStream, offset + 4);
            fixType = dword & 15;
            dword = (int)((uint)dword >> 5);
            fixIdent = BglCalc.IcaoFromDword(dword, false);
            dword = BitConverter.ToInt32(dataStream, offset + 8);
            fixRegion = dword & 1023;
            dword = (int)((uint)dword >> 11);
            apIcao = BglCalc.IcaoFromDword(dword, false);
            // Both altitudes are floats divided by Definitions.FeetInMeters.
            this.altitude1 = (0.0 + System.BitConverter.ToSingle(dataStream, offset + 36)) / Definitions.FeetInMeters;
            this.altitude2 = (0.0 + System.BitConverter.ToSingle(dataStream, offset + 40)) / Definitions.FeetInMeters;
        }
    }

    /// <summary>
    /// Parses one approach record. The whole record, header included, is read into one buffer so
    /// that buffer offsets equal record offsets. Legs and transitions are then decoded from that
    /// buffer in a fixed order: approach legs, missed-approach legs, transitions.
    /// </summary>
    public class ApproachSubSection : SubSectionData
    {
        public Int16 type;
        public int size;
        public byte suffix;
        public byte runwayNumber;
        public byte apptype;
        public byte rwDesignator;
        public byte gpsOverlay;
        public byte numTransitions;
        public byte numApprLegs;
        public byte numMissedApprLegs;
        public int fixType;
        public string fixIdent;
        public int fixRegion;
        public string apIcao;
        public double altitude;
        public double heading;
        public double missedAltitude;

        public List<ApproachLeg> appLegs = new List<ApproachLeg>();
        public List<Transition> transitions = new List<Transition>();

        public ApproachSubSection(System.IO.FileStream fsSource)
        {
            byte[] buffer = new byte[6];
            int result = fsSource.Read(buffer, 0, 6);
            type = BitConverter.ToInt16(buffer, 0);
            size = BitConverter.ToInt32(buffer, 2);

            // Rewinds over the 6-byte header so the full record is read below. The record must be
            // at least 32 bytes, since the fixed fields end at byte 31, and must fit in what
            // remains of the file; otherwise InvalidDataException is thrown.
            fsSource.Seek(-6, System.IO.SeekOrigin.Current);
            if (size < 32 || size > fsSource.Length - fsSource.Position)
                throw new System.IO.InvalidDataException("Approach record length out of range");
            buffer = new byte[size];
            result = fsSource.Read(buffer, 0, size);
            suffix = buffer[6];
            runwayNumber = buffer[7];
            // Byte 8 packs three fields: for example 0xA5 gives apptype 5, rwDesignator (0xA5 >>
            // 4) & 7 = 2 and gpsOverlay 1.
            apptype = Convert.ToByte(buffer[8] & 15); // bits from 0 -> 4
            rwDesignator = Convert.ToByte((buffer[8]>>4) & 7); // bits 4->7
            gpsOverlay= Convert.ToByte(buffer[8] >> 7); // bit 7
            numTransitions= buffer[9];
            numApprLegs= buffer[10];
            numMissedApprLegs= buffer[11];
            // Here the fix type takes the low 5 bits; the identifier still starts at bit 5.
            int dword = BitConverter.ToInt32(buffer, 12);
            fixType = dword & 31;
            dword = (int)((uint)dword >> 5);
            fixIdent = BglCalc.IcaoFromDword(dword, false);
            dword = BitConverter.ToInt32(buffer, 16);
            fixRegion = dword & 1023;
            dword = (int)((uint)dword >> 11);
            apIcao = BglCalc.IcaoFromDword(dword, false);
            altitude = (0.0 + System.BitConverter.ToSingle(buffer, 20)) / Definitions.FeetInMeters;
            // Heading is kept as read, with no unit conversion.
            heading = 0.0 + System.BitConverter.ToSingle(buffer, 24);
            missedAltitude = (0.0 + System.BitConverter.ToSingle(buffer, 28)) / Definitions.FeetInMeters;

            // Variable-length data starts right after the 32 fixed bytes. offset is carried from
            // one list to the next, so each list must be passed over fully before the next one is
            // located.
            int offset = 32;
            if (numApprLegs > 0)
            {
                // Legs are read only when the record declares some and a tag 45 list header sits
                // at the offset; the count comes from that header, not from numApprLegs. Without
                // the tag, offset stays at 32.
                UInt16 sect = BitConverter.ToUInt16(buffer, offset);
                if (sect == 45)
                {
                    int type = BitConverter.ToInt32(buffer, offset + 2);
                    Int16 num = BitConverter.ToInt16(buffer, offset + 6);
                    offset += 8;
                    for (int i = 0; i < num; i++)
                    {
                        ApproachLeg leg = new ApproachLeg(buffer, offset);
                        appLegs.Add(leg);
                        offset += 44;
                    }
                }
            }

            if (numMissedApprLegs > 0)
            {
                // A tag 46 list is stepped over at 44 bytes per leg without decoding, so the
                // transitions that follow start at the right offset.
                UInt16 sect = BitConverter.ToUInt16(buffer, offset);
                if (sect == 46)
                {
                    int type = BitConverter.ToInt32(buffer, offset + 2);
                    Int16 num = BitConverter.ToInt16(buffer, offset + 6);
                    offset += 8;
                    for (int i = 0; i < num; i++)
                    {
                        offset += 44;
                    }
                }
            }

            if (numTransitions > 0)
            {
                // Transitions follow back to back; each one's own size field moves offset to the
                // next, so a wrong size misplaces every later transition.
                for (int i = 0; i < numTransitions; i++)
                {
                    Transition trans = new Transition(buffer, offset);
                    transitions.Add(trans);
                    offset += trans.size;
                }
            }

        }
    }

    /// <summary>
    /// Runway start record. Only the body after the 6-byte header is buffered, so body offset 0 is
    /// record byte 6.
    /// </summary>
    public class RunwayStartSubSection
    {
        public int runwayNumber;
        public int runwayDesignator;
        public int startType;
        public double latitude;
        public double longitude;
        public double elevation;
        public double heading;
        public bool handled;
        public RunwayStartSubSection(System.IO.FileStream fsSource)
        {
            byte[] buffer = new byte[6];
            int result = fsSource.Read(buffer, 0, 6);
            Int16 start = BitConverter.ToInt16(buffer, 0);
            int len = BitConverter.ToInt32(buffer, 2);
            // The length must cover the header, and the body must fit in the rest of the file.
            if (len < 6 || len - 6 > fsSource.Length - fsSource.Position)
                throw new System.IO.InvalidDataException("Runway start record length out of range");
            buffer = new byte[len - 6];
            result = fsSource.Read(buffer, 0, len - 6);
            runwayNumber = Convert.ToInt32(buffer[0]);
            // Byte 1 holds the designator in the low nibble and the start type in the high nibble:
            // 0x21 gives designator 1 and start type 2.
            runwayDesignator = buffer[1] & 15;
            startType = buffer[1] >> 4;
            this.longitude = BglCalc.LongitudeFromDword(BitConverter.ToInt32(buffer, 2));
            this.latitude = BglCalc.LatitudeFromDword(BitConverter.ToInt32(buffer, 6));
            // Elevation is a signed integer scaled by 1000, then divided by
            // Definitions.FeetInMeters; 152400 gives 152.4 before that division.
            this.elevation = BitConverter.ToInt32(buffer, 10) / 1000.0 / Definitions.FeetInMeters;
            this.heading = BitConverter.ToSingle(buffer, 14);
        }
    }

    /// <summary>
    /// Taxiway name list: an 8-byte header ending with a 2-byte name count, then fixed 8-byte ASCII
    /// names with trailing NULs trimmed.
    /// </summary>
    public class TaxiwayNameSubSection
    {
        public int numTaxiNames;
        public List<string> names = new List<string>();
        public TaxiwayNameSubSection(System.IO.FileStream fsSource)
        {
            byte[] buffer = new byte[8];
            int result = fsSource.Read(buffer, 0, 8);
            Int16 start = BitConverter.ToInt16(buffer, 0);
            int len = BitConverter.ToInt32(buffer, 2);
            numTaxiNames = BitConverter.ToInt16(buffer, 6);

            if (len < 8 || len - 8 > fsSource.Length - fsSource.Position)
                throw new System.IO.InvalidDataException("Taxiway name record length out of range");
            buffer = new byte[len - 8];
            result = fsSource.Read(buffer, 0, len - 8);

            int index = 0;
            // If the count promises more names than the body holds, GetString throws; the catch
            // keeps the names read so far instead of failing the whole airport.
            try
            {
                for (int i = 0; i < numTaxiNames; i++)
                {
                    names.Add(System.Text.Encoding.ASCII.GetString(buffer, index, 8).Substring(0, 8).TrimEnd('\0'));
                    index += 8;
                }
            }
            catch { }

        }
    }


    /// <summary>
    /// Parses one airport record and every child record inside it. The header is read twice, once
    /// for type and size and then in full after rewinding, so the same buffer indexes work for both
    /// header sizes.
    /// </summary>
    public class AirportSubSection : SubSectionData
    {
        public Int16 type;
        public UInt32 size;
        public byte numRunways;
        public byte numCom;
        public byte numStart;
        public byte numApproach;
        public byte numAprons;
        public byte numHelipads;
        public double longitude;
        public double latitude;
        public double altitude;
        public double towerLongitude;
        public double towerLatitude;
        public double towerAltitude;
        public float magVar;
        public string icao;
        public string region;
        public UInt32 fuel;
        public byte unknown;
        public byte traffic;
        public Int16 zero;



        public TaxiwayNameSubSection taxiNames;
        public NameRecord nameRec;

        public List<RunwaySubSection> runways = new List<RunwaySubSection>();
        public List<RunwayStartSubSection> runwayStarts = new List<RunwayStartSubSection>();
        public List<HelipadSubSection> helipads = new List<HelipadSubSection>();
        public List<ParkingSubSection> parkings = new List<ParkingSubSection>();
        public List<TaxiwayPointSubSection> taxiPoints = new List<TaxiwayPointSubSection>();
        public List<TaxiwayPathSubSection> taxiPaths = new List<TaxiwayPathSubSection>();
        public List<WayPointSubSection> wayPoints = new List<WayPointSubSection>();
        public List<ApproachSubSection> approaches = new List<ApproachSubSection>();
        public List<ComSubSection> comFreqs = new List<ComSubSection>();

        public AirportSubSection(System.IO.FileStream fsSource)
        {
            byte[] buffer = new byte[6];
            int result = fsSource.Read(buffer, 0, 6);
            type = BitConverter.ToInt16(buffer, 0);
            size = BitConverter.ToUInt32(buffer, 2);
            fsSource.Seek(-6, System.IO.SeekOrigin.Current);

            // Airport types 3 and 60 have a 56-byte header, and type 171 has a 60-byte one. The
            // remaining-bytes count below takes off the header that was read.
            if (type == 3 || type == 60)
            {
                buffer = new byte[56];
                result = fsSource.Read(buffer, 0, 56);
            }
            if (type == 171)
            {
                buffer = new byte[60];
                result = fsSource.Read(buffer, 0, 60);
            }

            numRunways = buffer[6];
            numCom = buffer[7];
            numStart = buffer[8];
            numApproach = buffer[9];
            numAprons = buffer[10];
            numHelipads = buffer[11];
            this.longitude = BglCalc.LongitudeFromDword(BitConverter.ToInt32(buffer, 12));
            this.latitude = BglCalc.LatitudeFromDword(BitConverter.ToInt32(buffer, 16));
            this.altitude = 0.0 + System.BitConverter.ToInt32(buffer, 20) / 1000.0 / Definitions.FeetInMeters;
            this.towerLongitude = BglCalc.LongitudeFromDword(BitConverter.ToInt32(buffer, 24));
            this.towerLatitude = BglCalc.LatitudeFromDword(BitConverter.ToInt32(buffer, 28));
            this.towerAltitude = BitConverter.ToInt32(buffer, 32) / 1000.0 / Definitions.FeetInMeters;
            this.magVar = BitConverter.ToSingle(buffer, 36);
            this.icao = BglCalc.IcaoFromDword(BitConverter.ToInt32(buffer, 40), true);
            this.region = BglCalc.IcaoFromDword(BitConverter.ToInt32(buffer, 44), true);

            this.fuel = BitConverter.ToUInt32(buffer, 48);
            this.unknown = buffer[52];
            this.traffic = buffer[53];
            this.zero = BitConverter.ToInt16(buffer, 54);

            // Bytes still to be used by child records. size counts the header too, so a 200-byte
            // record with a 56-byte header leaves 144.
            UInt32 left = size - (UInt32)buffer.Length;

            int taxiWayPointIndex = 0;
            int parkingIndex = 0;

            // Each child starts with a 2-byte type and a 4-byte length. The loop ends when the
            // lengths have used up exactly the remaining bytes, or when a zero length appears.
            while (left != 0)
            {
                buffer = new byte[6];
                result = fsSource.Read(buffer, 0, 6);
                Int16 start = BitConverter.ToInt16(buffer, 0);
                UInt32 len = BitConverter.ToUInt32(buffer, 2);
                if (len == 0)
                    break;
                switch (start)
                {
                    case 0x00:
                        fsSource.Seek(2, System.IO.SeekOrigin.Current);
                        len = 2;
                        break;
                    case 0x04: // runway
                    case 0x3e: // runway waterbase
                        // Known child types rewind over the 6 bytes just read, so each child
                        // parser starts at its own header.
                        fsSource.Seek(-6, System.IO.SeekOrigin.Current);
                        runways.Add(new RunwaySubSection(fsSource));
                        break;
                    case 0x12: // com
                        fsSource.Seek(-6, System.IO.SeekOrigin.Current);
                        comFreqs.Add(new ComSubSection(fsSource));
                        break;
                    case 0x1a: // taxiway point
                    case 0xac:
                        fsSource.Seek(-6, System.IO.SeekOrigin.Current);
                        taxiPoints.Add(new TaxiwayPointSubSection(fsSource, taxiWayPointIndex, start));
                        break;
                    case 0x1d: // taxiway names
                        fsSource.Seek(-6, System.IO.SeekOrigin.Current);
                        taxiNames = new TaxiwayNameSubSection(fsSource);
                        break;
                    case 0x19: // name
                        fsSource.Seek(-6, System.IO.SeekOrigin.Current);
                        nameRec = new NameRecord(fsSource);
                        break;
                    case 0x3d: // parking
                    case 0xad:
                        fsSource.Seek(-6, System.IO.SeekOrigin.Current);
                        // start tells the parser whether entries carry the extra altitude field of
                        // type 0xAD.
                        parkings.Add(new ParkingSubSection(fsSource, parkingIndex, start));
                        break;
                    case 0x11: // runway start
                        fsSource.Seek(-6, System.IO.SeekOrigin.Current);
                        runwayStarts.Add(new RunwayStartSubSection(fsSource));
                        break;
                    case 0x1c:
                    case 0x40:
                    case 0xae:
                        fsSource.Seek(-6, System.IO.SeekOrigin.Current);
                        taxiPaths.Add(new TaxiwayPathSubSection(fsSource, start));
                        break;
                    case 0x22: // airport waypoints
                        fsSource.Seek(-6, System.IO.SeekOrigin.Current);
                        wayPoints.Add(new WayPointSubSection(fsSource));
                        break;
                    case 0x24: // approach
                        fsSource.Seek(-6, System.IO.SeekOrigin.Current);
                        approaches.Add(new ApproachSubSection(fsSource));
                        break;
                    case 0x26: // helipad
                        fsSource.Seek(-6, System.IO.SeekOrigin.Current);
                        helipads.Add(new HelipadSubSection(fsSource));
                        break;
                    default:
                        // Unknown children are skipped by seeking past the rest of their declared
                        // length.
                        fsSource.Seek(len - 6, System.IO.SeekOrigin.Current);
                        break;
                }
                // The declared length is subtracted whether or not the child parser read exactly
                // that many bytes.
                left -= len;
            }
        }

        /// <summary>
        /// Sums the count each parking record declares in its header. If a record's entries stopped
        /// parsing early, this is larger than the number of TaxiwayParking objects held.
        /// </summary>
        public int GetNumberOfParkings()
        {
            int sum = 0;
            if (parkings != null)
            {
                foreach (ParkingSubSection ps in parkings)
                    sum += ps.numParkings;
            }
            return sum;
        }

    }

    public class BglCalc
    {

        /// <summary>
        /// Maps the packed value linearly onto -180 to 180 degrees: 0 gives -180, and 402653184,
        /// half of 0x30000 * 0x1000, gives 0.
        /// </summary>
        public static double LongitudeFromDword(int dword)
        {
            return (Convert.ToDouble(dword) * 360.0 / (0x30000 * 0x1000)) - 180.0;
        }

        /// <summary>
        /// Latitude runs the other way, falling from 90 at 0: 268435456, half of 0x20000 * 0x1000,
        /// gives 0, and 536870912 gives -90.
        /// </summary>
        public static double LatitudeFromDword(int dword)
        {
            return 90 - (Convert.ToDouble(dword) * 180.0 / (0x20000 * 0x1000));

        }

        /// <summary>
        /// Reads the value as base-38 digits, most significant first, and maps each digit to a
        /// character: 0 to a space, 2 to 11 to '0' to '9', and 12 upward to 'A' onward. For example
        /// 469 = 12*38 + 13 yields digits 12 and 13, so the text "AB". Airport-record values hold
        /// the identifier from bit 5, so they are shifted first; any value of 37 or less yields an
        /// empty string.
        /// </summary>
        public static string IcaoFromDword(int dword, bool fromAirportRecord)
        {
            string icao = "";
            int val = dword;
            if (fromAirportRecord)
            {
                val = (int)((uint)val >> 5);
            }
            List<int> ids = new List<int>();
            // Each pass peels off the lowest digit; once the quotient fits in one digit, it is
            // prepended as the leading digit and the loop ends.
            while (val > 37)
            {
                int i = val % 38;
                ids.Insert(0, i);
                val = (val - i) / 38;
                if (val <= 37)
                    ids.Insert(0, val);
            }
            foreach (int i in ids)
            {
                if (i == 0)
                {
                    icao += " ";
                }
                else if (i > 1 && i < 12)
                {
                    char c = Convert.ToChar(48 + i - 2);
                    icao += c.ToString();
                }
                else
                {
                    char c = Convert.ToChar(65 + i - 12);
                    icao += c.ToString();
                }
            }
            return icao;
        }
    }

    /// <summary>
    /// BGL file header, a fixed 56-byte block. Sections are read only when the declared header size
    /// is 56 and fewer than 1000 sections are declared; otherwise the object keeps just the fields
    /// read so far.
    /// </summary>
    public class Header
    {
        public uint magicNumber;
        public uint headerSize;
        public uint lowDateTime;
        public uint highDateTime;
        public uint magicNumber2;
        public uint numSections;
        public uint[] qmids = new uint[8];
        public List<Section> sections = new List<Section>();
        public Header(System.IO.FileStream fsSource)
        {

            byte[] buffer = new byte[56]; // header size 
            int result = fsSource.Read(buffer, 0, 56);
            magicNumber = BitConverter.ToUInt32(buffer, 0);
            headerSize = BitConverter.ToUInt32(buffer, 4);
            if (headerSize == 56)
            {
                lowDateTime = BitConverter.ToUInt32(buffer, 8);
                highDateTime = BitConverter.ToUInt32(buffer, 12);
                magicNumber2 = BitConverter.ToUInt32(buffer, 16);
                numSections = BitConverter.ToUInt32(buffer, 20);
                if (numSections < 1000)
                {
                    for (int i = 0; i < 8; i++)
                        qmids[i] = BitConverter.ToUInt32(buffer, 24 + 4 * i);
                    AddSections(fsSource);

                    // All section headers are read first, and only then does each kept section
                    // parse its subsections.
                    foreach (var v in sections)
                        v.AddSubSections(fsSource);
                }
            }
        }

        /// <summary>
        /// Builds a Section for every declared section but keeps only types 3 and 0x22.
        /// </summary>
        public void AddSections(System.IO.FileStream fsSource)
        {
            for (long i = 0; i < numSections; i++)
            {
                Section sect = new Section(fsSource);
                if (sect.type == 3)
                    sections.Add(sect);
                else if (sect.type == 0x22)
                    sections.Add(sect);
            }
        }
    }

    /// <summary>
    /// COM frequency record: after the 6-byte header come a 2-byte type, a 4-byte frequency and a
    /// name filling the rest, hence the minimum length of 12.
    /// </summary>
    public class ComSubSection
    {
        public Int16 type;
        public double frequency;
        public string name;

        public ComSubSection(System.IO.FileStream fsSource)
        {
            byte[] buffer = new byte[6];
            int result = fsSource.Read(buffer, 0, 6);
            Int16 start = BitConverter.ToInt16(buffer, 0);
            int len = BitConverter.ToInt32(buffer, 2);
            if (len < 12 || len - 6 > fsSource.Length - fsSource.Position)
                throw new System.IO.InvalidDataException("Com record length out of range");
            buffer = new byte[len - 6];
            result = fsSource.Read(buffer, 0, len - 6);
            type = BitConverter.ToInt16(buffer, 0);
            // Stored as an integer divided by 1,000,000: 118700000 gives 118.7.
            frequency = BitConverter.ToInt32(buffer, 2) / 1000000.0;
            name = System.Text.Encoding.ASCII.GetString(buffer, 6, len - 12).Substring(0, len - 12).TrimEnd('\0');
        }

    }

    /// <summary>
    /// Name record: the whole body after the 6-byte header is one ASCII name, with trailing NULs
    /// trimmed.
    /// </summary>
    public class NameRecord
    {
        public string name;
        public NameRecord(System.IO.FileStream fsSource)
        {
            byte[] buffer = new byte[6];
            int result = fsSource.Read(buffer, 0, 6);
            Int16 start = BitConverter.ToInt16(buffer, 0);
            int len = BitConverter.ToInt32(buffer, 2);
            if (len < 6 || len - 6 > fsSource.Length - fsSource.Position)
                throw new System.IO.InvalidDataException("Name record length out of range");
            buffer = new byte[len - 6];
            result = fsSource.Read(buffer, 0, len - 6);
            name = System.Text.Encoding.ASCII.GetString(buffer, 0, len - 6).Substring(0, len - 6).TrimEnd('\0');
        }
    }

    /// <summary>
    /// Parking record: a 2-byte count, then one variable-length entry per parking. Each entry is 36
    /// bytes, or 40 for type 0xAD, which adds an altitude, and is followed by its 4-byte codes.
    /// </summary>
    public class ParkingSubSection
    {
        public Int16 numParkings;
        public List<TaxiwayParking> parkings = new List<TaxiwayParking>();
        public ParkingSubSection(System.IO.FileStream fsSource, int parkingIndex, Int16 sType)
        {
            byte[] buffer = new byte[6];
            int result = fsSource.Read(buffer, 0, 6);
            Int16 start = BitConverter.ToInt16(buffer, 0);
            int len = BitConverter.ToInt32(buffer, 2);
            if (len < 6 || len - 6 > fsSource.Length - fsSource.Position)
                throw new System.IO.InvalidDataException("Parking record length out of range");
            buffer = new byte[len - 6];
            result = fsSource.Read(buffer, 0, len - 6);
            numParkings = BitConverter.ToInt16(buffer, 0);
            int start2 = 2;
            // An entry count larger than the body makes a read throw; the catch keeps the parkings
            // decoded so far.
            try
            {
                for (int i = 0; i < numParkings; i++)
                {
                    // Packed dword: x in bits 0-5, extra_bits in bits 8-11, y in bits 12-23 and
                    // the code count in the top byte. 0x02003105 gives x 5, extra_bits 1, y 3 and
                    // 2 codes.
                    int dword = BitConverter.ToInt32(buffer, start2);
                    int x = dword & 0x3f;
                    int y = (dword >> 12) & 0xFFF;
                    int extra_bits = (dword >> 8) & 0xF;
                    int num_ids = dword >> 24;
                    float radius = BitConverter.ToSingle(buffer, start2 + 4);
                    float teeoff = BitConverter.ToSingle(buffer, start2 + 8);
                    float width = BitConverter.ToSingle(buffer, start2 + 0x0c);
                    float length = BitConverter.ToSingle(buffer, start2 + 0x10);
                    float heading = BitConverter.ToSingle(buffer, start2 + 0x14);
                    float pushback = BitConverter.ToSingle(buffer, start2 + 0x18);
                    double longitude = BglCalc.LongitudeFromDword(BitConverter.ToInt32(buffer, start2 + 0x1c));
                    double latitude = BglCalc.LatitudeFromDword(BitConverter.ToInt32(buffer, start2 + 0x20));
                    // parkingIndex numbers entries within this record, starting from the value
                    // passed in.
                    TaxiwayParking p = new TaxiwayParking(parkingIndex++, x, y, extra_bits, latitude, longitude, (double)teeoff, (double)radius, (double)width, (double)length, (double)heading, (double)pushback);
                    if (sType == 0xAD)
                    {
                        p.altitude = 0.0 + System.BitConverter.ToInt32(buffer, start2 + 0x24) / 1000.0 / Definitions.FeetInMeters;
                        start2 += 0x28;
                    }
                    else
                        start2 += 0x24;

                    // Each code is 4 ASCII bytes with trailing NULs trimmed. The codes sit right
                    // after the entry, so start2 has to move past them before the next entry is
                    // read.
                    if (num_ids > 0)
                    {
                        int z;
                        for (z = 0; z < num_ids; z++)
                        {
                            string code = System.Text.Encoding.ASCII.GetString(buffer, start2, 4).TrimEnd('\0');
                            p.icaoCodes.Add(code);
                            start2 += 4;
                        }
                    }
                    parkings.Add(p);
                }
            }
            catch { }
        }
    }

    /// <summary>
    /// Helipad record read as a fixed 36 bytes, header included: position from bytes 12 to 23, then
    /// length, width and heading floats at 24, 28 and 32.
    /// </summary>
    public class HelipadSubSection
    {
        public GeoLocation location;
        public double length;
        public double width;
        public double heading;
        public HelipadSubSection(System.IO.FileStream fsSource)
        {
            byte[] buffer = new byte[36];
            int result = fsSource.Read(buffer, 0, 36);
            Int16 start = BitConverter.ToInt16(buffer, 0);
            int len = BitConverter.ToInt32(buffer, 2);
            double Longitude = BglCalc.LongitudeFromDword(BitConverter.ToInt32(buffer, 12));
            double Latitude = BglCalc.LatitudeFromDword(BitConverter.ToInt32(buffer, 16));
            // Same scaling as other altitudes: an integer divided by 1000, then by
            // Definitions.FeetInMeters.
            double Altitude = 0.0 + System.BitConverter.ToInt32(buffer, 20) / 1000.0 / Definitions.FeetInMeters;
            location = new GeoLocation(Latitude, Longitude, Altitude);
            length = Convert.ToDouble(BitConverter.ToSingle(buffer, 24));
            width = Convert.ToDouble(BitConverter.ToSingle(buffer, 28));
            heading = Convert.ToDouble(BitConverter.ToSingle(buffer, 32));
        }
    }

    /// <summary>
    /// Plain holder for route fields; the constructor sets nothing.
    /// </summary>
    public class RouteSection
    {
        public byte routeType;
        public string routeIdent;
        public string previousIdent;
        public string nextIdent;

        public RouteSection()
        {

        }
    }

}
