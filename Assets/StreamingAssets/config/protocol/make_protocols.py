#!/usr/bin/env python3
# Builds protocols.bytes from protocols.txt in this folder, in the layout
# NetWorkProtocolParser.NetWorkProtocolInfo.CreateNetWorkProtocolInfo reads (RawFile: little-endian ints,
# a string is its UTF-8 byte count then the bytes): the game-attribute and net-struct sections (empty here),
# the attribute blocks ("attr" lines), the attribute types by key of each message and block that has keyed
# fields, then each system's send and recv message lists, then an end flag.
import os
import struct

TYPES = {'bool': 1, 'char': 2, 'uchar': 3, 'short': 4, 'ushort': 5, 'int': 6, 'uint': 7,
         'int64': 8, 'uint64': 9, 'float': 10, 'struct': 12, 'string': 14}


def w_int(v):
    return struct.pack('<i', v)


def w_string(v):
    b = v.encode('utf-8')
    return w_int(len(b)) + b


def w_functions(functions):
    out = w_int(len(functions))
    for mid, name, fields in functions:
        out += w_int(mid) + w_int(len(fields)) + w_string(name)
        for fname, ftype, key in fields:
            # type, subtype, count (an attribute field's key), name, struct type id, skip condition
            out += struct.pack('<BB', TYPES[ftype], 0) + w_int(key or 0) + w_string(fname) + w_int(0) + w_int(0)
    return out


def field(text):
    parts = text.split(':')
    return parts[0], parts[1], int(parts[2]) if len(parts) > 2 else None


def main():
    here = os.path.dirname(os.path.abspath(__file__))
    systems = {}
    blocks = []
    lookups = {}
    with open(os.path.join(here, 'protocols.txt'), encoding='utf-8') as f:
        for line in f:
            line = line.strip()
            if not line or line.startswith('#'):
                continue
            parts = line.split()
            if parts[0] == 'attr':
                name, fields = parts[1], [field(p) for p in parts[2:]]
                blocks.append((len(blocks) + 1, name, fields))
            else:
                sid, mid, way, name = int(parts[0]), int(parts[1]), parts[2], parts[3]
                fields = [field(p) for p in parts[4:]]
                systems.setdefault(sid, {'send': [], 'recv': []})[way].append((mid, name, fields))
            for fname, ftype, key in fields:
                if key is not None:
                    lookups.setdefault(name, {})[key] = TYPES[ftype]
    out = w_string('gameattr') + w_string('nsmstruct') + w_functions([])
    out += w_string('netstruct') + w_functions([]) + w_functions([])
    out += w_string('variable') + w_functions([]) + w_functions(blocks)
    out += w_string('type_offset') + w_int(len(lookups))
    for name in sorted(lookups):
        out += w_string(name) + w_int(len(lookups[name]))
        for key in sorted(lookups[name]):
            out += w_int(key) + w_int(lookups[name][key])
    out += w_string('protocol') + w_int(len(systems))
    for sid in sorted(systems):
        out += w_int(sid) + w_functions(systems[sid]['send']) + w_functions(systems[sid]['recv'])
    out += w_string('end')
    with open(os.path.join(here, 'protocols.bytes'), 'wb') as f:
        f.write(out)


if __name__ == '__main__':
    main()
