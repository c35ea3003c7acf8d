/*
 * Builds the color picker image and answers clicks and resizes on it, and also holds the pixel
 * tests and scanline flood fills used for area selection. updateColorSelectionBitmap paints
 * pictureColor's bitmap from selectColor: a background of that color, a lightness bar, a strip of
 * 16 fixed swatches, a hue/saturation disc, and a cross on the disc pixel closest to the color.
 * Clicks, resizes, the color dialog and the track bar all end in this method. The static
 * isPointBelongTo… predicates compare one pixel with class-level selection values such as selBr,
 * sensLum and sensHue, and the Jump variants also compare it with its previous neighbor. The
 * horisontalLine… methods grow one row run with such a predicate, and the findArea… methods queue
 * runs row by row and append every accepted run to the caller's list.
 */
#region

using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using WIA;

#endregion

namespace TorvoTix
{
    public partial class TorvoTix : Form
    {
        /// <summary>
        /// Rebuilds the picker image from selectColor and refreshes the label and text that show
        /// it. selectColor itself is rewritten here by an HSL round trip, so a caller that needs
        /// the exact chosen color must copy it first, as linkSelectWithMS_Click does with cls.
        /// </summary>
        private void updateColorSelectionBitmap()
        {
            // The bitmap is rebuilt on every call at the control's current size, so it always
            // matches pictureColor after a resize. Format24bppRgb stores each pixel as three bytes
            // in B, G, R order. The previous bitmap is freed first.
            if (colorSelectionBitmap != null)
                colorSelectionBitmap.Dispose();
            colorSelectionBitmap = new Bitmap(pictureColor.Width, pictureColor.Height, PixelFormat.Format24bppRgb);
            BitmapData bmd = null;
            // The pixel buffer stays locked until UnlockBits near the end, and every write goes
            // through the raw pointer p, so the bitmap must not be handed to pictureColor before
            // it is unlocked.
            bmd = colorSelectionBitmap.LockBits(new Rectangle(0, 0, colorSelectionBitmap.Width, colorSelectionBitmap.Height),
                ImageLockMode.ReadWrite, colorSelectionBitmap.PixelFormat);
     
            Size ResImageSize = new System.Drawing.Size(colorSelectionBitmap.Width, colorSelectionBitmap.Height);

            int Pos;
            int LinePos;
            // Stride is the byte length of one row and can exceed Width * 3 because rows are
            // padded, so each row offset is computed as row * Stride rather than row * Width * 3.
            int Stride = bmd.Stride;
            IntPtr Scan0 = bmd.Scan0;
            unsafe
            {
                byte* p = (byte*)(void*)Scan0;
                int imW = ResImageSize.Width, imH = ResImageSize.Height;

                byte resR = 255, resG = 255, resB = 255;
                double selHue = 0.0;
                double selSat = 0.0, selBr = 0.0;

                byte cR = selectColor.R, cG = selectColor.G, cB = selectColor.B;

                double selH = selectColor.GetHue();

                // Converting to HSL and back replaces selectColor with the RGB that the conversion
                // helpers produce, and keeps the lightness in selBr for the bar marker and the
                // disc. This local selBr hides the class-level selBr that the static predicates
                // below read.
                convertFromRGB_to_HSL(cR, cG, cB, ref selHue, ref selSat, ref selBr);
                convertFromHSL_to_RGB(selHue, selSat, selBr, ref resR, ref resG, ref resB);
                selectColor = Color.FromArgb(resR, resG, resB);
                selH = selectColor.GetHue();

                int selX = -1, selY = -1;
                int bottomBand = 15;
                // colorBarLeft is used below as a row index: with imH = 300 and
                // marginH_ColorControl = 10 it is 300 - 25 = 275, so the swatch strip fills rows
                // 282 to 294.
                int colorBarTop = marginW_ColorControl, colorBarBottom = imW - marginW_ColorControl;
                int colorBarLeft = imH - (marginH_ColorControl + bottomBand),
                    colorBarRight = marginH_ColorControl + greyHeight_colorControl;
                // The disc is drawn only within rows paletteTop to paletteBottom - 1, which lie
                // between the lightness bar and the swatch strip.
                int paletteTop = marginH_ColorControl + greyHeight_colorControl, paletteBottom = imH - (marginH_ColorControl + bottomBand);
                int paletteLeft = imH - (marginH_ColorControl + bottomBand), paletteRight = marginW_ColorControl;
                double paletteRadius = 0.5 * (colorBarBottom - colorBarTop) / (colorBarLeft - colorBarRight);

                int paletteCenterX = marginW_ColorControl, paletteCenterY = imH / 2;

                double whitenessOfColor = (cR + cG + cB);
                // brightness sets the contrast of the lightness marker. White sums to 765, giving
                // 765 / 755 ≈ 1.01, so the marker is drawn black; a color summing to 300 gives
                // about 0.40, so the marker is white.
                double brightnessOfColor = whitenessOfColor / 755.0;
                double brightness = brightnessOfColor;
                // Whole bitmap paintes by "color"

                bool isWhite = false;

                // First paints every pixel with the color as it was before normalization (cR, cG,
                // cB), so the margins around the bar, the strip and the disc show that color; the
                // bytes are written in B, G, R order.
                for (LinePos = 0; LinePos < imH; LinePos++)
                {
                    Pos = LinePos * Stride;
                    for (int i = 0; i < imW; i++)
                    {
                        Pos = LinePos * Stride + i * 3;
                        p[Pos] = cB;
                        p[Pos + 1] = cG;
                        p[Pos + 2] = cR;
                    }
                }

                // Horisontal bar under bitmap
                // Grey bar

                double colorX = 0.0;

                // Lightness bar: column i maps linearly to a lightness from 0 at the left margin
                // up to just under 1 at the right margin, keeping the selected hue and saturation.
                // With imW = 300 and marginW_ColorControl = 10, column 150 gets lightness 140 /
                // 280 = 0.5.
                for (int i = marginW_ColorControl; i < (imW - marginW_ColorControl); i++)
                {
                    colorX = (double)(i - marginW_ColorControl) / (imW - 2 * marginW_ColorControl);
                    resR = cR; resG = cG; resB = cB;
                    convertFromHSL_to_RGB(selHue, selSat, colorX, ref resR, ref resG, ref resB);
                    // The first column whose lightness exceeds selBr is drawn in a solid
                    // contrasting color, marking the current lightness on the bar; isWhite limits
                    // this to that single column.
                    if ((isWhite == false) && (selBr < colorX))
                    {
                        isWhite = true;
                        if (brightness < 0.5)
                        {
                            resR = 255; resG = 255; resB = 255;
                        }
                        else
                        {
                            resR = 0; resG = 0; resB = 0;
                        }
                    }
                    // The bar is drawn in rows 3 to greyHeight_colorControl - 4, which leaves a
                    // three-pixel border of background color above and below it.
                    for (int j = 3; j < (greyHeight_colorControl - 3); j++)
                    {
                        Pos = j * Stride;
                        int p1 = Pos + i * 3;
                        p[p1] = resB;
                        p[p1 + 1] = resG;
                        p[p1 + 2] = resR;
                    }
                }
                // Color bar

                Color[] tableColor = {
                                         Color.White, Color.Silver, Color.Red,
                                         Color.Blue, Color.Green, Color.Yellow,
                                         Color.Magenta, Color.Orange, Color.Violet,
                                         Color.RoyalBlue, Color.Purple, Color.Olive,
                                         Color.SeaGreen, Color.Gray, Color.Gold,
                                         Color.Black
                                     };

                int countColor = tableColor.Length;

                // The width between the margins is split evenly among the 16 swatches. With a
                // usable width of 280, iStep is 17.5, so column 50 gives (50 - 10) / 17.5 = 2.28,
                // which is index 2, Red. The clamps keep the index in 0..15 despite rounding at
                // the ends.
                double iStep = (double)(imW - 2 * marginW_ColorControl) / countColor;
                int iColor = 0;
                Color makingColor = Color.White;
                for (int j = marginW_ColorControl; j < (imW - marginW_ColorControl); j++)
                {
                    iColor = (int)((double)(j - marginW_ColorControl) / iStep);
                    if (iColor < 0) iColor = 0;
                    if (iColor >= countColor) iColor = countColor - 1;

                    makingColor = tableColor[iColor];
                    resB = makingColor.B;
                    resG = makingColor.G;
                    resR = makingColor.R;

                    // Each swatch fills rows colorBarLeft + 7 to colorBarLeft + 19, a strip 13
                    // rows high.
                    for (int j2 = colorBarLeft + 7; j2 < (colorBarLeft + 20); j2++)
                    {
                        LinePos = j2 * Stride;
                        int p1 = LinePos + j * 3;
                        p[p1] = resB;
                        p[p1 + 1] = resG;
                        p[p1 + 2] = resR;
                    }
                }
               


                int diffRGB;
                int bestDiffRGB = 100000;
                int checkDiffRGB = 100000;
                // The disc radius is half of the smaller of the palette height and the usable
                // width; both halves use integer division before the value becomes a double. The
                // centre is the middle column of the image and the middle row of the palette.
                double rCircle = Math.Min(Math.Abs(paletteTop - paletteBottom) / 2, Math.Abs(imW - 2 * marginW_ColorControl) / 2);
                int centerX = (int)(imW / 2.0);
                int centerY = (int)((paletteTop + paletteBottom) / 2.0), widthX = imW - marginW_ColorControl;

                double dFromMid = 0.0;
                int xFromMid = 0, yFromMid = 0;
                double xSqr = 1.0, ySqr = 1.0;
                // For each pixel inside the disc, saturation is its distance from the centre
                // divided by the radius (0 at the centre, nearing 1 at the rim), hue is its angle
                // in degrees normalized to 0..360, and lightness stays at selBr. yFromMid grows
                // upward and xFromMid grows leftward, so a pixel straight left of the centre has
                // hue 0 and a pixel straight above it has hue 90.
                for (int i = paletteTop; i < paletteBottom; i++)
                {
                    LinePos = i * Stride;
                    yFromMid = (int)centerY - i;
                    ySqr = yFromMid * yFromMid;
                    for (int j = marginW_ColorControl; j < widthX; j++)
                    {
                        xFromMid = centerX - j;
                        xSqr = xFromMid * xFromMid;
                        dFromMid = Math.Sqrt(xSqr + ySqr);
                        if (dFromMid < rCircle)
                        {
                            Pos = LinePos + j * 3;
                            double saturation = (1.0 * dFromMid / rCircle);
                            double degree = 180.0 * Math.Atan2(yFromMid, xFromMid) / System.Math.PI;
                            if (degree < 0.0) degree += 360.0;
                            convertFromHSL_to_RGB(degree, saturation, selBr, ref resR, ref resG, ref resB);
                            p[Pos] = resB;
                            p[Pos + 1] = resG;
                            p[Pos + 2] = resR;


                            // Tracks the disc pixel nearest the original selected color by the sum
                            // of absolute RGB differences; on a tie the first pixel in
                            // top-to-bottom, left-to-right order wins. For (200,100,50) against a
                            // disc pixel (190,110,50) the distance is 20. If no pixel lies inside
                            // the disc, selX and selY stay at -1.
                            diffRGB = (Math.Abs(resR - cR) + Math.Abs(resG - cG) + Math.Abs(resB - cB));
                            if (diffRGB < checkDiffRGB)
                            {
                                checkDiffRGB = diffRGB;
                                selX = j;
                                selY = i;
                            }
                        }
                    }
                }
                int cY = 0, cX = 0;
                // Recomputed as the integer average of the three channels, which picks the cross
                // color: above 128 the cross is black, otherwise white.
                whitenessOfColor = (cR + cG + cB) / 3;
                // Draws a cross at (selX, selY). For i2 = 0..6 it sets one pixel at distance 2 +
                // i2 in each of the four directions, so the arms run from 2 to 8 pixels out and
                // the centre and its direct neighbors keep the disc color. The bounds tests skip
                // pixels outside the image, which also covers selX or selY being -1.
                for (int i2 = 0; i2 < 7; i2++)
                {
                    cY = selY;
                    cX = selX + 2 + i2;
                    if (cY >= 0 && cY < imH && cX >= 0 && cX < imW)
                    {
                        Pos = cY * Stride + cX * 3;
                        if (whitenessOfColor > 128)
                        {
                            p[Pos] = 0;
                            p[Pos + 1] = 0;
                            p[Pos + 2] = 0;
                        }
                        else
                        {
                            p[Pos] = 255;
                            p[Pos + 1] = 255;
                            p[Pos + 2] = 255;
                        }
                    }
                    cX = selX - 2 - i2;
                    if (cY >= 0 && cY < imH && cX >= 0 && cX < imW)
                    {
                        Pos = cY * Stride + cX * 3;
                        if (whitenessOfColor > 128)
                        {
                            p[Pos] = 0;
                            p[Pos + 1] = 0;
                            p[Pos + 2] = 0;
                        }
                        else
                        {
                            p[Pos] = 255;
                            p[Pos + 1] = 255;
                            p[Pos + 2] = 255;
                        }
                    }

                    cX = selX;
                    cY = selY + 2 + i2;
                    if (cY >= 0 && cY < imH && cX >= 0 && cX < imW)
                    {
                        Pos = cY * Stride + cX * 3;
                        if (whitenessOfColor > 128)
                        {
                            p[Pos] = 0;
                            p[Pos + 1] = 0;
                            p[Pos + 2] = 0;
                        }
                        else
                        {
                            p[Pos] = 255;
                            p[Pos + 1] = 255;
                            p[Pos + 2] = 255;
                        }
                    }
                    cX = selX;
                    cY = selY - 2 - i2;
                    if (cY >= 0 && cY < imH && cX >= 0 && cX < imW)
                    {
                        Pos = cY * Stride + cX * 3;
                        if (whitenessOfColor > 128)
                        {
                            p[Pos] = 0;
                            p[Pos + 1] = 0;
                            p[Pos + 2] = 0;
                        }
                        else
                        {
                            p[Pos] = 255;
                            p[Pos + 1] = 255;
                            p[Pos + 2] = 255;
                        }
                    }


                }




            }
            // Unlocking commits the pointer writes; only after this is the bitmap given to
            // pictureColor.
            colorSelectionBitmap.UnlockBits(bmd);
            pictureColor.Image = colorSelectionBitmap;
            
            textBoxLabelTextInPicture.ForeColor = selectColor;
            activeColor.Text = "RGB(" + selectColor.R.ToString() + "," + selectColor.G.ToString() + "," + selectColor.B.ToString() + ")";
            activeColor.Text = activeColor.Text + "; HSB(" + selectColor.GetHue().ToString("#0") + "," +
                               selectColor.GetSaturation().ToString("#0.000") + "," + selectColor.GetBrightness().ToString("#0.000") + ")";

            // The label background contrasts with its text color: RGB(200,100,50) sums to 350,
            // which is not above 370, so the background is white.
            if (selectColor.R + selectColor.G + selectColor.B > 370) textBoxLabelTextInPicture.BackColor = Color.Black;
            else textBoxLabelTextInPicture.BackColor = Color.White;
            pictureColor.Invalidate();
        }

