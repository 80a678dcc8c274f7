#!/usr/bin/env python3
# Builds assetbundle_property.bytes from assetbundle_property.txt, in the layout that
# AssetBundleBuilder.AssetbundleProperty.Write gives (BinaryWriter): the entry count (int), then
# per entry abname, assetName (string: 7-bit length then UTF-8), bootLoad, isStatic (bool: one byte),
# bootRoot (string), type (int: 0 Object, 1 GameObject, 2 ObjectArray), isImportent (bool).
# A source line: abname <tab> assetName <tab> bootLoad <tab> isStatic <tab> bootRoot <tab> type <tab> isImportent
# (bools 0/1; an empty cell is an empty string); '#' starts a comment line.
import os
import struct


def w_string(v):
    b = v.encode('utf-8')
    n, out = len(b), b''
    while n >= 0x80:
        out += bytes([(n & 0x7F) | 0x80])
        n >>= 7
    return out + bytes([n]) + b


def w_bool(v):
    return bytes([1 if v.strip() in ('1', 'true') else 0])


here = os.path.dirname(os.path.abspath(__file__))
rows = []
with open(os.path.join(here, 'assetbundle_property.txt'), encoding='utf-8') as f:
    for line in f:
        line = line.rstrip('\n')
        if line.strip() and not line.startswith('#'):
            rows.append(line.split('\t'))
out = struct.pack('<i', len(rows))
for ab, asset, boot, static, root, typ, important in rows:
    out += w_string(ab) + w_string(asset) + w_bool(boot) + w_bool(static) + w_string(root) + struct.pack('<i', int(typ)) + w_bool(important)
with open(os.path.join(here, 'assetbundle_property.bytes'), 'wb') as f:
    f.write(out)
