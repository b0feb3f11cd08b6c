#!/usr/bin/env python3
"""Makes the small GNSS files of the BriveLio job tests from a made-up GPS constellation.

A station at 30.5 N 114.3 E, 45 m, observes the visible satellites of 24 Keplerian orbits for
40 epochs of 30 s (2024-01-01 01:00:00 GPS time). Ranges follow the public broadcast-orbit
formulas (light time, Earth rotation, satellite clock with the relativistic term, a plain
troposphere of 2.3 m / sin(elevation)); no ionosphere. One satellite (SLIP_PRN) jumps 100
cycles on L1 at epoch 20 (flagged lost lock), one (MP_PRN) has 1 m of code multipath on C1/P2.
The RTCM 3 stream (and the HCN file) misses GAP_PRN in epochs 30-32.
The broadcast orbits are rounded to the RTCM 1019 resolution, so all files hold the same orbits.

Files written beside this script:
  site0010.24o / site0010.24p   RINEX 3.02 observation + mixed navigation
  site0020.24o / site0020.24n   RINEX 2.11 observation + GPS navigation
  site0030.rtcm3                RTCM 3 stream: 1005 station, 1019 orbits, 1004 epochs
  site0040.HCN                  HCN file, version 85: text header, NUL, the same RTCM 3 stream
The headers of the observation files carry a position about 1 km off the true one.
"""
import math, os

GM = 3.986005e14
OMEGA_E = 7.2921151467e-5
C = 299792458.0
F1, F2 = 1575.42e6, 1227.60e6
LAM1, LAM2 = C / F1, C / F2
WEEK = 2295                       # 2024-01-01 is Monday of GPS week 2295
SOW0 = 86400.0 + 3600.0           # 01:00:00
TOE = 93600.0
NEPOCH, INTERVAL = 40, 30.0
SLIP_PRN, SLIP_EPOCH, SLIP_CYCLES = None, 20, 100
MP_PRN = None
GAP_PRN, GAP_EPOCHS = 11, (30, 31, 32)
HERE = os.path.dirname(os.path.abspath(__file__))


def geo2xyz(lat, lon, h):
    a, f = 6378137.0, 1 / 298.257223563
    e2 = f * (2 - f)
    n = a / math.sqrt(1 - e2 * math.sin(lat) ** 2)
    return ((n + h) * math.cos(lat) * math.cos(lon), (n + h) * math.cos(lat) * math.sin(lon),
            (n * (1 - e2) + h) * math.sin(lat))


LAT, LON = math.radians(30.5), math.radians(114.3)
TRUTH = geo2xyz(LAT, LON, 45.0)
HEADER_POS = (TRUTH[0] + 800.0, TRUTH[1] - 500.0, TRUTH[2] + 400.0)


def q(value, scale, semicircle=False):
    """Rounds to the RTCM resolution; returns (integer, value)."""
    v = value / math.pi if semicircle else value
    n = int(round(v / scale))
    back = n * scale
    return n, back * math.pi if semicircle else back


def make_orbits():
    orbits = []
    for plane in range(6):
        for slot in range(5):
            prn = plane * 5 + slot + 1
            o = {'prn': prn}
            for key, val, sc, semi in (
                    ('sqrtA', 5153.65, 2 ** -19, False), ('e', 0.004 + 0.002 * slot, 2 ** -33, False),
                    ('i0', math.radians(55.0), 2 ** -31, True), ('Omega0', plane * math.pi / 3.0 - 2.5, 2 ** -31, True),
                    ('OmegaDot', -8.1e-9, 2 ** -43, True), ('M0', slot * 2 * math.pi / 5.0 + plane * 0.4 - math.pi, 2 ** -31, True),
                    ('omega', 0.5 * plane - 1.2, 2 ** -31, True), ('dn', 4.5e-9, 2 ** -43, True),
                    ('idot', 1.0e-10, 2 ** -43, True), ('cuc', -6.5e-7, 2 ** -29, False), ('cus', 7.5e-6, 2 ** -29, False),
                    ('crc', 230.5, 2 ** -5, False), ('crs', -12.34, 2 ** -5, False), ('cic', 1.1e-7, 2 ** -29, False),
                    ('cis', -5.2e-8, 2 ** -29, False), ('af0', 1.0e-5 * (prn % 5 - 2), 2 ** -31, False),
                    ('af1', 1.0e-12, 2 ** -43, False), ('af2', 0.0, 2 ** -55, False), ('tgd', 0.0, 2 ** -31, False)):
                o[key + '_n'], o[key] = q(val, sc, semi)
            o['iode'] = prn
            orbits.append(o)
    return orbits


