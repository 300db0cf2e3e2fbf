#!/usr/bin/env python3
# Makes the placeholder content that mgcb cannot build here, beside this script:
#   blank.png          a plain white 45x45 image (one block cell); Content.mgcb builds every
#                      texture name of the game from it, but for those of the images below.
#   block <colour>.png a plain 45x45 square of the colour its name gives, for the blocks that play
#                      tells apart: Blocks/<colour> 1, 2 and 3 and New Objects/large <colour>;
#                      stone is grey.
#   bomb animation.png the bomb's sheet, plain dark: four 120x120 frames, which the game draws at
#                      about a block cell's size.
#   highlight.png      the cursor: a 45x45 square outline, clear inside, so the block under it shows.
#   BlackOut.xnb       the black-out effect: MonoGame's effect compiler needs Wine, so this writes
#                      the compiled MGFX form by hand, with a GLSL pixel shader that keeps the
#                      picture within RADIUS pixels of cursorSpot and draws black elsewhere.
#   Company Intro.xnb  the company video: it names the stand-in reader in stubs/Video/Video.cs
#                      and holds only the video's length, in milliseconds.
# Content.mgcb copies the two .xnb files into the output as they are. Run it again after a change:
#   python3 make_placeholders.py
import os
import struct
import zlib

HERE = os.path.dirname(os.path.abspath(__file__))

# The black-out circle: two block cells (45 pixels each) around the cursor.
RADIUS = 90.0
# GameScreen draws the blocks into a 1280x720 render target and draws that through the effect,
# so a texture coordinate times this size is the pixel of the picture.
TARGET_SIZE = (1280.0, 720.0)
# How long the company video "plays" before the title screen takes over.
VIDEO_MILLISECONDS = 3000


def write(name, data):
    with open(os.path.join(HERE, name), 'wb') as f:
        f.write(data)


# Content.mgcb's ColorKey colour: pixels of it are drawn clear.
CLEAR = (255, 0, 255)
BLOCK_COLOURS = {
    'blue': (30, 80, 230),
    'green': (30, 160, 50),
    'orange': (250, 140, 0),
    'pink': (240, 110, 180),
    'red': (210, 20, 20),
    'turquoise': (40, 220, 210),
    'yellow': (250, 230, 30),
    'stone': (128, 128, 128),
}
BOMB_COLOUR = (70, 30, 90)
CURSOR_COLOUR = (0, 0, 0)


def png(width, height, pixel):
    """An RGB image whose pixel(x, y) gives the colour at each point."""
    def chunk(kind, data):
        return (struct.pack('>I', len(data)) + kind + data
                + struct.pack('>I', zlib.crc32(kind + data) & 0xffffffff))
    rows = b''.join(b'\x00' + b''.join(bytes(pixel(x, y)) for x in range(width))
                    for y in range(height))
    return (b'\x89PNG\r\n\x1a\n'
            + chunk(b'IHDR', struct.pack('>IIBBBBB', width, height, 8, 2, 0, 0, 0))
            + chunk(b'IDAT', zlib.compress(rows, 9))
            + chunk(b'IEND', b''))


def int7(n):
    """A 7-bit encoded integer, as .NET's BinaryReader reads it."""
    out = b''
    while n >= 0x80:
        out += bytes([(n & 0x7f) | 0x80])
        n >>= 7
    return out + bytes([n])


def string(s):
    data = s.encode('utf-8')
    return int7(len(data)) + data


def i32(n):
    return struct.pack('<i', n)


def u8(n):
    return struct.pack('<B', n)


def xnb(reader, data):
    """An uncompressed DesktopGL .xnb holding one object read by the named reader."""
    body = int7(1) + string(reader) + i32(0) + int7(0) + int7(1) + data
    return b'XNB' + b'd' + u8(5) + u8(0) + i32(10 + len(body)) + body


PIXEL_SHADER = '''#ifdef GL_ES
precision mediump float;
precision mediump int;
#endif

uniform vec4 ps_uniforms_vec4[1];
uniform sampler2D ps_s0;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;

void main()
{
	vec2 pixel = vTexCoord0.xy * vec2(%.1f, %.1f);
	if (distance(pixel, ps_uniforms_vec4[0].xy) <= %.1f)
		gl_FragColor = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;
	else
		gl_FragColor = vec4(0.0, 0.0, 0.0, vFrontColor.a);
}
''' % (TARGET_SIZE[0], TARGET_SIZE[1], RADIUS)


def blackout():
    # MGFX version 10 for OpenGL (profile 0); the layout is the one Effect.ReadEffect reads.
    body = b''
    # One constant buffer, ps_uniforms_vec4, with cursorSpot (parameter 0) at offset 0.
    body += i32(1) + string('ps_uniforms_vec4') + struct.pack('<h', 16) + i32(1) + i32(0) + struct.pack('<H', 0)
    # One shader: the pixel shader. Its sampler ps_s0 reads texture slot 0 (SpriteBatch's
    # texture) with SpriteBatch's sampler state, bound to parameter 1; it uses constant buffer 0.
    code = PIXEL_SHADER.encode('ascii')
    body += i32(1)
    body += u8(0) + i32(len(code)) + code
    body += u8(1) + u8(0) + u8(0) + u8(0) + u8(0) + string('ps_s0') + u8(1)
    body += u8(1) + u8(0)
    body += u8(0)
    # Parameters: float2 cursorSpot (class Vector, type Single, 1x2, value 0,0), then the texture
    # (class Object, type Texture2D).
    body += i32(2)
    body += u8(1) + u8(3) + string('cursorSpot') + string('') + i32(0) + u8(1) + u8(2) + i32(0) + i32(0)
    body += struct.pack('<ff', 0.0, 0.0)
    body += u8(3) + u8(7) + string('SpriteTexture') + string('') + i32(0) + u8(0) + u8(0) + i32(0) + i32(0)
    # One technique with one pass: SpriteBatch's vertex shader (-1), pixel shader 0, and no
    # blend, depth or rasterizer state of its own.
    body += i32(1) + string('BlackOut') + i32(0)
    body += i32(1) + string('P0') + i32(0) + i32(-1) + i32(0) + u8(0) + u8(0) + u8(0)
    # The key only names the effect in MonoGame's per-device effect cache.
    key = zlib.crc32(body) & 0x7fffffff
    mgfx = b'MGFX' + u8(10) + u8(0) + i32(key) + body + b'MGFX'
    return xnb('Microsoft.Xna.Framework.Content.EffectReader', i32(len(mgfx)) + mgfx)


def company_intro():
    return xnb('Microsoft.Xna.Framework.Media.VideoReader, JungleJam', i32(VIDEO_MILLISECONDS))


write('blank.png', png(45, 45, lambda x, y: (255, 255, 255)))
for name, rgb in BLOCK_COLOURS.items():
    write('block %s.png' % name, png(45, 45, lambda x, y, rgb=rgb: rgb))
write('bomb animation.png', png(480, 120, lambda x, y: BOMB_COLOUR))
write('highlight.png', png(45, 45, lambda x, y: CLEAR if 4 <= x < 41 and 4 <= y < 41 else CURSOR_COLOUR))
write('BlackOut.xnb', blackout())
write('Company Intro.xnb', company_intro())
