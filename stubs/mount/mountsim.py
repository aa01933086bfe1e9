#!/usr/bin/env python3
"""Stand-in for the telescope mounts the drivers talk to: an LX200-style mount, a DA1 controller
and a Gemini controller on serial lines (served through ptys linked as /dev/ttyUSBn), Gemini's
HTTP interface (GET /ser.cgx?SE=cmd) and a StarBook's HTTP commands, all driving one simulated
equatorial mount (RA hours, Dec degrees). GoTo slews over a few seconds, Sync re-zeroes, moves
run at the selected rate until stopped; each finished move/guide pulse is logged with its
direction and duration in ms (--log or MOUNTSIM_LOG). Python 3 standard library only."""
import argparse, math, os, re, signal, sys, threading, time, tty
from datetime import datetime, timedelta, timezone
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote

SID = 15.041 / 3600.0                                      # degrees per second at 1x sidereal
RATES = {'G': 0.5, 'C': 8.0, 'M': 64.0, 'S': 480.0}        # LX200/Gemini :RG :RC :RM :RS
SB_SPEEDS = [0.5, 1, 2, 4, 8, 32, 128, 480]                # StarBook SETSPEED 0..7
DA1_RA = {21: 2, 81: 8, 111: 128}                          # DA1 speed bytes -> sidereal x
DA1_DEC = {22: 2, 82: 8, 112: 128}
DA1_CODE_RA = {2: 120, 8: 30, 128: 1}                      # speed codes in the 96/95 replies
DA1_CODE_DEC = {2: 130, 8: 32, 128: 2}
OPP = {'E': 'W', 'W': 'E', 'N': 'S', 'S': 'N'}


def sexa(s):
    """'12:30:45', '+12*30:45', '12:30.5', '5+45.00', '-0+30.00' -> signed decimal value."""
    m = re.match(r'\s*([+-]?)\s*(\d+(?:\.\d+)?)(?:\D+(\d+(?:\.\d+)?))?(?:\D+(\d+(?:\.\d+)?))?\s*$', s)
    if not m:
        raise ValueError(s)
    v = float(m.group(2)) + float(m.group(3) or 0) / 60 + float(m.group(4) or 0) / 3600
    return -v if m.group(1) == '-' else v