def sat_pos(o, t):
    """Position (ECEF at time t) and clock of a satellite at GPS second of week t."""
    a = o['sqrtA'] ** 2
    n = math.sqrt(GM / a ** 3) + o['dn']
    tk = t - TOE
    m = o['M0'] + n * tk
    e = o['e']
    ek = m
    for _ in range(30):
        ek = m + e * math.sin(ek)
    v = math.atan2(math.sqrt(1 - e * e) * math.sin(ek), math.cos(ek) - e)
    phi = v + o['omega']
    u = phi + o['cus'] * math.sin(2 * phi) + o['cuc'] * math.cos(2 * phi)
    r = a * (1 - e * math.cos(ek)) + o['crs'] * math.sin(2 * phi) + o['crc'] * math.cos(2 * phi)
    i = o['i0'] + o['idot'] * tk + o['cis'] * math.sin(2 * phi) + o['cic'] * math.cos(2 * phi)
    om = o['Omega0'] + (o['OmegaDot'] - OMEGA_E) * tk - OMEGA_E * TOE
    x, y = r * math.cos(u), r * math.sin(u)
    pos = (x * math.cos(om) - y * math.cos(i) * math.sin(om), x * math.sin(om) + y * math.cos(i) * math.cos(om), y * math.sin(i))
    dt = t - TOE
    clk = o['af0'] + o['af1'] * dt + o['af2'] * dt * dt - 4.442807633e-10 * e * o['sqrtA'] * math.sin(ek)
    return pos, clk


def azel(sat):
    d = [sat[k] - TRUTH[k] for k in range(3)]
    sl, cl, sp, cp = math.sin(LON), math.cos(LON), math.sin(LAT), math.cos(LAT)
    e = -sl * d[0] + cl * d[1]
    nn = -sp * cl * d[0] - sp * sl * d[1] + cp * d[2]
    u = cp * cl * d[0] + cp * sl * d[1] + sp * d[2]
    return math.atan2(e, nn) % (2 * math.pi), math.atan2(u, math.hypot(e, nn))


def observe(o, t):
    """Geometric range (with light time and Earth rotation), satellite clock, elevation."""
    tau = 0.075
    for _ in range(10):
        p, clk = sat_pos(o, t - tau)
        a = OMEGA_E * tau
        s = (math.cos(a) * p[0] + math.sin(a) * p[1], -math.sin(a) * p[0] + math.cos(a) * p[1], p[2])
        rho = math.dist(s, TRUTH)
        tau = rho / C
    return rho, clk, azel(s)[1]


def noise(k):
    """Deterministic small noise, metres."""
    return 0.08 * math.sin(k * 12.9898) * math.cos(k * 78.233)


def simulate(orbits):
    global SLIP_PRN, MP_PRN
    times = [SOW0 + i * INTERVAL for i in range(NEPOCH)]
    visible = [o for o in orbits if all(observe(o, t)[2] > math.radians(15) for t in (times[0], times[-1]))]
    SLIP_PRN, MP_PRN = visible[0]['prn'], visible[1]['prn']
    amb = {}
    epochs = []
    for i, t in enumerate(times):
        rows = []
        for o in visible:
            rho, clk, el = observe(o, t)
            base = rho - C * clk + 2.3 / math.sin(el)
            mp = 1.0 * math.sin(2 * math.pi * i / 10.0) if o['prn'] == MP_PRN else 0.0
            p1 = base + mp + noise(i * 100 + o['prn'])
            p2 = base + mp + noise(i * 100 + o['prn'] + 50)
            if o['prn'] not in amb:
                amb[o['prn']] = (round(p1 / LAM1) - round(base / LAM1), round(p2 / LAM2) - round(base / LAM2))
            l1 = base / LAM1 + amb[o['prn']][0]
            l2 = base / LAM2 + amb[o['prn']][1]
            lli = 0
            if o['prn'] == SLIP_PRN and i >= SLIP_EPOCH:
                l1 += SLIP_CYCLES
                lli = 1 if i == SLIP_EPOCH else 0
            s1 = 38.0 + 12.0 * math.sin(el)
            rows.append((o['prn'], p1, l1, s1, p2, l2, s1 - 6.0, lli))
        epochs.append((t, rows))
    return visible, epochs


