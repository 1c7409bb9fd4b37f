/*
 * Fills in an aircraft's displayed type, title and origin and destination airports by asking a
 * remote aircraft list for the aircraft's callsign. The REST client is created on the first call
 * and reused after that. Each call first clears the title, then builds the endpoint from the
 * profile's base URL and the callsign. Only a response with exactly one aircraft is used. The type
 * comes from the profile's icao24 mapping when there is one; otherwise the profile's database
 * lookup runs.
 */
using System;

namespace BellaRia
{
    public class ADSBExClient
    {
        private ADSBExRestClient client;
        Definitions profile = Definitions.Instance;

        public void GetFlightData(AiAircraft acft)
        {
            if (client == null)
            {
                client = new ADSBExRestClient();
            }
            // The title is reset before the request, so if no mapping supplies a new one, the
            // aircraft keeps no title from an earlier lookup.
            acft.title = null;
            client.EndPoint = profile.AdsbExUrl + "/VirtualRadar/AircraftList.json?fCallQ=" + acft.callsign;
            ADSBExResponse response = client.MakeRequest();
            // If there are no matches or several, only the cleared title changes; the aircraft's
            // type and airport fields stay as they were.
            if (response.acList != null && response.acList.Length == 1)
            {
                ADSBExAircraft result = response.acList[0];
                acft.displayedType = result.Type != null ? result.Type : "???";
                if (acft.displayedType != null)  // check mapping or use displayedType then
                {
                    // A mapping found for the aircraft's icao24 code takes precedence over the
                    // type the remote list reports.
                    Icao24Assignment map = profile.GetModelForIcao24(acft.icao24);
                    if (map != null)
                    {
                        acft.displayedType = map.typeIcao;
                        acft.title = map.title;
                    } else
                    {
                        // we can now find the type by displayedType - slow!
                        profile.GetModelFromDatabase(acft);
                    }
                }
                if (result.From != null)
                {
                    // Origin and destination are strings that CutIcaoFromString reduces to an ICAO
                    // code, which is then used to look up the airport description.
                    acft.fromICAO = Definitions.CutIcaoFromString(result.From);
                    acft.fromDescription = profile.GetAirportDescriptionForIcao(acft.fromICAO);
                }
                if (result.To != null)
                {
                    acft.toICAO = Definitions.CutIcaoFromString(result.To);
                    acft.toDescription = profile.GetAirportDescriptionForIcao(acft.toICAO);
                }
            }
        }
    }
}
