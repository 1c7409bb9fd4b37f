#!/usr/bin/env python3
"""Stand-in scenery generator: writes the simulator's scenery files (.bgl) that cannot be had here,
in the layout the program's BGL readers (src/Bgl) read, from a readable description (*.txt beside
this script; see EHAM.txt for the lines). Usage: bglgen.py [description.txt output.bgl]
Without arguments it rebuilds both stand-in files under stubs/sim."""
import os, struct, sys

HERE = os.path.dirname(os.path.abspath(__file__))
SIM = os.path.join(HERE, "..", "sim")
DEFAULT = [("EHAM.txt", "Addons/Schiphol/EHAM/scenery/EHAM.bgl"), ("World.txt", "Scenery/World/scenery/world.bgl")]
COM = {"ATIS": 1, "UNICOM": 3, "GROUND": 5, "TOWER": 6, "CLEARANCE": 7, "APPROACH": 8, "DEPARTURE": 9}
GATETYPE = {"RAMP_GA": 1, "RAMP_GA_SMALL": 2, "RAMP_GA_MEDIUM": 3, "RAMP_GA_LARGE": 4, "RAMP_CARGO": 5,
            "RAMP_MIL_CARGO": 6, "RAMP_MIL_COMBAT": 7, "GATE_SMALL": 8, "GATE_MEDIUM": 9, "GATE_HEAVY": 10}
PATHTYPE = {"TAXI": 1, "RUNWAY": 2, "PARKING": 3, "PATH": 4, "CLOSED": 5, "VEHICLE": 6}
DESIG = {"": 0, "L": 1, "R": 2, "C": 3}


def lon(v): return round((float(v) + 180.0) * 0x30000 * 0x1000 / 360.0)
def lat(v): return round((90.0 - float(v)) * 0x20000 * 0x1000 / 180.0)
def mm(feet): return round(float(feet) * 0.3048 * 1000)


def ident(s):
    """Base-38 packed name (space 0, digits 2-11, letters 12-37)."""
    v = 0
    for ch in s:
        v = v * 38 + (0 if ch == " " else ord(ch) - 46 if ch.isdigit() else ord(ch) - 53)
    return v


def rec(rid, body):
    return struct.pack("<hI", rid, 6 + len(body)) + body


def text(s, pad=4):
    b = s.encode("ascii") + b"\0"
    return b + b"\0" * (-len(b) % pad)


def runway_id(s):
    num = s.rstrip("LRC")
    return int(num), DESIG[s[len(num):]]


def airport(a):
    ch = b""
    if a["name"]:
        ch += rec(0x19, text(a["name"]))
    for r in a["runways"]:
        n, d = runway_id(r[0])
        ch += rec(0x04, struct.pack("<hBB10xiiifff4xh2x", 0, n, d, lon(r[2]), lat(r[1]), mm(r[3]),
                                    float(r[4]), float(r[5]), float(r[6]), 0))
    for c in a["coms"]:
        ch += rec(0x12, struct.pack("<hi", COM[c[0]], round(float(c[1]) * 1000000)) + text(" ".join(c[2:])))
    for h in a["helipads"]:
        ch += rec(0x26, struct.pack("<6xiiifff", lon(h[1]), lat(h[0]), mm(h[2]), float(h[3]), float(h[4]), float(h[5])))
    if a["points"]:
        ch += rec(0x1a, struct.pack("<h", len(a["points"])) + b"".join(
            struct.pack("<BBxxii", 2 if p[3] == "HOLD" else 1, 0, lon(p[2]), lat(p[1])) for p in a["points"]))
    if a["parkings"]:
        body = struct.pack("<h", len(a["parkings"]))
        for p in a["parkings"]:
            codes = p[7].split("|") if len(p) > 7 else []
            name = 12 + ord(p[0][5]) - 65 if p[0].startswith("GATE_") else {"NONE": 0, "PARKING": 1, "GATE": 10}[p[0]]
            body += struct.pack("<Iffffffii", name | GATETYPE[p[2]] << 8 | int(p[1]) << 12 | len(codes) << 24,
                                float(p[6]), float(p[5]), 0, 0, 0, 0, lon(p[4]), lat(p[3]))
            body += b"".join(c.encode("ascii").ljust(4, b"\0") for c in codes)
        ch += rec(0x3d, body)
    if a["names"]:
        ch += struct.pack("<hIh", 0x1d, 8 + 8 * len(a["names"]), len(a["names"])) + b"".join(
            n.encode("ascii").ljust(8, b"\0") for n in a["names"])
    if a["paths"]:
        pts = [p[0] for p in a["points"]]
        parks = [p[0] + p[1] for p in a["parkings"]]
        body = struct.pack("<h", len(a["paths"]))
        for t, name, s, e, w in a["paths"]:
            if t == "RUNWAY":
                idx, des = runway_id(name)
            else:
                idx, des = (a["names"].index(name) if name in a["names"] else 0), 0
            end = parks.index(e) if t == "PARKING" else pts.index(e)
            body += struct.pack("<hhBBxxfI4x", pts.index(s), end | des << 12, PATHTYPE[t], idx, float(w), 0)
        ch += rec(0x1c, body)
    head = struct.pack("<hIBBBBBBiiIiiifiiIBBh", 0x3c, 56 + len(ch), len(a["runways"]), len(a["coms"]), 0, 0, 0,
                       len(a["helipads"]), lon(a["lon"]), lat(a["lat"]), mm(a["alt"]) & 0xFFFFFFFF,
                       lon(a["lon"]), lat(a["lat"]), mm(a["alt"]), float(a["magvar"]),
                       ident(a["icao"]) << 5, ident(a["region"]) << 5, 0, 0, 0, 0)
    return head + ch