def ymdhms(sow):
    s = int(sow) - 86400
    return 2024, 1, 1, s // 3600, (s % 3600) // 60, sow - int(sow) + s % 60


def num(v, width=19):
    s = '%.12E' % v
    mant, exp = s.split('E')
    return ('%s%s%+03d' % (mant, 'E', int(exp))).rjust(width)


def nav_values(o):
    return [[o['af0'], o['af1'], o['af2']],
            [o['iode'], o['crs'], o['dn'], o['M0']],
            [o['cuc'], o['e'], o['cus'], o['sqrtA']],
            [TOE, o['cic'], o['Omega0'], o['cis']],
            [o['i0'], o['crc'], o['omega'], o['OmegaDot']],
            [o['idot'], 1.0, WEEK, 0.0],
            [2.0, 0.0, o['tgd'], o['iode']],
            [TOE - 30.0, 4.0]]


def hline(text, label):
    return text.ljust(60)[:60] + label.ljust(20) + '\n'


def obs_header(version, name, types):
    x, y, z = HEADER_POS
    h = []
    if version == 3:
        h.append(hline('     3.02           OBSERVATION DATA    M (MIXED)', 'RINEX VERSION / TYPE'))
        h.append(hline('make_gnss_data      tests               20240101 000000 UTC', 'PGM / RUN BY / DATE'))
    else:
        h.append(hline('     2.11           OBSERVATION DATA    G (GPS)', 'RINEX VERSION / TYPE'))
        h.append(hline('make_gnss_data      tests               01-JAN-24 00:00', 'PGM / RUN BY / DATE'))
    h.append(hline(name, 'MARKER NAME'))
    h.append(hline(name, 'MARKER NUMBER'))
    h.append(hline('tester              tests', 'OBSERVER / AGENCY'))
    h.append(hline('1234567             TRIMBLE NETR9       1.0', 'REC # / TYPE / VERS'))
    h.append(hline('7654321             TRM59800.00     NONE', 'ANT # / TYPE'))
    h.append(hline('%14.4f%14.4f%14.4f' % (x, y, z), 'APPROX POSITION XYZ'))
    h.append(hline('%14.4f%14.4f%14.4f' % (1.5, 0, 0), 'ANTENNA: DELTA H/E/N'))
    if version == 3:
        h.append(hline('G  %3d' % len(types) + ''.join(' ' + t for t in types), 'SYS / # / OBS TYPES'))
    else:
        h.append(hline('     1     1', 'WAVELENGTH FACT L1/2'))
        h.append(hline('%6d' % len(types) + ''.join('    ' + t for t in types), '# / TYPES OF OBSERV'))
    h.append(hline('%10.3f' % INTERVAL, 'INTERVAL'))
    y_, mo, d, hh, mi, ss = ymdhms(SOW0)
    h.append(hline('%6d%6d%6d%6d%6d%13.7f     GPS' % (y_, mo, d, hh, mi, ss), 'TIME OF FIRST OBS'))
    h.append(hline('%6d' % 18, 'LEAP SECONDS'))
    h.append(hline('', 'END OF HEADER'))
    return ''.join(h)


def obsval(v, lli=0):
    return '%14.3f%s ' % (v, str(lli) if lli else ' ')


