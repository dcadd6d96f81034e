using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using BoF4Viewer.Data;

namespace BoF4Viewer {
    public partial class MainForm : Form {
        private SheetMap sheetMap;
        private List<Character> characters;
        private Palette palette;
        private Data.Graphics graphics;

        public MainForm(string[] args) {
            InitializeComponent();
            if (args.Length > 0) TryOpen(args[0]);
        }

        // Reads the archive as ../shared/FORMATS.md says; a rejected file leaves the window as it was
        internal void OpenArchive(string path) {
            EMI emi = new EMI(path);
            SheetMap newMap = null;
            List<Character> newCharacters = null;
            Palette newPalette;
            Data.Graphics newGraphics;
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path))) {
                for (int i = 0; i < emi.Count; i++) {
                    reader.BaseStream.Position = emi[i].Start;
                    if (emi[i].Type == EMI.FileEntry.FileType.MAP && newMap == null) {
                        newMap = new SheetMap(reader);
                    } else if (emi[i].Type == EMI.FileEntry.FileType.ANIMATIONS && newCharacters == null) {
                        // u32 offsets from the payload's start, one per character; the first is the table's size
                        newCharacters = new List<Character>();
                        uint numCharacters = reader.ReadUInt32() / 4;
                        for (int j = 0; j < numCharacters; j++) {
                            reader.BaseStream.Position = emi[i].Start + 4 * j;
                            reader.BaseStream.Position = emi[i].Start + reader.ReadUInt32();
                            newCharacters.Add(new Character(reader));
                        }
                    }
                }
                newPalette = new Palette(reader, emi);
                newGraphics = new Data.Graphics(reader, emi);
            }
            sheetMap = newMap;
            characters = newCharacters;
            palette = newPalette;
            graphics = newGraphics;
            characterList.Items.Clear();
            pictureBox.Image = null;
            for (int i = 0; newMap != null && newCharacters != null && i < Math.Min(newMap.Count, newCharacters.Count); i++) {
                characterList.Items.Add("Character " + i);
            }
            if (characterList.Items.Count > 0) characterList.SelectedIndex = 0;
        }

        internal void SaveSheet(string path) {
            pictureBox.Image.Save(path, ImageFormat.Png);
        }

        internal void SaveFrames(string folder) {
            int i = characterList.SelectedIndex;
            Bitmap[][] frames = Painter.CreateBitmapsForFrames(characters[i], graphics, palette, GetMapEntry(i),
                (int)paddingX.Value, (int)paddingY.Value, color0.Checked);
            for (int anim = 0; anim < frames.Length; anim++) {
                for (int frame = 0; frame < frames[anim].Length; frame++) {
                    frames[anim][frame].Save(Path.Combine(folder, string.Format("anim{0:D2}_frame{1:D2}.png", anim, frame)), ImageFormat.Png);
                    frames[anim][frame].Dispose();
                }
            }
        }

        private SheetMap.SheetMapEntry GetMapEntry(int index) {
            return sheetMap[index].GetCopy((int)block.Value, (int)paletteNumber.Value, graphics.Format);
        }

        private void TryOpen(string path) {
            try {
                OpenArchive(path);
            } catch (InvalidDataException e) {
                MessageBox.Show(e.Message, "Cannot open " + Path.GetFileName(path), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void redraw(object sender, EventArgs e) {
            int i = characterList.SelectedIndex;
            if (i < 0) return;
            Image old = pictureBox.Image;
            pictureBox.Image = Painter.CreateBitmap(characters[i], graphics, palette, GetMapEntry(i), (int)paddingX.Value, (int)paddingY.Value,
                equalWidths.Checked, borders.Checked, unused.Checked, color0.Checked);
            if (old != null) old.Dispose();
        }

        private void openButton_Click(object sender, EventArgs e) {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "EMI archives (*.EMI)|*.EMI;*.emi|All files (*.*)|*.*" }) {
                if (dialog.ShowDialog(this) == DialogResult.OK) TryOpen(dialog.FileName);
            }
        }

        private void saveSheetButton_Click(object sender, EventArgs e) {
            if (pictureBox.Image == null) return;
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "PNG images (*.png)|*.png" }) {
                if (dialog.ShowDialog(this) == DialogResult.OK) SaveSheet(dialog.FileName);
            }
        }

        private void saveFramesButton_Click(object sender, EventArgs e) {
            if (pictureBox.Image == null) return;
            using (FolderBrowserDialog dialog = new FolderBrowserDialog()) {
                if (dialog.ShowDialog(this) == DialogResult.OK) SaveFrames(dialog.SelectedPath);
            }
        }
    }
}
