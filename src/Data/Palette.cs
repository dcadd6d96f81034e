using System.Collections.Generic;
using System.IO;

namespace BoF4Viewer.Data {
    public class Palette {
        // All PALETTE entries end to end: u16 colours, 5 bits each of red, green, blue
        private int[] colors;
        public int this[int paletteNum, int idx] {
            get {
                int i = paletteNum * 16 + idx;
                return i >= 0 && i < colors.Length ? colors[i] : 0;
            }
        }

        public Palette(BinaryReader reader, EMI emi) {
            List<int> list = new List<int>();
            for (int i = 0; i < emi.Count; i++) {
                if (emi[i].Type != EMI.FileEntry.FileType.PALETTE) continue;
                reader.BaseStream.Position = emi[i].Start;
                for (int j = 0; j < emi[i].Length / 2; j++) {
                    ushort c = reader.ReadUInt16();
                    list.Add((0xFF << 24) | (To8Bit(c) << 16) | (To8Bit(c >> 5) << 8) | To8Bit(c >> 10));
                }
            }
            colors = list.ToArray();
        }

        private static int To8Bit(int c) {
            c &= 0x1F;
            return (c << 3) | (c >> 2);
        }
    }
}