        private void pictureColor_Click(object sender, System.EventArgs e)
        {
            // Cursor.Position is in screen coordinates, so it is converted to pictureColor's
            // client coordinates before it indexes the image.
            int xPos = Cursor.Position.X;
            int yPos = Cursor.Position.Y;
            Point pColor = pictureColor.PointToClient(new Point(xPos, yPos));

            posInColorBitmap = pColor;

            // The image read here is the bitmap updateColorSelectionBitmap last drew, so a click
            // on the disc, the lightness bar, a swatch or the background picks that pixel's color.
            // A click on row or column 0, or outside the image, leaves selectColor unchanged, but
            // the image is still rebuilt.
            Bitmap bmp = (Bitmap)(pictureColor.Image);

            if (bmp.Height > pColor.Y && pColor.Y > 0 && bmp.Width > pColor.X && pColor.X > 0)
                selectColor = bmp.GetPixel(pColor.X, pColor.Y);


            updateColorSelectionBitmap();
        }
        private void updatePositionsOfTheControlsInTab()
        {
            // pictureColor is made square and five pixels narrower than the tab. The bitmap is
            // rebuilt at that size before the picture's bottom edge is used to stack the controls
            // below it.
            pictureColor.Size = new Size(tabControlsToModify.Width - 5, tabControlsToModify.Width - 5);

            updateColorSelectionBitmap();
            pictureColor.Invalidate();
            int newTop = pictureColor.Top + pictureColor.Height;
            activeColor.Top = newTop;
            labelSelectColor3.Top = newTop + 15;
            linkSelectWithMS.Top = newTop + 15;

            // The rows below the picker sit at fixed offsets from its bottom edge: the action
            // links at +35, more links at +55, the label group at +85, the painting tabs at +180,
            // and the transparency label and track bar at +320 and +340.
            int rowTop = newTop + 35;
            labelAboutColorsAction.Top = rowTop;

            linkLabelMakeGrey.Top = rowTop;
            linkMakeColor.Top = rowTop;
            linkColorFill.Top = rowTop;
            rowTop = newTop + 55;
            linkAddColor.Top = rowTop;
            linkPullColor.Top = rowTop;
            healArea.Top = rowTop;
            linkLabelUndo.Top = rowTop;

            rowTop = newTop + 85;
            groupBoxSetLabel.Top = rowTop;

            rowTop = newTop + 180;
            tabControlPainting.Top = rowTop;

            rowTop = newTop + 320;
            labelTransperancy.Top = rowTop;
            rowTop = newTop + 340;
            trackBarTransparent.Top = rowTop;

            // The histogram picture is resized after updateHistogramBitmap runs, and
            // listBoxColorAverage and groupBoxStandard are then stacked under the picture's new
            // bottom edge.
            updateHistogramBitmap();
            pictureHistogram.Size = new Size(tabControlsToModify.Width - 16, tabControlsToModify.Width - 16);

            int  hTop = pictureHistogram.Top + pictureHistogram.Height;
                
            listBoxColorAverage.Top = hTop;
            groupBoxStandard.Top = listBoxColorAverage.Top + listBoxColorAverage.Height+20;

        }

