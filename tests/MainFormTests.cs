using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace BoF4Viewer.Tests {
    public class MainFormTests {
        private MainForm form = new MainForm(new[] { Archive.Sample() });

        private int Pixel(int x, int y) {
            return ((Bitmap)form.pictureBox.Image).GetPixel(x, y).ToArgb();
        }

        [Fact]
        public void OpeningShowsTheSheetAndARejectedFileKeepsIt() {
            Assert.Equal(1, form.characterList.Items.Count);
            Assert.Equal(new Size(40, 24), form.pictureBox.Image.Size);
            Assert.Equal(Color.Red.ToArgb(), Pixel(2, 14));
            string badMap = new Archive().Add(0, 0x8004, 0, 1, 0, 0, 0, 0, 0, 0, 0, 5, 0, 0, 0).Save();
            Assert.Throws<InvalidDataException>(() => form.OpenArchive(badMap));
            Assert.Equal(1, form.characterList.Items.Count);
            Assert.Equal(Color.Red.ToArgb(), Pixel(2, 14));
        }

        [Fact]
        public void OptionsRedrawAtOnce() {
            form.borders.Checked = true;
            form.unused.Checked = true;
            Assert.Equal(new Size(54, 24), form.pictureBox.Image.Size);
            Assert.Equal(Color.Magenta.ToArgb(), Pixel(1, 1));
            form.paddingY.Value = 3;
            Assert.Equal(26, form.pictureBox.Image.Height);
        }

        [Fact]
        public void BlockAndPaletteOverridesRedraw() {
            form.block.Value = 2; // block 7 holds nothing
            Assert.Equal(0, Pixel(2, 14));
            form.block.Value = 0;
            form.paletteNumber.Value = 2; // past the colours: 0, drawn as a highlight of the backdrop
            Assert.Equal(unchecked((int)0xFF040404), Pixel(2, 14));
        }

        [Fact]
        public void SavesSheetAndFramesAsPng() {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            form.SaveSheet(Path.Combine(folder, "sheet.png"));
            form.SaveFrames(folder);
            using (Bitmap sheet = new Bitmap(Path.Combine(folder, "sheet.png"))) {
                Assert.Equal(Color.Red.ToArgb(), sheet.GetPixel(2, 14).ToArgb());
            }
            Assert.Equal(new[] { "anim00_frame00.png", "anim00_frame01.png", "anim00_frame02.png", "sheet.png" },
                Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(name => name));
        }
    }
}
