/*
 * Draws the colour-selection widgets of the form: a triangular colour picker bitmap and a
 * histogram of hue, brightness, saturation or one RGB channel for the selected image area.
 * updateColorSelectionBitmap_Prev paints every picker pixel through colorAtPositionInColorBitmap
 * and then overlays a cross at posInColorBitmap. positionInColorBitmapForGivenColor makes the same
 * per-pixel call to find the pixel closest to a given colour, so both depend on the same margins,
 * grey height and pictureColor size. updateHistogramBitmap reads the distribution arrays and
 * statistics refreshed by createDistributionArrayForSelectedArea, scales the selection and
 * standard distributions to a shared height, and colours each bar column with FromHue,
 * FromSaturation or a channel ramp.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using Graphics = System.Drawing.Graphics;
using Math = System.Math;

namespace TorvoTix
{
    public partial class TorvoTix : Form
    {
        #region ---- visualization of color selection ----
        /// <summary>
        /// Returns false for points outside a triangle whose base lies on the bottom margin row and
        /// whose apex is at the top centre. For points inside, it sets r, g and b from the
        /// distances to the three corners, darkening each channel by up to av. r, g and b are set
        /// to selectColor before any test, so a rejected point leaves them holding the selected
        /// colour.
        /// </summary>
        private bool colorAtPositionInColorBitmap_R(int i, int j, int marginsX, int marginsY, int W, int H, ref byte r, ref byte g, ref byte b, int av)
        {
            /* i - x coordinate ; j - y coordinate*/
            r = selectColor.R; g = selectColor.G; b = selectColor.B;
            // Rows above marginsY or below H - marginsY lie outside the triangle's vertical range;
            // both edge rows themselves are accepted.
            if (j > H - marginsY || j < marginsY) { return false; }
            double xP, yP;
            double xQ, yQ;
            double xR, yR;
            double lenPitem, lenQitem, lenRitem;
            double sum, lenPonCir, lenQonCir, lenRonCir;

            int leftEdge, inset;
            // w and height are the drawable width and height inside the margins; rowFromBottom is
            // 0 on the bottom edge row and equals height on the top one.
            int w = W - 2 * marginsX;
            int height = H - 2 * marginsY;
            int rowFromBottom = H - marginsY - j;
            double coeff = 0.5 * w / height; // coefficient of decrease of dark gray lines ;    
            // coeff is the inset per row, so the sides converge and at the top row leftEdge
            // reaches W/2, a single column. Example with W = H = 200 and both margins 10: w =
            // height = 180 and coeff = 0.5, so row j = 100 gives rowFromBottom 90, inset 45 and
            // leftEdge 55, and columns 55 to 145 pass.
            inset = (int)(rowFromBottom * coeff);
            leftEdge = marginsX + inset;
            // Pixels left or right of the triangle at this row are rejected; leftEdge grows from
            // marginsX at the bottom row.
            if (i < leftEdge || i > W - leftEdge) { return false; }
            // The three corners are P bottom-left, Q top-centre and R bottom-right; xR uses
            // marginsY, not marginsX, as the right margin.
            yP = H - marginsY;
            yR = yP;
            xP = marginsY;
            xR = W - marginsY;
            yQ = marginsY;
            xQ = 0.5 * W;
            // Each of lenPonCir, lenQonCir and lenRonCir is one tenth of the distance from a
            // triangle corner to the midpoint of the other two corners, so lenPitem, lenQitem and
            // lenRitem below are scaled so that each reaches 10 at that midpoint.
            lenPonCir = 0.1 * Math.Sqrt((0.5 * (xR + xQ) - xP) * (0.5 * (xR + xQ) - xP) + (0.5 * (yR + yQ) - yP) * (0.5 * (yR + yQ) - yP));
            lenQonCir = 0.1 * Math.Sqrt((0.5 * (xR + xP) - xQ) * (0.5 * (xR + xP) - xQ) + (0.5 * (yR + yP) - yQ) * (0.5 * (yR + yP) - yQ));
            lenRonCir = 0.1 * Math.Sqrt((0.5 * (xP + xQ) - xR) * (0.5 * (xP + xQ) - xR) + (0.5 * (yP + yQ) - yR) * (0.5 * (yP + yQ) - yR));
            // These are the plain Euclidean distances from pixel (i, j) to P, Q and R, before they
            // are scaled by the lengths above.
            lenPitem = Math.Sqrt((i - xP) * (i - xP) + (j - yP) * (j - yP));
            lenQitem = Math.Sqrt((i - xQ) * (i - xQ) + (j - yQ) * (j - yQ));
            lenRitem = Math.Sqrt((i - xR) * (i - xR) + (j - yR) * (j - yR));
            lenPitem = lenPitem / lenPonCir;
            lenQitem = lenQitem / lenQonCir;
            lenRitem = lenRitem / lenRonCir;
            // Squaring three times raises each scaled distance to the eighth power, so the nearest
            // corner dominates sum and the colour blends sharply near each corner.
            lenPitem = lenPitem * lenPitem;
            lenQitem = lenQitem * lenQitem;
            lenRitem = lenRitem * lenRitem;
            lenPitem = lenPitem * lenPitem;
            lenQitem = lenQitem * lenQitem;
            lenRitem = lenRitem * lenRitem;
            lenPitem = lenPitem * lenPitem; lenQitem = lenQitem * lenQitem; lenRitem = lenRitem * lenRitem;
            // sum is zero only if the pixel sits on all three corners at once, so for a real
            // triangle each share below lies between 0 and 1.
            sum = lenPitem + lenQitem + lenRitem;
            // The three shares of sum add up to 1, so r, g and b together lose exactly av from
            // 3*255 before clamping; a point at a corner keeps that channel near 255 and drops the
            // other two by about av/2.
            r = secureByteInterval((int)(255 - av * (lenPitem / sum)));
            g = secureByteInterval((int)(255 - av * (lenQitem / sum)));
            b = secureByteInterval((int)(255 - av * (lenRitem / sum)));
            return true;
        }
        /// <summary>
        /// Searches the picker for the pixel whose colour is nearest to clr, measured as the sum of
        /// absolute R, G and B differences, and returns its position. It returns (-1, -1) when the
        /// bitmap is empty or no pixel is accepted. Because the test uses a strict less-than, a tie
        /// keeps the first pixel met, scanning rows downward and each row from left to right.
        /// </summary>
        private Point positionInColorBitmapForGivenColor(Color clr)
        {
            byte r, g, b, colR, colG, colB;

            Point p = new Point(-1, -1);
            Size s = new Size(colorSelectionBitmap.Width, colorSelectionBitmap.Height);
            if (colorSelectionBitmap.Width <= 0 || colorSelectionBitmap.Height <= 0) { return p; }
            BitmapData bd = colorSelectionBitmap.LockBits(new Rectangle(0, 0, colorSelectionBitmap.Width, colorSelectionBitmap.Height), ImageLockMode.ReadWrite, colorSelectionBitmap.PixelFormat);
            int i, j, jW;
            int stride = bd.Stride;
            IntPtr scan0 = bd.Scan0;
            unsafe
            {
                byte* ptr = (byte*)(void*)scan0;
                int width = s.Width;
                int height = s.Height;
                r = 255; g = 255; b = 255;
                // avMin is the darkening amount passed to the colour function. It has to match the
                // 128 used when the picker is painted, or the search would compare clr against
                // colours that are not on screen.
                int avMin = 128;
                colR = clr.R; colG = clr.G; colB = clr.B;
                // min starts at 1000, above the largest possible difference of 3 * 255 = 765, so
                // the first accepted pixel always becomes the first best match.
                int difference, min = 1000;
                // Rows start at marginH_ColorControl - greyHeight_colorControl rather than 0, so
                // no row above that one is ever a candidate.
                for (j = marginH_ColorControl - greyHeight_colorControl; j < height; j++)
                {
                    jW = j * stride;
                    for (i = 0; i < width; i++)
                    {
                        // The position test uses pictureColor's size while the loops run over
                        // colorSelectionBitmap's size. The painting method creates that bitmap at
                        // pictureColor's size, which keeps the two equal.
                        if (colorAtPositionInColorBitmap(i, j, marginW_ColorControl, marginH_ColorControl, greyHeight_colorControl, pictureColor.Width, pictureColor.Height, ref r, ref g, ref b, avMin))
                        {
                            // Example: clr (200, 50, 50) against a pixel (190, 60, 50) gives
                            // difference 10 + 10 + 0 = 20.
                            difference = Math.Abs(colR - r) + Math.Abs(colG - g) + Math.Abs(colB - b);
                            if (difference < min) { min = difference; p.X = i; p.Y = j; }
                        }
                    }
                }
            }
            colorSelectionBitmap.UnlockBits(bd);
            return p;
        }
        /// <summary>
        /// Maps a hue in degrees to a fully saturated colour through six 60-degree sectors. In each
        /// sector one channel ramps up or down while the other two stay at 0 or 255. Hue 0 returns
        /// the grey (175, 175, 175) and negative hues return black. Hues of 360 or more match no
        /// sector and leave r, g and b at 0.
        /// </summary>
        private Color FromHue(int hue)
        {
            int r, g, b;
            double step;
            r = 0; g = 0; b = 0;
            // step is 4.25, but the (int) casts in most branches truncate it to 4 before
            // multiplying, so for example hue 59 gives g = 236 rather than 250; only the 180–240
            // branch uses the full 4.25.
            step = 255d / 60;

            if (hue == 0) { return Color.FromArgb(175, 175, 175); }

            if (hue < 1) { return Color.FromArgb(r, g, b); }
            if (hue < 60)
            {
                r = 255;
                g = (int)step * hue;
                b = 0;
            }
            else if (hue < 120)
            {
                // Example: hue 90 gives r = 255 - 4 * 30 = 135, g = 255 and b = 0, a yellow-green.
                r = 255 - (int)step * (hue - 60);
                g = 255;
                b = 0;
            }
            else if (hue < 180)
            {
                r = 0;
                g = 255;
                b = (int)step * (hue - 120);
            }
            else if (hue < 240)
            {
                r = 0;
                // Example: hue 200 gives g = (int)(255 - 4.25 * 20) = 170.
                g = (int)(255 - step * (hue - 180));
                b = 255;
            }
            else if (hue < 300)
            {
                r = (int)step * (hue - 240);
                g = 0;
                b = 255;
            }
            else if (hue < 360)
            {
                r = 255;
                g = 0;
                // At hue 359, b = 255 - 4 * 59 = 19, which is close to pure red; hue 0 itself is
                // the grey special case above.
                b = 255 - (int)step * (hue - 300);
            }
            return Color.FromArgb(secureInInterval(r, 255), secureInInterval(g, 255), secureInInterval(b, 255));
        }
        /// <summary>
        /// Builds a bar colour for the saturation histogram. i selects one of three stripes that
        /// repeat every w columns, and the stripe decides which channel is strong. sat decides how
        /// far apart the strong and weak channel values are.
        /// </summary>
        private Color FromSaturation(int sat, int i, int w)
        {
            double part = sat * 0.01;
            // sat is multiplied by 0.606 + 0.383 = 0.989 and truncated, so 100 becomes 98 and 50
            // becomes 49. The weak and strong values below use this rescaled value.
            sat = (int)(100d * (0.606 * part + 0.383 * part));
            int r, g, b;
            r = 0; g = 0; b = 0;
            int strong, weak;
            // With sat 98, weak = 1 and strong = 252; with sat 0, weak = 85 and strong = 85, giving
            // grey.
            weak = (int)(0.85 * (100 - sat));
            strong = 255 - (int)(1.7 * (100 - sat));
            // A w below 3 is raised to 3, so that w / 3 is at least 1 and each of the three
            // stripes gets a column.
            if (w < 3) { w = 3; }
            // With w = 9, as the histogram passes, j1 = 3, so columns 0–2, 3–5 and 6–8 of each
            // group are red, green and blue dominant. When w is not a multiple of 3, the blue
            // stripe takes the leftover columns, for example 4 of every 10.
            int j = i % w, j1 = w / 3;
            if (j < j1) { r = strong; g = weak; b = weak; }
            else if (j < 2 * j1) { r = weak; g = strong; b = weak; }
            else { r = weak; g = weak; b = strong; }
            return Color.FromArgb(secureInInterval(r, 255), secureInInterval(g, 255), secureInInterval(b, 255));
        }
        /// <summary>
        /// Redraws the histogram picture for the chosen distribution type, but only while the
        /// colour-selection tab is showing. It fills the statistics list, draws the type labels,
        /// then draws one vertical bar per pixel column for the selection. When the comparison box
        /// is ticked, it also draws an overlay bar for the standard distribution. It ends by
        /// showing the bitmap and calling calculateSimilarityWithStandardInSelectedArea.
        /// </summary>
        private void updateHistogramBitmap()
        {
            if (tabControlsToModify.SelectedIndex != (int)TabControlsState.color_selection) { return; }

            // These controls are invalidated before the image check, so they repaint even when no
            // image is loaded and nothing else is drawn.
            pictureHistogram.Invalidate();
            listBoxColorAverage.Invalidate();
            groupBoxStandard.Invalidate();
            listBoxComparison.Invalidate();
            checkBoxShowComparison.Invalidate();
            linkGetAsStandard.Invalidate();

            if (initialBitmapRGB24 == null) { return; }
            int i = 0, j = 0;
            int width = pictureHistogram.Width, height = pictureHistogram.Height;
            // The previous histogram bitmap is disposed and a new one is created at
            // pictureHistogram's current size, so resizing the control changes the plot area.
            if (histogramBitmap != null) histogramBitmap.Dispose();
            histogramBitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            // This call runs before any of the ...Sel statistics, maximum shares or distribution
            // arrays are read below.
            createDistributionArrayForSelectedArea(ref selection);

            Graphics graphics = Graphics.FromImage(histogramBitmap);
            using (SolidBrush powderBlue = new SolidBrush(Color.PowderBlue))
                graphics.FillRectangle(powderBlue, -1, -1, width + 1, height + 1);
            Font font;
            // The plot area sits 15 pixels from the left and 10 from the right. It sits 40 from
            // the top, leaving room for the two rows of type labels, and 15 from the bottom.
            // Example: a 300 by 200 control gives width_1 = 275 and heigh_1 = 145.
            int xBegin = 15, xEnd = 10, yBegin = 40, yEnd = 15;
            int xNow, n = 256; /* n - number of elements in the distr array to be drawn */

            int width_1 = width - (xBegin + xEnd), heigh_1 = height - (yBegin + yEnd);
            float coeffX = (float)n / width_1;
            long bar = 0, barStandard = 0;
            double max = maxBrightSel;
            // Items 1 to 7 are overwritten by index, so the list must already hold at least eight
            // entries; item 0 is left untouched. Each line shows the mean with the standard
            // deviation in brackets, both to one decimal place.
            listBoxColorAverage.Items[1] = "for " + nPointsInSelection.ToString() + " pixels of selected area(s)";
            listBoxColorAverage.Items[2] = "Hue = " + avHueSel.ToString("#0.0") + "  (" + stDevHueSel.ToString("#0.0") + ")";
            listBoxColorAverage.Items[3] = "Brightness = " + avBrightSel.ToString("#0.0") + "  (" + stDevBrightSel.ToString("#0.0") + ")";
            listBoxColorAverage.Items[4] = "Saturation = " + avSaturationSel.ToString("#0.0") + "  (" + stDevSaturationSel.ToString("#0.0") + ")";
            listBoxColorAverage.Items[5] = "Red = " + avRedSel.ToString("#0.0") + "  (" + stDevRedSel.ToString("#0.0") + ")";
            listBoxColorAverage.Items[6] = "Green = " + avGreenSel.ToString("#0.0") + "  (" + stDevGreenSel.ToString("#0.0") + ")";
            listBoxColorAverage.Items[7] = "Blue = " + avBlueSel.ToString("#0.0") + "  (" + stDevBlueSel.ToString("#0.0") + ")";
            listBoxColorAverage.Invalidate();


            font = null;
            // The active type's label is drawn bold at 10 points in a colour, and every other
            // label is drawn underlined at 8 points in black. Each font is disposed right after
            // use.
            if (typeOfHistogram == (int)TypeOfColorDistribution.hue)
            { font = new Font("Courier New", 10, FontStyle.Bold); graphics.DrawString("Hue", font, Brushes.Blue, 10, 5); }
            else { font = new Font("Courier New", 8, FontStyle.Underline); graphics.DrawString("Hue", font, Brushes.Black, 10, 5); }
            font.Dispose();
            if (typeOfHistogram == (int)TypeOfColorDistribution.brightness)
            { font = new Font("Courier New", 10, FontStyle.Bold); graphics.DrawString("Brightness", font, Brushes.Blue, 50, 5); }
            else { font = new Font("Courier New", 8, FontStyle.Underline); graphics.DrawString("Brightness", font, Brushes.Black, 50, 5); }
            font.Dispose();
            if (typeOfHistogram == (int)TypeOfColorDistribution.saturation)
            { font = new Font("Courier New", 10, FontStyle.Bold); graphics.DrawString("Saturation", font, Brushes.Blue, 140, 5); }
            else { font = new Font("Courier New", 8, FontStyle.Underline); graphics.DrawString("Saturation", font, Brushes.Black, 140, 5); }
            font.Dispose();
            if (typeOfHistogram == (int)TypeOfColorDistribution.red)
            { font = new Font("Courier New", 10, FontStyle.Bold); graphics.DrawString("Red", font, Brushes.Red, 10, 20); }
            else { font = new Font("Courier New", 8, FontStyle.Underline); graphics.DrawString("Red", font, Brushes.Black, 10, 20); }
            font.Dispose();
            if (typeOfHistogram == (int)TypeOfColorDistribution.green)
            { font = new Font("Courier New", 10, FontStyle.Bold); graphics.DrawString("Green", font, Brushes.Green, 40, 20); }
            else { font = new Font("Courier New", 8, FontStyle.Underline); graphics.DrawString("Green", font, Brushes.Black, 40, 20); }
            font.Dispose();
            if (typeOfHistogram == (int)TypeOfColorDistribution.blue)
            { font = new Font("Courier New", 10, FontStyle.Bold); graphics.DrawString("Blue", font, Brushes.Blue, 85, 20); }
            else { font = new Font("Courier New", 8, FontStyle.Underline); graphics.DrawString("Blue", font, Brushes.Black, 85, 20); }
            font.Dispose();

            double maxTypePart = 1, maxTypePartSt = 1;
            // n becomes the number of bins of the chosen distribution: 256 for the channels and
            // brightness, 360 for hue and 100 for saturation. max starts as maxBrightSel and is
            // replaced only for red and saturation; it is used only as the test below that picks
            // the scaling branch.
            switch (typeOfHistogram)
            {
                case (int)TypeOfColorDistribution.red:
                    n = 256;
                    max = maxRedSel;
                    maxTypePart = maxRedPartSel;
                    maxTypePartSt = maxRedPartSelStandard;
                    break;
                case (int)TypeOfColorDistribution.green:
                    n = 256;
                    maxTypePart = maxGreenPartSel;
                    maxTypePartSt = maxGreenPartSelStandard;
                    break;
                case (int)TypeOfColorDistribution.blue:
                    n = 256;
                    maxTypePart = maxBluePartSel;
                    maxTypePartSt = maxBluePartSelStandard;
                    break;
                case (int)TypeOfColorDistribution.brightness:
                    n = 256;
                    maxTypePart = maxBrightPartSel;
                    maxTypePartSt = maxBrightPartSelStandard;
                    break;
                case (int)TypeOfColorDistribution.hue:
                    n = 360;
                    maxTypePart = maxHuePartSel;
                    maxTypePartSt = maxHuePartSelStandard;
                    break;
                case (int)TypeOfColorDistribution.saturation:
                    n = 100;
                    max = maxSaturationSel;
                    maxTypePart = maxSaturationPartSel;
                    maxTypePartSt = maxSaturationPartSelStandard;
                    break;
            }
            // coeffX is the number of bins per pixel column, recomputed now that n is known. For
            // example, with width_1 275, hue gives about 1.309 and saturation gives about 0.364.
            coeffX = (float)n / width_1;



            int wB = 3; /* border of the white rectangle */
            // The frame starts 2 pixels outside the plot at the top and left and is wB + 1 = 4
            // pixels larger in each dimension, leaving a small border round the bars.
            using (SolidBrush frame = new SolidBrush(Color.FromArgb(235, 245, 215)))
                graphics.FillRectangle(frame, -2 + xBegin, -2 + yBegin, width_1 + wB + 1, heigh_1 + wB + 1);

            // The selection and the standard share one vertical scale: both use the larger of
            // their two tallest shares, so their bar heights can be compared directly.
            maxTypePart = Math.Max(maxTypePart, maxTypePartSt);
            maxTypePartSt = maxTypePart;

            // Example: heigh_1 145, a shared tallest share of 0.05 and 1000 selected pixels give a
            // factor of 145 / 50 = 2.9. A bin of 50 pixels then reaches 145, and a bin of 25
            // reaches 72 after Convert.ToInt64 rounds 72.5 half to even.
            if (max > 0)
            {
                if (nPointsInSelection > 0)
                {
                    // maxTypePart is the tallest bin as a share of pixels; multiplied by the pixel
                    // count it gives the tallest count, which is then mapped to heigh_1 pixels.
                    maxTypePart = heigh_1 / (maxTypePart * nPointsInSelection);
                }
                else
                {
                    // With no selected pixels the factor is 0, so every selection bar has zero
                    // height; the standard gets the same treatment below.
                    maxTypePart = 0;
                }
                if (nPointsInSelectionStandard > 0)
                {
                    maxTypePartSt = heigh_1 / (maxTypePartSt * nPointsInSelectionStandard);
                }
                else
                {
                    maxTypePartSt = 0;
                }
            }
            else
            {
                // When max is not positive, only the selection factor is reset to 1; the standard
                // factor keeps the shared tallest share.
                maxTypePart = 1d;
            }
            // penStandard is semi-transparent, with alpha 120 of 255. It is gold for the channel
            // and brightness types, black for hue and grey for saturation.
            Pen penStandard = null;
            switch (typeOfHistogram)
            {
                case (int)TypeOfColorDistribution.red:
                    penStandard = new Pen(Color.FromArgb(120, Color.Gold), 1);
                    break;
                case (int)TypeOfColorDistribution.green:
                    penStandard = new Pen(Color.FromArgb(120, Color.Gold), 1);
                    break;
                case (int)TypeOfColorDistribution.blue:
                    penStandard = new Pen(Color.FromArgb(120, Color.Gold), 1);
                    break;
                case (int)TypeOfColorDistribution.brightness:
                    penStandard = new Pen(Color.FromArgb(120, Color.Gold), 1);
                    break;
                case (int)TypeOfColorDistribution.hue:
                    penStandard = new Pen(Color.FromArgb(120, Color.Black), 1);
                    break;
                case (int)TypeOfColorDistribution.saturation:
                    penStandard = new Pen(Color.FromArgb(120, Color.Gray), 1);
                    break;
            }
            // For each column i, xNow and xNext are the first bins of this column and of the next.
            // If they coincide, the column shows that one bin. Otherwise it shows the largest
            // count among bins xNow to xNext inclusive, so neighbouring columns share their
            // boundary bin and narrow peaks survive when bins outnumber columns.
            for (i = 0; i < width_1; i++)
            {
                // Example for hue with coeffX about 1.309: column 10 gives xNow 13 and xNext 14,
                // so bins 13 and 14 are both checked. For saturation with coeffX about 0.364,
                // columns 0 and 1 show only bin 0, while column 2 spans bins 0 and 1.
                xNow = (int)(i * coeffX);
                // x, passed through secureInInterval with bound 255, is used only as the channel
                // level of the bar colour, so bars shade from dark to full channel across the
                // axis.
                int x = secureInInterval(xNow, 255);
                int xNext = (int)((i + 1) * coeffX);
                if (xNow == xNext)
                {
                    switch (typeOfHistogram)
                    {
                        case (int)TypeOfColorDistribution.red:
                            // Each array index passes through secureInInterval, bounded by the
                            // last bin of that distribution: 255, 359 or 99.
                            bar = redDistr[secureInInterval(xNow, 255)];
                            barStandard = redDistrStandard[secureInInterval(xNow, 255)];
                            break;
                        case (int)TypeOfColorDistribution.green:
                            bar = greenDistr[secureInInterval(xNow, 255)];
                            barStandard = greenDistrStandard[secureInInterval(xNow, 255)];
                            break;
                        case (int)TypeOfColorDistribution.blue:
                            bar = blueDistr[secureInInterval(xNow, 255)];
                            barStandard = blueDistrStandard[secureInInterval(xNow, 255)];
                            break;
                        case (int)TypeOfColorDistribution.brightness:
                            bar = brightDistr[secureInInterval(xNow, 255)];
                            barStandard = brightDistrStandard[secureInInterval(xNow, 255)];
                            break;
                        case (int)TypeOfColorDistribution.hue:
                            bar = hueDistr[secureInInterval(xNow, 359)];
                            barStandard = hueDistrStandard[secureInInterval(xNow, 359)];
                            break;
                        case (int)TypeOfColorDistribution.saturation:
                            bar = saturationDistr[secureInInterval(xNow, 99)];
                            barStandard = saturationDistrStandard[secureInInterval(xNow, 99)];
                            break;
                    }
                    // The count is converted to a height in pixels with the type's factor;
                    // Convert.ToInt64 rounds half to even rather than truncating.
                    bar = Convert.ToInt64(bar * maxTypePart);
                    barStandard = Convert.ToInt64(barStandard * maxTypePartSt);
                }
                else
                {
                    bar = 0;
                    long maxBar = 0, maxBarStandard = 0;

                    for (j = xNow; j <= xNext; j++)
                    {
                        switch (typeOfHistogram)
                        {
                            case (int)TypeOfColorDistribution.red:
                                bar = redDistr[secureInInterval(j, 255)];
                                barStandard = redDistrStandard[secureInInterval(j, 255)];
                                break;
                            case (int)TypeOfColorDistribution.green:
                                bar = greenDistr[secureInInterval(j, 255)];
                                barStandard = greenDistrStandard[secureInInterval(j, 255)];
                                break;
                            case (int)TypeOfColorDistribution.blue:
                                bar = blueDistr[secureInInterval(j, 255)];
                                barStandard = blueDistrStandard[secureInInterval(j, 255)];
                                break;
                            case (int)TypeOfColorDistribution.brightness:
                                bar = brightDistr[secureInInterval(j, 255)];
                                barStandard = brightDistrStandard[secureInInterval(j, 255)];
                                break;
                            case (int)TypeOfColorDistribution.hue:
                                bar = hueDistr[secureInInterval(j, 359)];
                                barStandard = hueDistrStandard[secureInInterval(j, 359)];
                                break;
                            case (int)TypeOfColorDistribution.saturation:
                                bar = saturationDistr[secureInInterval(j, 99)];
                                barStandard = saturationDistrStandard[secureInInterval(j, 99)];
                                break;
                        }
                        // maxBar and maxBarStandard start at 0 and keep the running maximum.
                        if (bar > maxBar) { maxBar = bar; }
                        if (barStandard > maxBarStandard) { maxBarStandard = barStandard; }
                    }
                    bar = maxBar;
                    barStandard = maxBarStandard;
                    bar = Convert.ToInt64(bar * maxTypePart);
                    barStandard = Convert.ToInt64(barStandard * maxTypePartSt);
                }


                Pen pen = null;
                int widthOfLine = 1;

                switch (typeOfHistogram)
                {
                    case (int)TypeOfColorDistribution.red:
                        pen = new Pen(Color.FromArgb(x, 0, 0), widthOfLine);
                        break;
                    case (int)TypeOfColorDistribution.green:
                        pen = new Pen(Color.FromArgb(0, x, 0), widthOfLine);
                        break;
                    case (int)TypeOfColorDistribution.blue:
                        pen = new Pen(Color.FromArgb(0, 0, x), widthOfLine);
                        break;
                    case (int)TypeOfColorDistribution.brightness:
                        pen = new Pen(Color.FromArgb(x, x, x), widthOfLine);
                        break;
                    case (int)TypeOfColorDistribution.hue:
                        // Hue bars take the colour of their own hue, so bin 0 shows the grey that
                        // FromHue returns for 0. Saturation bars use stripes 9 columns wide at the
                        // bin's saturation, so the chart reads as repeating red, green and blue.
                        pen = new Pen(FromHue(xNow), widthOfLine);
                        break;
                    case (int)TypeOfColorDistribution.saturation:
                        pen = new Pen(FromSaturation(xNow, i, 9), widthOfLine);
                        break;
                }
                // The bar base is the bottom of the frame drawn above.
                graphics.DrawLine(pen, xBegin + i, height - yEnd, xBegin + i, height - yEnd - bar);
                if (checkBoxShowComparison.Checked)
                {
                    // penStandard is drawn half-transparent over the selection bar so both stay
                    // visible.
                    graphics.DrawLine(penStandard, xBegin + i, height - yEnd, xBegin + i, height - yEnd - barStandard);
                }
                // pen is created and disposed once per column, whereas penStandard and graphics
                // are released once after the loop.
                pen.Dispose();
            }
            penStandard.Dispose();

            graphics.Dispose();
            // The finished bitmap is shown, and the similarity calculation runs last, after
            // createDistributionArrayForSelectedArea has refreshed the selection statistics.
            pictureHistogram.Image = histogramBitmap;
            pictureHistogram.Invalidate();
            calculateSimilarityWithStandardInSelectedArea();
        }
        /// <summary>
        /// Repaints the whole colour picker at pictureColor's size and marks posInColorBitmap with
        /// a cross. It then shows the selected colour as RGB and HSB text and as the label's
        /// foreground colour.
        /// </summary>
        private unsafe void updateColorSelectionBitmap_Prev()
        {
            int i, j, jW, k;
            if (colorSelectionBitmap != null) colorSelectionBitmap.Dispose();
            // Creating the bitmap at pictureColor's size is what lets
            // positionInColorBitmapForGivenColor scan it while testing positions against
            // pictureColor's dimensions.
            colorSelectionBitmap = new Bitmap(pictureColor.Width, pictureColor.Height, PixelFormat.Format24bppRgb);
            BitmapData bd = colorSelectionBitmap.LockBits(new Rectangle(0, 0, colorSelectionBitmap.Width, colorSelectionBitmap.Height), ImageLockMode.ReadWrite, colorSelectionBitmap.PixelFormat);
            Size s = new Size(colorSelectionBitmap.Width, colorSelectionBitmap.Height);
            int stride = bd.Stride;
            IntPtr scan0 = bd.Scan0;
            byte* ptr = (byte*)(void*)scan0;
            int width = s.Width;
            int height = s.Height;
            byte r = 255, g = 255, b = 255;
            int avMin = 128;
            byte colR = selectColor.R, colG = selectColor.G, colB = selectColor.B;
            int markX = -1, markY = -1;
            for (j = 0; j < height; j++)
            {
                jW = j * stride;
                for (i = 0; i < width; i++)
                {
                    // In a 24-bit bitmap each pixel takes three bytes, in blue, green, red order.
                    // Each row starts stride bytes after the previous one, which can exceed 3 *
                    // width because rows are padded to a multiple of 4 bytes. Example: width 101
                    // gives 303 bytes of pixels and a stride of 304.
                    k = jW + i * 3;
                    // The return value is ignored, so every pixel, inside or outside the picker
                    // shape, is written with whatever r, g and b the call leaves.
                    colorAtPositionInColorBitmap(i, j, marginW_ColorControl, marginH_ColorControl, greyHeight_colorControl, pictureColor.Width, pictureColor.Height, ref r, ref g, ref b, avMin);
                    ptr[k] = b; ptr[k + 1] = g; ptr[k + 2] = r;
                }
            }
            markX = posInColorBitmap.X; markY = posInColorBitmap.Y;
            int i1, j1;
            // average is the integer mean of the selected colour's channels. Above 128 the marker
            // is drawn black, otherwise white, so it contrasts with light or dark selections.
            int average = (colR + colG + colB) / 3; byte v;
            // Each pass of v adds one pixel to each of four arms, at offset 2 + v from the mark.
            // The arms therefore cover offsets 2 to 8 and leave the mark and its four direct
            // neighbours unpainted. Every pixel is bounds-checked, so a mark of (-1, -1) draws
            // nothing, and a mark near an edge draws only the arm pixels that fit.
            for (v = 0; v < 7; v++)
            {
                j1 = markY; i1 = markX + 2 + v;
                if (j1 >= 0 && j1 < height && i1 >= 0 && i1 < width)
                {
                    k = j1 * stride + i1 * 3;
                    if (average > 128) { ptr[k] = 0; ptr[k + 1] = 0; ptr[k + 2] = 0; }
                    else { ptr[k] = 255; ptr[k + 1] = 255; ptr[k + 2] = 255; }
                }
                i1 = markX - 2 - v;
                if (j1 >= 0 && j1 < height && i1 >= 0 && i1 < width)
                {
                    k = j1 * stride + i1 * 3;
                    if (average > 128) { ptr[k] = 0; ptr[k + 1] = 0; ptr[k + 2] = 0; }
                    else { ptr[k] = 255; ptr[k + 1] = 255; ptr[k + 2] = 255; }
                }
                i1 = markX; j1 = markY + 2 + v;
                if (j1 >= 0 && j1 < height && i1 >= 0 && i1 < width)
                {
                    k = j1 * stride + i1 * 3;
                    if (average > 128) { ptr[k] = 0; ptr[k + 1] = 0; ptr[k + 2] = 0; }
                    else { ptr[k] = 255; ptr[k + 1] = 255; ptr[k + 2] = 255; }
                }
                i1 = markX; j1 = markY - 2 - v;
                if (j1 >= 0 && j1 < height && i1 >= 0 && i1 < width)
                {
                    k = j1 * stride + i1 * 3;
                    if (average > 128) { ptr[k] = 0; ptr[k + 1] = 0; ptr[k + 2] = 0; }
                    else { ptr[k] = 255; ptr[k + 1] = 255; ptr[k + 2] = 255; }
                }
            }
            // The bits are unlocked before the bitmap is handed to pictureColor for display.
            colorSelectionBitmap.UnlockBits(bd);
            pictureColor.Image = colorSelectionBitmap;
            textBoxLabelTextInPicture.ForeColor = selectColor;
            activeColor.Text = "RGB(" + selectColor.R.ToString() + "," + selectColor.G.ToString() + "," + selectColor.B.ToString() + ")";
            // GetHue gives degrees from 0 to 360, shown with no decimals, while GetSaturation and
            // GetBrightness are fractions from 0 to 1, shown to three decimals.
            activeColor.Text += "; HSB(" + selectColor.GetHue().ToString("#0") + "," + selectColor.GetSaturation().ToString("#0.000") + "," + selectColor.GetBrightness().ToString("#0.000") + ")";
            // The label background switches to black when R + G + B exceeds 370, a channel mean
            // above about 123, and is white otherwise.
            if (selectColor.R + selectColor.G + selectColor.B > 370) { textBoxLabelTextInPicture.BackColor = Color.Black; }
            else { textBoxLabelTextInPicture.BackColor = Color.White; }
            pictureColor.Invalidate();
        }
        #endregion
    }
}