        private void pictureColor_SizeChanged(object sender, System.EventArgs e)
        {
            // Applies the same square size as updatePositionsOfTheControlsInTab, rebuilds both the
            // picker and the histogram bitmaps, and then repositions the controls under the picker
            // using offsets of its own.
            pictureColor.Size = new Size(tabControlsToModify.Width - 5, tabControlsToModify.Width - 5);
            updateColorSelectionBitmap();
            updateHistogramBitmap();
            pictureColor.Invalidate();
            int newTop = pictureColor.Top + pictureColor.Height;
            linkSelectWithMS.Top = newTop+10;
            labelSelectColor3.Top = newTop+10;
            labelSelectColor3.Invalidate();
            // linkSelectWithMS.Top is assigned twice in this method; the later value, newTop + 3,
            // is the one that stays.
            linkSelectWithMS.Top = newTop + 3;
            linkSelectWithMS.Invalidate();

            labelAboutColorsAction.Top = newTop + 45;
            labelAboutColorsAction.Invalidate();

            linkLabelMakeGrey.Top = newTop + 45;
            linkLabelMakeGrey.Invalidate();
            linkMakeColor.Top = newTop + 45;
            linkMakeColor.Invalidate();
            linkColorFill.Top = newTop + 45;
            linkColorFill.Invalidate();

            healArea.Top = newTop + 75;
            linkAddColor.Invalidate();
            linkAddColor.Top = newTop + 75;
            linkAddColor.Invalidate();
            linkPullColor.Top = newTop + 75;
            linkPullColor.Invalidate();
            linkLabelUndo.Top = newTop + 75;
            linkLabelUndo.Invalidate();

            groupBoxSetLabel.Top = newTop + 100;
            groupBoxSetLabel.Invalidate();
        }