def write_rinex3(visible, epochs):
    name = 'site0010'
    with open(os.path.join(HERE, name + '.24o'), 'w', newline='\n') as f:
        f.write(obs_header(3, 'SITE', ['C1C', 'L1C', 'S1C', 'C2W', 'L2W', 'S2W']))
        for t, rows in epochs:
            y, mo, d, hh, mi, ss = ymdhms(t)
            f.write('> %4d %02d %02d %02d %02d%11.7f  0%3d\n' % (y, mo, d, hh, mi, ss, len(rows)))
            for prn, p1, l1, s1, p2, l2, s2, lli in rows:
                f.write(('G%02d' % prn + obsval(p1) + obsval(l1, lli) + obsval(s1) + obsval(p2) + obsval(l2) + obsval(s2)).rstrip() + '\n')
    with open(os.path.join(HERE, name + '.24p'), 'w', newline='\n') as f:
        f.write(hline('     3.02           N: GNSS NAV DATA    M (MIXED)', 'RINEX VERSION / TYPE'))
        f.write(hline('make_gnss_data      tests               20240101 000000 UTC', 'PGM / RUN BY / DATE'))
        f.write(hline('%6d' % 18, 'LEAP SECONDS'))
        f.write(hline('', 'END OF HEADER'))
        for o in visible:
            v = nav_values(o)
            f.write('G%02d 2024 01 01 02 00 00' % o['prn'] + ''.join(num(x) for x in v[0]) + '\n')
            for line in v[1:]:
                f.write('    ' + ''.join(num(x) for x in line) + '\n')


def write_rinex2(visible, epochs):
    name = 'site0020'
    with open(os.path.join(HERE, name + '.24o'), 'w', newline='\n') as f:
        f.write(obs_header(2, 'SITE', ['C1', 'L1', 'L2', 'P2', 'S1', 'S2']))
        for t, rows in epochs:
            y, mo, d, hh, mi, ss = ymdhms(t)
            f.write(' %02d %2d %2d %2d %2d%11.7f  0%3d' % (y % 100, mo, d, hh, mi, ss, len(rows))
                    + ''.join('G%02d' % r[0] for r in rows) + '\n')
            for prn, p1, l1, s1, p2, l2, s2, lli in rows:
                f.write((obsval(p1) + obsval(l1, lli) + obsval(l2) + obsval(p2) + obsval(s1)).rstrip() + '\n')
                f.write(obsval(s2).rstrip() + '\n')
    with open(os.path.join(HERE, name + '.24n'), 'w', newline='\n') as f:
        f.write(hline('     2.11           N: GPS NAV DATA', 'RINEX VERSION / TYPE'))
        f.write(hline('make_gnss_data      tests               01-JAN-24 00:00', 'PGM / RUN BY / DATE'))
        f.write(hline('%6d' % 18, 'LEAP SECONDS'))
        f.write(hline('', 'END OF HEADER'))
        for o in visible:
            v = nav_values(o)
            f.write('%2d 24  1  1  2  0  0.0' % o['prn'] + ''.join(num(x) for x in v[0]) + '\n')
            for line in v[1:]:
                f.write('   ' + ''.join(num(x) for x in line) + '\n')


class Bits:
    def __init__(self):
        self.b = []

    def put(self, value, n):
        value &= (1 << n) - 1
        self.b += [(value >> (n - 1 - i)) & 1 for i in range(n)]
        return self

    def bytes(self):
        while len(self.b) % 8:
            self.b.append(0)
        return bytes(int(''.join(map(str, self.b[i:i + 8])), 2) for i in range(0, len(self.b), 8))


def frame(payload):
    f = bytes([0xD3, len(payload) >> 8, len(payload) & 0xFF]) + payload
    crc = 0
    for byte in f:
        crc ^= byte << 16
        for _ in range(8):
            crc <<= 1
            if crc & 0x1000000:
                crc ^= 0x1864CFB
    return f + bytes([(crc >> 16) & 0xFF, (crc >> 8) & 0xFF, crc & 0xFF])


