#!/usr/bin/env python3
"""Writes placeholder XACT files for Jungle Jam's audio project.

The game loads "Content/Audio/Jungle Jam.xgs" (settings), "Wave Bank.xwb" (in-memory wave bank)
and "Sound Bank.xsb" (sound bank). The real sounds are missing art and the XACT tool does not
run here, so this script writes the three files directly, in the binary layout MonoGame's XACT
readers (AudioEngine, WaveBank, SoundBank, XactSound, XactClip) expect:

- settings: categories Global, Default and Music (no instance limit, 0 dB), and the per-cue
  public variable MusicSpeed (0 to 100, starting at 50);
- wave bank "Wave Bank": one wave of silence, 16-bit mono PCM;
- sound bank "Sound Bank": every sound cue the game plays as a simple cue in category Default,
  each playing the silent wave once; the song cue "Digya" in category Music, a complex sound
  whose play-wave event loops forever (loop count 255).

Run it from anywhere: python3 make_banks.py. It writes next to itself. The output is the same
on every run (times and checksums are written as zero; MonoGame checks neither).
"""

import os
import struct

HERE = os.path.dirname(os.path.abspath(__file__))

PROJECT_FILE = "Jungle Jam.xgs"
WAVE_BANK_FILE = "Wave Bank.xwb"
SOUND_BANK_FILE = "Sound Bank.xsb"

# Internal bank names: the sound bank finds its wave bank by this name, not by the file name.
WAVE_BANK_NAME = "Wave Bank"
SOUND_BANK_NAME = "Sound Bank"

CATEGORIES = ["Global", "Default", "Music"]
DEFAULT_CATEGORY = 1
MUSIC_CATEGORY = 2

# Every cue the game plays with PlaySound or checks with IsSoundPlaying.
SOUND_CUES = [
    "All Birds", "Bird", "Bird Whistle Cartoon", "Block Flips", "Border", "Click",
    "Correct Answer Bell", "Explosion", "JungleSounds", "Lion", "Lion Growling", "Magic Wand",
    "Monkey", "Net Swishes", "Owl", "Rock", "Snake Hiss", "Squishy Boink", "Start Wood", "Wolf",
    "Wood 2", "elephant", "new bird sound",
]
# The cue the game plays with PlaySong; it loops until stopped.
SONG_CUE = "Digya"

SAMPLE_RATE = 8000
SAMPLES = SAMPLE_RATE // 4  # 0.25 s of silence

VOLUME_0DB = 0xB4   # XACT's volume byte for 0 dB
NO_LIMIT = 0xFF     # category max instances: no limit
LOOP_FOREVER = 255
NONE = 0xFFFFFFFF   # offset of a table that is not there

# Variable flags: 0x01 public (settable from code), 0x04 per-cue (Cue.SetVariable).
VAR_PUBLIC = 0x01
VAR_CUE = 0x04


def name64(name):
    data = name.encode("ascii")
    return data + b"\0" * (64 - len(data))


def header(magic, tool_version, format_version):
    # magic, tool version, format version, crc, last modified (FILETIME), platform
    return magic + struct.pack("<HHHQB", tool_version, format_version, 0, 0, 1)


def make_settings():
    """The .xgs: categories and variables."""
    variables = [("MusicSpeed", VAR_PUBLIC | VAR_CUE, 50.0, 0.0, 100.0)]

    head_size = 19 + 7 * 2 + 11 * 4
    cats = b""
    for i, _ in enumerate(CATEGORIES):
        visibility = 0x02 | (0x01 if i == MUSIC_CATEGORY else 0)  # public, background music
        parent = 0xFFFF if i == 0 else 0                         # not read by MonoGame
        # max instances, fade in ms, fade out ms, instance flags, parent, volume, visibility
        cats += struct.pack("<BHHBHBB", NO_LIMIT, 0, 0, 0, parent, VOLUME_0DB, visibility)
    vars_ = b""
    for _, flags, init, low, high in variables:
        vars_ += struct.pack("<Bfff", flags, init, low, high)
    cat_names = b"".join(n.encode("ascii") + b"\0" for n in CATEGORIES)
    var_names = b"".join(v[0].encode("ascii") + b"\0" for v in variables)

    cats_offset = head_size
    vars_offset = cats_offset + len(cats)
    cat_names_offset = vars_offset + len(vars_)
    var_names_offset = cat_names_offset + len(cat_names)

    out = header(b"XGSF", 46, 42)
    # categories, variables, two unknown counts, rpc curves, dsp presets, dsp parameters
    out += struct.pack("<7H", len(CATEGORIES), len(variables), 0, 0, 0, 0, 0)
    out += struct.pack(
        "<11I",
        cats_offset, vars_offset,
        NONE, NONE, NONE, NONE,            # name index tables: not read by MonoGame
        cat_names_offset, var_names_offset,
        NONE, NONE, NONE)                  # rpc curves, dsp presets, dsp parameters: none
    assert len(out) == head_size
    return out + cats + vars_ + cat_names + var_names