def waypoint(w):
    routes = b""
    for r in w[4:]:
        aw, prev, nxt = r.split(":")
        routes += struct.pack("<B8sIIfIIf", 2, aw.encode("ascii"), ident(nxt.strip("-")) << 5, 0, 0,
                              ident(prev.strip("-")) << 5, 0, 0)
    return rec(0x22, struct.pack("<BBiifIi", 1, len(w) - 4, lon(w[3]), lat(w[2]), 0, ident(w[0]) << 5,
                                 ident(w[1])) + routes)


def read(path):
    airports, waypoints = [], []
    for line in open(path):
        f = line.split("#")[0].split()
        if not f:
            continue
        k, f = f[0], f[1:]
        if k == "AIRPORT":
            a = dict(icao=f[0], region=f[1], lat=f[2], lon=f[3], alt=f[4], magvar=f[5], name="", runways=[],
                     coms=[], helipads=[], points=[], parkings=[], names=[], paths=[])
            airports.append(a)
        elif k == "NAME":
            a["name"] = " ".join(f)
        elif k == "WAYPOINT":
            waypoints.append(f)
        else:
            {"RUNWAY": a["runways"], "COM": a["coms"], "HELIPAD": a["helipads"], "POINT": a["points"],
             "PARKING": a["parkings"], "TAXINAME": a["names"], "PATH": a["paths"]}[k].append(
                f[0] if k == "TAXINAME" else f)
    return [r for r in (map(airport, airports)) if r], [waypoint(w) for w in waypoints]


def write(src, dst):
    sections = [(t, recs) for t, recs in zip((0x03, 0x22), read(src)) if recs]
    data_at = 56 + 20 * len(sections) + 16 * len(sections)
    table, subs, data = b"", b"", b""
    for i, (t, recs) in enumerate(sections):
        blob = b"".join(recs)
        table += struct.pack("<IIIII", t, 0, 1, 56 + 20 * len(sections) + 16 * i, 16)
        subs += struct.pack("<IIIi", 0, len(recs), data_at + len(data), len(blob))
        data += blob
    head = struct.pack("<IIIIII32x", 0x19920201, 56, 0, 0, 0x08051803, len(sections))
    os.makedirs(os.path.dirname(dst), exist_ok=True)
    with open(dst, "wb") as out:
        out.write(head + table + subs + data)


if __name__ == "__main__":
    jobs = [sys.argv[1:3]] if len(sys.argv) > 2 else [(os.path.join(HERE, s), os.path.join(SIM, d)) for s, d in DEFAULT]
    for src, dst in jobs:
        write(src, dst)
        print("wrote", os.path.normpath(dst))
