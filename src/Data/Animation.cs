using System;
using System.Collections.Generic;
using System.IO;

namespace BoF4Viewer.Data {
    public class Animation {
        // [frame count F][step count N], N steps (duration, frame index), F u16 frame offsets
        private Frame[] allFrames;
        private Frame[] frames; // as the steps show them
        private Frame[] unusedFrames; // shown by no step
        public Frame this[int index] {
            get { return frames[index]; }
        }
        public int Count {
            get { return frames.Length; }
        }
        public int UnusedCount {
            get { return unusedFrames.Length; }
        }
        public int Height {
            get {
                int left, right, top, bottom;
                GetBounds(out left, out right, out top, out bottom);
                return Math.Max(bottom, 0) - Math.Min(top, 0);
            }
        }

        public Animation(BinaryReader reader) {
            long start = reader.BaseStream.Position;
            allFrames = new Frame[reader.ReadByte()];
            int numSteps = reader.ReadByte();
            List<int> shown = new List<int>();
            for (int i = 0; i < numSteps; i++) {
                byte duration = reader.ReadByte();
                byte frameIndex = reader.ReadByte();
                if (duration < 0x80) shown.Add(frameIndex); // else a command (jump, loop)
            }

            long tableStart = start + 2 + 2 * numSteps;
            ushort[] offsets = new ushort[allFrames.Length];
            for (int i = 0; i < offsets.Length; i++) offsets[i] = reader.ReadUInt16();
            for (int i = 0; i < offsets.Length; i++) {
                reader.BaseStream.Position = tableStart + offsets[i];
                allFrames[i] = new Frame(reader);
            }

            frames = shown.ConvertAll(i => allFrames[i]).ToArray();
            List<Frame> unused = new List<Frame>();
            for (int i = 0; i < allFrames.Length; i++) {
                if (!shown.Contains(i)) unused.Add(allFrames[i]);
            }
            unusedFrames = unused.ToArray();
        }

        public Frame GetUnusedFrame(int index) {
            return unusedFrames[index];
        }

        // Box holding all frames, unused ones included
        public void GetBounds(out int left, out int right, out int top, out int bottom) {
            left = top = int.MaxValue;
            right = bottom = int.MinValue;
            foreach (Frame frame in allFrames) {
                int l, r, t, b;
                frame.GetBounds(out l, out r, out t, out b);
                left = Math.Min(left, l);
                right = Math.Max(right, r);
                top = Math.Min(top, t);
                bottom = Math.Max(bottom, b);
            }
            if (allFrames.Length == 0) left = right = top = bottom = 0;
        }
    }
}
