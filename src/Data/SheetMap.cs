/*
 * Reads a table of sheet map entries: a 32-bit count followed by that many 8-byte records. Each
 * record says where a sprite's graphics sit in graphics memory and which palette rows it uses.
 * Entries are checked as they are read. GetCopy derives an entry with user-chosen block and
 * palette overrides for the renderer.
 */
using System.IO;

namespace BoF4Viewer.Data {
    class SheetMap {
        public class SheetMapEntry {
            // 8 bytes
            // xx xx  pp nn  cc yy  00 00

            // xx xx = unknown
            // pp = palette number used
            // nn = number of extra palettes
            // cc = block (column) in graphics memory, at least 6
            // yy = y-offset in graphics memory
            // 00 00 = padding

            private ushort unknown;
            private byte palIndex;
            private byte numExtraPals;
            private byte col;
            private byte ystart;
            private ushort padding;

            public byte PaletteOffset {
                get { return palIndex; }
            }
            /// <summary>
            /// Counts the base palette plus the extra ones, so a stored 0 gives 1.
            /// </summary>
            public int PaletteSize {
                get { return numExtraPals + 1; }
            }
            public byte BlockNumber {
                get { return col; }
            }
            public byte YOffset {
                get { return ystart; }
            }

            private SheetMapEntry() {
            }

            /// <summary>
            /// Consumes exactly 8 bytes. A block below 6 or non-zero padding throws and aborts
            /// reading the whole table.
            /// </summary>
            public SheetMapEntry(BinaryReader reader) {
                unknown = reader.ReadUInt16();
                palIndex = reader.ReadByte();
                numExtraPals = reader.ReadByte();
                col = reader.ReadByte();
                if (col < 6) throw new InvalidDataException("Block index < 6! (=" + col + ")");
                ystart = reader.ReadByte();
                padding = reader.ReadUInt16();
                if (padding != 0) throw new InvalidDataException("Padding is not padding. (value 0x" + padding.ToString("X") + ")");
            }

            /// <summary>
            /// Overrides are 1-based, and 0 or less keeps the stored value, so a palette override
            /// of 3 gives palette 2. A block override becomes a block number for the format: for
            /// IM4, override 1 gives block 6; for IM8, override 2 gives (2-1)*2+7 = 9. This matches
            /// the block layout DrawOAM uses for each format.
            /// </summary>
            public SheetMapEntry GetCopy(int blockIdxOverride, int palIdxOverride, Graphics.GraphicsFormat format) {
                // The private constructor lets the copy skip reading and validation, and the
                // original entry is left unchanged.
                SheetMapEntry copy = new SheetMapEntry();
                copy.unknown = unknown;
                copy.palIndex = palIndex;
                if (palIdxOverride > 0) copy.palIndex = (byte)(palIdxOverride - 1);
                copy.numExtraPals = numExtraPals;
                copy.col = col;
                if (blockIdxOverride > 0) {
                    copy.col = (byte)(blockIdxOverride - 1);
                    if (format == Graphics.GraphicsFormat.IM4) {
                        copy.col += 6;
                    } else if (format == Graphics.GraphicsFormat.IM8) {
                        copy.col = (byte)(copy.col * 2 + 7);
                    }
                }
                copy.ystart = ystart;
                copy.padding = padding;
                return copy;
            }
        }

        private SheetMapEntry[] entries;
        public SheetMapEntry this[int index] {
            get { return entries[index]; }
        }
        public int Count {
            get { return entries.Length; }
        }

        /// <summary>
        /// The reader must be positioned at the count, and afterwards it sits just past the last
        /// record.
        /// </summary>
        public SheetMap(BinaryReader reader) {
            int numEntries = reader.ReadInt32();
            entries = new SheetMapEntry[numEntries];
            for (int i = 0; i < numEntries; i++) {
                entries[i] = new SheetMapEntry(reader);
            }
        }
    }
}