        /// <summary>
        /// Redraws the picker once the track bar is released.
        /// </summary>
        private void trackBarColor_MouseUp(object sender, MouseEventArgs e)
        {
            updateColorSelectionBitmap();
        }
        private void linkSelectWithMS_Click(object sender, EventArgs e)
        {
            // The dialog opens on the current color; if the user cancels, selectColor is left
            // unchanged.
            ColorDialog myColorDialog = new ColorDialog();
            myColorDialog.Color = selectColor;
            if (myColorDialog.ShowDialog() == DialogResult.OK)
            {
                selectColor = myColorDialog.Color;
            }
            myColorDialog.Dispose();
            // cls keeps the color exactly as the dialog returned it, because the next
            // updateColorSelectionBitmap call replaces selectColor with its HSL round trip.
            cls = selectColor;
            double rVal = (765 - cls.R - cls.G - cls.B) / 3.0;
            int tcolor = (int)(rVal / 1.275);
            if (tcolor < 0) tcolor = 0;
            if (tcolor > 200) tcolor = 200;
           
            // The first update normalizes selectColor and redraws the picker.
            // positionInColorBitmapForGivenColor then sets posInColorBitmap from cls, and a second
            // update redraws the image.
            updateColorSelectionBitmap();
            posInColorBitmap = positionInColorBitmapForGivenColor(cls);
            updateColorSelectionBitmap();
        }

        


        /// <summary>
        /// Each of these links stores its own code in colorAction (2 here; 3, 4, 5, 1 and 0 in the
        /// handlers below) and then calls updateSituationAtMainBitmap.
        /// </summary>
        private void linkLabelMakeGrey_Click(object sender, EventArgs e)
        {
            colorAction = 2;
            updateSituationAtMainBitmap();
        }

        private void linkMakeColor_Click(object sender, EventArgs e)
        {
            colorAction = 3;
            updateSituationAtMainBitmap();
        }

        private void linkAddColor_Click(object sender, EventArgs e)
        {
            colorAction = 4;
            updateSituationAtMainBitmap();
        }

        private void linkPullColor_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            colorAction = 5;
            updateSituationAtMainBitmap();
        }

        private void linkColorFill_Click(object sender, EventArgs e)
        {
            colorAction = 1;
            updateSituationAtMainBitmap();
        }

        private void linkLabelUndo_Click(object sender, EventArgs e)
        {
            colorAction = 0;
            updateSituationAtMainBitmap();
        }
        /// <summary>
        /// Maps a point in a control to a pixel of a scaled bitmap. Points outside the margin band
        /// return (-1, -1); otherwise the margin is subtracted, the offset is scaled by ratio, and
        /// the result is clamped into the bitmap. With margin (10, 10), ratio 2 and a 400x300
        /// control, (110, 60) maps to (200, 100).
        /// </summary>
        private Point positionInBitmap(Point posInControl, Size sizeOfControl, Size sizeOfBitmap, Point pMargin, double ratio)
        {
            Point outPoint = new Point(-1, -1);
            if (posInControl.X < pMargin.X || posInControl.X > (sizeOfControl.Width - pMargin.X)) return outPoint;
            if (posInControl.Y < pMargin.Y || posInControl.Y > (sizeOfControl.Height - pMargin.Y)) return outPoint;
            outPoint.X = (int)((posInControl.X - pMargin.X) * ratio);
            outPoint.Y = (int)((posInControl.Y - pMargin.Y) * ratio);
            if (outPoint.X < 0) outPoint.X = 0;
            if (outPoint.X >= sizeOfBitmap.Width) outPoint.X = sizeOfBitmap.Width - 1;
            if (outPoint.Y < 0) outPoint.Y = 0;
            if (outPoint.Y >= sizeOfBitmap.Height) outPoint.Y = sizeOfBitmap.Height - 1;
            return outPoint;
        }

