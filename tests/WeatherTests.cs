/*
 * Checks the program's weather and time features against a local weather and time server that runs
 * as a separate process. WeatherServer starts that process once for the whole test class, and
 * every test then connects the main window with that server's address in both the METAR and the
 * time parameters. Some tests drive private handlers and the WeatherTimeLoop through
 * TestSupport.Call, then check what SimWorld recorded. The last three tests check METAR parsing
 * and the sim METAR text on their own, with no window involved.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;
using Xunit;

namespace BellaRia.Tests
{
    /// <summary>
    /// The stand-in weather and time server (stubs/services/weather_server.py) on a free port.
    /// </summary>
    public sealed class WeatherServer : IDisposable
    {
        public readonly string Url;
        readonly Process process;

        public WeatherServer()
        {
            // Binding to port 0 makes the system pick a free port. The listener is stopped at once
            // so that the Python server can bind the same number.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Url = "http://127.0.0.1:" + port;
            process = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(TestSupport.RepoRoot, "stubs", "services", "weather_server.py") + "\" " + port) { UseShellExecute = false, RedirectStandardError = true });
            // Standard error is redirected and read with an empty handler, which discards the
            // server's output as it arrives.
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            // Polls up to 100 times, 100 ms apart, about ten seconds in all, and returns at the
            // first successful connection. If the server never answers, the constructor still
            // returns and the tests fail later on their requests.
            for (int i = 0; i < 100; i++)
                try { using (new TcpClient("127.0.0.1", port)) return; } catch (SocketException) { System.Threading.Thread.Sleep(100); }
        }

        public void Dispose() { process.Kill(); }
    }

    /// <summary>
    /// The class fixture shares one WeatherServer among all tests here. xUnit builds and disposes a
    /// new WeatherTests for each test, so every test gets its own connect and disconnect.
    /// </summary>
    public class WeatherTests : IClassFixture<WeatherServer>, IDisposable
    {
        readonly MainDialog dlg;

        public WeatherTests(WeatherServer server)
        {
            // The URLs are set before the window opens and again after it opens. Whatever opening
            // the window does to the parameters, the server's address is what holds when Connect
            // runs.
            Definitions.Instance.parameters.metarUrl = Definitions.Instance.parameters.timeUrl = server.Url;
            dlg = TestSupport.OpenMainWindow();
            Definitions.Instance.parameters.metarUrl = Definitions.Instance.parameters.timeUrl = server.Url;
            Definitions.Instance.Datasource = DATASOURCE.NONE;
            TestSupport.Connect(dlg);
            // These coordinates equal those of EHAM in the airport table, so EHAM is the closest
            // station in the tests below.
            dlg.userPosition = new GeoLocation(52.3086, 4.7639);
        }

        public void Dispose()
        {
            dlg.buttonDisconnect_Click(null, null);
        }

        void Set(string field, object value)
        {
            // Unlike TestSupport.Get, this looks only at MainDialog's own non-public instance
            // fields.
            typeof(MainDialog).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(dlg, value);
        }

        static string Xml(string metar)
        {
            // Wraps the METAR element in a response envelope with a single result, the shape that
            // NoaaClient.ReadMetars reads.
            return "<response version=\"1.2\"><data num_results=\"1\"><METAR>" + metar + "</METAR></data></response>";
        }

        // J25: METAR shows the stations near the user; Set weather sends the closest one's METAR; QNH feeds the profile.
        [Fact]
        public void MetarAndSetWeather_SendTheClosestStationsMetar()
        {
            // Answering OK closes the METAR window. The captions list shows that exactly one modal
            // window, titled METAR, opened.
            List<string> answered = TestSupport.Answer(DialogResult.OK, () => TestSupport.Call(dlg, "bMetar_Click", null, EventArgs.Empty));
            Assert.Equal(new[] { "METAR" }, answered);
            Assert.Equal(new[] { "EHAM", "EHKD", "EHLE", "EHRD" }, TestSupport.Get<Dictionary<string, Metar>>(dlg, "allMetars").Keys.OrderBy(k => k));

            TestSupport.Call(dlg, "bSetWeather_Click", null, EventArgs.Empty);
            Assert.Contains("WeatherSetModeGlobal()", SimWorld.Calls);
            // The wind group has a three-digit direction and a three-digit speed: 240 degrees at
            // 12 kt becomes 240012, with gusts to 22.
            Assert.Matches(@"^GLOB METAR \d{6}Z 240012G22KT.* -RA FEW015 BKN035 12/08 Q1009$", SimWorld.Weather);

            TestSupport.Get<NumericUpDown>(dlg, "nudQnH").Value = 1020;
            Assert.Equal(1020, Definitions.Instance.QNH);
            // QNH is set back to 1013 because Definitions is shared by all tests.
            TestSupport.Get<NumericUpDown>(dlg, "nudQnH").Value = 1013;
        }

        // J26: Set time sends the online UTC; the sim's reply and the online time show in the label.
        [Fact]
        public void SetTime_SetsTheSimClockToTheOnlineUtc()
        {
            TestSupport.Call(dlg, "GetCurrentTime");
            Assert.InRange(TestSupport.Get<DateTime>(dlg, "dateTimeUtc"), DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
            // 2024 is a leap year, so 5 March is day 31 + 29 + 5 = 65. That is the value the
            // ZULU_DAY_SET event must carry below.
            Set("dateTimeUtc", new DateTime(2024, 3, 5, 14, 37, 20, DateTimeKind.Utc));

            TestSupport.Call(dlg, "bSetTime_Click", null, EventArgs.Empty);
            foreach (string call in new[] { "ZULU_YEAR_SET, 2024", "ZULU_DAY_SET, 65", "ZULU_HOURS_SET, 14", "ZULU_MINUTES_SET, 37" })
                Assert.Contains("TransmitClientEvent(0, " + call + ", GROUP_TIME, DEFAULT)", SimWorld.Calls);
            Assert.Equal(2024, SimWorld.User.Number("ZULU YEAR"));
            Assert.Equal(65, SimWorld.User.Number("ZULU DAY OF YEAR"));

            TestSupport.Call(dlg, "WeatherTimeLoop");
            // The check divides simTime.time by 60 and compares it with 14 × 60 + 37 = 877 minutes
            // of the day. Pump keeps the message loop running until the sim's reply arrives.
            Assert.True(TestSupport.Pump(() => TestSupport.Get<MainDialog.timeStruct>(dlg, "simTime").time / 60 == 14 * 60 + 37));
            TestSupport.Call(dlg, "SetTimeLabel");
            Assert.Equal("14:37 / 14:37", TestSupport.Get<Label>(dlg, "lbTime").Text);
        }

        // With auto weather and auto time on, the loop refreshes both once per period.
        [Fact]
        public void AutoRefresh_SetsWeatherAndTimeOncePerPeriod()
        {
            foreach (string box in new[] { "cbAutoWeather", "cbAutoTime" })
            {
                TestSupport.Get<CheckBox>(dlg, box).Checked = true;
                // Setting Checked does not run the _Click handler, so the handler is called by
                // hand to switch auto refresh on.
                TestSupport.Call(dlg, box + "_Click", null, EventArgs.Empty);
            }
            Assert.True(Definitions.Instance.AutoRefreshWeather && Definitions.Instance.AutoRefreshTime);
            Set("lastMetar", DateTime.Now.AddMinutes(-1));
            Set("lastTimeSet", DateTime.Now.AddMinutes(-16));
            // The call list is cleared so that only the loop's own requests are counted.
            SimWorld.Calls.Clear();

            TestSupport.Call(dlg, "WeatherTimeLoop");
            TestSupport.Call(dlg, "WeatherTimeLoop");
            // Two loop calls in a row must give exactly one observation and one minute set, so
            // calling the loop again at once repeats no refresh.
            Assert.Single(SimWorld.Calls, c => c.StartsWith("WeatherSetObservation("));
            Assert.Single(SimWorld.Calls, c => c.Contains("ZULU_MINUTES_SET"));
            foreach (string box in new[] { "cbAutoWeather", "cbAutoTime" })
            {
                // Both boxes are switched off again, because the auto refresh flags live in the
                // shared Definitions.
                TestSupport.Get<CheckBox>(dlg, box).Checked = false;
                TestSupport.Call(dlg, box + "_Click", null, EventArgs.Empty);
            }
        }

        // Without an answer from the service the METARs held are used; with none, nothing is sent.
        [Fact]
        public void SetWeather_ServiceDown_UsesTheMetarsHeld()
        {
            Dictionary<string, Metar> metars = TestSupport.Get<Dictionary<string, Metar>>(dlg, "allMetars");
            metars.Clear();
            // The METAR service gives no answer at this address. The next test's constructor sets
            // the server's address again.
            Definitions.Instance.parameters.metarUrl = "http://127.0.0.1:1";
            SimWorld.Calls.Clear();
            TestSupport.Call(dlg, "bSetWeather_Click", null, EventArgs.Empty);
            // With the held METARs cleared and no answer from the service, nothing is sent.
            Assert.DoesNotContain(SimWorld.Calls, c => c.StartsWith("WeatherSetObservation("));

            metars["EHRD"] = new Metar { station = "EHRD", latitude = 51.9569, longitude = 4.4372, raw = "EHRD", zuluObservationTime = "051425Z", qnh = 1010 };
            TestSupport.Call(dlg, "bSetWeather_Click", null, EventArgs.Empty);
            Assert.Matches("^GLOB METAR 051425Z .*Q1010$", SimWorld.Weather);
        }

        [Fact]
        public void ReadMetars_FillsMetarFromTheServiceAnswer()
        {
            // Worked values for this input: -0.6 °C rounds to -1. 29.80 inHg × 33.8639 ≈ 1009.1
            // becomes Q1009. The -3.0 m elevation becomes -3. Each sky_condition attribute pair
            // becomes one layer.
            Metar m = new NoaaClient().ReadMetars(Xml("<raw_text>EHAM 051425Z 24012G22KT 7000 -RA BR FEW015 BKN035 M01/M03 Q1009</raw_text>"
                + "<station_id>EHAM</station_id><observation_time>2024-03-05T14:25:00Z</observation_time><latitude>52.3086</latitude><longitude>4.7639</longitude>"
                + "<temp_c>-0.6</temp_c><dewpoint_c>-3.0</dewpoint_c><wind_dir_degrees>240</wind_dir_degrees><wind_speed_kt>12</wind_speed_kt><wind_gust_kt>22</wind_gust_kt>"
                + "<visibility_statute_mi>4.35</visibility_statute_mi><altim_in_hg>29.80</altim_in_hg><wx_string>-RA BR</wx_string>"
                + "<sky_condition sky_cover=\"FEW\" cloud_base_ft_agl=\"1500\"/><sky_condition sky_cover=\"BKN\" cloud_base_ft_agl=\"3500\"/><elevation_m>-3.0</elevation_m>")).Single();
            Assert.Equal(new object[] { "EHAM", "051425Z", 52.3086, 4.7639, -1, -3, 240, 12, 22, 4.35, 1009, "-RA BR", -3 },
                new object[] { m.station, m.zuluObservationTime, m.latitude, m.longitude, m.temp, m.dewpoint, m.winddir, m.windspeed, m.windgust, m.visibility, m.qnh, m.wxstring, m.elevation_m });
            Assert.Equal(new[] { "FEW 1500", "BKN 3500" }, m.skyConditions.Select(s => s.skyCover + " " + s.cloudBaseFt));
            Assert.StartsWith("EHAM 051425Z", m.raw);
        }

        // Absent gust and weather stay empty, and a cover without a base (CAVOK, CLR) is no layer.
        [Fact]
        public void ReadMetars_MissingFieldsAndBaselessCover()
        {
            Metar m = new NoaaClient().ReadMetars(Xml("<raw_text>EHEH 051425Z 23007KT CAVOK 14/07 Q1011</raw_text><station_id>EHEH</station_id>"
                + "<observation_time>2024-03-05T14:25:00Z</observation_time><wind_speed_kt>7</wind_speed_kt><sky_condition sky_cover=\"CAVOK\"/>")).Single();
            // A missing gust reads as 0, but a missing wx_string stays null rather than empty.
            Assert.Equal(0, m.windgust);
            Assert.Null(m.wxstring);
            Assert.Empty(m.skyConditions);
        }

        [Fact]
        public void GetSimMetar_StationWithLayers()
        {
            // The station sits at 100 m elevation. Temperature -5 with dewpoint 3 must print as
            // -05/03, and QNH 998 as Q0998.
            Metar m = new Metar { station = "EHAM", raw = "EHAM 051425Z ...", zuluObservationTime = "051425Z", winddir = 240, windspeed = 12, windgust = 22,
                visibility = 4.35, wxstring = "-RA BR", elevation_m = 100, temp = -5, dewpoint = 3, qnh = 998 };
            m.skyConditions.Add(new SkyCondition { skyCover = "FEW", cloudBaseFt = 1500 });
            m.skyConditions.Add(new SkyCondition { skyCover = "BKN", cloudBaseFt = 3500 });
            // Gusts leave out calm surface turbulence and gradual shear; cloud bases are raised by the
            // station's 100 m; only the first weather group is kept.
            Assert.Matches(@"^EHAM METAR 051425Z 240012G22KT&D1000[OMHS][MSI] (\d{6}G\d+KT&A\d{4}[NOMHS][GMSI] )+\d{3}V\d{3} 7001M&B0001&D\d{4}( \d\dKM&B\d{4}&D\d{4})* -RA FEW018 BKN038 -05/03 Q0998$",
                m.GetSimMetar(false));
            // Passing true replaces the station name with GLOB, the form that Set weather sends in
            // global mode.
            Assert.StartsWith("GLOB METAR 051425Z ", m.GetSimMetar(true));
        }
    }
}
