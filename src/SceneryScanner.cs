/*
 * Rebuilds the airport and airway tables when the dialog appears. Shown starts the background
 * worker, whose DoWork clears both databases, reads every BGL file of the qualifying areas, writes
 * each new airport through AddAirport and gathers the waypoints, then hands them to AddAirways for
 * storage and numbering. Progress goes out once per area and is shown on the UI thread. The form
 * refuses to close while the worker runs, and the completed handler logs any error and then closes
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaRia.Bgl;
using BellaRia.Database;

namespace BellaRia
{
    /// <summary>
    /// Fills the airport and airway tables from every BGL file of the active scenery areas. Areas
    /// are read highest layer first, so an airport or waypoint found again in a lower layer is
    /// skipped. Closes itself when done.
    /// </summary>
    public partial class SceneryScanner : Form
    {
        private Definitions profile = Definitions.Instance;

        public SceneryScanner()
        {
            InitializeComponent();
        }

        private void SceneryScanner_Shown(object sender, EventArgs e)
        {
            // Starting the worker on Shown lets the window appear before the scan runs.
            worker.RunWorkerAsync();
        }

        private void SceneryScanner_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Refusing to close while the worker is busy keeps the controls that the progress
            // handler writes to alive; IsBusy is already false by the time RunWorkerCompleted
            // calls Close.
            e.Cancel = worker.IsBusy;
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            SceneryFinder finder = new SceneryFinder();
            finder.ReadSceneryCfgs();
            List<SceneryElement> areas = finder.sections.FindAll(s => s.Active && s.IsSceneryPathOK(finder.PathToSimulator));
            HashSet<string> airports = new HashSet<string>();
            // Keyed on ident and region joined together, so ident AB with region CD gives the key
            // ABCD; the first area that holds a key wins.
            Dictionary<string, WayPointSubSection> waypoints = new Dictionary<string, WayPointSubSection>();
            int runways = 0;
            profile.rwDB.ClearDatabase();
            profile.routeDB.ClearDatabase();
            for (int i = 0; i < areas.Count; i++)
            {
                string dir = Path.Combine(areas[i].sceneryPath, "scenery");
                // Uses the area's scenery subfolder when it exists, otherwise the area folder
                // itself; GetFiles with a search pattern looks only in that one folder.
                foreach (string file in Directory.GetFiles(Directory.Exists(dir) ? dir : areas[i].sceneryPath, "*.bgl"))
                {
                    // Each file gets one rwDB transaction, which is committed after all of its
                    // records are written.
                    profile.rwDB.BeginTransaction();
                    using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                        foreach (SubSectionData data in new Header(fs).sections.SelectMany(s => s.subSections).SelectMany(s => s.subSectionData))
                        {
                            AirportSubSection ap = data as AirportSubSection;
                            WayPointSubSection wp = data as WayPointSubSection;
                            // HashSet.Add returns false for an ICAO already seen, so only the
                            // first copy of an airport is written.
                            if (ap != null && airports.Add(ap.icao))
                                runways += AddAirport(ap);
                            if (wp != null && !waypoints.ContainsKey(wp.ident + wp.region))
                                waypoints.Add(wp.ident + wp.region, wp);
                        }
                    profile.rwDB.CommitTransaction();
                }
                // The percentage uses integer math after multiplying: area 1 of 3 reports 100 * 1
                // / 3 = 33, and the last area always reports 100. With no areas the loop body
                // never runs, so nothing is divided.
                worker.ReportProgress(100 * (i + 1) / areas.Count, new ProgressReport(airports.Count, runways, waypoints.Count));
            }
            AddAirways(waypoints.Values);
        }

        /// <summary>
        /// Writes one airport with all its parts and returns its number of runways. Each open runway
        /// gives a row per end: both rows keep the runway's rwid, and the far end carries its own
        /// number, so RwId names each end.
        /// </summary>
        private int AddAirport(AirportSubSection ap)
        {
            // Closed runways count nowhere: not in the rows, not in the longest length and not in
            // the returned count.
            List<RunwaySubSection> runways = ap.runways.FindAll(r => !r.closed);
            List<TaxiwayParking> parkings = ap.parkings.SelectMany(p => p.parkings).ToList();
            // rwlength is the longest open runway truncated to int, or 0 when none is open. Any
            // non-MIL gate type marks the airport civilian and any MIL one marks it military, so
            // an airport can be both, or neither when it has no parkings.
            profile.rwDB.AddAirport(new AirportInformation { icao = ap.icao, latitude = ap.latitude, longitude = ap.longitude, altitude = ap.altitude,
                rwlength = runways.Count > 0 ? (int)runways.Max(r => r.length) : 0, numpark = ap.GetNumberOfParkings(),
                civillian = parkings.Exists(p => !p.GateType.Contains("MIL")), military = parkings.Exists(p => p.GateType.Contains("MIL")) });
            foreach (RunwaySubSection rw in runways)
            {
                profile.rwDB.AddRunway(new RunwayInformation { icao = ap.icao, latitude = rw.startPoint.Latitude, longitude = rw.startPoint.Longitude, altitude = rw.startPoint.Altitude,
                    heading = rw.direction, length = rw.length, width = rw.width, rwnum = rw.rwnum, rwid = rw.rwid });
                // The reciprocal number keeps the last two digits, then adds 18, wrapping within 1
                // to 36. For example, 9 gives (9 + 17) % 36 + 1 = 27, 27 gives 9, and 18 gives 36.
                profile.rwDB.AddRunway(new RunwayInformation { icao = ap.icao, latitude = rw.endPoint.Latitude, longitude = rw.endPoint.Longitude, altitude = rw.endPoint.Altitude,
                    heading = rw.reverese, length = rw.length, width = rw.width, rwnum = (rw.rwnum % 100 + 17) % 36 + 1, rwid = rw.rwid });
            }
            foreach (HelipadSubSection h in ap.helipads)
                profile.rwDB.AddHelipad(new HelipadInformation { icao = ap.icao, latitude = h.location.Latitude, longitude = h.location.Longitude, altitude = h.location.Altitude, heading = h.heading });
            foreach (TaxiwayParking p in parkings)
                profile.rwDB.AddGateinformation(new GateInformation { icao = ap.icao, index = p.index, latitude = p.latitude, longitude = p.longitude, heading = p.heading, radius = p.radius,
                    teeOffset_1 = p.teeOffset_1, teeOffset_2 = p.teeOffset_2, teeOffset_3 = p.teeOffset_3, teeOffset_4 = p.teeOffset_4,
                    description = p.GateName, airlineCodes = string.Join("|", p.icaoCodes), parkingType = p.GateType });
            foreach (TaxiwayPoint t in ap.taxiPoints.SelectMany(s => s.points))
                profile.rwDB.AddTaxiPoint(new TaxiPointInformation { icao = ap.icao, index = t.index, latitude = t.latitude, longitude = t.longitude, flag = t.flag, type = t.type });
            // A runway path (type 2) holds its runway number where other paths hold their name index.
            foreach (TaxiwayPath t in ap.taxiPaths.SelectMany(s => s.paths))
                profile.rwDB.AddTaxiLink(new TaxiLinkInformation { icao = ap.icao, sourceindex = t.startIndex, targetindex = t.endIndex, type = t.type, rwnum = t.type == 2 ? t.rwIndex : 0,
                    taxiWayName = t.type != 2 && ap.taxiNames != null && t.rwIndex < ap.taxiNames.names.Count ? ap.taxiNames.names[t.rwIndex] : "" });
            foreach (ComSubSection c in ap.comFreqs)
                profile.rwDB.AddComRadio(new ComRadioInformation { icao = ap.icao, frequency = c.frequency, type = c.type, name = c.name });
            // Returns a count of runways, not rows, since each open runway wrote two rows.
            return runways.Count;
        }

        /// <summary>
        /// Stores one row per waypoint and airway, then numbers each airway by walking its next links
        /// from a point without predecessor; a further chain of the same name becomes NAME_2 and so
        /// on. The routing graph is built from the result.
        /// </summary>
        private void AddAirways(IEnumerable<WayPointSubSection> points)
        {
            // Builds one Waypoint per point and route, so a point on three airways gives three
            // rows with the same position.
            List<Waypoint> all = points.SelectMany(p => p.routes.Select(r => new Waypoint { airway = r.routeIdent, pointname = p.ident, pointRegion = p.region,
                latitude = p.latitude, longitude = p.longitude, previous = r.previousIdent, next = r.nextIdent })).ToList();
            if (all.Count == 0)
                return;
            profile.rwDB.BeginTransaction();
            all.ForEach(profile.routeDB.InsertWaypoint);
            foreach (IGrouping<string, Waypoint> airway in all.GroupBy(w => w.airway))
            {
                Waypoint wp;
                // A chain starts at the first unvisited point whose previous names no point of
                // this airway. If every unvisited point has such a predecessor, as in a loop, any
                // unvisited point starts the chain. For example, P1 to P2 plus Q1 to Q2 give chain
                // 1 from P1 and chain 2 from Q1 when P1 comes first.
                for (int chain = 1; (wp = airway.FirstOrDefault(w => !w.visited && !airway.Any(v => v.pointname == w.previous)) ?? airway.FirstOrDefault(w => !w.visited)) != null; chain++)
                    for (int seq = 1; wp != null && !wp.visited; seq++)
                    {
                        // The point is marked before the walk moves on, so a next link back into
                        // visited points ends the walk instead of cycling.
                        wp.visited = true;
                        profile.routeDB.UpdateWaypointSequence(airway.Key, wp.pointname, wp.latitude, wp.longitude, chain == 1 ? airway.Key : airway.Key + "_" + chain, seq);
                        // Links are followed by name only and take the first match; a next that
                        // names no point of this airway yields null, which ends the chain.
                        wp = airway.FirstOrDefault(w => w.pointname == wp.next);
                    }
            }
            new MapFactory().GenerateJetwayMap();
            profile.rwDB.CommitTransaction();
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressReport report = (ProgressReport)e.UserState;
            // This handler runs on the UI thread, so the controls are set directly from the
            // report.
            progressBar.Value = e.ProgressPercentage;
            lbAirports.Text = "" + report.numberOfApts;
            lbRunways.Text = "" + report.numberOfRwys;
            lbWaypoints.Text = "" + report.numberOfWps;
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in DoWork arrives in Error; only its message is logged, and the
            // form closes either way.
            if (e.Error != null)
                profile.logIt("Scenery scan failed: " + e.Error.Message);
            Close();
        }
    }
}