        /// <summary>
        /// Tests whether pixel iP joins a region grown from its neighbor pP. It mixes an absolute
        /// test against the selection with a step test against the neighbor, weighted by
        /// partOfJump. Only the X coordinates are range-checked; the flood fills here pass only
        /// rows inside the bitmap. selBr, sensLum, partOfJump, sensHue, colorXsel and colorYsel are
        /// class-level values, read as they stand at call time.
        /// </summary>
        public static bool isPointBelongToAreaByColorJump(ref Bitmap b, Point iP, Point pP)
        {
            if (iP.X < 0 || iP.X >= b.Width || pP.X < 0 || pP.X >= b.Width) return false;
            float distLum, selBrick, selB, distL, MultB;
            
             

            Color colorOfPoint = b.GetPixel(iP.X, iP.Y);
            Color colorOfPrevPoint = b.GetPixel(pP.X, pP.Y);

            selBrick = colorOfPoint.GetBrightness();
           

         


            distLum = Math.Abs(selBrick - selBr);
            float sg1 = Math.Sign(selBrick - selBr);

            selB = colorOfPrevPoint.GetBrightness();
            distL = Math.Abs(selBrick - selB);

            // Example with partOfJump = 0.5, selBr = 0.5 and a previous brightness of 0.55: a
            // pixel at 0.6 gives |0.5 * 0.1 + 0.5 * 0.05| = 0.075, but a pixel at 0.4 gives |0.05
            // - 0.5 * 0.15| = 0.025, because the sign of the absolute term is applied to the step
            // term. With partOfJump = 0, only the distance to selBr counts.
            MultB = Math.Abs((1.0f - partOfJump) * distLum + partOfJump * sg1 * distL);
            // MultB - просчитанная "яркость" допуска
            // sg1 - определяет, является ли текущий пиксел темнее заданного (-1) или светлее (+1)


            if (MultB > sensLum) return false;

            float saturationOfPoint;

            saturationOfPoint = colorOfPoint.GetSaturation();
            // The hue, scaled by pi360, is used as an angle, so (colorX, colorY) is a point whose
            // distance from the origin equals the saturation. All grey pixels sit at the origin,
            // whatever their hue.
            float colorH = pi360 * colorOfPoint.GetHue();
            float colorX = saturationOfPoint * (float)Math.Sin(colorH);
            float colorY = saturationOfPoint * (float)Math.Cos(colorH);





            float colorYprev, colorXprev,  ccX = 0, ccY = 0, rrV = 0;

            ccX = colorX - colorXsel;
            ccY = colorY - colorYsel;
            // This is the distance to the selection's point (colorXsel, colorYsel) on that plane,
            // times 100, so it is compared with sensHue on a scale from 0 to 200.
            rrV = 100f * (float)Math.Sqrt(ccX * ccX + ccY * ccY);

            float saturationOfHistorical;

            saturationOfHistorical = colorOfPrevPoint.GetSaturation();
            float colorHH = pi360 * colorOfPrevPoint.GetHue();
            colorXprev = saturationOfHistorical * (float)Math.Sin(colorHH);
            colorYprev = saturationOfHistorical * (float)Math.Cos(colorHH);

            float rrJ;
            
            ccX = colorXprev - colorX;
            ccY = colorYprev - colorY;
            float rrJJ = 100f * (float)Math.Sqrt(ccX * ccX + ccY * ccY);
            // The chroma tolerance blends the distance to the selection with the distance from the
            // previous pixel, using the same partOfJump weight as the brightness test. A pixel
            // must pass both tests to belong.
            rrJ = ((1.0f - partOfJump) * rrV + partOfJump * rrJJ);
            // rrJ расчетное поле допуска
            if (rrJ > sensHue) return false;



            return true;

        }
        /// <summary>
        /// Uses the same brightness test as isPointBelongToAreaByColorJump, but the color test uses
        /// Euclidean RGB distance to (redSelect, greenSelect, blueSelect) for both pixels. The
        /// previous pixel's distance is also measured against the selection, not against the
        /// current pixel, and it carries the brightness sign sg1.
        /// </summary>
        public static bool isPointBelongToAreaByColorJumpBites(ref Bitmap b, Point iP, Point pP)
        {
            if (iP.X < 0 || iP.X >= b.Width || pP.X < 0 || pP.X >= b.Width) return false;
            float distLum, selBrick, selB, distL, MultB;

            int pixelR, pixelG, pixelB;

            Color colorOfPoint = b.GetPixel(iP.X, iP.Y);
            Color colorOfPrevPoint = b.GetPixel(pP.X, pP.Y);

            selBrick = colorOfPoint.GetBrightness();




            distLum = Math.Abs(selBrick - selBr);
            float sg1 = Math.Sign(selBrick - selBr);

            selB = colorOfPrevPoint.GetBrightness();
            distL = Math.Abs(selBrick - selB);

            MultB = Math.Abs((1.0f - partOfJump) * distLum + partOfJump * sg1 * distL);
            // MultB - просчитанная "яркость" допуска
            // sg1 - определяет, является ли текущий пиксел темнее заданного (-1) или светлее (+1)


            if (MultB > sensLum) return false;

            pixelR = colorOfPoint.R;
            pixelG = colorOfPoint.G;
            pixelB = colorOfPoint.B;

            int diffR = pixelR - redSelect;
            int diffG = pixelG - greenSelect;
            int diffB = pixelB - blueSelect;
            // Example: a pixel (110, 100, 100) against a selection (100, 100, 100) has diffRGB =
            // 10.
            int diffSS = diffR * diffR + diffG * diffG + diffB * diffB;
            double diffRGB = Math.Sqrt(diffSS);

            pixelR = colorOfPrevPoint.R;
            pixelG = colorOfPrevPoint.G;
            pixelB = colorOfPrevPoint.B;

            int diffR1 = pixelR - redSelect;
            int diffG1 = pixelG - greenSelect;
            int diffB1 = pixelB - blueSelect;
            double diffRGB1 = Math.Sqrt(diffR1 * diffR1 + diffG1 * diffG1 + diffB1 * diffB1);

            // With partOfJump = 0.5, diffRGB = 10 and diffRGB1 = 6, a lighter pixel (sg1 = 1)
            // gives MultRGB = 8, while a darker one gives |5 - 3| = 2.
            double MultRGB = Math.Abs((1.0 - partOfJump) * diffRGB + partOfJump * sg1 * diffRGB1);
            if (MultRGB > sensHue) return false;

            return true;

        }

