#!/usr/bin/env python3
# Stand-in for the station switching controller itself (the device the panel talks to over USB or
# TCP/IP). It keeps what a real unit keeps and speaks the panel's line protocol (src/Classes/Device.cs):
#   request  (panel -> device): COMMAND<TAB>field<TAB>...          one line, answered by one reply line
#   reply    (device -> panel): OK<TAB>COMMAND<TAB>result... or ERR<TAB>COMMAND<TAB>reason
#   pushed   (device -> panel): *STATE<TAB>key=value<TAB>...       on every change and once a second
# TCP on 127.0.0.1 (--port, 9005 by default); with --usb also a pseudo-terminal linked as /dev/ttyACM0.
# Hardware events are typed on standard input, one per line, each answered "ok" (or "error ...") on
# standard output:
#   ptt on|off, inhibit on|off, key N (keypad key N pressed), band N (own band input, 0 = no band),
#   station S band N (255 = inactive), station S tx on|off, unplug, plug
import argparse
import atexit
import os
import pty
import select
import signal
import socket
import sys
import threading
import time
import tty

USB_LINK = '/dev/ttyACM0'


class Unit:
    """What the device keeps, and its RX logic."""

    def __init__(self):
        self.lock = threading.RLock()
        self.buttons = []          # dicts: set, band, key, led, board, relayno, relaymb, toggle, ptt, name, rx
        self.splits = []           # dicts: band, line, relayno, relaymb
        self.xml = ''              # base64 of the gzip-compressed configuration
        self.xml_hash = ''
        self.own_band = 0          # the band input on the back of the unit
        self.pc_band = None        # band set by the PC; None follows the own band input
        self.ptt = False
        self.inhibit = False
        self.ptt_delay = 50
        self.dhcp = True
        self.ip, self.mask, self.gateway = '192.168.1.50', '255.255.255.0', '192.168.1.1'
        self.dns1, self.dns2, self.master = '192.168.1.1', '8.8.8.8', '0.0.0.0'
        self.interlock = False
        self.priority = 0
        self.in_band = False
        self.is_server = False
        self.group, self.number = 1, 1
        self.station_band = [255] * 6
        self.station_tx = [False] * 6
        self.firmware = '2.4.1'

    def band(self):
        return self.own_band if self.pc_band is None else self.pc_band

    def current(self):
        """Buttons of the current band; "NONE" buttons belong to every band."""
        band = '%dm' % self.band()
        return [b for b in self.buttons if b['band'] in (band, 'NONE')]

    def press(self, key):
        """A keypad key selects its button in its set; a toggle button flips instead."""
        current = self.current()
        for b in [b for b in current if b['key'] == key]:
            if b['toggle']:
                b['rx'] = not b['rx']
            else:
                for other in current:
                    if other['set'] == b['set'] and not other['toggle']:
                        other['rx'] = False
                b['rx'] = True

    def state(self):
        current = self.current()
        rx = sorted({b['key'] for b in current if b['rx']})
        tx = sorted({b['key'] for b in current if b['rx'] and self.ptt})
        fields = [
            ('band', self.band()), ('ptt', int(self.ptt)), ('inhibit', int(self.inhibit)),
            ('interlock', int(self.interlock)), ('priority', self.priority), ('inband', int(self.in_band)),
            ('server', int(self.is_server)), ('autoip', int(self.dhcp)), ('ip', self.ip),
            ('group', self.group), ('no', self.number),
            ('active', ','.join(str(int(t)) for t in self.station_tx)),
            ('bands', ','.join(str(b) for b in self.station_band)),
            ('rx', ','.join(map(str, rx))), ('tx', ','.join(map(str, tx))),
        ]
        return '*STATE\t' + '\t'.join('%s=%s' % f for f in fields)

    def request(self, line):
        """Answers one request line; the second result tells whether the state changed."""
        f = line.split('\t')
        cmd = f[0]
        ok = lambda *result: ('\t'.join(('OK', cmd) + tuple(str(r) for r in result)), False)
        changed = lambda: ('OK\t' + cmd, True)
        if cmd == 'ID':
            return ok('SSCXL')
        if cmd == 'VERSION':
            return ok(self.firmware)
        if cmd == 'CLEAR':
            self.buttons = []
            return changed()
        if cmd == 'BUTTON':
            names = ('set', 'band', 'key', 'led', 'board', 'relayno', 'relaymb', 'toggle', 'ptt')
            b = dict(zip(names, f[1:10]))
            for n in names[2:]:
                b[n] = int(b[n])
            b['name'] = f[10]
            b['rx'] = False
            self.buttons.append(b)
            return changed()
        if cmd == 'SPLITS':
            self.splits = []
            return ok()
        if cmd == 'SPLIT':
            self.splits.append(dict(band=f[1], line=f[2], relayno=int(f[3]), relaymb=int(f[4])))
            return ok()
        if cmd == 'XML':
            self.xml_hash, self.xml = f[1], f[2]
            return ok()
        if cmd == 'HASH':
            return ok(self.xml_hash)
        if cmd == 'GETXML':
            return ok(self.xml)
        if cmd == 'PUSH':
            self.press(int(f[1]))
            return changed()
        if cmd == 'GETDELAY':
            return ok(self.ptt_delay)
        if cmd == 'SETDELAY':
            self.ptt_delay = int(f[1])
            return ok()
        if cmd == 'GETIP':
            return ok(int(self.dhcp), self.ip, self.mask, self.gateway, self.dns1, self.dns2, self.master)
        if cmd == 'BAND':
            self.pc_band = None if int(f[1]) == 111 else int(f[1])
            return changed()
        if cmd == 'INTERLOCK':
            self.interlock = not self.interlock
            return changed()
        if cmd == 'PRIORITY':
            self.priority = 1 - self.priority
            return changed()
        if cmd == 'INBAND':
            self.in_band = not self.in_band
            return changed()
        return 'ERR\t%s\tunknown command' % cmd, False

    def event(self, line):
        """A typed hardware event."""
        f = line.split()
        on = f[-1] == 'on'
        if f[0] == 'ptt':
            self.ptt = on
        elif f[0] == 'inhibit':
            self.inhibit = on
        elif f[0] == 'key':
            self.press(int(f[1]))
        elif f[0] == 'band':
            self.own_band = int(f[1])
        elif f[0] == 'station' and f[2] == 'band':
            self.station_band[int(f[1]) - 1] = int(f[3])
        elif f[0] == 'station' and f[2] == 'tx':
            self.station_tx[int(f[1]) - 1] = on
        else:
            raise ValueError('unknown event')


