#!/usr/bin/env python3
# Builds the action trees (<name>.bytes) from their text sources (<name>.txt) in this folder, in the layout
# ActionSystem.ActionDataSource.Read reads (BinaryWriter's, as ActionData.WriteValue writes a value):
#   byte count of default shared values, then each: int32 index, value
#   the root node: uint16 ActionType, byte count of data items and each item (a value), byte count of shared
#   variable indices and each (int32, -1: not shared), byte count of non-shared values and each (int32 index,
#   value), byte count of children and each child node
#   then int64 write time (0) and the asset id (a string: the tree's name).
# A value is a type byte (ActionDefine.TypeIndex: int 0, bool 1, float 2, string 3, vector3 4, long 5,
# vector4 7) then its bytes, little-endian; a string is its UTF-8 byte count (7-bit encoded) then the bytes.
#
# A source file, one node a line, a child indented under its parent; '#' starts a comment:
#   default @INDEX type:value          a default shared value (before the nodes)
#   Type item item ... / var var ...   a node: its ActionType name, its data items in the order its class
#                                      reads them, then its variables in the order of their index:
#                                      @N is shared variable N (ActionSharedVariables), type:value a value of
#                                      its own, - none
# Items and values: int:1 bool:1 float:0.5 string:text (no spaces; "string:" is empty) vector3:0,1,0 long:2
import glob
import os
import struct
import sys

# ActionSystem.ActionType: the kinds of node the trees use
TYPES = {'Idle': 1, 'Wait': 2, 'WaitMs': 3, 'Sequence': 14, 'RunAnimator': 23, 'PlayEffectBase': 40, 'BulletTime': 43, 'PlaySoundEffect': 45, 'ShakeCamera': 60}
TYPE_INDEX = {'int': 0, 'bool': 1, 'float': 2, 'string': 3, 'vector3': 4, 'long': 5, 'vector4': 7}


def w_string(s):
    b = s.encode('utf-8')
    n, out = len(b), b''
    while True:
        if n < 0x80:
            return out + bytes([n]) + b
        out += bytes([(n & 0x7f) | 0x80])
        n >>= 7


def w_value(text):
    kind, _, v = text.partition(':')
    if kind not in TYPE_INDEX:
        sys.exit('unknown value type in "%s"' % text)
    head = bytes([TYPE_INDEX[kind]])
    if kind == 'int':
        return head + struct.pack('<i', int(v))
    if kind == 'bool':
        return head + struct.pack('<B', 1 if v.lower() in ('1', 'true') else 0)
    if kind == 'float':
        return head + struct.pack('<f', float(v))
    if kind == 'string':
        return head + w_string(v)
    if kind == 'long':
        return head + struct.pack('<q', int(v))
    return head + b''.join(struct.pack('<f', float(x)) for x in v.split(','))


class Node:
    def __init__(self, words):
        items, _, variables = ' '.join(words[1:]).partition('/')
        if words[0] not in TYPES:
            sys.exit('unknown node type %s' % words[0])
        self.type = TYPES[words[0]]
        self.items = items.split()
        self.variables = variables.split()
        self.children = []

    def bytes(self):
        shared = [int(v[1:]) if v.startswith('@') else -1 for v in self.variables]
        own = [(i, v) for i, v in enumerate(self.variables) if v != '-' and not v.startswith('@')]
        out = struct.pack('<HB', self.type, len(self.items)) + b''.join(w_value(i) for i in self.items)
        out += bytes([len(shared)]) + b''.join(struct.pack('<i', s) for s in shared)
        out += bytes([len(own)]) + b''.join(struct.pack('<i', i) + w_value(v) for i, v in own)
        return out + bytes([len(self.children)]) + b''.join(c.bytes() for c in self.children)


def build(source):
    defaults = []
    stack = []  # (indent, node)
    root = None
    with open(source, encoding='utf-8') as f:
        for line in f:
            text = line.split('#', 1)[0].rstrip()
            if not text.strip():
                continue
            words = text.split()
            if words[0] == 'default':
                defaults.append(struct.pack('<i', int(words[1][1:])) + w_value(words[2]))
                continue
            indent = len(text) - len(text.lstrip())
            node = Node(words)
            while stack and stack[-1][0] >= indent:
                stack.pop()
            if stack:
                stack[-1][1].children.append(node)
            elif root is None:
                root = node
            else:
                sys.exit('%s: a second root node' % source)
            stack.append((indent, node))
    name = os.path.splitext(os.path.basename(source))[0]
    data = bytes([len(defaults)]) + b''.join(defaults) + root.bytes() + struct.pack('<q', 0) + w_string(name)
    with open(os.path.splitext(source)[0] + '.bytes', 'wb') as f:
        f.write(data)
    print('%s.bytes: %d bytes' % (name, len(data)))


if __name__ == '__main__':
    here = os.path.dirname(os.path.abspath(__file__))
    for source in sorted(sys.argv[1:] or glob.glob(os.path.join(here, '*.txt'))):
        build(source)