        /// <summary>
        /// An absolute test with no neighbor. The brightness must be within sensLum of selBr, and
        /// then the chroma-plane distance to (colorXsel, colorYsel), times 100, must be within
        /// sensHue. Example: the same hue as the selection, with saturation 0.5 against 0.3, gives
        /// 100 * 0.2 = 20.
        /// </summary>
        public static bool isPointBelongToAreaByColorR(ref Bitmap b, Point iP)
        {
            if (iP.X < 0 || iP.X >= b.Width) return false;
            float distLum, selBrick;

            Color colorOfPoint = b.GetPixel(iP.X, iP.Y);
            selBrick = colorOfPoint.GetBrightness();

            distLum = Math.Abs(selBrick - selBr);
            if (distLum > sensLum) return false;

            float saturationOfPoint;

            saturationOfPoint = colorOfPoint.GetSaturation();
            float colorH = pi360 * colorOfPoint.GetHue();
            float colorX = saturationOfPoint * (float)Math.Sin(colorH);
            float colorY = saturationOfPoint * (float)Math.Cos(colorH);

            float rezEdge;



            float dijX = 0.0f, dijY = 0.0f;

            dijX = colorX - colorXsel;
            dijY = colorY - colorYsel;
            rezEdge = 100f * (float)Math.Sqrt(dijX * dijX + dijY * dijY);
            
            if (rezEdge > sensHue) return false;
            return true;
        }
        /// <summary>
        /// An absolute test on brightness and then on Euclidean RGB distance. (103, 104, 100)
        /// against a selection (100, 100, 100) gives sqrt(9 + 16) = 5, which passes any sensHue of
        /// 5 or more.
        /// </summary>
        public static bool isPointBelongToAreaByColorD(ref Bitmap b, Point iP)
        {
            if (iP.X < 0 || iP.X >= b.Width) return false;
            float distLum, selBrick;

            Color colorOfPoint = b.GetPixel(iP.X, iP.Y);
            selBrick = colorOfPoint.GetBrightness();

            distLum = Math.Abs(selBrick - selBr);

            if (distLum > sensLum) return false;

            int pixelR = colorOfPoint.R;
            int pixelG = colorOfPoint.G;
            int pixelB = colorOfPoint.B;

            int diffR = pixelR - redSelect;
            int diffG = pixelG - greenSelect;
            int diffB = pixelB - blueSelect;
            int diffSS = diffR * diffR + diffG * diffG + diffB * diffB;
            double diffRGB = Math.Sqrt(diffSS);
            if (diffRGB > sensHue) return false;

            return true;
        }
        /// <summary>
        /// The result depends on the same two tests as isPointBelongToAreaByColorD: brightness
        /// within sensLum of selBr, then RGB distance within sensHue.
        /// </summary>
        public static bool isPointBelongToAreaByColorE(ref Bitmap b, Point iP)
        {
            if (iP.X < 0 || iP.X >= b.Width) return false;
            float distLum, selBrick;

            Color colorOfPoint = b.GetPixel(iP.X, iP.Y);
            selBrick = colorOfPoint.GetBrightness();

            distLum = Math.Abs(selBrick - selBr);
           
            if (distLum > sensLum) return false;

            int pixelR = colorOfPoint.R;
            int pixelG = colorOfPoint.G;
            int pixelB = colorOfPoint.B;

            int diffR = pixelR - redSelect;
            int diffG = pixelG - greenSelect;
            int diffB = pixelB - blueSelect;
            int diffSS = diffR * diffR + diffG * diffG + diffB * diffB;
            double diffRGB = Math.Sqrt(diffSS);
            float diffRGB1;
            diffRGB1 = colorOfPoint.GetSaturation();
            float dijR = (float)diffRGB;
            

                if (dijR > sensHue) return false;

            return true;
        }
        /// <summary>
        /// Compares the raw hue in degrees, weighted by the pixel's saturation, so low-saturation
        /// pixels pass the hue test almost whatever their hue: hue 30 against selHue 20 at
        /// saturation 0.5 gives 5. The brightness test comes after it.
        /// </summary>
        public static bool isPointBelongToAreaByColor(ref Bitmap b, Point iP)
        {
            if (iP.X < 0 || iP.X >= b.Width) return false;
            float distHue, distLum, selHuck, selBrick;

            Color colorOfPoint = b.GetPixel(iP.X, iP.Y);
            int pixelR = colorOfPoint.R;
            int pixelG = colorOfPoint.G;
            int pixelB = colorOfPoint.B;

            selHuck = colorOfPoint.GetHue();
            float saturationOfPoint = colorOfPoint.GetSaturation();

            distHue = Math.Abs(selHuck - selHue);
            if (saturationOfPoint * distHue > sensHue) return false;

            selBrick = colorOfPoint.GetBrightness();
            distLum = Math.Abs(selBrick - selBr);
          
            if (distLum > sensLum) return false;
            return true;
        }
        /// <summary>
        /// Returns true for pixels whose GetBrightness is at most 0.5, and false for brighter
        /// pixels or when X is out of range.
        /// </summary>
        public static bool isPointIsWhite(ref Bitmap b, Point iP)
        {
            if (iP.X < 0 || iP.X >= b.Width) return false;
            Color c = b.GetPixel(iP.X, iP.Y);
            if (c.GetBrightness() > 0.5) return false;
            return true;
        }