class Device:
    """The unit with its TCP and USB ends; every connected panel gets the pushed state."""

    def __init__(self, port, usb):
        self.unit = Unit()
        self.port = port
        self.usb = usb
        self.links = []            # (send function, close function)
        self.links_lock = threading.Lock()
        self.server = None
        self.master = None
        self.plugged = None        # a new object on each plug; the USB thread of an older one stops

    # --- plugging -----------------------------------------------------------------------------
    def plug(self):
        self.server = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
        self.server.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
        self.server.bind(('127.0.0.1', self.port))
        self.server.listen(5)
        threading.Thread(target=self.accept, args=(self.server,), daemon=True).start()
        if self.usb:
            self.master, slave = pty.openpty()
            tty.setraw(slave)
            remove_link()
            os.symlink(os.ttyname(slave), USB_LINK)
            os.close(slave)
            os.set_blocking(self.master, False)
            self.plugged = object()
            threading.Thread(target=self.serve_usb, args=(self.master, self.plugged), daemon=True).start()

    def unplug(self):
        if self.server is not None:
            self.server.shutdown(socket.SHUT_RDWR)
            self.server.close()
            self.server = None
        if self.master is not None:
            remove_link()
            self.plugged = None
            os.close(self.master)
            self.master = None
        with self.links_lock:
            links, self.links = self.links, []
        for send, close in links:
            close()

    # --- the two ends -------------------------------------------------------------------------
    def accept(self, server):
        while True:
            try:
                conn, _ = server.accept()
            except OSError:
                return
            threading.Thread(target=self.serve_tcp, args=(conn,), daemon=True).start()

    def serve_tcp(self, conn):
        lock = threading.Lock()

        def send(line):
            with lock:
                conn.sendall((line + '\n').encode('utf-8'))

        def close():
            try:
                conn.shutdown(socket.SHUT_RDWR)
            except OSError:
                pass
            conn.close()

        link = (send, close)
        self.add(link)
        buf = b''
        try:
            while True:
                data = conn.recv(65536)
                if not data:
                    break
                buf += data
                while b'\n' in buf:
                    line, buf = buf.split(b'\n', 1)
                    self.serve(line, send)
        except OSError:
            pass
        self.remove(link)
        close()

    def serve_usb(self, master, plugged):
        """The pty master: a panel is on the line while the slave is open (no POLLHUP)."""
        poll = select.poll()
        poll.register(master, select.POLLIN)
        link = None
        buf = b''
        lock = threading.Lock()

        def send(line):
            data = (line + '\n').encode('utf-8')
            with lock:
                while data:
                    try:
                        data = data[os.write(master, data):]
                    except BlockingIOError:
                        if not select.select([], [master], [], 1)[1]:
                            return
                    except OSError:
                        return

        while self.plugged is plugged:
            try:
                events = poll.poll(200)
            except (OSError, ValueError):
                break
            if any(e & (select.POLLHUP | select.POLLERR | select.POLLNVAL) for _, e in events):
                if link is not None:
                    self.remove(link)
                    link, buf = None, b''
                time.sleep(0.05)
                continue
            if link is None:
                link = (send, lambda: None)
                self.add(link)
            if not events:
                continue
            try:
                data = os.read(master, 65536)
            except OSError:
                continue
            buf += data
            while b'\n' in buf:
                line, buf = buf.split(b'\n', 1)
                self.serve(line.rstrip(b'\r'), send)
        if link is not None:
            self.remove(link)

    def add(self, link):
        with self.links_lock:
            self.links.append(link)
        with self.unit.lock:
            state = self.unit.state()
        self.send_to(link, state)

    def remove(self, link):
        with self.links_lock:
            if link in self.links:
                self.links.remove(link)

    def serve(self, raw, send):
        line = raw.decode('utf-8', 'replace')
        if not line:
            return
        with self.unit.lock:
            try:
                reply, changed = self.unit.request(line)
            except (IndexError, ValueError) as e:
                reply, changed = 'ERR\t%s\t%s' % (line.split('\t')[0], e), False
            if changed:
                self.push()
            send(reply)

    # --- pushed state -------------------------------------------------------------------------
    def send_to(self, link, line):
        try:
            link[0](line)
        except OSError:
            pass

    def push(self):
        with self.unit.lock:
            state = self.unit.state()
        with self.links_lock:
            links = list(self.links)
        for link in links:
            self.send_to(link, state)

    def keep_alive(self):
        while True:
            time.sleep(1)
            self.push()

    def run(self):
        self.plug()
        threading.Thread(target=self.keep_alive, daemon=True).start()
        print('ready', self.port, flush=True)
        for line in sys.stdin:
            line = line.strip()
            if not line:
                continue
            try:
                if line == 'unplug':
                    self.unplug()
                elif line == 'plug':
                    if self.server is None:
                        self.plug()
                else:
                    with self.unit.lock:
                        self.unit.event(line)
                    self.push()
                print('ok', flush=True)
            except (IndexError, ValueError, OSError) as e:
                print('error', e, flush=True)
        self.unplug()


def remove_link():
    if os.path.islink(USB_LINK):
        os.remove(USB_LINK)


def main():
    parser = argparse.ArgumentParser(description='Device stand-in')
    parser.add_argument('--port', type=int, default=9005)
    parser.add_argument('--usb', action='store_true')
    args = parser.parse_args()
    if args.usb:
        atexit.register(remove_link)
        signal.signal(signal.SIGTERM, lambda *a: sys.exit(0))
    Device(args.port, args.usb).run()


if __name__ == '__main__':
    main()
