namespace BoF4Viewer {
    partial class MainForm {
        private void InitializeComponent() {
            this.options = new System.Windows.Forms.FlowLayoutPanel();
            this.openButton = new System.Windows.Forms.Button();
            this.characterList = new System.Windows.Forms.ListBox();
            this.paddingXLabel = new System.Windows.Forms.Label();
            this.paddingX = new System.Windows.Forms.NumericUpDown();
            this.paddingYLabel = new System.Windows.Forms.Label();
            this.paddingY = new System.Windows.Forms.NumericUpDown();
            this.equalWidths = new System.Windows.Forms.CheckBox();
            this.borders = new System.Windows.Forms.CheckBox();
            this.unused = new System.Windows.Forms.CheckBox();
            this.color0 = new System.Windows.Forms.CheckBox();
            this.blockLabel = new System.Windows.Forms.Label();
            this.block = new System.Windows.Forms.NumericUpDown();
            this.paletteLabel = new System.Windows.Forms.Label();
            this.paletteNumber = new System.Windows.Forms.NumericUpDown();
            this.saveSheetButton = new System.Windows.Forms.Button();
            this.saveFramesButton = new System.Windows.Forms.Button();
            this.sheetPanel = new System.Windows.Forms.Panel();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.options.SuspendLayout();
            this.sheetPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // options
            //
            this.options.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.openButton, this.characterList, this.paddingXLabel, this.paddingX, this.paddingYLabel, this.paddingY,
                this.equalWidths, this.borders, this.unused, this.color0, this.blockLabel, this.block,
                this.paletteLabel, this.paletteNumber, this.saveSheetButton, this.saveFramesButton });
            this.options.Dock = System.Windows.Forms.DockStyle.Left;
            this.options.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.options.WrapContents = false;
            this.options.Width = 160;
            this.openButton.Text = "Open...";
            this.openButton.Width = 150;
            this.openButton.Click += new System.EventHandler(this.openButton_Click);
            this.characterList.Size = new System.Drawing.Size(150, 160);
            this.characterList.SelectedIndexChanged += new System.EventHandler(this.redraw);
            this.paddingXLabel.Text = "Padding X";
            this.paddingX.Minimum = 1;
            this.paddingX.Value = 2;
            this.paddingX.ValueChanged += new System.EventHandler(this.redraw);
            this.paddingYLabel.Text = "Padding Y";
            this.paddingY.Minimum = 1;
            this.paddingY.Value = 2;
            this.paddingY.ValueChanged += new System.EventHandler(this.redraw);
            this.equalWidths.Text = "Equal widths";
            this.equalWidths.CheckedChanged += new System.EventHandler(this.redraw);
            this.borders.Text = "Borders";
            this.borders.CheckedChanged += new System.EventHandler(this.redraw);
            this.unused.AutoSize = true;
            this.unused.Text = "Unused frames";
            this.unused.CheckedChanged += new System.EventHandler(this.redraw);
            this.color0.Text = "Colour 0";
            this.color0.CheckedChanged += new System.EventHandler(this.redraw);
            this.blockLabel.Text = "Block (0 = map)";
            this.block.ValueChanged += new System.EventHandler(this.redraw);
            this.paletteLabel.Text = "Palette (0 = map)";
            this.paletteNumber.ValueChanged += new System.EventHandler(this.redraw);
            this.saveSheetButton.Text = "Save sheet...";
            this.saveSheetButton.Width = 150;
            this.saveSheetButton.Click += new System.EventHandler(this.saveSheetButton_Click);
            this.saveFramesButton.Text = "Save frames...";
            this.saveFramesButton.Width = 150;
            this.saveFramesButton.Click += new System.EventHandler(this.saveFramesButton_Click);
            //
            // sheetPanel
            //
            this.sheetPanel.AutoScroll = true;
            this.sheetPanel.Controls.Add(this.pictureBox);
            this.sheetPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            //
            // MainForm
            //
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.sheetPanel);
            this.Controls.Add(this.options);
            this.Text = "BoF4Viewer";
            this.options.ResumeLayout(false);
            this.sheetPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.FlowLayoutPanel options;
        private System.Windows.Forms.Button openButton;
        internal System.Windows.Forms.ListBox characterList;
        private System.Windows.Forms.Label paddingXLabel;
        internal System.Windows.Forms.NumericUpDown paddingX;
        private System.Windows.Forms.Label paddingYLabel;
        internal System.Windows.Forms.NumericUpDown paddingY;
        internal System.Windows.Forms.CheckBox equalWidths;
        internal System.Windows.Forms.CheckBox borders;
        internal System.Windows.Forms.CheckBox unused;
        internal System.Windows.Forms.CheckBox color0;
        private System.Windows.Forms.Label blockLabel;
        internal System.Windows.Forms.NumericUpDown block;
        private System.Windows.Forms.Label paletteLabel;
        internal System.Windows.Forms.NumericUpDown paletteNumber;
        private System.Windows.Forms.Button saveSheetButton;
        private System.Windows.Forms.Button saveFramesButton;
        private System.Windows.Forms.Panel sheetPanel;
        internal System.Windows.Forms.PictureBox pictureBox;
    }
}
