/*
 * Parses a packed container file: a 16-byte header holds the entry count, a fixed value of 1 and
 * the text MATH_TBL, followed by one 16-byte table record per entry. The table stores only
 * lengths, so the constructor reads every record in order and works out where each entry's data
 * begins. Data starts right after the table, and each entry is aligned up to the next 2048-byte
 * boundary. Each FileEntry classifies its own data from its fields, and callers then look entries
 * up by index.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BoF4Viewer.Data {
    public class EMI {
        /// <summary>
        /// Holds one 16-byte table record: a 32-bit length, three 16-bit fields and four raw bytes,
        /// closed by a fixed two-byte marker. Start is not read from the record; the caller
        /// supplies it.
        /// </summary>
        public class FileEntry {
            public enum FileType { UNKNOWN, MAP, ANIMATIONS, PALETTE, GRAPHICS4, GRAPHICS8 }
            public FileType Type { get; private set; }
            public int Length { get; private set; }
            public long Start { get; private set; }
            public ushort One { get; private set; }
            public ushort Two { get; private set; }
            public byte[] FirstBytes { get; private set; }
            public ushort Three { get; private set; }

            /// <summary>
            /// The reader must sit at the start of a record, and the constructor consumes exactly
            /// 16 bytes; EMI relies on that size when it computes where the data area begins.
            /// </summary>
            public FileEntry(BinaryReader reader, long fileStart) {
                Start = fileStart;
                Length = reader.ReadInt32();
                One = reader.ReadUInt16();
                Two = reader.ReadUInt16();
                FirstBytes = reader.ReadBytes(4);
                Three = reader.ReadUInt16();
                ushort Marker = reader.ReadUInt16();
                // A wrong marker means the reader is out of step with the table, so parsing stops
                // instead of misreading every later record.
                if (Marker != 0x2E2E) throw new InvalidDataException("Table Entry does not end in 0x2E2E but 0x" + Marker.ToString("X"));

                Type = FileType.UNKNOWN;
                // Type is decided by Three first, then by Two and One, and any combination not
                // matched here stays UNKNOWN. For example, Three 0x0003 with One 0x0008 gives
                // GRAPHICS8, and with One 0x0000 it gives GRAPHICS4.
                switch (Three) {
                    case 0x0000:
                        switch (Two) {
                            case 0x8003:
                                if (One == 0x6000) Type = FileType.ANIMATIONS;
                                else Type = FileType.PALETTE;
                                break;
                            case 0x8004:
                                Type = FileType.MAP; // tilemaps
                                break;
                        }
                        break;
                    case 0x0003:
                        if ((One & 0b1000) > 0) Type = FileType.GRAPHICS8;
                        else Type = FileType.GRAPHICS4;
                        break;
                }
            }

            public override string ToString() {
                return string.Format("FileEntry: type {0}, start @ 0x{1:X}, length 0x{2:X}", Type, Start, Length);
            }
        }

        private FileEntry[] entries;
        public FileEntry this[int index] {
            get { return entries[index]; }
        }
        public int Count {
            get { return entries.Length; }
        }

        public EMI(string filename) {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(filename))) {
                // File header
                int numEntries = reader.ReadInt32();
                int secondU32 = reader.ReadInt32();
                if (secondU32 != 1) throw new InvalidDataException("Second u32 is not 1 but 0x" + secondU32.ToString("X"));
                string tableHeader = new string(reader.ReadChars(8));
                if (tableHeader != "MATH_TBL") throw new InvalidDataException("Table Header is not 'MATH_TBL' but '" + tableHeader + "'");

                // Read File List/Table
                entries = new FileEntry[numEntries];

                // Data starts after the header and the whole table. With 3 entries that is 16 +
                // 3*16 = 64, which padTo then rounds up to 2048 for the first entry.
                long fileStart = reader.BaseStream.Position + numEntries * 16; // 16 bytes per entry + position after reading table header
                for (int i = 0; i < numEntries; i++) {
                    // Pad file start to 2048 bytes
                    fileStart = padTo(fileStart, 2048);
                    entries[i] = new FileEntry(reader, fileStart);
                    // The next entry's data begins right after this one's, before its own
                    // alignment. For example, start 2048 with length 0x900 gives 4352, which is
                    // padded to 6144.
                    fileStart += entries[i].Length;
                }
            }
        }

        /// <summary>
        /// Rounds value up to the next multiple of blockSize and leaves exact multiples unchanged,
        /// so 64 becomes 2048 while 4096 stays 4096.
        /// </summary>
        private long padTo(long value, int blockSize) {
            if (value % blockSize != 0) return value + blockSize - value % blockSize;
            else return value;
        }
    }
}
