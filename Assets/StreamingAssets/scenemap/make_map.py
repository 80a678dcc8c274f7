#!/usr/bin/env python3
# Builds a map's files from its text source (<map>.txt in this folder; all of them without an argument),
# in the layouts of the game's own writers (RawFile: little-endian ints and floats, a string is its UTF-8
# byte count then the bytes):
#   scenemap/<map>/grid.bytes                            the walk grid, ASNodeInfoList.Write (SceneGridConfig reads it)
#   ../LinuxPlayer/scenemap/<map>/config.ab              MapConfig.Write, asset "config" (MapLoader.DoLoadScene)
#   ../LinuxPlayer/scenemap/<scene>/scene_data.ab        SESceneData.Write, asset "scene_data"
#   ../LinuxPlayer/scenemap/<scene>/arearegion_data.ab   SEAreaRegionData.Write (a cell's region is its area)
# Each bundle is a listing naming its asset and the file beside it that holds the bytes.
import glob
import os
import struct
import sys


def w_int(v):
    return struct.pack('<i', int(v))


def w_float(v):
    return struct.pack('<f', float(v))


def w_string(v):
    b = v.encode('utf-8')
    return w_int(len(b)) + b


def read_source(path):
    info = {'rects': [], 'grid': []}
    in_grid = False
    with open(path, encoding='utf-8') as f:
        for line in f:
            line = line.split('#', 1)[0].strip()
            if not line:
                continue
            parts = line.split()
            if parts[0] == 'grid':
                in_grid = True
            elif parts[0] == 'rect':
                in_grid = False
                info['rects'].append(parts[1:])
            elif in_grid:
                info['grid'].append(line)
            else:
                info[parts[0]] = parts[1] if len(parts) > 1 else ''
    return info


def map_config(info):
    # MapConfig.Write: version, id, name, asset bundle, nav config and its bundle, 4 reserved ints, 2 reserved strings
    out = w_int(0) + w_string(info['scene']) + w_string(info['name']) + w_string(info['bundle'])
    out += w_string('') + w_string('') + w_int(0) * 4 + w_string('') * 2
    return out


def cells(info):
    # (x, z, area, event) of each cell
    for z, row in enumerate(info['grid']):
        for x, c in enumerate(row):
            if c == '.':
                continue
            if c == 'e':
                yield x, z, 2, 1
            else:
                yield x, z, int(c), 0


def grid(info):
    # ASNodeInfoList.Write: version, unit length, columns, rows, walkable count, node count, then each
    # node's x, y (height), z, prop, area, event
    nodes = list(cells(info))
    cols = max(len(row) for row in info['grid'])
    out = w_int(0) + w_float(1.0) + w_int(cols) + w_int(len(info['grid'])) + w_int(len(nodes)) + w_int(len(nodes))
    for x, z, area, event in nodes:
        out += w_int(x) + w_float(0.0) + w_int(z) + w_int(0) + w_int(area) + w_int(event)
    return out


def scene_data(info):
    # SESceneData.Write: version, scene id, name, grid unit, max trigger id, way points (none), trigger rects
    # (key, then SETriggerRectData.Write: id, name, tag, left, bottom, right, top, 0, args (none)), effect,
    # chunk and audio object lists (none), client trigger bundle, selective obstacle bundle, reserved
    rects = info['rects']
    out = w_int(0) + w_int(info['scene']) + w_string(info['name']) + w_float(1.0)
    out += w_int(max([int(r[0]) for r in rects] + [0]) + 1) + w_int(0) + w_int(len(rects))
    for rid, name, tag, left, bottom, right, top in rects:
        out += w_int(rid) + w_int(rid) + w_string(name) + w_int(tag)
        out += w_float(left) + w_float(bottom) + w_float(right) + w_float(top) + w_int(0) + w_int(0)
    out += w_int(0) * 3 + w_string(info.get('client_triggers', '')) + w_string('')
    out += w_string('') + w_int(0) * 4
    return out


def area_regions(info):
    # SEAreaRegionData.Write: version, scene id, name, width, height, a region a cell (row by row), reserved
    width = max(len(row) for row in info['grid'])
    regions = [0] * (width * len(info['grid']))
    for x, z, area, event in cells(info):
        regions[z * width + x] = area
    out = w_int(0) + w_int(info['scene']) + w_string(info['name']) + w_int(width) + w_int(len(info['grid']))
    out += b''.join(w_int(r) for r in regions) + w_string('') * 4 + w_int(0) * 3
    return out


def write(path, data):
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, 'wb') as f:
        f.write(data)


def bundle(folder, asset, data, what):
    write(os.path.join(folder, asset + '.bytes'), data)
    listing = '# %s, made by make_map.py\n%s < %s.bytes\n' % (what, asset, asset)
    write(os.path.join(folder, asset + '.ab'), listing.encode('utf-8'))


def build(source):
    here = os.path.dirname(os.path.abspath(source))
    bundles = os.path.join(here, '..', 'LinuxPlayer', 'scenemap')
    info = read_source(source)
    write(os.path.join(here, info['name'], 'grid.bytes'), grid(info))
    bundle(os.path.join(bundles, info['name']), 'config', map_config(info), 'the config of map ' + info['name'])
    scene = os.path.join(bundles, info['scene'])
    bundle(scene, 'scene_data', scene_data(info), 'the scene data of scene ' + info['scene'])
    bundle(scene, 'arearegion_data', area_regions(info), 'the area regions of scene ' + info['scene'])
    print('%s: %s' % (source, info['name']))


if __name__ == '__main__':
    here = os.path.dirname(os.path.abspath(__file__))
    for source in sys.argv[1:] or sorted(glob.glob(os.path.join(here, '*.txt'))):
        build(source)
