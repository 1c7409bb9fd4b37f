using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace BellaRia
{
    /// <summary>
    /// Reads the latest METARs around a position from the NOAA aviation weather data server
    /// (profile address metarUrl) in its XML form.
    /// </summary>
    public class NoaaClient
    {
        /// <summary>
        /// Search radius in statute miles.
        /// </summary>
        const int radius = 50;

        /// <summary>
        /// Replaces the METARs in metars by those of the stations around position and returns the
        /// closest one; when the service does not answer, metars are kept as they were.
        /// </summary>
        public Metar GetMetars(GeoLocation position, Dictionary<string, Metar> metars)
        {
            string url = Definitions.Instance.parameters.metarUrl + "/adds/dataserver_current/httpparam?dataSource=metars&requestType=retrieve&format=xml&hoursBeforeNow=2&mostRecentForEachStation=true&radialDistance="
                + radius + ";" + position.Longitude.ToString(CultureInfo.InvariantCulture) + "," + position.Latitude.ToString(CultureInfo.InvariantCulture);
            try
            {
                using (WebClient client = new WebClient())
                {
                    List<Metar> read = ReadMetars(client.DownloadString(url));
                    metars.Clear();
                    foreach (Metar metar in read)
                        metars[metar.station] = metar;
                }
            }
            catch (WebException)
            {
            }
            return metars.Values.OrderBy(m => GeoCalc.distanceFeet(position, m.Location)).FirstOrDefault();
        }

        public List<Metar> ReadMetars(string xml)
        {
            List<Metar> list = new List<Metar>();
            foreach (XElement e in XDocument.Parse(xml).Descendants("METAR"))
            {
                Metar metar = new Metar();
                metar.raw = (string)e.Element("raw_text");
                metar.station = (string)e.Element("station_id");
                metar.ObservationTime = DateTime.Parse((string)e.Element("observation_time"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                metar.zuluObservationTime = metar.ObservationTime.ToString("ddHHmm") + "Z";
                metar.latitude = Number(e, "latitude");
                metar.longitude = Number(e, "longitude");
                metar.temp = (int)Math.Round(Number(e, "temp_c"));
                metar.dewpoint = (int)Math.Round(Number(e, "dewpoint_c"));
                metar.winddir = (int)Number(e, "wind_dir_degrees");
                metar.windspeed = (int)Number(e, "wind_speed_kt");
                metar.windgust = (int)Number(e, "wind_gust_kt");
                metar.visibility = Number(e, "visibility_statute_mi");
                metar.qnh = (int)Math.Round(Number(e, "altim_in_hg") * 33.8639);
                metar.wxstring = (string)e.Element("wx_string");
                metar.elevation_m = (int)Math.Round(Number(e, "elevation_m"));
                // Layers without a base (CLR, CAVOK) are no cloud layer.
                foreach (XElement sky in e.Elements("sky_condition").Where(s => s.Attribute("cloud_base_ft_agl") != null))
                    metar.skyConditions.Add(new SkyCondition { skyCover = (string)sky.Attribute("sky_cover"), cloudBaseFt = (double)sky.Attribute("cloud_base_ft_agl") });
                list.Add(metar);
            }
            return list;
        }

        static double Number(XElement e, string name)
        {
            double d;
            double.TryParse((string)e.Element(name), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
            return d;
        }
    }
}
