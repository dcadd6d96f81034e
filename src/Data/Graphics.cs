using System.IO;

namespace BoF4Viewer.Data {
    public class Graphics {
        public enum GraphicsFormat { IM4, IM8 }
        public GraphicsFormat Format { get; private set; }

        // Graphics memory: 1024 x 512 16-bit words
        private ushort[] memory = new ushort[1024 * 512];

        // Palette index of a pixel; x = 0 is block 6 for IM4 and block 7 for IM8
        public int this[int x, int y, int layer] {
            get {
                int row = (y + 256 * layer) & 511;
                if (Format == GraphicsFormat.IM4) {
                    return (memory[row * 1024 + ((384 + (x >> 2)) & 1023)] >> (4 * (x & 3))) & 0xF;
                }
                return (memory[row * 1024 + ((448 + (x >> 1)) & 1023)] >> (8 * (x & 1))) & 0xFF;
            }
        }

        public Graphics(BinaryReader reader, EMI emi) {
            Format = GraphicsFormat.IM8;
            bool first = true;
            for (int i = 0; i < emi.Count; i++) {
                EMI.FileEntry entry = emi[i];
                if (entry.Type != EMI.FileEntry.FileType.GRAPHICS4 && entry.Type != EMI.FileEntry.FileType.GRAPHICS8) continue;
                if (first && entry.Type == EMI.FileEntry.FileType.GRAPHICS4) Format = GraphicsFormat.IM4;
                first = false;

                int x = ((entry.Two >> 8) & 0x3F) * 32, y = (entry.Two & 0x1F) * 32;
                int perRow = (entry.One >> 8) & 0x3F;
                reader.BaseStream.Position = entry.Start;
                // 0x800-byte blocks of 32 x 32 words
                for (int k = 0; k < entry.Length / 0x800; k++) {
                    int blockX = x + k % perRow * 32, blockY = y + k / perRow * 32;
                    for (int row = 0; row < 32; row++) {
                        for (int col = 0; col < 32; col++) {
                            memory[((blockY + row) & 511) * 1024 + ((blockX + col) & 1023)] = reader.ReadUInt16();
                        }
                    }
                }
            }
        }
    }
}
