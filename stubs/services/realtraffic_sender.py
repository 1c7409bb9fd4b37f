#!/usr/bin/env python3
"""Stand-in for the RealTraffic desktop application, which cannot run here: plays the flights of
flights.csv (moved as traffic_server.py moves them) as its AITFC traffic broadcasts, one flight per
UDP datagram, every 2 seconds, to BellaRia's RealTraffic port.
Usage: python3 realtraffic_sender.py PORT [HOST]  (HOST defaults to 127.0.0.1)"""
import socket, sys, time
from traffic_server import flights

sock = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
sock.setsockopt(socket.SOL_SOCKET, socket.SO_BROADCAST, 1)
target = (sys.argv[2] if len(sys.argv) > 2 else '127.0.0.1', int(sys.argv[1]))
while True:
    for f in flights():
        sock.sendto(('AITFC,%d,%.5f,%.5f,%d,%d,%d,%d,%d,%s,%s,%s,%s,%s,%d' % (
            int(f['icao24'], 16), f['lat'], f['lon'], f['alt_ft'], f['vs_fpm'], f['alt_ft'] > 0, f['heading'],
            f['speed_kn'], f['callsign'], f['type'], f['reg'], f['from'], f['to'], time.time())).encode(), target)
    time.sleep(2)