def msg1005():
    b = Bits().put(1005, 12).put(1, 12).put(0, 6).put(1, 1).put(0, 1).put(0, 1).put(0, 1)
    b.put(int(round(HEADER_POS[0] / 1e-4)), 38).put(0, 1).put(0, 1)
    b.put(int(round(HEADER_POS[1] / 1e-4)), 38).put(0, 2)
    b.put(int(round(HEADER_POS[2] / 1e-4)), 38)
    return frame(b.bytes())


def msg1019(o):
    b = Bits().put(1019, 12).put(o['prn'], 6).put(WEEK % 1024, 10).put(0, 4).put(1, 2).put(o['idot_n'], 14)
    b.put(o['iode'], 8).put(int(TOE / 16), 16).put(o['af2_n'], 8).put(o['af1_n'], 16).put(o['af0_n'], 22).put(o['iode'], 10)
    b.put(o['crs_n'], 16).put(o['dn_n'], 16).put(o['M0_n'], 32).put(o['cuc_n'], 16).put(o['e_n'], 32).put(o['cus_n'], 16)
    b.put(o['sqrtA_n'], 32).put(int(TOE / 16), 16).put(o['cic_n'], 16).put(o['Omega0_n'], 32).put(o['cis_n'], 16)
    b.put(o['i0_n'], 32).put(o['crc_n'], 16).put(o['omega_n'], 32).put(o['OmegaDot_n'], 24).put(o['tgd_n'], 8)
    b.put(0, 6).put(0, 1).put(0, 1)
    return frame(b.bytes())


def msg1004(t, rows):
    lms = 299792.458
    b = Bits().put(1004, 12).put(1, 12).put(int(round(t * 1000)), 30).put(0, 1).put(len(rows), 5).put(0, 1).put(0, 3)
    for prn, p1, l1, s1, p2, l2, s2, lli in rows:
        amb = int(p1 // lms)
        r1 = int(round((p1 - amb * lms) / 0.02))
        base = amb * lms + r1 * 0.02
        b.put(prn, 6).put(0, 1).put(r1, 24).put(int(round((l1 * LAM1 - base) / 0.0005)), 20).put(127 if lli == 0 else 0, 7)
        b.put(amb, 8).put(int(round(s1 / 0.25)), 8).put(0, 2).put(int(round((p2 - base) / 0.02)), 14)
        b.put(int(round((l2 * LAM2 - base) / 0.0005)), 20).put(127, 7).put(int(round(s2 / 0.25)), 8)
    return frame(b.bytes())


def rtcm_stream(visible, epochs):
    out = msg1005() + b''.join(msg1019(o) for o in visible)
    for i, (t, rows) in enumerate(epochs):
        out += msg1004(t, [r for r in rows if not (r[0] == GAP_PRN and i in GAP_EPOCHS)])
    return out


def main():
    visible, epochs = simulate(make_orbits())
    write_rinex3(visible, epochs)
    write_rinex2(visible, epochs)
    stream = rtcm_stream(visible, epochs)
    with open(os.path.join(HERE, 'site0030.rtcm3'), 'wb') as f:
        f.write(stream)
    hdr = ('HUACENAV COLLECTED DATA FILE ver85\r\n'
           'ReceiverID:1234567\r\nDate:2024/1/1\r\nModel:TESTRCV\r\nOBSERVER:tester\r\nAGENCY:tests\r\n'
           'MARKER NAME:SITE\r\nMARKER NUMBER:SITE\r\nANT #:7654321\r\nANT TYPE:TESTANT\r\nMeasuredTo:1\r\n'
           'X:%.4f\r\nY:%.4f\r\nZ:%.4f\r\nINTERVAL:30\r\nLEAP SECONDS:18\r\n' % HEADER_POS)
    with open(os.path.join(HERE, 'site0040.HCN'), 'wb') as f:
        f.write(hdr.encode('ascii') + b'\0' + stream)
    print('visible', [o['prn'] for o in visible], 'slip', SLIP_PRN, 'multipath', MP_PRN)
    print('truth %.4f %.4f %.4f' % TRUTH)


if __name__ == '__main__':
    main()
