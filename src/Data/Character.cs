using System;
using System.IO;

namespace BoF4Viewer.Data {
    public class Character {
        // Table of u16 offsets from the character's start, one per animation
        private Animation[] animations;
        public Animation this[int index] {
            get { return animations[index]; }
        }
        public int Count {
            get { return animations.Length; }
        }

        public Character(BinaryReader reader) {
            long start = reader.BaseStream.Position;
            animations = new Animation[reader.ReadUInt16() / 2];
            for (int i = 0; i < animations.Length; i++) {
                reader.BaseStream.Position = start + 2 * i;
                reader.BaseStream.Position = start + reader.ReadUInt16();
                animations[i] = new Animation(reader);
            }
        }

        // Widest row as Painter.DrawAnimation steps currentX through it
        public int GetWidth(int paddingX, bool equalWidths, bool drawUnused) {
            int width = paddingX;
            foreach (Animation anim in animations) {
                int left, right, top, bottom;
                anim.GetBounds(out left, out right, out top, out bottom);
                int equalWidth = Math.Max(right, 0) - Math.Min(left, 0);
                int currentX = paddingX;
                for (int i = 0; i < anim.Count; i++) {
                    currentX += (equalWidths ? equalWidth : FrameWidth(anim[i])) + paddingX;
                }
                if (drawUnused) {
                    currentX += 2 * paddingX;
                    for (int i = 0; i < anim.UnusedCount; i++) {
                        currentX += (equalWidths ? equalWidth : FrameWidth(anim.GetUnusedFrame(i))) + paddingX;
                    }
                }
                width = Math.Max(width, currentX);
            }
            return width;
        }

        public int GetHeight(int paddingY) {
            int height = paddingY;
            foreach (Animation anim in animations) height += anim.Height + paddingY;
            return height;
        }

        private static int FrameWidth(Frame frame) {
            int left, right, top, bottom;
            frame.GetBounds(out left, out right, out top, out bottom);
            return right - left;
        }
    }
}
