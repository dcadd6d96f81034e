using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BoF4Viewer.Tests {
    // Builds .EMI archive bytes: MATH_TBL table, payloads padded to 2048 bytes
    class Archive {
        private List<ushort[]> heads = new List<ushort[]>();
        private List<byte[]> payloads = new List<byte[]>();

        public Archive Add(ushort one, ushort two, ushort three, params byte[] payload) {
            heads.Add(new[] { one, two, three });
            payloads.Add(payload);
            return this;
        }

        public string Save(string header = "MATH_TBL") {
            string path = Path.GetTempFileName();
            using (BinaryWriter w = new BinaryWriter(File.Create(path))) {
                w.Write(heads.Count); w.Write(1); w.Write(header.ToCharArray());
                for (int i = 0; i < heads.Count; i++) {
                    w.Write(payloads[i].Length); w.Write(heads[i][0]); w.Write(heads[i][1]);
                    w.Write(0); w.Write(heads[i][2]); w.Write((ushort)0x2E2E);
                }
                foreach (byte[] payload in payloads) {
                    w.BaseStream.Position = (w.BaseStream.Position + 2047) / 2048 * 2048;
                    w.Write(payload);
                }
            }
            return path;
        }

        public static byte[] Words(params ushort[] words) {
            return words.SelectMany(w => new[] { (byte)w, (byte)(w >> 8) }).ToArray();
        }

        // One character, one animation: steps show frames A, B, A (then a command); C is unused.
        // A: 8x8 at (-4,-4) from v 12, its lower half colour 0; B: 16x8 at (0,-8), flipped in x; C: 8x16 at (-8,-16), flipped in y.
        public static readonly byte[] Animations = {
            4, 0, 0, 0, 2, 0, // character table, animation table
            3, 4, 5, 0, 5, 1, 5, 0, 0x80, 0, 6, 0, 12, 0, 18, 0,
            1, 0x00, 0xFC, 0xFC, 0, 12,
            1, 0x81, 0x00, 0xF8, 0, 0,
            1, 0x44, 0xF8, 0xF0, 8, 0 };

        // IM4 graphics at block 6: rows 0-15 hold index 1 in x 0-7 and index 2 in x 8-15
        public static byte[] Block() {
            byte[] block = new byte[0x800];
            for (int row = 0; row < 16; row++) {
                for (int i = 0; i < 4; i++) block[row * 64 + i] = 0x11;
                for (int i = 4; i < 8; i++) block[row * 64 + i] = 0x22;
            }
            return block;
        }

        // Sheet map (block 6), the animations, a palette of black, red, green, and the block
        public static string Sample() {
            return new Archive()
                .Add(0, 0x8004, 0, 1, 0, 0, 0, 0, 0, 0, 0, 6, 0, 0, 0)
                .Add(0x6000, 0x8003, 0, Animations)
                .Add(0, 0x8003, 0, Words(0, 0x001F, 0x03E0))
                .Add(0x0100, 0x0C00, 3, Block())
                .Save();
        }
    }
}
