#!/usr/bin/env python3
# Writes FOLDER/assetbundleServerInfo.bytes, the file list that UpdateManager.ReadAssetbundleInfoList reads:
# a header string, the count (int), then per file its path (string), version (int), CRC-32 (long),
# size (long), group (int) and svn (int), and "\r\nFILEEND". Numbers are little-endian; a string is its
# UTF-8 byte count (7-bit encoded) then the bytes, as C#'s BinaryWriter writes them.
#
# Usage: make_filelist.py FOLDER [GROUP]
# Every file under FOLDER/<version>/ (a folder named by a number) is listed at the newest version that
# holds it, in GROUP (default 1): a CDN folder, whose files the game downloads as {cdn}/{version}/{path}.
# A folder without version folders gets the empty list (this folder's own list: make_filelist.py .).
import os
import struct
import sys
import zlib


def w_string(v):
    b = v.encode('utf-8')
    n, out = len(b), b''
    while n >= 0x80:
        out += bytes([n & 0x7f | 0x80])
        n >>= 7
    return out + bytes([n]) + b


def main():
    folder = sys.argv[1]
    group = int(sys.argv[2]) if len(sys.argv) > 2 else 1
    versions = sorted((int(d) for d in os.listdir(folder) if d.isdigit() and os.path.isdir(os.path.join(folder, d))), reverse=True)
    entries, seen = [], set()
    for version in versions:
        root = os.path.join(folder, str(version))
        for dirpath, _, files in sorted(os.walk(root)):
            for name in sorted(files):
                full = os.path.join(dirpath, name)
                path = os.path.relpath(full, root).replace(os.sep, '/')
                if path in seen:
                    continue
                seen.add(path)
                data = open(full, 'rb').read()
                entries.append(w_string(path) + struct.pack('<iqqii', version, zlib.crc32(data), len(data), group, 0))
    with open(os.path.join(folder, 'assetbundleServerInfo.bytes'), 'wb') as f:
        f.write(w_string('resource.version 1') + struct.pack('<i', len(entries)) + b''.join(entries) + w_string('\r\nFILEEND'))
    print('%d files listed' % len(entries))


main()
