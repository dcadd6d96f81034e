/*
 * Renders a character's animations into 32-bit ARGB bitmaps by writing straight into locked bitmap
 * memory through int pointers. CreateBitmap lays out each animation as one horizontal strip of
 * frames, stacking the strips with padding. CreateBitmapsForFrames instead makes one bitmap per
 * frame, cropped to its animation's bounds. Both use the same chain: a frame is a list of OAM
 * pieces, each piece copies a rectangle of palette indices from the graphics sheet located by the
 * sheet map entry, and DrawPixel turns each index into a color. The three static color fields are
 * shared by all calls.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace BoF4Viewer.Data {
    internal static class Painter {
        /// <summary>
        /// These fields are static and writable, so a change affects every later render. The
        /// Default constants below hold the same ARGB values.
        /// </summary>
        public static int borderColor = Color.Magenta.ToArgb();
        public static int unusedColor = Color.Red.ToArgb();
        public static int originColor = Color.Cyan.ToArgb();

        public const int DefaultOriginColor = unchecked((int)0xFF00FFFF);
        public const int DefaultBorderColor = unchecked((int)0xFFFF00FF);
        public const int DefaultUnusedColor = unchecked((int)0xFFFF0000);

        /// <summary>
        /// Sizes the image with the character's own width and height helpers, then draws each
        /// animation in its own row band. currentY steps by the animation's height plus paddingY,
        /// so with paddingY 2 and heights 30 and 40 the bands start at y 2 and y 34.
        /// </summary>
        public static unsafe Bitmap CreateBitmap(Character character, Graphics graphics, Palette palette, SheetMap.SheetMapEntry mapEntry,
            int paddingX, int paddingY, bool equalWidths, bool drawBorders, bool drawUnused, bool drawColor0) {

            // Make a bitmap of that size and lock it
            int imgWidth = character.GetWidth(paddingX, equalWidths, drawUnused), imgHeight = character.GetHeight(paddingY);
            Bitmap img = new Bitmap(imgWidth, imgHeight, PixelFormat.Format32bppArgb);
            int currentY = paddingY;

            // Paint all animations
            BitmapData lockedData = img.LockBits(new Rectangle(0, 0, imgWidth, imgHeight), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int i = 0; i < character.Count; i++) {
                Animation anim = character[i];
                // Then draw the animation, which draws all frames
                int* animationRowPointer = (int*)lockedData.Scan0.ToPointer() + currentY * imgWidth;
                DrawAnimation(animationRowPointer, imgWidth, anim, graphics, palette, mapEntry, paddingX, equalWidths, drawBorders, drawUnused, drawColor0);
                currentY += anim.Height + paddingY;
            }
            img.UnlockBits(lockedData);

            return img;
        }

        /// <summary>
        /// Returns a jagged array indexed as [animation][frame]. All frames of one animation share
        /// the size of that animation's bounds, so they line up when played in sequence.
        /// </summary>
        public static unsafe Bitmap[][] CreateBitmapsForFrames(Character character, Graphics graphics, Palette palette, SheetMap.SheetMapEntry mapEntry,
            int paddingX, int paddingY, bool drawColor0) {
            Bitmap[][] bitmap = new Bitmap[character.Count][];
            for (int i = 0; i < character.Count; i++) {
                // Get bounds for all frames
                int left, right, top, bottom;
                character[i].GetBounds(out left, out right, out top, out bottom);
                bitmap[i] = new Bitmap[character[i].Count];
                // create empty bitmaps of that width/height
                int width = right - left, height = bottom - top;
                for (int j = 0; j < character[i].Count; j++) {
                    Bitmap img = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                    BitmapData lockedData = img.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                    int* imgRowPointer = (int*)lockedData.Scan0.ToPointer();

                    // top left = offset plus additional move to origin
                    DrawFrame(imgRowPointer - left - top * width, width, character[i][j], graphics, palette, mapEntry, drawColor0);
                    img.UnlockBits(lockedData);
                    bitmap[i][j] = img;
                }
            }
            return bitmap;
        }

        /// <summary>
        /// rowTopLeft points at the first pixel of this animation's row band. Frames are placed
        /// left to right starting at paddingX, and each one advances currentX by its drawn width
        /// plus paddingX.
        /// </summary>
        private static unsafe void DrawAnimation(int* rowTopLeft, int imgWidth, Animation animation, Graphics graphics, Palette palette, SheetMap.SheetMapEntry mapEntry,
            int paddingX, bool equalWidths, bool drawBorders, bool drawUnused, bool drawColor0) {
            // Draw origin at correct place...
            int currentX = paddingX;
            int left, right, top, bottom;
            animation.GetBounds(out left, out right, out top, out bottom);
            // Force displayed bounds to contain (0,0), negative coordinates allowed!
            left = Math.Min(left, 0);
            right = Math.Max(right, 0);
            top = Math.Min(top, 0);
            bottom = Math.Max(bottom, 0);
            // Then draw all frames...
            for (int i = 0; i < animation.Count; i++) {
                Frame frame = animation[i];
                int xLeft, xRight, yTop, yBottom;
                frame.GetBounds(out xLeft, out xRight, out yTop, out yBottom);

                // With equalWidths, every frame gets a cell as wide as the animation's bounds, and
                // its origin sits at the same offset in each cell. Otherwise the cell fits the
                // frame's own horizontal bounds.
                int* origin = rowTopLeft + currentX;
                if (equalWidths) origin += xLeft - left; // make sure to put 0,0 on correct spot! (move along x)
                // Then go to correct y-location...
                origin += imgWidth * (yTop - top);
                // And place origin!
                int* frameTopLeft = origin - xLeft;
                // Subtracting the frame's own left and top turns the cell position into a pointer
                // to the frame's (0,0), which is what DrawFrame expects. The net vertical shift is
                // -top, so every frame in the band shares one baseline whatever its own top.
                frameTopLeft -= yTop * imgWidth;

                DrawFrame(frameTopLeft, imgWidth, frame, graphics, palette, mapEntry, drawColor0);

                int width, height;
                if (equalWidths) {
                    width = right - left;
                    height = bottom - top;
                } else {
                    width = xRight - xLeft;
                    height = bottom - top;
                }

                // Height is the animation's in both modes. The border's origin markers are placed
                // using bottom and whichever right edge matches the chosen width.
                if (drawBorders) DrawBorder(rowTopLeft + currentX, width, height, imgWidth, bottom, equalWidths ? right : xRight, borderColor);

                currentX += width + paddingX;
            }

            // unused frames (move over before adding these though)
            if (drawUnused) {
                // Unused frames are set apart from the used ones by two extra paddings. They
                // follow the same placement rules and differ only in border color.
                currentX += 2 * paddingX;
                for (int i = 0; i < animation.UnusedCount; i++) {
                    Frame frame = animation.GetUnusedFrame(i);
                    int xLeft, xRight, yTop, yBottom;
                    frame.GetBounds(out xLeft, out xRight, out yTop, out yBottom);

                    int* origin = rowTopLeft + currentX;
                    if (equalWidths) origin += xLeft - left;
                    // Then go to correct y-location...
                    origin += imgWidth * (yTop - top);

                    // And place origin!
                    int* frameTopLeft = origin - xLeft;
                    frameTopLeft -= yTop * imgWidth;

                    DrawFrame(frameTopLeft, imgWidth, frame, graphics, palette, mapEntry, drawColor0);

                    int width, height;
                    if (equalWidths) {
                        width = right - left;
                        height = bottom - top;
                    } else {
                        width = xRight - xLeft;
                        height = bottom - top;
                    }

                    if (drawBorders) DrawBorder(rowTopLeft + currentX, width, height, imgWidth, bottom, equalWidths ? right : xRight, unusedColor);

                    currentX += width + paddingX;
                }
            }
        }

        /// <summary>
        /// Draws a one-pixel rectangle just outside the width-by-height cell at frametopleft. The
        /// top and left edges are walked forward from the corner above and to the left, and the
        /// bottom and right edges are walked backward from bottomRight, one pixel past the cell's
        /// last pixel. The method then marks where the origin's row and column cross the border.
        /// </summary>
        private static unsafe void DrawBorder(int* frametopleft, int width, int height, int imgWidth, int bottom, int right, int color) {
            int* bottomRight = frametopleft + width + height * imgWidth;
            // Draw outer rectangle
            int* topleft = frametopleft - (imgWidth + 1);
            for (int i = 0; i < width + 2; i++) {
                topleft[i] = color; // along top edge
                *(bottomRight - i) = color; // along bottom edge
            }
            for (int i = 0; i < height + 2; i++) {
                topleft[i * imgWidth] = color; // along left edge
                *(bottomRight - i * imgWidth) = color; // along right edge
            }

            // Draw origin
            bottom = Math.Max(0, Math.Min(bottom, height));
            right = Math.Max(0, Math.Min(right, width));
            *(bottomRight - bottom * imgWidth) = originColor; // right center
            *(bottomRight - bottom * imgWidth - (width + 1)) = originColor; // left center
            *(bottomRight - right) = originColor; // bottom center
            *(bottomRight - right - (height + 1) * imgWidth) = originColor; // top center
        }

        /// <summary>
        /// origin points at the frame's (0,0). Each OAM piece is drawn at its own XPos/YPos offset
        /// from that point, in list order, so later pieces cover earlier ones wherever DrawPixel
        /// writes.
        /// </summary>
        private static unsafe void DrawFrame(int* origin, int imgWidth, Frame frame, Graphics graphics, Palette palette, SheetMap.SheetMapEntry mapEntry, bool drawColor0) {
            for (int i = 0; i < frame.Count; i++) {
                OAM oam = frame[i];

                int* topleft = origin + oam.XPos;
                topleft += oam.YPos * imgWidth;

                DrawOAM(topleft, imgWidth, oam, graphics, palette, mapEntry, drawColor0);
            }
        }

        private static unsafe void DrawOAM(int* topleft, int imgWidth, OAM oam, Graphics graphics, Palette palette, SheetMap.SheetMapEntry mapEntry, bool drawColor0) {
            int layer = 0;

            // Global location of the graphics (e.g. block 8, col 6 -> xstart = 256, col 7 -> xstart = 256+64, col 8 -> xstart = 256+128)
            int xObjectStart = -1;
            if (graphics.Format == Graphics.GraphicsFormat.IM4) {
                // For IM4, sheet columns start at block 6 and are 0x100 pixels wide; for IM8, they
                // start at block 7 and are 0x80 wide. So IM4 block 7 and IM8 block 9 both give x
                // 0x100 before XSource is added.
                xObjectStart = (mapEntry.BlockNumber - 6) * 0x100;
            } else if (graphics.Format == Graphics.GraphicsFormat.IM8) {
                xObjectStart = (mapEntry.BlockNumber - 7) * 0x80;
            }
            xObjectStart += oam.XSource;
            int palette_idx = mapEntry.PaletteOffset; // This is given in 16 color steps
            int yObjectStart = mapEntry.YOffset + oam.YSource;

            int* bitmapPosition = topleft;
            for (int y = 0; y < oam.Height; y++) {
                for (int x = 0; x < oam.Width; x++) {
                    int color;
                    // Flipping mirrors the source read, not the destination. With Width 16, FlipX
                    // maps output column 0 to source column 15, so the destination pointer always
                    // moves left to right.
                    if (oam.FlipX) {
                        if (oam.FlipY) {
                            color = graphics[xObjectStart + oam.Width - x - 1, yObjectStart + oam.Height - y - 1, layer];
                        } else {
                            color = graphics[xObjectStart + oam.Width - x - 1, yObjectStart + y, layer];
                        }
                    } else {
                        if (oam.FlipY) {
                            color = graphics[xObjectStart + x, yObjectStart + oam.Height - y - 1, layer];
                        } else {
                            color = graphics[xObjectStart + x, yObjectStart + y, layer];
                        }
                    }
                    // Index 0 is skipped unless drawColor0 is set, so by default it leaves
                    // whatever is already drawn under the piece.
                    if (drawColor0 || color > 0) {
                        DrawPixel(color, bitmapPosition, palette, palette_idx);
                    }
                    bitmapPosition++; // pointer += 4 bytes
                }
                // To correctly move to next position:
                // move width of sprite in +x dir.,
                // then width of image in -x dir.
                bitmapPosition += imgWidth - oam.Width;
            }
        }

        /// <summary>
        /// paletteNum selects a palette row and idx an entry within it. A non-zero index whose
        /// color equals entry 0 is shifted by 4 per channel so it stays distinct from a backdrop
        /// drawn with entry 0. For example, 0x102030 becomes 0x142434 and black becomes 0x040404,
        /// while white is darkened instead.
        /// </summary>
        private static unsafe void DrawPixel(int idx, int* dest, Palette palette, int paletteNum) {
            // if idx != 0 uses pal[0] as backdrop, create highlight palettes
            int backdrop = palette[paletteNum, 0];
            int color = palette[paletteNum, idx];
            // Highlight = shift up by 4 in every color...
            if (idx != 0 && color == backdrop) {
                // Black and white are special cases. For other colors, a channel already at 0xFF
                // stays capped by Math.Min while the other channels still rise by 4.
                if ((color & 0xFFFFFF) == 0x000000) { // black
                    color = 0x040404; // r=g=b=0x4
                } else if ((color & 0xFFFFFF) == 0xFFFFFF) { // white
                    color = 0xFBFBFB; // max -0x4 in each color
                } else {
                    int newCol = 0;
                    for (int i = 0; i < 3; i++) {
                        int col = (color >> (8 * i)) & 0xFF;
                        col = Math.Min(0xFF, col + 4);
                        newCol |= (col << (8 * i));
                    }
                    color = newCol;
                }
                // Set alpha
                color |= (0xFF << 24);
            }

            // Index 0 only fills a pixel that is still zero, so it never covers earlier drawing,
            // while any other index always overwrites.
            if (idx != 0 || *dest == 0) { // Idx 0 is transparent
                *dest = color;
            }
        }

    }
}
