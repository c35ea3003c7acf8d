/*
 * Adjusts and measures the colours of a 24-bit image inside a selection given as a list of
 * horizontal runs (hLine with row y and first and last columns b and e). Each region method walks
 * those runs and addresses a pixel at y*stride + 3*x, reading bytes as blue, green, red. It then
 * either gathers statistics into fields or histograms, or rewrites the pixel in place. Most pixel
 * edits round-trip through HSL via convertFromRGB_to_HSL and convertFromHSL_to_RGB; the
 * slider-driven edits treat a value of 1000 as "no change". updateSituationAtMainBitmap sequences
 * one edit cycle: transform, histogram refresh, optional selection outline, then scaling into the
 * on-screen picture.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Collections;

namespace TorvoTix
{
    public partial class TorvoTix:Form
    {
        private void updateSituationAtMainBitmapNotTransfer()
        {
            // Nothing is drawn until a picture is open; otherwise the bitmaps used below may not
            // exist yet.
            if (!pictureIsOpen) return;
            // Only rescales the current working bitmap into the display bitmap, keeping the aspect
            // ratio, without running any colour transform first.
            insertWithTheSameRatio(ref initialBitmapRGB24, ref mainPictureBitmap, mainPicture.Size, ref marginMain, ref ratioMain);
            updateMainPictureDemoOrNot(ref mainPictureBitmap);
        }

        //------------------------------------------------------
        private void updateSituationAtMainBitmap()
        //------------------------------------------------------
        {
            // Same guard as the non-transforming variant: without an open picture there is nothing
            // to transform or show.
            if (!pictureIsOpen) return;
            // The transform gets undoBitmap as well as the working bitmap and the selection, and
            // runs before the histogram refresh and before any outline is drawn.
            transformSelectionInBitmapDependOnSituation(ref undoBitmap, ref initialBitmapRGB24, ref selection);
            updateHistogramBitmap();
            // The outline is written into initialBitmapRGB24 itself, before that bitmap is scaled
            // below, so it shows up in the displayed picture.
            if (checkBoxShowSelection.Checked == true)
            {
                markPerimeterOfTheAreaWithColor(ref initialBitmapRGB24, ref selection, selectionColor);
                // With smart selection on, the expanded selection's perimeter is outlined too, in
                // the same colour.
                if (makeSmartSelection == true)  markPerimeterOfTheAreaWithColor(ref initialBitmapRGB24, ref exdpandedSelection, selectionColor);
            }
            // On the tab at index 1 the two selections are passed to replaceSelections before the
            // picture is redrawn.
            if (tabControlsToModify.SelectedIndex == 1) replaceSelections(ref undoSelection, ref selection);
            // Scaling runs last so the display shows the transformed, outlined bitmap; marginMain
            // and ratioMain are passed by reference along with it.
            insertWithTheSameRatio(ref initialBitmapRGB24, ref mainPictureBitmap, mainPicture.Size, ref marginMain, ref ratioMain);
            updateMainPictureDemoOrNot(ref mainPictureBitmap);
        }
        //------------------------------------------------------
        private unsafe void fillUpStatisticsOfHSL(ref ArrayList sl, byte* p, int wb, int w, int h)
        //------------------------------------------------------
        {
            // Fills the three HSL statistics objects from every pixel of the selection in the
            // 24-bit buffer p with stride wb.
            bool thereAreMore = false;
            // The statistics objects are created anew on each call, even for an empty selection,
            // so values from an earlier selection never mix in.
            statLightness = new statOfValue(0, 1, 1000, ref thereAreMore);
            statSaturation = new statOfValue(0, 1, 1000, ref thereAreMore);
            statHue = new statOfValue(0, 360, 1000, ref thereAreMore);
            if (sl.Count <= 0) return;
            hLine hl = new hLine();
            int i; int N = sl.Count;
            int jw, j1, j2, j, j0;
            byte b1, b2, b3;
            double H = 0, S = 0, L = 1;
            //-------- select everything
            for (i = 0; i < N; i++)
            {
                hl = (hLine)(sl[i]);
                // A run outside the image ends the walk: pixels of earlier runs are already
                // counted and later runs are skipped.
                if (hl.y < 0 || hl.y >= h) break;
                if (hl.b < 0 || hl.b >= w) break;
                if (hl.e < 0) break;
                // A run whose end lies past the last column makes the whole method return at once.
                if (hl.e >= w)
                {
                    return;
                }
                // Byte offset of the run's row; each pixel then adds 3 bytes per column.
                jw = hl.y * wb;
                j1 = hl.b; j2 = hl.e;
                for (j0 = j1; j0 <= j2; j0++)
                { 
                    j = jw + 3 * (j0);
                    b1 = *(p + j + 0);
                    b2 = *(p + j + 1);
                    b3 = *(p + j + 2);
                    // Bytes are stored blue, green, red, so the third byte is passed as red. H
                    // comes back in degrees 0..360 and S, L in 0..1.
                    convertFromRGB_to_HSL(b3, b2, b1, ref H, ref S, ref L);
                    statLightness.addValue(L);
                    statSaturation.addValue(S);
                    statHue.addValue(H);
                }
            }
        }
        //------------------------------------------------------
        private unsafe void calculateAverageBrightnessAndMore(ref ArrayList sl, byte* p, int wb, int w, int h, ref double avBrightness, ref double stDevBright, ref double minBright, ref double maxBright, ref int nPoints)
        //------------------------------------------------------
        {
            // Computes mean, population standard deviation, minimum and maximum of pixel
            // brightness, where brightness is the plain mean of the three channels (0..255). The
            // minimum starts at 1000 and the maximum at 0 so the first pixel replaces both; for an
            // empty list all five outputs keep these starting values.
            avBrightness = 0; stDevBright = 0; minBright = 1000; maxBright = 0; nPoints = 0;
            if (sl.Count <= 0) return;
            hLine hl = new hLine();
            int i; int N = sl.Count;

            //------- av.brightness complusion -------
            int jw, j1, j2, j, j0;
            byte jnr, jng, jnb;
            // First pass: sum brightness and count pixels to get the mean, which the second pass
            // needs.
            for (i = 0; i < N; i++)
            {
                hl = (hLine)(sl[i]);
                if (hl.y < 0 || hl.y >= h) break;
                if (hl.b < 0 || hl.b >= w) break;
                if (hl.e < 0 || hl.e >= w) break;
                jw = hl.y * wb;
                j1 = hl.b; j2 = hl.e;
                for (j0 = j1; j0 <= j2; j0++)
                {
                    j = jw + 3 * (j0);
                    jnb = *(p + j + 0);
                    jng = *(p + j + 1);
                    jnr = *(p + j + 2);
                    avBrightness += (jnr + jng + jnb) / 3.0;
                    nPoints++;
                }
            }
            // Mean brightness; nPoints counts only pixels of runs visited before any out-of-range
            // run ended the loop.
            avBrightness /= nPoints;
            //------------------------------------------

            //------- stDevBrightness и мин.макс complusion -------
            double deltaBr = 0;
            // Second pass over the same runs: squared deviations from the mean, plus min and max.
            // Example: two pixels of brightness 10 and 30 give mean 20 and standard deviation
            // sqrt((100+100)/2) = 10.
            for (i = 0; i < N; i++)
            {
                hl = (hLine)(sl[i]);
                if (hl.y < 0 || hl.y >= h) break;
                if (hl.b < 0 || hl.b >= w) break;
                if (hl.e < 0 || hl.e >= w) break;
                jw = hl.y * wb;
                j1 = hl.b; j2 = hl.e;
                for (j0 = j1; j0 <= j2; j0++)
                {
                    j = jw + 3 * (j0);
                    jnb = *(p + j + 0);
                    jng = *(p + j + 1);
                    jnr = *(p + j + 2);
                    double delta;
                    double br0 = (jnr + jng + jnb) / 3.0; delta = br0 - avBrightness;
                    deltaBr += delta * delta;
                    if (br0 > maxBright) maxBright = br0;
                    if (br0 < minBright) minBright = br0;
                }
            }
            // Divides by nPoints, not nPoints-1, so this is the population standard deviation.
            stDevBright = Math.Sqrt(deltaBr / nPoints);
            //------------------------------------------
        }
        //------------------------------------------------------
        private unsafe void calculateAverageBrightnessAndMore(ref ArrayList sl, byte* p, int wb, int w, int h, ref double avBrightness, ref double stDevBright, ref double minBright, ref double maxBright, double partOfDarkest, ref long endOfDarkest, double partOfLightest, ref long endOfLightest, ref int nPoints)
        //------------------------------------------------------
        {
            int i0;
            // Also builds a 256-bin brightness histogram and returns the brightness bins that cut
            // off the darkest and lightest fractions of pixels. The histogram is cleared before
            // the empty-list check, so an empty selection leaves it all zero.
            for (i0 = 0; i0 < 256; i0++) brightDistrForEnchantment[i0] = 0;

            // Starting values match the other overload: for an empty list the outputs stay at
            // these and endOfDarkest and endOfLightest are left untouched.
            avBrightness = 0; stDevBright = 0; minBright = 1000; maxBright = 0; nPoints = 0;
            if (sl.Count <= 0) return;
            hLine hl = new hLine();
            int i; int N = sl.Count;

            //------- av.brightness complusion -------
            int jw, j1, j2, j, j0;
            byte jnr, jng, jnb;
            // Same first pass as the simpler overload: brightness mean over all pixels of valid
            // runs.
            for (i = 0; i < N; i++)
            {
                hl = (hLine)(sl[i]);
                if (hl.y < 0 || hl.y >= h) break;
                if (hl.b < 0 || hl.b >= w) break;
                if (hl.e < 0 || hl.e >= w) break;
                jw = hl.y * wb;
                j1 = hl.b; j2 = hl.e;
                for (j0 = j1; j0 <= j2; j0++)
                {
                    j = jw + 3 * (j0);
                    jnb = *(p + j + 0);
                    jng = *(p + j + 1);
                    jnr = *(p + j + 2);
                    avBrightness += (jnr + jng + jnb) / 3.0;
                    nPoints++;
                }
            }
            avBrightness /= nPoints;
            //------------------------------------------

            //------- stDevBrightness и мин.макс complusion -------
            double deltaBr = 0;
            double br1, delta;
            long iBr = 0;

            // Second pass adds squared deviations, min and max, and counts each pixel into the
            // histogram bin of its truncated brightness.
            for (i = 0; i < N; i++)
            {
                hl = (hLine)(sl[i]);
                if (hl.y < 0 || hl.y >= h) break;
                if (hl.b < 0 || hl.b >= w) break;
                if (hl.e < 0 || hl.e >= w) break;
                jw = hl.y * wb;
                j1 = hl.b; j2 = hl.e;
                for (j0 = j1; j0 <= j2; j0++)
                {
                    j = jw + 3 * (j0);
                    jnb = *(p + j + 0);
                    jng = *(p + j + 1);
                    jnr = *(p + j + 2);
                    br1 = (jnr + jng + jnb) / 3.0;
                    delta = br1 - avBrightness;
                    deltaBr += delta * delta;
                    if (br1 > maxBright) maxBright = br1;
                    if (br1 < minBright) minBright = br1;
                    iBr = (long)br1;
                    // Brightness is a channel mean, so it already lies in 0..255; the clamp only
                    // keeps the index inside the 256-entry array.
                    if (iBr < 0) iBr = 0; if (iBr > 255) iBr = 255;
                    brightDistrForEnchantment[iBr]++;
                }
            }
            stDevBright = Math.Sqrt(deltaBr / nPoints);
            // endOfDarkest is the first bin, counting up from 0, at which the cumulative count
            // reaches nPoints*partOfDarkest. Example: 1000 pixels and partOfDarkest 0.02 give a
            // limit of 20; with 5 pixels in each of bins 0..4 the count reaches 20 at bin 3. A
            // part of 0 gives limit 0, so bin 0 is chosen at once.
            long nBrLimit = (long)(nPoints * partOfDarkest); long nBrCount = 0;
            for (iBr = 0; iBr < 256; iBr++)
            {
                nBrCount += brightDistrForEnchantment[iBr];
                if (nBrCount >= nBrLimit)
                {
                    endOfDarkest = iBr; break;
                }
            }

            // The lightest cut mirrors the dark one, accumulating from bin 255 downward until
            // nPoints*partOfLightest pixels are covered.
            nBrCount = 0;
            long nBrLimit2 = (long)(nPoints * partOfLightest);
            for (iBr = 255; iBr >= 0; iBr--)
            {
                nBrCount += brightDistrForEnchantment[iBr];
                if (nBrCount >= nBrLimit2)
                {
                    endOfLightest = iBr; break;
                }
            }
            //------------------------------------------
        }
        //------------------------------------------------------
        private unsafe void copyExact(ref ArrayList sl, byte* pT, byte* pS, int widthBitmapByteTarget,    int w, int h) 
        //------------------------------------------------------
        {
            // Copies, byte for byte, the pixels covered by the runs from source pS to target pT.
            // The same offset is used in both buffers, so both must share one stride
            // (widthBitmapByteTarget) and the same 3-byte pixel layout.
            if (sl.Count <= 0) return;
            hLine hl = new hLine();
            int jw, j1, j2, j0,iT;
            int i; int N = sl.Count;
            for (i = 0; i < N; i++)
            {
                hl = (hLine)(sl[i]);
                // Same run checks as the other walkers: an invalid start row or column stops the
                // copy, and an end past the last column returns.
                if (hl.y < 0 || hl.y >= h) break;
                if (hl.b < 0 || hl.b >= w) break;
                if (hl.e < 0)  break;
                if (hl.e >= w)
                {
                    return;
                }
                jw = hl.y; if (jw < 0) jw = 0; if (jw >= h) jw = h - 1;  
                jw *= widthBitmapByteTarget;
                j1 = hl.b; if (j1 < 0) j1 = 0; if (j1 >= w) j1 = w - 1;
                j2 = hl.e; if (j2 < 0) j2 = 0; if (j2 >= w) j2 = w - 1;
                // Offset of the run's first pixel; iT then advances one byte at a time through the
                // three channels of each pixel.
                iT = jw + j1*3;
                
                for (j0 = j1; j0 <= j2; j0++)
                {
                    *(pT + iT) = *(pS + iT);  ++iT;
                    *(pT + iT) = *(pS + iT);  ++iT;
                    *(pT + iT) = *(pS + iT);  ++iT;
                }
            }
        }
        //------------------------------------------------------
        private unsafe void makeBrightnessDistributionBroader(ref ArrayList sl, byte* p, int wb,    int w, int h,
            long endDark, long endLight, double avrBright)
        //------------------------------------------------------
        {
            // Widens the spread of brightness in the selection. It builds a gain per brightness
            // level from the mean and the dark and light cut points, then passes each pixel's gain
            // to the per-pixel makeBrighter, which changes HSL lightness only.
            if (sl.Count <= 0) return;

            double vb = 1.0;
            long bytesBrigtns = 0;
            double ko3 = 1.0 / 3.0;
            int i0,i;
            double[] colorKoeffs = new double[256];
            
            // The mean is clamped to 0..255 because it is used both as a table index and as the
            // centre of both ramps.
            if (avrBright < 0) avrBright = 0; if (avrBright > 255.0) avrBright = 255.0;
            double x0, x1, k, k0, k1, k10, k2, k20;
            // Base gain x0 = mean/128: a mean of 128 gives 1, a mean of 64 gives 0.5 and a mean of
            // 200 gives about 1.56.
            x0 = avrBright / 128.0;
            
            // Seeds the table with the base gain; the two ramps below then overwrite entries from
            // 0 up to 254.
            for (i0 = 0; i0 < 255; i0++)
            {
                colorKoeffs[i0] = x0;
            }

            //----------------------------
            k0 = 1;
            k1 = 255;
            k10 =0;
            // k0 is the stretch that would carry endLight up to 255. Example: mean 100 and
            // endLight 200 give k0 = 155/100 = 1.55. When endLight equals the mean the divisor is
            // 0, and the factor stays x0 above the mean.
            if (endLight < k1) k0 = (k1 - avrBright) / (endLight - avrBright);
            else k0 = 1;

            // Above the mean, the gain ramps linearly from x0 at the mean to x0*k0 at endLight.
            // Example: mean 100 and endLight 200 give k0 = 1.55 and slope 0.0055, so level 150
            // gets 0.78125*1.275 ≈ 0.996 and level 200 gets about 1.21. If endLight is 255 or
            // more, k0 is 1 and the gain stays x0.
            k = k0 - 1.0; k2 = endLight - avrBright; k20 = k2 != 0 ? k / k2 : 0;
            for (i0 = (int)avrBright; i0 < 255; i0++)
            {
                x1 = 1 + k20 * (i0 - avrBright);
                colorKoeffs[i0] = x0 * x1;
            }

            //----------------------------
            if (endDark > k10) k1 = (k10 - avrBright) / (endDark - avrBright);
            else k1 = 1;

            // Below the mean, the factor falls in a straight line from x0 at the mean toward the
            // dark end. At i0 = 0 it is x0*(1 - (1-k1)*mean/(mean-endDark)); when endDark equals
            // the mean it stays x0.
            k = 1 - k1; k2 = (double)(endDark - avrBright); k20 = k2 != 0 ? k / k2 : 0;
            // Example for the lower ramp: mean 100 and endDark 20 give k1 = -100/-80 = 1.25 and
            // k20 = 0.003125. Level 20 then gets x0*0.75 and level 0 gets x0*0.6875.
            for (i0 = 0; i0 < (int)avrBright; i0++)
            {
                x1 = 1 - k20 * (avrBright - i0);
                colorKoeffs[i0] = x0 * x1;
            }

            //----------------------------
            hLine hl = new hLine();
            int j1, j2, j, j0;

            // The run count is read on every iteration here, unlike the other walkers, but the run
            // checks are the same.
            for (i = 0; i < sl.Count; i++)
            {
                hl = (hLine)(sl[i]);
                if (hl.y < 0 || hl.y >= h) break;
                if (hl.b < 0 || hl.b >= w) break;
                if (hl.e < 0)  break;
                if (hl.e >= w)
                {
                    return;
                }
                int jw = hl.y * wb;
                j1 = hl.b;  j2 = hl.e;
                for (j0 = j1; j0 <= j2; j0++)
                {
                    j = jw + 3 * (j0); byte jnb, jnr,jng;
                    byte r, g, b;
                    jnb = *(p + j + 0);
                    jng = *(p + j + 1);
                    jnr = *(p + j + 2);
                    // Truncated channel mean picks the gain; the clamp keeps the index within the
                    // 256-entry table.
                    bytesBrigtns = (long)((jnr + jng + jnb) * ko3);
                    if (bytesBrigtns < 0) bytesBrigtns = 0;
                    if (bytesBrigtns > 255) bytesBrigtns = 255;
                    vb = colorKoeffs[bytesBrigtns];
                    r = jnr;
                    g = jng;
                    b = jnb;
                    // makeBrighter takes and returns red, green, blue in that order, while memory
                    // holds blue first, so the bytes are written back in reverse.
                    makeBrighter(ref r, ref g, ref b, vb);
                    *(p + j + 0) = b;
                    *(p + j + 1) = g;
                    *(p + j + 2) = r;
                }
            }
        }
        //------------------------------------------------------
        private unsafe void makeLightnessDistributionBroader(ref ArrayList sl, byte* p, int wb, int w, int h, double borderParts)
        //------------------------------------------------------
        {
            // Stretches HSL lightness piecewise-linearly so the darkest and lightest borderParts
            // fractions of the selection fill the outer bands. It also boosts saturation by an
            // amount that depends on how saturated the selection already is.
            if (sl.Count <= 0) return;

            //-------- select everything
            fillUpStatisticsOfHSL(ref sl, p, wb, w, h);

            statLightness.Avr();
            // Lightness values that bound the darkest and lightest borderParts fractions, as
            // computed by statLightness from its collected values.
            double lowerLimit = statLightness.valueWhenPartOfPointAreLess(borderParts);
            double upperLimit = statLightness.valueWhenPartOfPointAreMore(borderParts);
            // Despite their names, lowerTransf is the top target 1 - borderParts and upperTransf
            // is the bottom target borderParts; middleTransf is the width of the middle output
            // band.
            double lowerTransf = 1.0 - borderParts;
            double upperTransf = borderParts;
            double middleTransf = (lowerTransf - upperTransf);
            double muchSaturatedLimit = statSaturation.valueWhenPartOfPointAreMore(2 * borderParts);
            // statOfValue gives the top of a bin, so with any pixel the limit is at least 0.001
            // and the gain stays finite; S is then capped to 1 below.
            double saturationMuchPart = 1 / muchSaturatedLimit; //когда 0.1 - очень размытое, 1 - почти без изменений
            // Gains above 2 grow at a quarter of the rate. Example: a limit of 0.1 gives 10,
            // softened to 2 + 0.25*8 = 4. A limit of 0.4 gives 2.5, becoming 2.125. A limit of 0.8
            // gives 1.25, unchanged.
            if (saturationMuchPart > 2) saturationMuchPart = 2.0 + 0.25 * (saturationMuchPart - 2);

            hLine hl = new hLine();
            int i; int N = sl.Count;
            int jw, j1, j2, j, j0;
            byte b1, b2, b3;

            double H = 0, S = 0, L = 1;

            // Slopes of the three segments: [0, lowerLimit] to [0, borderParts], [lowerLimit,
            // upperLimit] to [borderParts, 1 - borderParts], and [upperLimit, 1] to [1 -
            // borderParts, 1].
            double Li = borderParts / lowerLimit;
            double Li2 = (1.0 - lowerTransf) / (1 - upperLimit);
            double Li3 = (middleTransf) / (upperLimit - lowerLimit);
            double lightness = 0.5;

            for (i = 0; i < N; i++)
            {
                hl = (hLine)(sl[i]);
                if (hl.y < 0 || hl.y >= h) break;
                if (hl.b < 0 || hl.b >= w) break;
                if (hl.e < 0) break;
                if (hl.e >= w)
                {
                    return;
                }
                jw = hl.y * wb;
                j1 = hl.b; j2 = hl.e;
                for (j0 = j1; j0 <= j2; j0++)
                {
                    j = jw + 3 * (j0);
                    b2 = *(p + j + 1);
                    b1 = *(p + j + 0);
                    b3 = *(p + j + 2);
                    convertFromRGB_to_HSL(b3, b2, b1, ref H, ref S, ref L);
                    // A pixel exactly at lowerLimit or upperLimit takes the middle mapping, which
                    // meets the outer ones there.
                    if (L >= lowerLimit && L <= upperLimit)
                    {
                        // Example: borderParts 0.05, lowerLimit 0.2 and upperLimit 0.7 map L =
                        // 0.45 to 0.05 + 0.25*0.9/0.5 = 0.5, L = 0.1 to 0.025, and L = 0.85 to
                        // 0.95 + 0.15*0.05/0.3 = 0.975.
                        lightness = borderParts + (L - lowerLimit) * Li3;
                    }
                    else
                    {
                        if (L < lowerLimit) lightness = L * Li;
                        if (L > upperLimit) lightness = lowerTransf + (L - upperLimit) * Li2;
                    }
                    if (lightness < 0) lightness = 0;
                    if (lightness > 1) lightness = 1;

                    // Every pixel's saturation is scaled by the same gain; hue is kept.
                    S *= saturationMuchPart;
                    if (S > 1) S = 1;
                    
                    convertFromHSL_to_RGB(H, S, lightness, ref b3, ref b2, ref b1);
                    *(p + j + 0) = (byte)b1;
                    *(p + j + 1) = (byte)b2;
                    *(p + j + 2) = (byte)b3;
                }
            }
        }
        //------------------------------------------------------
        private unsafe void makeBrighter(ref ArrayList sl, byte* p, int wb, int w, int h)
        //------------------------------------------------------
        {
            // Brightens or darkens every selected pixel by a factor taken from brightnessBar; 1000
            // means no change, so the method returns early.
            if (sl.Count <= 0) return;
            if (brightnessBar.Value == 1000) return;
            double v;
            // Below 1000 the factor falls by 0.001 per step, so 500 gives 0.5 and 0 gives 0. Above
            // 1000 it rises half as fast, so 2000 gives 1.5.
            if (brightnessBar.Value <= 1000) v = 1.0 - 0.001 * (1000 - brightnessBar.Value);
            else
            {
                v = 1.0 + 0.5 * (0.001 * (brightnessBar.Value - 1000));
            }
            hLine hl = new hLine();
            int i; int N = sl.Count;
            int jw, j1, j2, j, j0;
            byte b1, b2, b3;
            for (i = 0; i < N; i++)
            {
                hl = (hLine)(sl[i]);
                if (hl.y < 0 || hl.y >= h) break;
                if (hl.b < 0 || hl.b >= w) break;
                if (hl.e < 0) break;
                if (hl.e >= w)
                {
                    return;
                }
                jw = hl.y * wb;
                j1 = hl.b; j2 = hl.e;
                for (j0 = j1; j0 <= j2; j0++)
                {
                    j = jw + 3 * (j0);
                    b1 = *(p + j + 0);
                    b2 = *(p + j + 1);
                    b3 = *(p + j + 2);
                    // Passes the channels as red, green, blue, reversing the blue-first memory
                    // order.
                    makeBrighter(ref b3, ref b2, ref b1, v);
                    *(p + j + 0) = b1;
                    *(p + j + 1) = b2;
                    *(p + j + 2) = b3;
                }
            }
        }
        //------------------------------------------------------
        private void makeContraster(ref byte r, ref byte g, ref byte b, double contrast, byte avBite)
        //------------------------------------------------------
        {
            // Changes one pixel's contrast around the brightness avBite by scaling its lightness
            // with k = 1 - 3*(1 - contrast)*(delta/256), where delta is the pixel's brightness
            // minus avBite. Example: contrast 1.5 and a pixel 51.2 above the mean gives k = 1.3,
            // so it gets lighter; the same pixel below the mean gets k = 0.7. A contrast below 1
            // pulls pixels toward the mean instead.
            double k, br;
            double br1 = avBite;
            br = 0.33333333 * (b + g + r);
            double delta;
            delta = br - br1;
            k = (1.0 - 3.0 * (1.0 - contrast) * (delta / 256));
            makeBrighter(ref r, ref g, ref b, k);
        }
        //------------------------------------------------------
        private unsafe void makeContraster(ref ArrayList sl, byte* p, int wb, int w, int h, double avBrigtness)
        //------------------------------------------------------
        {
            // Applies contrastBar to the selection around the given average brightness; 1000 means
            // no change and returns early.
            if (sl.Count <= 0) return;
            if (contrastBar.Value == 1000) return;
            double v;
            // Same mapping as brightness: 500 gives 0.5 and 2000 gives 1.5.
            if (contrastBar.Value <= 1000) v = 1.0 - 0.001 * (1000 - contrastBar.Value);
            else
            {
                v = 1.0 + 0.5 * (0.001 * (contrastBar.Value - 1000));
            }
            hLine hl = new hLine();
            int i; int N = sl.Count;
            int jw, j1, j2, j, j0;
            byte r, g, b,av1Bite;
            // The average is truncated and clamped to 0..255 once, then used for every pixel.
            av1Bite = (secureByteInterval((int)avBrigtness));
            for (i = 0; i < N; i++)
            {
                hl = (hLine)(sl[i]);
                if (hl.y < 0 || hl.y >= h) break;
                if (hl.b < 0 || hl.b >= w) break;
                if (hl.e < 0) break;
                if (hl.e >= w)
                {
                    return;
                }
                jw = hl.y * wb;
                j1 = hl.b; j2 = hl.e;
                for (j0 = j1; j0 <= j2; j0++)
                {
                    j = jw + 3 * (j0);
                    g = *(p + j + 1);
                    r = *(p + j + 2);
                    b = *(p + j + 0);
                    makeContraster(ref r, ref g, ref b, v, av1Bite);
                    *(p + j + 0) = b;
                    *(p + j + 1) = g;
                    *(p + j + 2) = r;
                }
            } 
        }
        //------------------------------------------------------
        private void convertFromRGB_to_HSL(byte r, byte g, byte b, ref double H, ref double S, ref double L)
        //------------------------------------------------------
        {
            // Converts a colour to HSL: L = (max+min)/2 scaled to 0..1, and hue in degrees from
            // which channel is largest. Ties favour red over green and green over blue when
            // picking that channel. Example: (255,0,0) gives H 0, S 1, L 0.5; (0,0,255) gives H
            // 240.
            int xmn, xmx,cv;
            xmn = r;
            if (xmn > g) xmn = g;
            if (xmn > b) xmn = b;
            cv = 0;
            xmx = r;
            if (xmx < g)
            {
                xmx = g;
                cv = 1;
            }
            if (xmx < b)
            {
                xmx = b;
                cv = 2;
            }
            // L is in 0..1, and S uses the usual HSL formula.
            L = 0.5 * (xmx + xmn) / 255.0;
            double delta = xmx - xmn;
            // Grey has no hue; returning here avoids dividing by delta = 0.
            if (xmx == xmn)
            {
                S = 0;
                H = 0;
                return;
            }
            // Both divisors use channel sums on the 0..255 scale, so S lands in 0..1 without
            // rescaling.
            if (L < 0.5) S = delta / (xmx + xmn);
            else S = delta / (510 - xmx - xmn);

            switch (cv)
            {
                case 0: H= (g - b) / delta; break;
                case 1: H= 2.0 + (b - r) / delta; break;
                case 2: H= 4.0 + (r - g) / delta; break;
            }
            H *= 60.0;
            // Red-dominant colours with blue above green give negative values before this step;
            // adding 360 keeps H in 0..360.
            if (H < 0) H += 360;
        }
        //------------------------------------------------------
        private void convertFromHSL_to_RGB(double H, double S, double L, ref byte r, ref byte g, ref byte b)
        //------------------------------------------------------
        {
            // Converts HSL back to bytes by treating the hue as six 60-degree sectors. In each
            // sector one channel sits at the top value v, one at the bottom m0, and one moves
            // linearly between them.
            int rT, gT, bT;
            rT = 0;gT = 0;bT = 0;
            // Near-zero saturation is treated as grey; the hue is ignored and all three channels
            // get 255*L.
            if (S < 0.001)
            {
                rT = (int)(255*L);
                r = secureByteInterval(rT); 
                g = r;
                b = r; 
                return;
            }
            double v, m0, m1, m160;
            v = 0.0;m0 = 0.0;
            // v is the largest channel and m0 the smallest, both on a 0..1 scale.
            if (L < 0.5) v = L * (1.0 + S);
            else v = L + S - L * S;
            m0 = 2.0 * L - v;
            int v256 = (int)(255.0 * v);
            int m256 = (int)(255.0 * m0);
            m1 = 255 * (v - m0) / 60.0;
            int cNb;
            cNb = (int)(H / 60.0);
            // Only whole degrees within the sector are used, since (int)H drops the fraction; m1
            // is the rise per degree in byte units.
            int reminder = ((int)H % 60);
            if (cNb < 0) cNb = 0;
            if (cNb > 5) cNb = 5;
            m160= m1*(reminder);
            int m160int = (int)(m160);
            switch (cNb)
            {
                // Example: H 90, S 1, L 0.5 give v = 1 and m0 = 0, sector 1 and remainder 30, so
                // m160int = 127 and the result is (128, 255, 0).
                case 0: rT = v256; gT = m256 + m160int; bT = m256;break;
                case 1: rT = v256 - m160int; gT = v256; bT = m256; break;
                case 2: rT = m256; gT = v256; bT = m256 + m160int; break;
                case 3: rT = m256; gT = v256 - m160int; bT = v256; break;
                case 4: rT = m256 + m160int; gT = m256; bT = v256; break;
                case 5: rT = v256; gT = m256; bT =v256- m160int; break;
            }
            r = secureByteInterval(rT); 
            g = secureByteInterval(gT); 
            b = secureByteInterval(bT); 
        }
        //------------------------------------------------------
        private void makeGivenLightness(ref byte r, ref byte g, ref byte b, double lightness)
        //------------------------------------------------------
        {
            // Gives the pixel the requested HSL lightness (0..1) while keeping its hue and
            // saturation.
            double H = 0, S = 0, LL = 0;
            
            convertFromRGB_to_HSL(r, g, b, ref H, ref S, ref LL);

            convertFromHSL_to_RGB(H, S, lightness, ref r, ref g, ref b);
        }
        //------------------------------------------------------
        private void makeGivenBrightness2(ref byte r, ref byte g, ref byte b, double brightness)
        //------------------------------------------------------
        {
            // Scales all three channels by one factor so their mean approaches brightness*255.
            // Clipping at 255 loses some brightness, so it rescales up to five times while the sum
            // is under 98% of the target. Example: (200,200,20) aimed at 0.9 has target sum 688.5;
            // red and green stick at 255 while blue climbs 32, 40, 50, 61, 73, and after five
            // passes the sum is 583.
            int r1, g1, b1;
            double _kk = 1, _k = 1, _l = 1;
            int c = 0;
            do
            {
                _kk = (r + g + b);
                // Targets at or beyond 0.001 and 0.999 snap straight to black or white.
                if (brightness <= 0.001) { r = 0; g = 0; b = 0; return; }
                if (brightness >= 0.999) { r = 255; g = 255; b = 255; return; }
                double k1 = 3.0 * 255 * brightness;
                double k = k1 / _kk;
                r1 = (int)(r * k);
                g1 = (int)(g * k);
                b1 = (int)(b * k);
                r = secureByteInterval(r1);
                g = secureByteInterval(g1);
                b = secureByteInterval(b1);
                _k = (r + g + b);
                _l = _k / k1;
                c++;
            } while ((_l < 0.98) && (c < 5));
        }
        //------------------------------------------------------
        private void makeGivenBrightness1(ref byte r, ref byte g, ref byte b, double brightness)
        //------------------------------------------------------
        {
            // Single-pass version: one common factor moves the channel mean to brightness*255,
            // then each channel is clamped. Example: (100,50,30) at 0.5 gives k = 382.5/180 =
            // 2.125 and (212,106,63).
            int r1, g1, b1;
            double _kk = (r + g + b);
            if (brightness <= 0.001) { r = 0; g = 0; b = 0; return; }
            if (brightness >= 0.999) { r = 255; g = 255; b = 255; return; }
            double k1 = 3.0 * 255 * brightness;
            double k = k1 / _kk;
            r1 = (int)(r * k);
            g1 = (int)(g * k); 
            b1 = (int)(b * k);
            r = secureByteInterval(r1);
            g = secureByteInterval(g1);
            b = secureByteInterval(b1);
        }
        //------------------------------------------------------
        private void makeGivenBrightness(ref byte r, ref byte g, ref byte b, double brightness)
        //------------------------------------------------------
        {
            // Same single-pass scaling as makeGivenBrightness1, with the same snapping to black or
            // white at the extremes.
            int r1, g1, b1;
            double _kk = (r + g + b);
            if (brightness <= 0.001) { r = 0; g = 0; b = 0; return; }
            if (brightness >= 0.999) { r = 255; g = 255; b = 255; return; }
            double k1 = 3.0 * 255 * brightness;
            double k = k1 / _kk;
            r1 = (int)(r * k);
            g1 = (int)(g * k);
            b1 = (int)(b * k);
            r = secureByteInterval(r1);
            g = secureByteInterval(g1);
            b = secureByteInterval(b1);
        }
        //------------------------------------------------------
        private void makeBrighter(ref byte r, ref byte g, ref byte b, double brighter)
        //------------------------------------------------------
        {
            // Scales HSL lightness while keeping hue and saturation: new L = L*sqrt(x - (x-1)*L)
            // with x = brighter squared. L = 0 and L = 1 stay fixed and mid-tones move most.
            // Example: brighter 2 and L 0.5 give 0.5*sqrt(2.5) ≈ 0.79; brighter 1 changes nothing.
            double H = 0, S = 1, L = 1, Lrgb = 1;

            convertFromRGB_to_HSL(r, g, b, ref H, ref S, ref L);
            double Lrgb0, x;
            x = brighter *brighter;
            Lrgb0=(x - (x - 1.0) * L);
            Lrgb = Math.Sqrt(Lrgb0);
            Lrgb *= L;
            if (Lrgb >= 1) Lrgb = 1;
            if (Lrgb < 0) Lrgb = 0;


            convertFromHSL_to_RGB(H, S, Lrgb, ref r, ref g, ref b);
        }
        //------------------------------------------------------
        private unsafe void makeSaturate(ref ArrayList sl, byte* p, int wb, int w, int h)
        //------------------------------------------------------
        {
            // Scales saturation of the selected pixels from trackBarSatuaration; 1000 means no
            // change and returns early.
            if (sl.Count <= 0) return;
            if (trackBarSatuaration.Value == 1000) return;
            double v;
            // Below 1000 the factor drops only 0.0005 per step, so 0 still gives 0.5. Above 1000
            // it rises 0.001 per step, so 2000 doubles saturation.
            if (trackBarSatuaration.Value <= 1000) v = 1.0 - 0.0005 * (1000 - trackBarSatuaration.Value);
            else
            {
                v = 1.0 + 1.0 * (0.001 * (trackBarSatuaration.Value - 1000));
            }
            hLine hl = new hLine();
            int i; int N = sl.Count;
            int jw, j1, j2, j, j0;
            byte b1, b2, b3;
            for (i = 0; i < N; i++)
            {
                hl = (hLine)(sl[i]);
                if (hl.y < 0 || hl.y >= h) break;
                if (hl.b < 0 || hl.b >= w) break;
                if (hl.e < 0) break;
                if (hl.e >= w)
                {
                    return;
                }
                jw = hl.y * wb;
                j1 = hl.b; j2 = hl.e;
                for (j0 = j1; j0 <= j2; j0++)
                {
                    j = jw + 3 * (j0);
                    b1 = *(p + j + 0);
                    b2 = *(p + j + 1);
                    b3 = *(p + j + 2);
                    // Channels go in as red, green, blue, the reverse of the blue-first bytes in
                    // memory.
                    makeSaturate(ref b3, ref b2, ref b1, v);
                    *(p + j + 0) = b1;
                    *(p + j + 1) = b2;
                    *(p + j + 2) = b3;
                }
            }
        }
        //------------------------------------------------------
        private void makeSaturate(ref byte r, ref byte g, ref byte b, double saturater)
        //------------------------------------------------------
        {
            // Multiplies HSL saturation by saturater and clamps it to 0..1; hue and lightness are
            // kept.
            double H = 0, S = 1, L = 1, S1 = 1;

            convertFromRGB_to_HSL(r, g, b, ref H, ref S, ref L);
            S1 = S * saturater;
            if (S1 >= 1) S1 = 1;
            if (S1 <= 0) S1 = 0;
            convertFromHSL_to_RGB(H, S1, L, ref r, ref g, ref b);
        }
        //------------------------------------------------------
        private byte secureByteInterval(int x)
        //------------------------------------------------------
        {
            // Clamps to 0..255 before narrowing, so out-of-range values saturate instead of
            // wrapping around as a plain byte cast would.
            if (x < 0) return (byte)0;
            if (x > 255) return (byte)255;
            return (byte)x;
        }
        //------------------------------------------------------
        private int secureInInterval(int x, int iMax)
        //------------------------------------------------------
        {
            // Clamps x into 0..iMax; used below to keep histogram indices inside their arrays.
            if (x < 0) return 0;
            if (x > iMax) return iMax;
            return x;
        }
        //------------------------------------------------------
        private unsafe void createDistributionArrayForSelectedArea(ref ArrayList sl)
        //------------------------------------------------------
        {
            // Builds per-channel, brightness, hue and saturation histograms of the selection in
            // undoBitmap, with means, standard deviations and the height of each tallest bin. The
            // bitmap stays locked while its pixels are read, and each pixel is read as 3 bytes.
            if (undoBitmap == null) return;
            int w, h;
            w = undoBitmap.Width;
            h = undoBitmap.Height;
            BitmapData dt = undoBitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, undoBitmap.PixelFormat);
            int stride = dt.Stride;
            IntPtr Scan0 = dt.Scan0;
            byte* p = (byte*)(void*)Scan0;
            int i, j;
            int nPoints = 0;
            // All histograms are cleared here, before the pixel walk, so an empty selection leaves
            // them at zero.
            for (i = 0; i < 256; i++)
            {
                redDistr[i] = 0;
                greenDistr[i] = 0;
                blueDistr[i] = 0;
                brightDistr[i] = 0;
            }
            for (i = 0; i < 360; i++)
            {
                hueDistr[i] = 0;
            }
            for (i = 0; i < 100; i++)
            {
                saturationDistr[i] = 0;
            }
            int iw, j1, j2, j0;
            hLine hl = new hLine();
            int N = sl.Count;
            Color cl;
            byte b1, b2, b3;
            long br1 = 0, gr1 = 0, bl1 = 0, br = 0, hueV1 = 0, sat1 = 0;
            int hue, bright, saturation;
            double sat0;
            double delta = 100.0;
            double xr, xg, xb, xx, sinh1 = 0, cosh1 = 0, cosh = 0, sinh = 0, cosh2 = 0, sinh2 = 0;
            double kk0 = Math.PI / 180.0;

            //--- av.brightness complusion ---
            avRedSel = 0; avGreenSel = 0; avBlueSel = 0; avBrightSel = 0; avHueSel = 0; avSaturationSel = 0;
            stDevRedSel = 0; stDevGreenSel = 0; stDevBlueSel = 0; stDevBrightSel = 0; stDevHueSel = 0; stDevSaturationSel = 0;
            maxRedSel = 0; maxGreenSel = 0; maxBlueSel = 0; maxBrightSel = 0; maxHueSel = 0; maxSaturationSel = 0;
            for (i = 0; i < N; i++)
            {
                hl = (hLine)(sl[i]);
                if (hl.y < 0 || hl.y >= h) break;
                if (hl.b < 0 || hl.b >= w) break;
                if (hl.e < 0 || hl.e >= w) break;
                iw = hl.y * stride;
                j1 = hl.b; j2 = hl.e;
                for (j0 = j1; j0 <= j2; j0++)
                {
                    j = iw + 3 * (j0);
                    // b3 is the first byte (blue) and b1 the third (red); the byte clamps change
                    // nothing, since the values are already bytes.
                    b3 = secureByteInterval(*(p + j + 0));
                    b2 = secureByteInterval(*(p + j + 1));
                    b1 = secureByteInterval(*(p + j + 2));
                    br = secureByteInterval((b1 + b3 + b2) / 3);

                    cl = Color.FromArgb((int)b1, (int)b2, (int)b3);
                    xr = cl.GetHue();
                    xg = 0; xb = 0; xx = 0;
                    // The hue used for the histogram comes from this class's HSL conversion,
                    // overwriting the value just read from Color.GetHue.
                    convertFromRGB_to_HSL(b1, b2, b3, ref xx, ref xg, ref xb);
                    xr = xx;
                    hueV1 = Convert.ToInt32(xr);
                    // Sums of the sine and cosine of each hue (and their squares) feed a circular
                    // mean, so hues of 350 and 10 average to about 0 rather than 180.
                    xx = (kk0 * xr);
                    cosh = (System.Math.Cos(xx));
                    sinh = (System.Math.Sin(xx));
                    cosh1 += (cosh);
                    sinh1 += (sinh);
                    cosh2 += cosh * cosh;
                    sinh2 += sinh * sinh;

                    sat0 = cl.GetSaturation();
                    // Saturation comes from Color.GetSaturation, scaled to 0..100 and rounded; a
                    // fully saturated pixel's 100 is clamped to bin 99.
                    sat1 = Convert.ToInt32(delta * sat0);

                    // Convert.ToInt32 rounds to nearest, so a hue of 359.6 becomes 360 and is
                    // clamped into bin 359.
                    hue = secureInInterval((int)hueV1, 359);
                    bright = secureInInterval((int)br, 255);
                    saturation = secureInInterval((int)sat1, 99);

                    redDistr[b1]++; greenDistr[b2]++; blueDistr[b3]++; brightDistr[bright]++; hueDistr[hue]++; saturationDistr[saturation]++;
                    // Plain sums and sums of squares are kept here; they become means and standard
                    // deviations after the walk.
                    avRedSel += b1; avGreenSel += b2; avBlueSel += b3; avBrightSel += bright; avHueSel += hue; avSaturationSel += saturation;
                    stDevRedSel += b1 * b1; stDevGreenSel += b2 * b2; stDevBlueSel += b3 * b3; stDevBrightSel += bright * bright; stDevHueSel += hue * hue; stDevSaturationSel += saturation * saturation;
                    nPoints++;
                }
            }
            // The max fields end up holding the count in the tallest bin of each histogram, not
            // the largest channel value.
            for (i = 0; i < 256; i++)
            {
                br1 = redDistr[i];
                gr1 = greenDistr[i];
                bl1 = blueDistr[i];
                br = brightDistr[i];

                if (maxRedSel < br1) { maxRedSel = br1; }
                if (maxGreenSel < gr1) { maxGreenSel = gr1; }
                if (maxBlueSel < bl1) { maxBlueSel = bl1; }
                //------
                if (maxBrightSel < br) { maxBrightSel = br; }
                //-----
            }
            for (i = 0; i < 360; i++)
            {
                hue = Convert.ToInt32(hueDistr[i]);
                //------
                if (maxHueSel < hue) { maxHueSel = hue; }
                //------
            }
            for (i = 0; i < 100; i++)
            {
                saturation = Convert.ToInt32(saturationDistr[i]);
                //------
                if (maxSaturationSel < saturation) { maxSaturationSel = saturation; }
                //------
            }
            if (nPoints > 0)
            {
                // Tallest-bin counts become fractions of all counted pixels, guarded against
                // division by zero.
                maxRedPartSel = (double)(maxRedSel) / nPoints;
                maxGreenPartSel = (double)(maxGreenSel) / nPoints;
                maxBluePartSel = (double)(maxBlueSel) / nPoints;
                maxBrightPartSel = (double)(maxBrightSel) / nPoints;
                maxHuePartSel = (double)(maxHueSel) / nPoints;
                maxSaturationPartSel = (double)(maxSaturationSel) / nPoints;
            }
            // The bitmap is unlocked before the empty check below, so it is released whether or
            // not any pixel was counted.
            undoBitmap.UnlockBits(dt);

            double n1 = 0;
            if (nPoints < 1)
            {                

                // With no pixels the averages and deviations stay at zero and nPointsInSelection
                // keeps its previous value.
                return;
            }
            n1 = (1.0 / (float)nPoints);
            avRedSel *= n1;
            avGreenSel *= n1;
            avBlueSel *= n1;
            avBrightSel *= n1;
            avHueSel *= n1;
            avSaturationSel *= n1;
            // This is the variance as E[x²] - mean². Rounding can make it slightly negative, so it
            // is floored at 0 before the square root.
            stDevRedSel = Math.Sqrt(Math.Max(0, n1 * (stDevRedSel - (float)nPoints * avRedSel * avRedSel)));
            stDevGreenSel = Math.Sqrt(Math.Max(0, n1 * (stDevGreenSel - (float)nPoints * avGreenSel * avGreenSel)));
            stDevBlueSel = Math.Sqrt(Math.Max(0, n1 * (stDevBlueSel - (float)nPoints * avBlueSel * avBlueSel)));
            stDevBrightSel = Math.Sqrt(Math.Max(0, n1 * (stDevBrightSel - (float)nPoints * avBrightSel * avBrightSel)));
            stDevHueSel = Math.Sqrt(Math.Max(0, n1 * (stDevHueSel - (float)nPoints * avHueSel * avHueSel)));
            stDevSaturationSel = Math.Sqrt(Math.Max(0, n1 * (stDevSaturationSel - (float)nPoints * avSaturationSel * avSaturationSel)));

            cosh1 *= n1;
            sinh1 *= n1;
            // Standard deviations of the cosine and sine components, computed the same way as for
            // the channels.
            cosh2 = Math.Sqrt(Math.Max(0, n1 * (cosh2 - (float)nPoints * cosh1 * cosh1)));
            sinh2 = Math.Sqrt(Math.Max(0, n1 * (sinh2 - (float)nPoints * sinh1 * sinh1)));

            // Replaces the linear hue mean with the circular one; if either mean component is
            // exactly zero the average hue is set to 0.
            if (cosh1 != 0 && sinh1 != 0)
            {
                avHueSel = (Math.Atan2(sinh1,cosh1))/kk0;
                if (avHueSel < 0) avHueSel += (360);
            }
            else avHueSel = 0;

            if (cosh2 != 0 && sinh2 != 0)
            { stDevHueSel = (Math.Atan2( 0.5*(cosh2+sinh2),1.0) )/kk0;
                if (stDevHueSel < 0) stDevHueSel += (360); 
            }
            else stDevHueSel = 0;

            // Pixel count of the last non-empty measurement, used by other code together with the
            // fields filled above.
            nPointsInSelection = nPoints;
        }
    }

}
