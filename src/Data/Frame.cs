using System;
using System.IO;

namespace BoF4Viewer.Data {
    public class Frame {
        private OAM[] oams;
        public OAM this[int index] {
            get { return oams[index]; }
        }
        public int Count {
            get { return oams.Length; }
        }

        public Frame(BinaryReader reader) {
            oams = new OAM[reader.ReadByte()];
            for (int i = 0; i < oams.Length; i++) {
                oams[i] = new OAM(reader);
            }
        }

        // Smallest box holding all parts, relative to the origin; all 0 without parts
        public void GetBounds(out int left, out int right, out int top, out int bottom) {
            left = top = int.MaxValue;
            right = bottom = int.MinValue;
            foreach (OAM oam in oams) {
                left = Math.Min(left, oam.XPos);
                right = Math.Max(right, oam.XPos + oam.Width);
                top = Math.Min(top, oam.YPos);
                bottom = Math.Max(bottom, oam.YPos + oam.Height);
            }
            if (oams.Length == 0) left = right = top = bottom = 0;
        }
    }
}
