#!/usr/bin/env python3
"""Stand-in for the online traffic services that BellaRia's feed clients ask, which cannot be reached
here: the OpenSky Network REST API (/api/states/all in a bounding box), FlightAware FlightXML2 JSON
(SearchCount and Search with a -latlong box, HTTP basic authentication) and the ADS-B Exchange
VirtualRadar lookup by callsign (/VirtualRadar/AircraftList.json?fCallQ=). Every answer comes from
flights.csv, each flight moved along its heading and climb since the start (repeating every 5 min).
Usage: python3 traffic_server.py PORT [FLIGHTAWARE_USER:APIKEY]  (listens on 127.0.0.1 only)"""
import base64, csv, json, math, os, re, sys, time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlparse, parse_qs

START = time.time()
DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), 'flights.csv')


def flights():
    """The flights of the data file where they are now."""
    t = (time.time() - START) % 300
    with open(DATA) as f:
        for fl in csv.DictReader(f):
            for k in ('lat', 'lon', 'alt_ft', 'heading', 'speed_kn', 'vs_fpm'):
                fl[k] = float(fl[k])
            d = fl['speed_kn'] * t / 3600 / 60
            fl['lat'] += d * math.cos(math.radians(fl['heading']))
            fl['lon'] += d * math.sin(math.radians(fl['heading'])) / math.cos(math.radians(fl['lat']))
            fl['alt_ft'] = max(0.0, fl['alt_ft'] + fl['vs_fpm'] * t / 60)
            yield fl


def in_box(fl, south, west, north, east):
    return south <= fl['lat'] <= north and west <= fl['lon'] <= east


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        q = {k: v[0] for k, v in parse_qs(url.query).items()}
        now = int(time.time())
        if url.path == '/api/states/all':
            box = [float(q[k]) for k in ('lamin', 'lomin', 'lamax', 'lomax')]
            states = [[f['icao24'], f['callsign'].ljust(8), '', now, now, f['lon'], f['lat'], f['alt_ft'] * 0.3048,
                       f['alt_ft'] == 0, f['speed_kn'] / 1.94384, f['heading'], f['vs_fpm'] * 0.3048 / 60, None,
                       f['alt_ft'] * 0.3048, None, False, 0] for f in flights() if in_box(f, *box)]
            return self.reply({'time': now, 'states': states})
        if url.path.startswith('/json/FlightXML2/'):
            account = sys.argv[2] if len(sys.argv) > 2 else 'bellaria:demo-key'
            if self.headers.get('Authorization') != 'Basic ' + base64.b64encode(account.encode()).decode():
                self.send_response(401)
                self.send_header('WWW-Authenticate', 'Basic realm="FlightXML2"')
                self.end_headers()
                return
            box = [float(x) for x in re.search(r'-latlong\s+"([^"]+)"', q.get('query', '')).group(1).split()]
            found = [f for f in flights() if in_box(f, *box)]
            if url.path.endswith('/SearchCount'):
                return self.reply({'SearchCountResult': len(found)})
            offset, many = int(q.get('offset', 0)), int(q.get('howMany', 15))
            page = [{'faFlightID': '%s-%d-airline-%s' % (f['callsign'], START, f['icao24']), 'ident': f['callsign'],
                     'type': f['type'], 'origin': f['from'], 'destination': f['to'], 'timestamp': now,
                     'latitude': f['lat'], 'longitude': f['lon'], 'altitude': int(f['alt_ft'] / 100),
                     'groundspeed': int(f['speed_kn']), 'heading': int(f['heading']),
                     'altitudeChange': 'C' if f['vs_fpm'] > 0 else 'D' if f['vs_fpm'] < 0 else '-'}
                    for f in found[offset:offset + many]]
            return self.reply({'SearchResult': {'next_offset': offset + many if offset + many < len(found) else -1,
                                                'aircraft': page}})
        if url.path == '/VirtualRadar/AircraftList.json':
            call, all_fl = q.get('fCallQ', '').upper(), list(flights())
            ac = [{'Icao': f['icao24'].upper(), 'Call': f['callsign'], 'Reg': f['reg'], 'Type': f['type'],
                   'From': f['from'], 'To': f['to'], 'Lat': f['lat'], 'Long': f['lon'], 'Alt': int(f['alt_ft']),
                   'Trak': f['heading'], 'Spd': f['speed_kn'], 'Vsi': f['vs_fpm'], 'Gnd': f['alt_ft'] == 0}
                  for f in all_fl if call in f['callsign'].upper()]
            return self.reply({'lastDv': now * 1000, 'totalAc': len(all_fl), 'src': 1, 'showSil': False,
                               'showFlg': False, 'showPic': False, 'flgW': 85, 'flgH': 20, 'shtTrlSec': 60,
                               'stm': now * 1000, 'acList': ac, 'feeds': [], 'srcFeed': 1, 'configChanged': False})
        self.send_error(404)

    def reply(self, obj):
        body = json.dumps(obj).encode()
        self.send_response(200)
        self.send_header('Content-Type', 'application/json')
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