        /// <summary>
        /// Extends an existing run along its row, rightward from one past its end and leftward from
        /// one before its start. Each side stops at the first pixel the predicate rejects, and the
        /// run's own pixels are not tested again.
        /// </summary>
        public hLine horisontalLineExpand(ref Bitmap b, hLine lineToExpand, isPointBelongToArea isBelong)
        {
            hLine res = new hLine();
            res = lineToExpand;
            int imW;
            Point p = new Point(0, 0);
            p.Y = res.y;
            imW = b.Width;
            int i;
            for (i = lineToExpand.e + 1; i < imW; i++)
            {
                p.X = i;
                if (!isBelong(ref b, p)) break;
                res.e = i;
            }
            for (i = lineToExpand.b - 1; i >= 0; i--)
            {
                p.X = i;
                if (isBelong(ref b, p)) res.b = i;
                else return res;
            }

            return res;
        }
        /// <summary>
        /// Grows a run on row iP.Y around iP, first rightward and then leftward, stopping on each
        /// side at the first rejected pixel. iP itself is not tested, so callers check it first. If
        /// pixels 3 to 9 pass and the scan starts at 5, the result has b = 3 and e = 9.
        /// </summary>
        public hLine horisontalLineFromPoint(ref Bitmap b, Point iP, isPointBelongToArea isBelong)
        {
            hLine res = new hLine();
            res.y = iP.Y;
            int imW;
            Point p = new Point(0, 0);
            p.Y = iP.Y;
            imW = b.Width;
            res.b = iP.X;
            res.e = iP.X;
            int i;
            for (i = iP.X + 1; i < imW; i++)
            {
                p.X = i;
                if (!isBelong(ref b, p)) break;
                res.e = i;
            }
            for (i = iP.X - 1; i >= 0; i--)
            {
                p.X = i;
                if (isBelong(ref b, p)) res.b = i;
                else return res;
            }

            return res;
        }
        /// <summary>
        /// Works like horisontalLineFromPoint, but each pixel is tested against the last pixel
        /// accepted, so a gradual change can carry the run further than a fixed comparison would.
        /// The leftward scan restarts its reference pixel at iP.
        /// </summary>
        public hLine horisontalLineFromPointJump(ref Bitmap b, Point iP, isPointBelongToAreaJump isBelongJump)
        {
            hLine res = new hLine();
            res.y = iP.Y;
            int imW;
            Point p = new Point(0, 0);
            Point pp = new Point(0, 0);

            p.Y = iP.Y;
            imW = b.Width;
            res.b = iP.X;
            res.e = iP.X;
            pp = iP;
            int i;
            for (i = iP.X + 1; i < imW; i++)
            {
                p.X = i;
                if (!isBelongJump(ref b, p, pp)) break;
                res.e = i;
                pp = p;
            }
            pp = iP;
            for (i = iP.X - 1; i >= 0; i--)
            {
                p.X = i;
                if (isBelongJump(ref b, p, pp)) res.b = i;
                else return res;
                pp = p;
            }

            return res;
        }

        /// <summary>
        /// When isLimit is set, the run is confined to the chord of a circle of the given radius
        /// centred on clickP. For radius 10 and a row 6 away, rr = 100 - 36 = 64, so the scan
        /// covers clickP.X - 8 up to clickP.X + 7; the right limit itself is excluded by the &lt;
        /// test. Rows at or beyond the radius get crossed limits that reject every X and return b =
        /// e = -1.
        /// </summary>
        public hLine horisontalLineFromPointJumpLimitSearch(ref Bitmap b, Point iP, Point clickP, bool isLimit, int radius,
            isPointBelongToAreaJump isBelongJump)
        {
            int limR, limL;
            if (isLimit)
            {
                int ry = Math.Abs(clickP.Y - iP.Y);
                int rr = radius * radius - ry * ry;
                if (rr > 0)
                {
                    rr = (int)Math.Sqrt(rr);
                    limR = clickP.X + rr;
                    limL = clickP.X - rr;
                }
                else
                {
                    limR = -100000;
                    limL = 100000;
                }
            }
            else
            {
                // Without a limit these bounds never reject a point, so the scan can cover the
                // whole row.
                limR = 100000;
                limL = -100000;
            }
            hLine res = new hLine();
            res.y = iP.Y;
            res.b = -1;
            res.e = -1;

            if (iP.X > limR || iP.X < limL) return res;
            int imW, j;
            Point p = new Point(0, 0);
            Point pp = new Point(0, 0);

            p.Y = iP.Y;
            if (isLimit)
            {
                // limR can exceed the bitmap width and limL can be negative; in those cases the
                // predicate's own X range test stops the scan at the image edge.
                imW = limR;
                j = limL;
            }
            else
            {
                imW = b.Width;
                j = 0;
            }
            res.b = iP.X;
            res.e = iP.X;
            pp = iP;
            int i;
            for (i = iP.X + 1; i < imW; i++)
            {
                p.X = i;
                if (!isBelongJump(ref b, p, pp)) break;
                res.e = i;
                pp = p;
            }
            pp = iP;
            for (i = iP.X - 1; i >= j; i--)
            {
                p.X = i;
                if (isBelongJump(ref b, p, pp)) res.b = i;
                else return res;
                pp = p;
            }

            return res;
        }
        /// <summary>
        /// Searches the recorded runs, newest first, for one on cP's row that covers cP.X, and
        /// reports its end column through endLine so callers can jump past it. If none matches it
        /// returns false with endLine = -1. Each call takes time linear in the number of runs.
        /// </summary>
        public bool isPointBelongToFoundLine(ref ArrayList sel, Point cP, ref int endLine)
        {
            int I;
            int n = sel.Count;
            hLine line;
            line = new hLine();
            for (I = n - 1; I >= 0; I--)
            {
                line = (hLine)sel[I];
                if (line.y != cP.Y || cP.X < line.b || cP.X > line.e) continue;

                endLine = line.e;
                return true;
            }
            endLine = -1;
            return false;
        }
        /// <summary>
        /// A scanline flood fill: runs wait in the FIFO list a, and every run found is also
        /// appended to sel. For each run, the rows below and above are scanned across its columns.
        /// Each accepted pixel that is not already inside a recorded run seeds a new run, which may
        /// reach past the parent's columns, and the scan then jumps past that run. Because a run is
        /// recorded before later rows are scanned, no pixel seeds twice. Runs already in sel on
        /// entry also count as found.
        /// </summary>
        public void findAreaAroundPointInBitmap(ref Bitmap b, Point iP, ref ArrayList sel, isPointBelongToArea isBelong)
        {
            // If the seed is rejected, sel is left unchanged.
            if (!isBelong(ref b, iP)) return;
            ArrayList a = new ArrayList();
            hLine line, l1;
            l1 = new hLine();
            line = horisontalLineFromPoint(ref b, iP, isBelong);
            a.Add(line);
            sel.Add(line);
            int imW;

            int i;
            int j;
            int imH = b.Height;

            Point p = new Point(0, 0);
            Point pH = new Point(0, 0);
            int endLine = 0;
            while (a.Count > 0)
            {
                line = (hLine)a[0];
                a.RemoveAt(0);
                j = line.y + 1;
                if (j < imH)
                {
                    p.Y = j;
                    // Jumping to l1.e + 1 after a new run avoids testing again the columns that
                    // run already covers.
                    for (i = line.b; i <= line.e; i++)
                    {
                        p.X = i;
                        if (!isBelong(ref b, p)) continue;

                        if (isPointBelongToFoundLine(ref sel, p, ref endLine))
                        {
                            i = endLine + 1;
                            continue;
                        }

                        pH.Y = p.Y;
                        pH.X = i;
                        l1 = horisontalLineFromPoint(ref b, pH, isBelong);
                        a.Add(l1);
                        sel.Add(l1);
                        i = l1.e + 1;
                    }
                }
                j = line.y - 1;
                if (j >= 0)
                {
                    p.Y = j;
                    for (i = line.b; i <= line.e; i++)
                    {
                        p.X = i;
                        if (!isBelong(ref b, p)) continue;

                        if (isPointBelongToFoundLine(ref sel, p, ref endLine))
                        {
                            i = endLine + 1;
                            continue;
                        }

                        pH.Y = p.Y;
                        pH.X = i;
                        l1 = horisontalLineFromPoint(ref b, pH, isBelong);
                        a.Add(l1);
                        sel.Add(l1);
                        i = l1.e + 1;
                    }
                }
            }
        }

