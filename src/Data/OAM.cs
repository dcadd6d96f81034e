using System.IO;

namespace BoF4Viewer.Data {
    public class OAM {
        // 5 bytes: [flags][x: sbyte][y: sbyte][u][v]
        public int XPos { get; private set; }
        public int YPos { get; private set; }
        public int XSource { get; private set; }
        public int YSource { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool FlipX { get; private set; }
        public bool FlipY { get; private set; }

        public OAM(BinaryReader reader) {
            byte flags = reader.ReadByte();
            XPos = reader.ReadSByte();
            YPos = reader.ReadSByte();
            XSource = reader.ReadByte();
            YSource = reader.ReadByte();
            Width = ((flags & 3) + 1) * 8;
            Height = (((flags >> 2) & 3) + 1) * 8;
            FlipX = (flags & 0x80) > 0;
            FlipY = (flags & 0x40) > 0;
        }
    }
}
