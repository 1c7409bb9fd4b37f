#!/usr/bin/env python3
"""Stand-in for the online weather and time services (python3 stdlib, 127.0.0.1 only).

Replaces the aviationweather.gov METAR data server that NoaaClient asks:
  GET ...?dataSource=metars&requestType=retrieve&format=xml&radialDistance=<miles>;<lon>,<lat>
answers, in the data server's XML form, the latest METAR of every station of
weather_stations.csv (beside this file) within the radius, nearest first, observed at the last
half hour less five minutes. Every other request (the time client's) gets 200 with the `Date`
header of this machine's clock, as the web server behind the profile's time address would.
Usage: python3 weather_server.py PORT
"""
import csv
import math
import os
import sys
import xml.etree.ElementTree as ET
from datetime import datetime, timedelta, timezone
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "weather_stations.csv")


def stations():
    with open(DATA, newline="") as f:
        return list(csv.DictReader(line for line in f if not line.startswith("#")))


def miles(lat1, lon1, lat2, lon2):
    p1, p2, dl = math.radians(lat1), math.radians(lat2), math.radians(lon2 - lon1)
    a = math.sin((p2 - p1) / 2) ** 2 + math.cos(p1) * math.cos(p2) * math.sin(dl / 2) ** 2
    return 2 * 3958.8 * math.asin(min(1, math.sqrt(a)))


def raw_text(s, obs):
    t = lambda v: ("M%02d" % -int(v)) if int(v) < 0 else "%02d" % int(v)
    gust = "G%02d" % int(s["wind_gust_kt"]) if int(s["wind_gust_kt"]) else ""
    parts = [s["station_id"], obs.strftime("%d%H%MZ"), "%03d%02d%sKT" % (int(s["wind_dir"]), int(s["wind_speed_kt"]), gust)]
    if s["sky"] == "CAVOK":
        parts.append("CAVOK")
    else:
        vis = float(s["visibility_mi"])
        parts.append("9999" if vis >= 6.2 else "%04d" % (round(vis * 16.0934) * 100))
        parts += s["wx_string"].split()
        parts += ["%s%03d" % (c, int(b) // 100) for c, b in (l.split(":") for l in s["sky"].split())]
    parts += [t(s["temp_c"]) + "/" + t(s["dewpoint_c"]), "Q%d" % int(s["qnh_hpa"])]
    return " ".join(parts)


def metars(radius, lon, lat):
    now = datetime.now(timezone.utc)
    obs = now.replace(minute=now.minute // 30 * 30, second=0, microsecond=0) - timedelta(minutes=5)
    found = sorted((miles(lat, lon, float(s["latitude"]), float(s["longitude"])), s["station_id"], s) for s in stations())
    found = [s for d, _, s in found if d <= radius]
    root = ET.Element("response", version="1.2")
    ET.SubElement(root, "data_source", name="metars")
    ET.SubElement(root, "request", type="retrieve")
    ET.SubElement(root, "errors")
    ET.SubElement(root, "warnings")
    data = ET.SubElement(root, "data", num_results=str(len(found)))
    for s in found:
        m = ET.SubElement(data, "METAR")
        fields = [("raw_text", raw_text(s, obs)), ("station_id", s["station_id"]),
                  ("observation_time", obs.strftime("%Y-%m-%dT%H:%M:%SZ")),
                  ("latitude", s["latitude"]), ("longitude", s["longitude"]),
                  ("temp_c", "%.1f" % float(s["temp_c"])), ("dewpoint_c", "%.1f" % float(s["dewpoint_c"])),
                  ("wind_dir_degrees", s["wind_dir"]), ("wind_speed_kt", s["wind_speed_kt"]),
                  ("wind_gust_kt", s["wind_gust_kt"] if int(s["wind_gust_kt"]) else None),
                  ("visibility_statute_mi", s["visibility_mi"]),
                  ("altim_in_hg", "%.2f" % (int(s["qnh_hpa"]) / 33.8639)),
                  ("wx_string", s["wx_string"] or None)]
        for name, value in fields:
            if value is not None:
                ET.SubElement(m, name).text = value
        for layer in s["sky"].split():
            cover, _, base = layer.partition(":")
            ET.SubElement(m, "sky_condition", sky_cover=cover, **({"cloud_base_ft_agl": base} if base else {}))
        ET.SubElement(m, "metar_type").text = "METAR"
        ET.SubElement(m, "elevation_m").text = "%.1f" % float(s["elevation_m"])
    return b'<?xml version="1.0" encoding="UTF-8"?>\n' + ET.tostring(root)


class Handler(BaseHTTPRequestHandler):
    def answer(self, body):
        q = parse_qs(urlparse(self.path).query)
        status, kind = 200, "text/plain"
        if q.get("dataSource", [""])[0].lower() == "metars":
            try:
                radius, point = q["radialDistance"][0].split(";")
                lon, lat = (float(v) for v in point.split(","))
                text, kind = metars(float(radius), lon, lat), "text/xml"
            except (KeyError, ValueError):
                status, text = 400, b"radialDistance=<miles>;<lon>,<lat> expected\n"
        else:
            text = b"ok\n"
        self.send_response(status)   # also sends the Date header the time client reads
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(text)))
        self.end_headers()
        if body:
            self.wfile.write(text)

    def do_GET(self):
        self.answer(True)

    def do_HEAD(self):
        self.answer(False)


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
