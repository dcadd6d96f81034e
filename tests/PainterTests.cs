/*
 * Checks the painter against a sample archive. The constructor reads a character, its graphics, a
 * palette and the first sheet-map entry from one file, and each test paints from these shared
 * fields. The tests then compare bitmap sizes and chosen pixels as ARGB integers.
 */
using System.Drawing;
using System.IO;
using BoF4Viewer.Data;
using Xunit;

namespace BoF4Viewer.Tests {
    public class PainterTests {
        private Character character;
        private Data.Graphics graphics;
        private Palette palette;
        private SheetMap.SheetMapEntry mapEntry;

        public PainterTests() {
            string path = Archive.Sample();
            EMI emi = new EMI(path);
            character = DataTests.ReadCharacter(path);
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path))) {
                graphics = new Data.Graphics(reader, emi);
                palette = new Palette(reader, emi);
                // The stream is set back to the first EMI entry's start so the sheet map is read
                // from there, whatever position the earlier reads left.
                reader.BaseStream.Position = emi[0].Start;
                mapEntry = new SheetMap(reader)[0];
            }
        }

        [Fact]
        public void SheetPlacesFramesBordersAndOrigins() {
            Bitmap sheet = Painter.CreateBitmap(character, graphics, palette, mapEntry, 1, 1, false, true, true, false);
            // Expected size for this sample, with a one-pixel border around each frame.
            Assert.Equal(new Size(47, 22), sheet.Size);
            int red = Color.Red.ToArgb(), green = Color.Lime.ToArgb(), cyan = Color.Cyan.ToArgb();
            // A: origin (5, 17); B: flipped in x, from x 10; A again from x 27; unused C from x 38
            Assert.Equal(new[] { red, 0, 0, green, red, red, green, green },
                new[] { Pixel(sheet, 1, 13), Pixel(sheet, 8, 20), Pixel(sheet, 1, 1), Pixel(sheet, 10, 9), Pixel(sheet, 25, 9),
                    Pixel(sheet, 27, 13), Pixel(sheet, 38, 1), Pixel(sheet, 45, 16) });
            // borders one pixel around each frame, origin marks on them
            Assert.Equal(new[] { Color.Magenta.ToArgb(), Color.Magenta.ToArgb(), cyan, cyan, cyan, red, cyan, cyan },
                new[] { Pixel(sheet, 0, 0), Pixel(sheet, 9, 21), Pixel(sheet, 5, 21), Pixel(sheet, 0, 17), Pixel(sheet, 9, 17),
                    Pixel(sheet, 37, 0), Pixel(sheet, 37, 17), Pixel(sheet, 46, 17) });
        }

        [Fact]
        public void FrameBitmapsShareTheAnimationBox() {
            // Each test paints from the same shared fields and builds its own bitmaps.
            Bitmap[][] frames = Painter.CreateBitmapsForFrames(character, graphics, palette, mapEntry, 1, 1, true);
            // Three bitmaps for the first animation, matching the three frames on the sheet.
            Assert.Equal(3, frames[0].Length);
            Assert.Equal(new Size(24, 20), frames[0][1].Size);
            // origin at (8, 16); colour 0 drawn as opaque black
            Assert.Equal(new[] { Color.Red.ToArgb(), Color.Black.ToArgb(), Color.Lime.ToArgb(), 0 },
                new[] { Pixel(frames[0][0], 4, 12), Pixel(frames[0][0], 4, 19), Pixel(frames[0][1], 8, 8), Pixel(frames[0][1], 0, 0) });
        }

        /// <summary>
        /// Returns ARGB so expected colours compare as plain ints; 0 means fully transparent.
        /// </summary>
        private static int Pixel(Bitmap bitmap, int x, int y) {
            return bitmap.GetPixel(x, y).ToArgb();
        }
    }
}
