#!/usr/bin/env python3
# Builds the binary config tables (<name>.bytes) from their text sources (<name>.txt) in this folder and in
# ../lookup, in the layout ConfigData.RawDataDictionary reads: column CRC (string), column count (int), row count (int),
# then the rows column by column. Numbers are little-endian; a string is its UTF-8 byte count then the bytes;
# a bool is one byte; a list is its count then its items.
#
# A source file: "# crc: <crc of the table class>" then a tab-separated header of name:type columns
# (the key first), then one row per line. Types: int, float, bool (0/1), string, vector2/3/4 (x,y,z),
# and lists: int[] / float[] (a,b,c), string[] (a|b|c), int[][] (1,2;3,4), int[][][] (1,2;3|4), and lists of
# (string,int) or (string,float) pairs (key=1,other=2). An empty cell is no list (the readers give null).
# The crc is the table class's CRC. The first commit's classes carry the exporter's; a class written for
# this build carries the MD5 (hex) of its header line as UTF-8, e.g. md5("id:int\tgroup:int").
import glob
import os
import struct
import sys


def w_int(v):
    return struct.pack('<i', int(v))


def w_float(v):
    return struct.pack('<f', float(v))


def w_bool(v):
    return struct.pack('<B', 1 if v.strip().lower() in ('1', 'true') else 0)


def w_string(v):
    b = v.encode('utf-8')
    return w_int(len(b)) + b


def w_list(items, write):
    return w_int(len(items)) + b''.join(write(i) for i in items)


def split(v, sep):
    v = v.strip()
    return [] if v == '' else v.split(sep)


WRITERS = {
    'int': w_int,
    'float': w_float,
    'bool': w_bool,
    'string': w_string,
    'vector2': lambda v: b''.join(w_float(x) for x in split(v, ',')[:2]),
    'vector3': lambda v: b''.join(w_float(x) for x in split(v, ',')[:3]),
    'vector4': lambda v: b''.join(w_float(x) for x in split(v, ',')[:4]),
    'int[]': lambda v: w_list(split(v, ','), w_int),
    'float[]': lambda v: w_list(split(v, ','), w_float),
    'string[]': lambda v: w_list(split(v, '|'), w_string),
    'int[][]': lambda v: w_list(split(v, ';'), lambda g: w_list(split(g, ','), w_int)),
    'int[][][]': lambda v: w_list(split(v, '|'), WRITERS['int[][]']),
    '(string,int)[]': lambda v: w_list(split(v, ','), lambda p: w_string(p.split('=')[0]) + w_int(p.split('=')[1])),
    '(string,float)[]': lambda v: w_list(split(v, ','), lambda p: w_string(p.split('=')[0]) + w_float(p.split('=')[1])),
    # entity_hud_option's overrides: (id, name_flag, hp_flag) each, 1,2,2;3,2,4
    'entity_hud_option_mt_conf[]': lambda v: w_list(split(v, ';'), lambda g: b''.join(w_int(x) for x in split(g, ','))),
    'entity_hud_option_entity_conf[]': lambda v: w_list(split(v, ';'), lambda g: b''.join(w_int(x) for x in split(g, ','))),
}


def build(source):
    crc = ''
    header = None
    rows = []
    with open(source, encoding='utf-8') as f:
        for line in f:
            line = line.rstrip('\n').rstrip('\r')
            if line.startswith('#'):
                if line[1:].strip().startswith('crc:'):
                    crc = line[1:].strip()[4:].strip()
                continue
            if not line.strip():
                continue
            cells = line.split('\t')
            if header is None:
                header = [c.split(':')[1].strip() for c in cells]
                continue
            if len(cells) != len(header):
                sys.exit('%s: %d cells in "%s", the header has %d' % (source, len(cells), line, len(header)))
            rows.append(b''.join(WRITERS[t](c) for t, c in zip(header, cells)))
    data = w_string(crc) + w_int(len(header)) + w_int(len(rows)) + b''.join(rows)
    target = os.path.splitext(source)[0] + '.bytes'
    with open(target, 'wb') as f:
        f.write(data)
    print('%s: %d rows' % (os.path.basename(target), len(rows)))


if __name__ == '__main__':
    here = os.path.dirname(os.path.abspath(__file__))
    lookup = os.path.join(here, '..', 'lookup', '*.txt')
    for source in sorted(sys.argv[1:] or glob.glob(os.path.join(here, '*.txt')) + glob.glob(lookup)):
        build(source)