def dms(v, secs=True, d1='*', d2=':', width=2):
    sign = '-' if v < 0 else '+'
    t = round(abs(v) * (3600 if secs else 60))
    if secs:
        return '%s%0*d%s%02d%s%02d' % (sign, width, t // 3600, d1, t // 60 % 60, d2, t % 60)
    return '%s%0*d%s%02d' % (sign, width, t // 60, d1, t % 60)


def sep(ra1, dec1, ra2, dec2):                             # angular distance, degrees
    r = math.radians
    c = math.sin(r(dec1)) * math.sin(r(dec2)) + math.cos(r(dec1)) * math.cos(r(dec2)) * math.cos(r((ra1 - ra2) * 15))
    return math.degrees(math.acos(max(-1.0, min(1.0, c))))


def sbfmt(v):                                              # StarBook D+MM.MM, as SB.FormatCoord
    return ('-' if v < 0 else '') + '%d+%05.2f' % (int(abs(v)), (abs(v) - int(abs(v))) * 60)


class Mount:
    def __init__(s, ra, dec, lat, lon, slew_secs, log):
        s.lock = threading.RLock()
        s.ax = [ra, dec]          # axis positions (RA hours unwrapped, Dec deg): motor counts follow these
        s.off = [0.0, 0.0]        # sync offsets: sky = axis + offset
        s.t = time.time()
        s.moves = {}              # dir -> [rate, start, proto]
        s.slew = None             # (ax0, dax, t0, t1)
        s.lat, s.lon, s.tz, s.clock = lat, lon, 0, 0.0     # lon east positive; clock offset in s
        s.slew_secs, s.log = slew_secs, log

    def _step(s):
        now = time.time()
        dt, s.t = now - s.t, now
        if s.slew:
            a0, da, t0, t1 = s.slew
            f = min(1.0, (now - t0) / (t1 - t0))
            s.ax = [a0[0] + da[0] * f, a0[1] + da[1] * f]
            if f >= 1:
                s.slew = None
        for d, (rate, _, _) in s.moves.items():
            v = rate * SID * dt * (1 if d in 'EN' else -1)
            if d in 'EW':
                s.ax[0] += v / 15
            else:
                s.ax[1] = max(-90 - s.off[1], min(90 - s.off[1], s.ax[1] + v))

    def pos(s):
        with s.lock:
            s._step()
            return (s.ax[0] + s.off[0]) % 24, s.ax[1] + s.off[1]

    def slewing(s):
        with s.lock:
            s._step()
            return s.slew is not None

    def goto(s, ra, dec):
        with s.lock:
            cra, cdec = s.pos()
            dra = (ra - cra + 12) % 24 - 12
            s.slew = (list(s.ax), [dra, dec - cdec], s.t, s.t + s.slew_secs)

    def sync(s, ra, dec):
        with s.lock:
            s._step()
            s.off = [ra - s.ax[0], dec - s.ax[1]]

    def abort(s):
        with s.lock:
            s._step()
            s.slew = None
            for d in list(s.moves):
                s.stop(d)

    def move(s, d, rate, proto):
        with s.lock:
            s._step()
            s.stop(OPP[d])
            if d not in s.moves:
                s.moves[d] = [rate, s.t, proto]

    def stop(s, *dirs):
        with s.lock:
            s._step()
            for d in dirs:
                if d in s.moves:
                    rate, t0, proto = s.moves.pop(d)
                    if s.log:
                        with open(s.log, 'a') as f:
                            f.write('%.3f %s %s %d %g\n' % (s.t, proto, d, round((s.t - t0) * 1000), rate))

    def now(s):                                            # mount clock, UTC
        return datetime.now(timezone.utc) + timedelta(seconds=s.clock)

    def set_local(s, dt):                                  # dt: naive local time of the mount
        s.clock = (dt - timedelta(hours=s.tz) - datetime.now(timezone.utc).replace(tzinfo=None)).total_seconds()

    def lst(s):
        d = (s.now() - datetime(2000, 1, 1, 12, tzinfo=timezone.utc)).total_seconds() / 86400
        return (18.697374558 + 24.06570982441908 * d + s.lon / 15) % 24

    def altitude(s, ra, dec):
        return 90 - sep(ra, dec, s.lst(), s.lat)

    def from_altaz(s, alt, az):
        r, lat = math.radians, math.radians(s.lat)
        n, e, u = math.cos(r(alt)) * math.cos(r(az)), math.cos(r(alt)) * math.sin(r(az)), math.sin(r(alt))
        dec = math.degrees(math.asin(math.sin(lat) * u + math.cos(lat) * n))
        ha = math.degrees(math.atan2(-e, math.cos(lat) * u - math.sin(lat) * n)) / 15
        return (s.lst() - ha) % 24, dec


class LX:
    """LX200 command set (LX200.cs), with the Gemini additions Gemini.cs sends."""

    def __init__(s, m, proto):
        s.m, s.proto, s.gemini = m, proto, proto.startswith('gemini')
        s.high = s.gemini                  # Gemini always answers in high precision
        s.rate, s.tgt, s.name = 'G', [0.0, 0.0], ''
        s.booting = s.gemini
        s.native = {0: 2, 160: 1, 150: 0.5, 509: 0}        # mount type, HC mode, guiding speed, PEC
        s.flip = s.park = False
        s.home = None

    def rate_x(s):
        return s.native[150] if s.gemini and s.rate == 'G' else RATES[s.rate]

    def cmd(s, c):
        m = s.m
        a = c[2:].strip()
        if c == 'GR':
            ra = m.pos()[0]
            if s.high:
                t = round(ra * 3600) % 86400
                return '%02d:%02d:%02d#' % (t // 3600, t // 60 % 60, t % 60)
            t = round(ra * 600)
            return '%02d:%02d.%d#' % (t // 600 % 24, t // 10 % 60, t % 10)
        if c == 'GD':
            return dms(m.pos()[1], s.high) + '#'
        if c == 'P':
            if not s.gemini:
                s.high = not s.high
            return 'HIGH PRECISION' if s.high else 'LOW PRECISION'
        if c[:2] in ('Sr', 'Sd'):
            try:
                v = sexa(a)
            except ValueError:
                return '0'
            if (c[1] == 'r' and not 0 <= v < 24) or (c[1] == 'd' and abs(v) > 90):
                return '0'
            s.tgt[c[1] == 'd'] = v
            return '1'
        if c == 'MS':
            m.goto(*s.tgt)
            s.park = False
            return '0'
        if c in ('CM', 'Cm'):
            m.sync(*s.tgt)
            return s.name + '#'
        if c in ('GV', 'GVN'):
            return '5.0#'
        if c == 'Gm':                                      # side of pier from the hour angle
            ha = (m.lst() - m.pos()[0] + 12) % 24 - 12
            return ('E' if (ha >= 0) != s.flip else 'W') + '#'
        if c == 'Mf':
            s.flip = not s.flip
            return '0'
        if c == 'Gt':
            return dms(m.lat, False) + '#'
        if c == 'Gg':                                      # LX200 longitude is west positive
            return dms(-m.lon, False, width=3) + '#'
        if c[:2] in ('St', 'Sg', 'SG', 'SC', 'SL'):
            try:
                if c[1] == 't':
                    m.lat = sexa(a)
                elif c[1] == 'g':
                    m.lon = -sexa(a)
                elif c[1] == 'G':
                    m.tz = -int(a)
                else:
                    loc = (m.now() + timedelta(hours=m.tz)).replace(tzinfo=None)
                    if c[1] == 'C':
                        loc = datetime.strptime(a, '%m/%d/%y').replace(hour=loc.hour, minute=loc.minute, second=loc.second)
                    else:
                        loc = loc.replace(**dict(zip(('hour', 'minute', 'second'), map(int, a.split(':')))))
                    m.set_local(loc)
            except ValueError:
                return '0'
            return '1'
        if c == 'h?':
            return ('2' if m.slewing() else '1') if s.park else '0'
        # the rest answer nothing (AL, AP and p0..p3 change nothing here)
        if c[:2] == 'ON':
            s.name = c[2:]
        elif c in ('Me', 'Mw', 'Mn', 'Ms'):
            m.move(c[1].upper(), s.rate_x(), s.proto)
        elif c in ('Qe', 'Qw', 'Qn', 'Qs'):
            m.stop(c[1].upper())
        elif c == 'Q':
            m.abort()
        elif c in ('RG', 'RC', 'RM', 'RS'):
            s.rate = c[1]
        elif c in ('hC', 'hP'):                            # park at counterweight-down / home
            m.goto(*(s.home if c == 'hP' and s.home else (m.pos()[0], 90.0)))
            s.park = True
        elif c == 'hN':                                    # current position becomes home; parked
            m.abort()
            s.home, s.park = m.pos(), True
        elif c == 'hW':
            s.park = False
        return ''

    def gemini_request(s, req):
        """One write on the serial line or one SE= value: the reply always ends with '#'."""
        with s.m.lock:
            if req == '\x06':
                r = 'b' if s.booting else 'G'
            elif req in ('bR', 'bW', 'bC'):
                s.booting, r = False, ''
            elif req[:1] in ('<', '>') and ':' in req:
                ident, val = req[1:].split(':', 1)
                try:
                    r = s.native_cmd(req[0], int(ident), val.rstrip('#'))
                except ValueError:
                    r = '0'
            else:
                r = ''.join(s.cmd(p.lstrip(':')) for p in req.split('#') if p.strip())
        return r if r.endswith('#') else r + '#'

    def native_cmd(s, op, ident, val):
        if op == '<':
            if ident == 150:                               # value + one check character (dropped by GetParams)
                v = '%.1f' % s.native[150]
                return v + chr(sum(map(ord, v)) % 64 + 64)
            return str(s.native.get(ident, ''))
        if 1 <= ident <= 6:
            s.native[0] = ident
        elif ident in (161, 162, 163):
            s.native[160] = {161: 1, 162: 0, 163: 2}[ident]
        elif ident == 150:
            s.native[150] = float(val)
        elif ident == 509:
            s.native[509] = int(val)
        return ''


class DA1:
    """DA1 byte protocol (DA1.cs, DA1GotoImp.cs)."""

    def __init__(s, m, teeth):
        s.m, s.guide = m, False
        s.spd = {'EW': 128, 'NS': 128}
        s.steps = 4 * teeth / 0.225                        # microsteps per degree (deg2Microsteps)
        s.gear = round(2160 / teeth)                       # gear code G as getControllerParams maps it

    def counter(s, axis):
        with s.m.lock:
            s.m._step()
            v = -s.m.ax[0] * 15 if axis == 0 else s.m.ax[1]   # RA counter falls going east ('M')
            n = (2 ** 23 + round(v * s.steps)) & 0xFFFFFF
            return bytes([n >> 16, n >> 8 & 255, n & 255])

    def byte(s, b):
        m = s.m
        if b == 94:
            return bytes([94])
        if b in (11, 19):
            m.stop('E', 'W', 'N', 'S')
        elif b in (77, 75, 72, 80, 143, 144):
            d = {77: 'E', 75: 'W', 72: 'N', 80: 'S', 143: 'E', 144: 'W'}[b]
            ax = 'EW' if d in 'EW' else 'NS'
            m.move(d, 0.5 if s.guide else s.spd[ax], 'da1')
        elif b in (48, 142):
            m.stop('E', 'W')
        elif b == 69:
            m.stop('N', 'S')
        elif b in DA1_RA:
            s.spd['EW'] = DA1_RA[b]
            return bytes([19]) if b == 111 else b''
        elif b in DA1_DEC:
            s.spd['NS'] = DA1_DEC[b]
            return bytes([19]) if b == 112 else b''
        elif b in (202, 177):
            s.guide = b == 202
        elif b in (98, 97):
            return s.counter(0 if b == 98 else 1)
        elif b == 96:
            return bytes([0, s.gear, DA1_CODE_RA[s.spd['EW']]])
        elif b == 95:
            return bytes([0, s.gear, DA1_CODE_DEC[s.spd['NS']]])
        return b''


def serve_pty(link, proto, m, teeth):
    master, slave = os.openpty()
    tty.setraw(slave)
    pts = os.ttyname(slave)
    if os.path.islink(link):
        os.unlink(link)
    os.symlink(pts, link)
    print('%s on %s -> %s' % (proto, link, pts), flush=True)
    h = DA1(m, teeth) if proto == 'da1' else LX(m, proto)
    buf = b''

    def reply(data):
        nonlocal buf
        if proto == 'da1':
            return b''.join(h.byte(b) for b in data)
        if proto == 'gemini':                              # one write = one request
            return h.gemini_request(data.decode('latin-1')).encode('latin-1')
        buf += data
        out = b''
        while b'#' in buf:
            seg, buf = buf.split(b'#', 1)
            seg = seg.decode('latin-1').strip()
            if seg.startswith(':'):
                with m.lock:
                    out += h.cmd(seg[1:]).encode('latin-1')
        return out

    def run():
        while True:
            data = os.read(master, 4096)
            try:
                out = reply(data)
            except Exception as e:                         # a malformed command must not end the line
                print('%s: %r -> %r' % (link, data, e), file=sys.stderr, flush=True)
                continue
            if out:
                os.write(master, out)
    threading.Thread(target=run, daemon=True).start()
    return link, slave


class Http(BaseHTTPRequestHandler):
    def log_message(s, *a):
        pass

    def reply(s, body, ctype='text/plain'):
        b = body.encode('utf-8')
        s.send_response(200)
        s.send_header('Content-Type', ctype + '; charset=utf-8')
        s.send_header('Content-Length', str(len(b)))
        s.end_headers()
        s.wfile.write(b)

    def do_GET(s):
        path, _, q = s.path.lstrip('/').partition('?')
        if s.server.kind == 'gemini':
            if path.lower() != 'ser.cgx' or not q.upper().startswith('SE='):
                return s.send_error(404)
            return s.reply(s.server.h.gemini_request(unquote(q[3:])))
        args = dict((k.upper(), v) for k, _, v in (p.partition('=') for p in q.split('&') if p))
        with s.server.m.lock:
            r = starbook(s.server.m, s.server.sb, path.upper(), args)
        s.reply('<html><body><!--%s--></body></html>' % r, 'text/html')


def starbook(m, st, cmd, a):
    """StarBook commands as SB.cs sends them; replies as SB.cs parses them."""
    if cmd == 'VERSION':
        return 'VERSION=mountsim 1.0'
    if cmd == 'START':
        st['state'] = 'TRACKING' if st['state'] == 'INIT' else st['state']
        return 'OK'
    if cmd == 'STOP':
        m.abort()
        st['state'] = 'INIT'
        return 'OK'
    if cmd == 'GETSTATUS':
        ra, dec = m.pos()
        slewing = m.slewing()
        state = 'GOTO' if slewing else st['state']
        return 'RA=%s&DEC=%s&GOTO=%d&STATE=%s' % (sbfmt(ra), sbfmt(dec), slewing, state)
    try:
        if cmd in ('GOTORADEC', 'ALIGN'):
            if st['state'] == 'INIT':
                return 'ERROR:ILLEGAL STATE'
            if cmd == 'ALIGN' and not a:                   # meridian, Dec 0
                ra, dec = m.lst(), 0.0
            else:
                ra, dec = sexa(a['RA']), sexa(a['DEC'])
            if not (0 <= ra < 24 and abs(dec) <= 90):
                return 'ERROR:FORMANT'
            if cmd == 'GOTORADEC':
                if m.altitude(ra, dec) <= 0:
                    return 'ERROR:BELOW HORIZON'
                m.goto(ra, dec)
                return 'OK'
            if st['align'] and sep(ra, dec, *st['align']) < 10:
                return 'ERROR\u3000(LESS THAN 10 DEGREE FAR FROM PREVIOUS OBJECT)'
            st['align'] = (ra, dec)
            m.sync(ra, dec)
            return 'OK'
        if cmd == 'MOVE':
            f = {d: a[k] for d, k in (('N', 'NORTH'), ('S', 'SOUTH'), ('E', 'EAST'), ('W', 'WEST'))}
            if any(v not in ('0', '1') for v in f.values()):
                return 'ERROR:FORMANT'
            m.stop(*[d for d, v in f.items() if v == '0'])
            for d, v in f.items():
                if v == '1':
                    m.move(d, SB_SPEEDS[st['speed']], 'starbook')
            return 'OK'
        if cmd == 'RESET':
            m.stop('E', 'W', 'N', 'S')
            return 'OK'
        if cmd == 'HOME':
            m.goto(*m.from_altaz(0.0, 0.0))
            return 'OK'
        if cmd == 'SETSPEED':
            v = int(a['SPEED'])
            if not 0 <= v <= 7:
                return 'ERROR:FORMANT'
            st['speed'] = v
            return 'OK'
        if cmd in ('SETPLACE', 'SETTIME'):
            if st['state'] != 'INIT':
                return 'ERROR:ILLEGAL STATE'
            if cmd == 'SETTIME':
                m.set_local(datetime(*map(int, a['TIME'].split('+'))))
                return 'OK'
            lon, lat = a['LONGITUDE'], a['LATITUDE']
            if lon[0] not in 'EW' or lat[0] not in 'NS':
                return 'ERROR:FORMANT'
            m.lon = sexa(lon[1:]) * (1 if lon[0] == 'E' else -1)
            m.lat = sexa(lat[1:]) * (1 if lat[0] == 'N' else -1)
            m.tz = int(a['TIMEZONE'])
            return 'OK'
        if cmd == 'GETPLACE':
            return 'LONGITUDE=%s%s&LATITUDE=%s%s&TIMEZONE=%d' % ('E' if m.lon >= 0 else 'W', sbfmt(abs(m.lon)),
                                                                  'N' if m.lat >= 0 else 'S', sbfmt(abs(m.lat)), m.tz)
        if cmd == 'GETTIME':
            t = m.now() + timedelta(hours=m.tz)
            return 'TIME=%d+%d+%d+%d+%d+%d' % (t.year, t.month, t.day, t.hour, t.minute, t.second)
        if cmd == 'GETXY':                                 # axis angles: hour angle and Dec, degrees
            ra, dec = m.pos()
            return 'X=%s&Y=%s' % (sbfmt(((m.lst() - ra + 12) % 24 - 12) * 15), sbfmt(dec))
        if cmd == 'GETROUND':
            return 'ROUND=%d' % st['round']
        if cmd == 'TURBOENTERALIGNMENT':
            if a['ENABLE'] not in ('TRUE', 'FALSE'):
                return 'ERROR:FORMANT'
            st['turbo'] = a['ENABLE'] == 'TRUE'
            return 'OK'
        if cmd == 'SAVESETTING':
            return 'OK'
    except (KeyError, ValueError, IndexError):
        return 'ERROR:FORMANT'
    return 'ERROR:UNKNOWN COMMAND'


def http(port, kind, m):
    srv = ThreadingHTTPServer(('127.0.0.1', port), Http)
    srv.kind, srv.m = kind, m
    srv.h = LX(m, 'gemini-http')
    srv.sb = {'state': 'INIT', 'speed': 7, 'align': None, 'round': 0, 'turbo': False}
    threading.Thread(target=srv.serve_forever, daemon=True).start()
    print('%s http on 127.0.0.1:%d' % (kind, srv.server_address[1]), flush=True)


def main():
    p = argparse.ArgumentParser(description=__doc__.split('\n')[0])
    p.add_argument('--pty', action='append', metavar='PROTO:LINK',
                   help='serve PROTO (lx200, da1, gemini) on a pty linked as LINK; repeatable; '
                   'default lx200:/dev/ttyUSB9 when neither --pty nor an HTTP port is given')
    p.add_argument('--gemini-http', type=int, metavar='PORT', help='Gemini /ser.cgx on 127.0.0.1:PORT')
    p.add_argument('--starbook-http', type=int, metavar='PORT', help='StarBook on 127.0.0.1:PORT')
    p.add_argument('--log', default=os.environ.get('MOUNTSIM_LOG'), help='move/pulse log file (env MOUNTSIM_LOG)')
    p.add_argument('--site', default='40.0,0.0', help='LAT,LON degrees, east positive (default 40.0,0.0)')
    p.add_argument('--ra', type=float, help='start RA hours (default: local sidereal time)')
    p.add_argument('--dec', type=float, help='start Dec degrees (default: the latitude)')
    p.add_argument('--slew-secs', type=float, default=3.0, help='duration of a GoTo slew (default 3)')
    p.add_argument('--da1-teeth', type=int, default=140, help='DA1 gear teeth (DA1.cfg da1GearTooth, default 140)')
    o = p.parse_args()
    dflt = [] if o.gemini_http or o.starbook_http else ['lx200:/dev/ttyUSB9']
    pty = [x.partition(':')[::2] for x in (o.pty or dflt)]
    if any(proto not in ('lx200', 'da1', 'gemini') or not link for proto, link in pty):
        p.error('--pty takes lx200:LINK, da1:LINK or gemini:LINK')
    lat, lon = map(float, o.site.split(','))
    m = Mount(0.0, 0.0, lat, lon, o.slew_secs, o.log)
    m.ax = [o.ra if o.ra is not None else m.lst(), o.dec if o.dec is not None else lat]
    links = [serve_pty(link, proto, m, o.da1_teeth) for proto, link in pty]
    if o.gemini_http:
        http(o.gemini_http, 'gemini', m)
    if o.starbook_http:
        http(o.starbook_http, 'starbook', m)
    done = threading.Event()
    signal.signal(signal.SIGTERM, lambda *_: done.set())
    signal.signal(signal.SIGINT, lambda *_: done.set())
    done.wait()
    for link, _ in links:
        if os.path.islink(link):
            os.unlink(link)


if __name__ == '__main__':
    main()