def make_wave_bank():
    """The .xwb: one in-memory wave of 16-bit mono PCM silence."""
    alignment = 4
    channels = 1
    block_align = 2 * channels
    data = b"\0" * (SAMPLES * block_align)
    # PCM codec 0, channels, rate, block alignment, bit 31 set for 16-bit samples
    fmt = 0 | (channels << 2) | (SAMPLE_RATE << 5) | (block_align << 23) | (1 << 31)

    bank_data = struct.pack("<ii", 0, 1)              # flags (in memory), entry count
    bank_data += name64(WAVE_BANK_NAME)
    bank_data += struct.pack("<iii", 24, 64, alignment)  # entry size, name size, alignment
    bank_data += struct.pack("<iQ", 0, 0)             # compact format, build time
    # flags and duration, format, play offset, play length, loop start, loop length
    entry = struct.pack("<iIiiii", SAMPLES << 4, fmt, 0, len(data), 0, 0)

    head_size = 4 + 4 + 4 + 5 * 8
    bank_offset = head_size
    entries_offset = bank_offset + len(bank_data)
    waves_offset = entries_offset + len(entry)
    waves_offset += -waves_offset % alignment
    segments = [
        (bank_offset, len(bank_data)),
        (entries_offset, len(entry)),
        (0, 0),                         # seek tables
        (0, 0),                         # entry names
        (waves_offset, len(data)),
    ]

    out = b"WBND" + struct.pack("<II", 46, 44)
    for offset, length in segments:
        out += struct.pack("<II", offset, length)
    out += bank_data + entry
    out += b"\0" * (waves_offset - len(out))
    return out + data


def make_sound_bank():
    """The .xsb: simple cues first, then the song as a complex cue."""
    names = SOUND_CUES + [SONG_CUE]
    cue_names = b"".join(n.encode("ascii") + b"\0" for n in names)

    head_size = 19 + 15 + 10 * 4 + 64
    wave_bank_names_offset = head_size
    simple_offset = wave_bank_names_offset + 64
    complex_offset = simple_offset + 5 * len(SOUND_CUES)
    cue_names_offset = complex_offset + 15
    sounds_offset = cue_names_offset + len(cue_names)

    # One simple sound shared by every sound cue: category Default, 0 dB, track 0 of bank 0.
    simple_sound = struct.pack("<BHBhBHHB", 0, DEFAULT_CATEGORY, VOLUME_0DB, 0, 0, 0, 0, 0)
    song_sound_offset = sounds_offset + len(simple_sound)
    # The song: a complex sound (flag 0x01) in category Music with one clip.
    song_head = struct.pack("<BHBhBHB", 0x01, MUSIC_CATEGORY, VOLUME_0DB, 0, 0, 0, 1)
    # clip: volume, offset of its events (right after the clip), filter flags, filter frequency
    clip_offset = song_sound_offset + len(song_head) + struct.calcsize("<BIHH")
    song_clip = struct.pack("<BIHH", VOLUME_0DB, clip_offset, 0, 0)
    # one event: play wave (id 1) at time 0, no random offset; track 0 of bank 0, looping forever
    song_events = struct.pack("<BIH", 1, 1, 0)
    song_events += struct.pack("<BBHBBHH", 0, 0, 0, 0, LOOP_FOREVER, 0, 0)

    simple_cues = b"".join(struct.pack("<BI", 0, sounds_offset) for _ in SOUND_CUES)
    # flags (0x04: one sound), sound offset, unknown, then instance limit, fade in, fade out, flags
    complex_cue = struct.pack("<BII", 0x04, song_sound_offset, 0)
    complex_cue += struct.pack("<BHHB", NO_LIMIT, 0, 0, 0)

    out = header(b"SDBK", 46, 43)
    # simple cues, complex cues, unknown, total cues, wave banks, sounds, cue name bytes, unknown
    out += struct.pack("<HHHHBHHH", len(SOUND_CUES), 1, 0, len(names), 1, 2,
                       len(cue_names), 0)
    out += struct.pack(
        "<10I",
        simple_offset, complex_offset, cue_names_offset, NONE,
        NONE,                              # variation tables: none
        NONE,
        wave_bank_names_offset,
        NONE, NONE,                        # cue name hash table and values: not read
        sounds_offset)
    out += name64(SOUND_BANK_NAME)
    assert len(out) == head_size
    out += name64(WAVE_BANK_NAME)
    out += simple_cues + complex_cue + cue_names
    assert len(out) == sounds_offset
    out += simple_sound + song_head + song_clip
    assert len(out) == clip_offset
    return out + song_events


def main():
    for file_name, data in ((PROJECT_FILE, make_settings()),
                            (WAVE_BANK_FILE, make_wave_bank()),
                            (SOUND_BANK_FILE, make_sound_bank())):
        with open(os.path.join(HERE, file_name), "wb") as f:
            f.write(data)
        print("wrote %s (%d bytes)" % (file_name, len(data)))


if __name__ == "__main__":
    main()
