#!/usr/bin/env python3
# Builds SpriteConfig's lookups in ../ from the text sources beside this script, in the layout SpriteConfig reads
# (BinaryReader: int little-endian, string as its 7-bit length then UTF-8):
# spritealtas.bytes: bundle count, then per bundle its name, its sprite count and the sprites' names;
# sprite_animations.bytes: animation count, then per animation its name, its bundle and its rich-text format.
# spritealtas.txt: one bundle a line, `bundle <tab> sprite|sprite|...`; sprite_animations.txt: one animation a
# line, `name <tab> bundle <tab> format`; '#' starts a comment line.
import os
import struct


def w_string(v):
    b = v.encode('utf-8')
    n, out = len(b), b''
    while n >= 0x80:
        out += bytes([(n & 0x7F) | 0x80])
        n >>= 7
    return out + bytes([n]) + b


def rows(name):
    with open(os.path.join(here, name), encoding='utf-8') as f:
        return [l.rstrip('\n').split('\t') for l in f if l.strip() and not l.startswith('#')]


here = os.path.dirname(os.path.abspath(__file__))
atlases = rows('spritealtas.txt')
data = struct.pack('<i', len(atlases))
for bundle, sprites in atlases:
    names = sprites.split('|')
    data += w_string(bundle) + struct.pack('<i', len(names)) + b''.join(w_string(s) for s in names)
animations = rows('sprite_animations.txt')
data2 = struct.pack('<i', len(animations)) + b''.join(b''.join(w_string(c) for c in row) for row in animations)
for name, out in (('spritealtas.bytes', data), ('sprite_animations.bytes', data2)):
    with open(os.path.join(here, '..', name), 'wb') as f:
        f.write(out)
print('spritealtas.bytes: %d bundles, sprite_animations.bytes: %d animations' % (len(atlases), len(animations)))