        /// <summary>
        /// The same fill with neighbor-aware predicates. Each candidate is tested against the pixel
        /// directly above or below it in the parent run. Every run is grown with
        /// horisontalLineFromPointJumpLimitSearch, which uses the seed iP as the circle centre and
        /// reads limitSelection and valueLimitSearch on each call.
        /// </summary>
        public void findAreaAroundPointInBitmapJump(ref Bitmap b, Point iP, ref ArrayList sel, isPointBelongToAreaJump isBelongJump)
        {
            if (!isBelongJump(ref b, iP, iP)) return;
            ArrayList a = new ArrayList();
            hLine line, l1;
            l1 = new hLine();
            line = horisontalLineFromPointJumpLimitSearch(ref b, iP, iP, limitSelection.Checked, (int)valueLimitSearch.Value, isBelongJump);
            // The seed run is always recorded in sel but is queued only when it spans at least two
            // pixels, so a single-pixel or empty (-1) seed run ends the fill at once.
            if (line.b >= 0 && line.e > 0 && line.e > line.b) a.Add(line);
            sel.Add(line);
            int imW = b.Width;

            int i;
            int j;
            int imH = b.Height;

            Point p = new Point(0, 0);
            Point pH = new Point(0, 0);
            Point pJ = new Point(0, 0);
            int endLine = 0;
            while (a.Count > 0)
            {
                line = (hLine)a[0];
                a.RemoveAt(0);
                j = line.y + 1;
                pJ.Y = line.y;
                if (j < imH)
                {
                    p.Y = j;
                    for (i = line.b; i <= line.e; i++)
                    {
                        p.X = i;
                        pJ.X = i;
                        if (!isBelongJump(ref b, p, pJ)) continue;

                        if (isPointBelongToFoundLine(ref sel, p, ref endLine))
                        {
                            i = endLine + 1;
                            continue;
                        }

                        pH.Y = p.Y;
                        pH.X = i;
                        l1 = horisontalLineFromPointJumpLimitSearch(ref b, pH, iP, limitSelection.Checked, (int)valueLimitSearch.Value, isBelongJump);
                        // Runs of one pixel, and the empty -1 runs outside the limit circle, are
                        // neither recorded nor queued, so the scan carries on at the next column.
                        if (l1.e > l1.b)
                        {
                            a.Add(l1);
                            sel.Add(l1);
                            i = l1.e + 1;
                        }
                    }
                }
                j = line.y - 1;
                if (j >= 0)
                {
                    p.Y = j;
                    pJ.Y = line.y;
                    for (i = line.b; i <= line.e; i++)
                    {
                        p.X = i;
                        pJ.X = i;
                        if (!isBelongJump(ref b, p, pJ)) continue;

                        if (isPointBelongToFoundLine(ref sel, p, ref endLine))
                        {
                            i = endLine + 1;
                            continue;
                        }

                        pH.Y = p.Y;
                        pH.X = i;
                        l1 = horisontalLineFromPointJumpLimitSearch(ref b, pH, iP, limitSelection.Checked, (int)valueLimitSearch.Value, isBelongJump);
                        if (l1.e > l1.b)
                        {
                            a.Add(l1);
                            sel.Add(l1);
                            i = l1.e + 1;
                        }
                    }
                }
            }
        }
    }

}
