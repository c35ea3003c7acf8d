/*
 * Builds and edits pixel selections stored as lists of horizontal runs (hLine with row y and
 * columns b to e), and rotates and rescales bitmaps. A click on the picture goes through
 * mainPicture_Click to updateSelection, which collects the area around the clicked pixel on an
 * enhanced copy of undoBitmap, combines it with the shared selection and redraws; other click
 * modes paste clipBitmap or draw text onto undoBitmap instead. cleanUpSelection is the common last
 * step: it sorts the runs, merges runs on one row that overlap or lie within a gap, and validates
 * them. The marking and averaging methods depend on that sorted order. zoomDownSelection and
 * zoomSelectedArea carry a selection to new bitmap dimensions, the first by scaling coordinates
 * and the second by drawing, resampling and scanning again.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Resources;
using System.Windows.Forms;
using WIA;


namespace TorvoTix
{
    public partial class TorvoTix : Form
    {
        /// <summary>
        /// Grows sel outward as a breadth-first queue of runs. The existing runs are first widened
        /// and merged. Each queued run then scans row y + 1 and row y - 1 between its own b and e,
        /// and every newly found run is appended both to sel, the result, and to the queue, so it
        /// is scanned in turn. The loop ends when the queue is empty.
        /// </summary>
        public void findAreaAroundArea(ref Bitmap b, ref ArrayList sel, isPointBelongToArea isBelong)
        {
            //find the area connected to area 'sel'
            int l = sel.Count;  int i= 0;  int j,k;
            hLine temp1, temp2,temp3;
            // Each run is widened with horisontalLineExpand, which is given undoBitmap rather than
            // b, and the widened run is stored back at the same index of sel.
            for ( ; i<l ; i++)   //expand boders of original selection
            {  
                temp3 = (hLine)sel[i];
                temp3 = horisontalLineExpand(ref undoBitmap,temp3 , isBelong);
                sel[i] = temp3;
            }
            //remove selections, which are already included into other ones
            compareLines LC = new compareLines();
            sel.Sort(0, sel.Count, LC);
            // Widening can make runs on one row overlap; minGap 0 merges runs that share a column,
            // so each such stretch enters the queue once.
            cleanUpSelection(ref sel, 0);
            sel.Sort(0, sel.Count, LC);
            // initialSelected is the work queue: runs are taken from its front and new ones
            // appended at its back, while sel keeps every run found.
            ArrayList initialSelected = new ArrayList();
            temp2 = new hLine();
            for (i=0; i<sel.Count; i++)
            {
                temp2 = (hLine) sel[i];
                initialSelected.Add(temp2);
            }
            int w = b.Width;  int h = b.Height;  int l2;
            Point lpExpand = new Point(0,0);  Point lp = new Point(0,0);  Point lpi = new Point(0, 0);

            int exNo = 0;
            while (initialSelected.Count > 0)
            {
                temp1 = (hLine)initialSelected[0];  initialSelected.RemoveAt(0);
                //expand all lines searching connectted points at first line above and second lines below
                
                i = temp1.y + 1; //search above given line
                lpi.Y = temp1.y;
                if (i < h)
                {
                    lpExpand.Y = i;
                    // Only columns directly under the current run are tested, so the area spreads
                    // to the next row only where it touches this run vertically.
                    for (j = temp1.b; j <= temp1.e; j++)
                    {
                        lpExpand.X = j;
                        lpi.X = j;
                        if (isBelong(ref b, lpExpand))
                        {
                            // A hit inside a run already in sel is not queued again; j is set from
                            // the exNo value that isPointBelongToFoundLine writes, and the loop's
                            // j++ then advances it once more.
                            if (isPointBelongToFoundLine(ref sel, lpExpand, ref exNo))   //check if continue search is possible
                            {
                                j = exNo + 1;
                            }
                            else
                            {
                                lp.Y = lpExpand.Y;
                                lp.X = j;
                                // An unclaimed pixel starts a run built by
                                // horisontalLineFromPoint; it enters both lists, and j is moved to
                                // e + 1 before the loop increment, since its other pixels are
                                // already covered.
                                temp2 = horisontalLineFromPoint(ref b, lp, isBelong);
                                initialSelected.Add(temp2);
                                sel.Add(temp2);

                                j = temp2.e + 1;
                            }
                        }
                    }
                }
                // The same scan on row y - 1; the i >= 0 test stops it at row 0, as the i < h test
                // stops the y + 1 scan at the last row.
                i = temp1.y - 1;   //search below given line
                if (i >= 0)
                {
                    lpExpand.Y = i;
                    lpi.Y = temp1.y;
                    for (j = temp1.b; j <= temp1.e; j++)
                    {
                        lpExpand.X = j;
                        lpi.X = j;
                        if(isBelong(ref b,lpExpand))
                        {
                            if (isPointBelongToFoundLine(ref sel, lpExpand, ref exNo))   //check if continue search is possible
                            {
                                j = exNo + 1;
                        }
                            else {

                                lp.Y = lpExpand.Y;
                                lp.X = j;
                                temp2 = horisontalLineFromPoint(ref b, lp, isBelong);
                                initialSelected.Add(temp2);
                                sel.Add(temp2);
                                j = temp2.e + 1;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills selection with the area around pixel iP of undoBitmap. The seed pixel's colour and
        /// the three track bar settings are stored in form fields before the search runs. The
        /// result is then sorted, merged with gap 1 and, unless islands are wanted, stripped of
        /// islands.
        /// </summary>
        private void makeSelection(ref ArrayList selection, Point iP)
        {
            if (!pictureIsOpen)
                return;

            cls = undoBitmap.GetPixel(iP.X, iP.Y);
            redSelect = cls.R;
            greenSelect = cls.G;
            blueSelect = cls.B;
            
            
            // GetHue gives degrees from 0 to 360, which are scaled by pi360; colorXsel and
            // colorYsel place the colour on a plane with saturation as radius and that scaled hue
            // as angle.
            selHue = pi360* cls.GetHue();
            selSat = cls.GetSaturation();
            selBr = cls.GetBrightness();

            colorXsel = selSat * (float)Math.Sin(selHue);
            colorYsel = selSat * (float)Math.Cos(selHue);


            //sensetivity set from 0 to 20
            sensHue = (double)selectByHue.Value;                   //cut for red/green border
            // sensLum is the track bar value times 0.01, so a value of 20 gives 0.2.
            sensLum = 0.01*((double)trackBarSelBrifgtness.Value);  //photo bright - part of bright color

            Cursor.Current = Cursors.WaitCursor;
            // partOfJump grows linearly with the edge track bar: value 0 gives 0.05, value 10
            // gives 0.05 + 0.09 = 0.14.
            partOfJump = (float)(0.05 + 0.009 * trackBarEdgeSelection.Value);
            // Seed brightness strictly between 0.2 and 0.8 uses isPointBelongToAreaByColorJump;
            // 0.2 or less, or 0.8 or more, uses the Bites predicate. For example 0.5 takes the
            // first branch and 0.85 the second.
            if (selBr < 0.8 && selBr > 0.2)
                findAreaAroundPointInBitmapJump(ref undoBitmap, iP, ref selection, isPointBelongToAreaByColorJump);
            else findAreaAroundPointInBitmapJump(ref undoBitmap, iP, ref selection, isPointBelongToAreaByColorJumpBites);

            int w = selection.Count;
            compareLines LC = new compareLines();
            selection.Sort(0, w, LC);
            // Gap 1 merges runs on a row that overlap or touch, e.g. 10–20 and 21–30 become 10–30.
            cleanUpSelection(ref selection, 1);

            if (!checkBoxIncludeIslands.Checked)
                excludeIslandsFromArea(ref selection);
            
            w = selection.Count;
            selection.Sort(0,w,LC);
            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Copies source into temp and raises the contrast and saturation of the copy in place,
        /// leaving source untouched. It first averages each pixel's mean byte value over the whole
        /// image, then passes that average through secureByteInterval as the pivot for
        /// makeContraster (factor 1.25) and calls makeSaturate (factor 1.2) on every pixel.
        /// </summary>
        private void makeBitmapBrighterAndSaturere(ref Bitmap source, ref Bitmap temp)
        {   
            int w = source.Width;
            int h = source.Height;

            if (w <= 0 || h <= 0)
                return;
            // The byte loops below step 3 bytes per pixel, so they assume a 24-bit pixel format.
            // Any other format would be read out of step.
            // The bitmap that temp held before is freed, since temp now takes the copy.
            if (temp != null)
                temp.Dispose();
            // temp is a ref parameter, so the caller's variable now refers to this clone; the
            // bitmap it held before was disposed above.
            temp = source.Clone(new Rectangle(0, 0, w, h), source.PixelFormat);
            BitmapData dataBitmap = temp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, temp.PixelFormat);
            // Rows are addressed by Stride, which can exceed 3 × width because GDI+ pads rows, so
            // a pixel's offset is row × stride + column × 3.
            int septh = dataBitmap.Stride;
            IntPtr mainScan0 = dataBitmap.Scan0;
            unsafe
            {
                byte* startMainBytes = (byte*)(void*)mainScan0;
                int i, j, k3;
                byte red, back, green;
                double sumBright=0;
                double numberOfPoints = 0;
                double addBrightness = 1.2;
                double contraster = 1.25;
                byte mid, mid67;

                for (i=0; i<h; i++)
                {
                    k3 = i* septh;
                    for (j=0; j<w; j++)
                    {
                        int common = k3 + j * 3;
                        red = startMainBytes[common];     //r
                        green = startMainBytes[common + 1];   //g
                        back = startMainBytes[common + 2];  //b
                        // The three bytes are added as ints and divided by 3 with integer
                        // division, so a pixel with bytes 10, 10 and 11 counts as 10.
                        sumBright +=(back + green + red)/3;
                        numberOfPoints++;
                    }
                }
                // numberOfPoints equals w × h and cannot be zero, because empty bitmaps returned
                // earlier.
                sumBright /= numberOfPoints;
                // An image whose average is below 3 is left as a plain copy.
                if (sumBright >= 3)
                {
                    mid67 = secureByteInterval((int)sumBright);
                    for (i = 0; i < h; i++)
                    {
                        k3 = i * septh;
                        for (j = 0; j < w; j++)
                        {
                            int common = k3 + j * 3;
                            red = startMainBytes[common];     //r
                            green = startMainBytes[common + 1];   //g
                            back = startMainBytes[common + 2];  //b
                            // Contrast is applied before saturation, both working on the three
                            // bytes through ref parameters, and the results go back to the offsets
                            // they were read from.
                            makeContraster(ref back, ref green, ref red, contraster, mid67);
                            makeSaturate(ref back, ref green, ref red, addBrightness);

                            startMainBytes[common] = red;
                            startMainBytes[common+ 1] = green;
                            startMainBytes[common+ 2] = back;
                        }
                    }
                }            
            }
            // UnlockBits must run before the caller reads temp with GetPixel, which fails on a
            // locked bitmap.
            temp.UnlockBits(dataBitmap);
        }

        /// <summary>
        /// Same steps as makeSelection, but the seed colour is read from, and the area collected
        /// on, an enhanced copy made by makeBitmapBrighterAndSaturere; undoBitmap itself is not
        /// altered.
        /// </summary>
        private void makeSelectionWithImprovingBitmapBeforeSearch(ref ArrayList selection, Point iP)
        {
            if (!pictureIsOpen)
                return;
            int i;
            // When undoBitmap is not empty, makeBitmapBrighterAndSaturere disposes this blank
            // bitmap and replaces it through its ref parameter with the enhanced clone.
            Bitmap tempMainBitmap= new Bitmap(undoBitmap.Width,undoBitmap.Height);
            makeBitmapBrighterAndSaturere(ref undoBitmap, ref tempMainBitmap);

            cls = tempMainBitmap.GetPixel(iP.X, iP.Y);
            redSelect = cls.R;
            greenSelect = cls.G;
            blueSelect = cls.B;

            selHue = pi360 * cls.GetHue();
            selSat = cls.GetSaturation();
            selBr = cls.GetBrightness();

            colorXsel = selSat * (float)Math.Sin(selHue);
            colorYsel = selSat * (float)Math.Cos(selHue);

            
            //sensetivity set from 0 to 20
            sensHue = (double)selectByHue.Value;                   //cut for red/green border
            sensLum = 0.01 * ((double)trackBarSelBrifgtness.Value);  //photo bright - part of bright color

            Cursor.Current = Cursors.WaitCursor;
            partOfJump = (float)(0.05 + 0.009 * trackBarEdgeSelection.Value);
            if (selBr < 0.8 && selBr > 0.2)
                findAreaAroundPointInBitmapJump(ref tempMainBitmap, iP, ref selection, isPointBelongToAreaByColorJump);
            else findAreaAroundPointInBitmapJump(ref tempMainBitmap, iP, ref selection, isPointBelongToAreaByColorJumpBites);
            // The enhanced copy is disposed once the search returns; selection holds only
            // coordinates, and the copy has undoBitmap's size, so they apply to undoBitmap as
            // well.
            tempMainBitmap.Dispose();
            
            int w = selection.Count;
            compareLines LC = new compareLines();
            selection.Sort(0, w, LC);
            cleanUpSelection(ref selection, 1);

            if (!checkBoxIncludeIslands.Checked)
                excludeIslandsFromArea(ref selection);
            w = selection.Count;
            selection.Sort(0, w, LC);
            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Rebuilds selectionZoomed from selectionInitial by scaling each run's row and ends by
        /// zoom and clamping them into a wNew × hNew bitmap. Values at or below 0 become 0, values
        /// at or past the old size become the last new row or column, and the rest are scaled and
        /// truncated. Example with zoom 0.5, wOld 800 and wNew 400: b 300 becomes 150, e 799
        /// becomes 399 (399.5 truncated), and e 800 goes straight to 399.
        /// </summary>
        private void zoomDownSelection(ref ArrayList selectionInitial, ref ArrayList selectionZoomed, double zoom, int wNew, int hNew, int wOld, int hOld)
        {
            int i;
            int l = selectionInitial.Count;
            // Clearing first means the output holds only runs produced by this call.
            selectionZoomed.RemoveRange(0, selectionZoomed.Count);
            hLine hl;
            for (i = 0; i < l; i++)
            {
                hl = (hLine)selectionInitial[i];
                if (hl.y <= 0)
                    hl.y = 0;
                else if (hl.y >= hOld)
                    hl.y = hNew - 1;
                else
                {
                    hl.y = (int)(zoom*hl.y);
                    if (hl.y <= 0) hl.y = 0;
                    if (hl.y >= hNew - 1) hl.y = hNew - 1;
                }
                if (hl.b <= 0)
                    hl.b = 0;
                else    if (hl.b >= wOld)
                    hl.b = wNew -1;
                else
                {
                    hl.b = (int)(zoom * hl.b);
                    if (hl.b < 0) hl.b = 0;
                    if (hl.b >= wNew-1) hl.b = wNew - 1;
                } 
                if (hl.e <= 0)
                    hl.e = 0;
                else   if (hl.e >= wOld)
                    hl.e = wNew - 1;
                else
                {
                    hl.e = (int)(zoom * hl.e);
                    if (hl.e < 0) hl.e = 0;
                    if (hl.e >= wNew-1) hl.e = wNew - 1;
                }
                selectionZoomed.Add(hl);
            }
            // Scaling down can put several old rows on one new row, e.g. rows 10 and 11 both
            // become 5 at zoom 0.5; gap 1 merges those runs where they overlap or touch.
            cleanUpSelection(ref selectionZoomed,1);

            compareLines LC = new compareLines();
            selectionZoomed.Sort(0, selectionZoomed.Count, LC);
        }

        /// <summary>
        /// Paints in colour cl parts of each run of sel on b. For a run it paints from b up to the
        /// column farthestRight returns and from the column farthestLeft returns up to e. Then, for
        /// each pair of consecutive runs on the row just below or just above whose gap lies under
        /// this run, it paints the stretch of this row over that gap. The neighbour scans stop at
        /// the first run past the adjacent row, so sel must be ordered by row and by start within a
        /// row, as cleanUpSelection leaves it.
        /// </summary>
        private void markPerimeterOfTheAreaWithColor(ref Bitmap b, ref ArrayList sel, Color cl)
        {
            Color cMark = Color.FromArgb(0, 255, 0);
            hLine hl, hlnext, hlnext2;
            int m, i , j, l = sel.Count;
            int xtemp;
            int lenI = b.Height, lenJ = b.Width;
            for (i=0; i<l; i++)
            {//mark the foremost and farthest  parts of the outline
                hl = (hLine)sel[i];
                j = hl.y;
                // A run is skipped whole unless its row and both ends lie inside b.
                if (j >= 0 && j < lenI)
                {
                    m = hl.b;
                    if (m >= 0 && m < lenJ)
                    {
                        int n = hl.e;
                        if (n >= 0 && n < lenJ)
                        {
                            xtemp = hl.farthestRight(i, ref sel);
                            for (m = hl.b; m <= xtemp; m++)
                            {
                                b.SetPixel(m, j, cl);
                            }

                            xtemp = hl.farthestLeft(i, ref sel);
                            for (m = xtemp; m <= n; m++)
                            {
                                b.SetPixel(m, j, cl);
                            }

                            // m stops at l - 2 so that sel[m + 1] exists. hlnext must end inside
                            // this run's columns and the next run, hlnext2, must start inside
                            // them; the pixels from hlnext.e to hlnext2.b on this row, ends
                            // included, lie over the gap between those two runs.
                            for (m = i + 1; m < l - 1; m++)
                            {
                                hlnext = (hLine)sel[m];
                                if (hlnext.y > j + 1)
                                    break;
                                else if (hlnext.y == j + 1)
                                {
                                    if (hlnext.e <= hl.e && hlnext.e >= hl.b)
                                    {
                                        hlnext2 = (hLine)sel[m + 1];
                                        if (hlnext2.y > j + 1)
                                            break;
                                        else if (hlnext2.b <= hl.e && hlnext2.b >= hl.b)
                                        {
                                            for (xtemp = hlnext.e; xtemp <= hlnext2.b; xtemp++)
                                            {
                                                b.SetPixel(xtemp, j, cl);
                                            }
                                        }
                                    }
                                }
                            }
                            // Mirror scan of row j - 1, walking back from i; m stops at 1 so that
                            // sel[m - 1] exists, and here the earlier run's end and hlnext's start
                            // bound the gap.
                            for (m = i - 1; m >= 1; m--)
                            {
                                hlnext = (hLine)sel[m];
                                if (hlnext.y < j - 1)
                                    break;
                                else if (hlnext.y == j - 1)
                                {
                                    if (hlnext.b <= hl.e && hlnext.b >= hl.b)
                                    {
                                        hlnext2 = (hLine)sel[m - 1];
                                        if (hlnext2.y < j - 1)
                                            break;
                                        else if (hlnext2.e <= hl.e && hlnext2.e >= hl.b)
                                        {
                                            for (xtemp = hlnext2.e; xtemp <= hlnext.b; xtemp++)
                                            {
                                                b.SetPixel(xtemp, j, cl);
                                            }
                                        }
                                    }
                                }
                            }  //the nearest points
                        }
                    }
                }
            }//  for (i=0...)
        }
        /// <summary>
        /// Returns a colour averaged over the same pixels that markPerimeterOfTheAreaWithColor
        /// paints, each weighted by one over its squared distance from (iW, iH), so pixels near
        /// that point dominate. A pixel exactly at (iW, iH) gets weight 1e20, which makes the
        /// result practically its own colour. Example: red 200 at squared distance 1 and red 100 at
        /// squared distance 4 give (200 × 1 + 100 × 0.25) / 1.25 = 180. A pixel covered by more
        /// than one of the segments is counted once per segment.
        /// </summary>
        private Color averageColorOfPointInsideSelection(ref Bitmap b, ref ArrayList sel, 
                                                            int iW, int iH)
        {
            Color resColor;
            int red = 0, gre = 0, blu = 0;
            double redf = 0.0, gref = 0.0, bluf = 0.0;
            double dx, dy, d, dl = 0.0;
            resColor = Color.FromArgb(0, 0, 0);
            int m, n, l = sel.Count;
            hLine hl;
            int i, j, xtemp, xtemp2;
            // Here lenJ holds the height and lenI the width, and the tests follow that: the row is
            // checked against lenJ, the columns against lenI.
            int lenJ = b.Height, lenI = b.Width;
            for (m = 0; m < l; m++)
            {//mark the foremost and farthest  parts of the outline
                hl = (hLine)sel[m];
                i = hl.y;
                if (i < 0 || i >= lenJ)
                    continue;
                
                j = hl.b;
                if (j < 0 || j >= lenI)
                    continue;
                int n1 = hl.e;
                if (n1 < 0 || n1 >= lenI)
                    continue;

                n = hl.farthestRight(m, ref sel);
                xtemp2 = j;
                
                for (xtemp = xtemp2; xtemp <= n; xtemp++)
                {
                    Color cl = b.GetPixel(xtemp, i);
                    // dx holds the squared distance, computed in int arithmetic before it is
                    // stored as a double.
                    dx = (xtemp - iW) * (xtemp - iW) + (i - iH) * (i - iH);
                    if (dx > 0.0)
                        d = 1.0 / dx;
                    else d = 1.0e20;
                    dl += d;
                    redf += d * cl.R;
                    gref += d * cl.G;
                    bluf += d * cl.B;
                }

                n = hl.farthestLeft(m, ref sel);
                xtemp2 = n;
                for (xtemp = xtemp2; xtemp <= n1; xtemp++)
                {
                    Color cl = b.GetPixel(xtemp, i);
                    dx = (xtemp - iW) * (xtemp - iW) + (i - iH) * (i - iH);
                    if (dx > 0.0)
                        d = 1.0 / dx;
                    else d = 1.0e20;
                    dl += d;
                    redf += d * cl.R;
                    gref += d * cl.G;
                    bluf += d * cl.B;
                }

                for (n = m + 1; n < l - 1; n++)
                {
                    hLine hlnext = (hLine)sel[n];
                    if (hlnext.y > i + 1)
                        break;
                    else if (hlnext.y == i + 1)
                    {
                        if (hlnext.e <= hl.e && hlnext.e >= hl.b)
                        {
                            hLine hlnext2 = (hLine)sel[n + 1];
                            if (hlnext2.y > i + 1)
                                break;
                            else if (hlnext2.b <= hl.e && hlnext2.b >= hl.b)
                            {

                                for (xtemp = hlnext.e; xtemp <= hlnext2.b; xtemp++)
                                {
                                    Color cl = b.GetPixel(xtemp, i);
                                    dx = (xtemp - iW) * (xtemp - iW) + (i - iH) * (i - iH);
                                    if (dx > 0.0)
                                        d = 1.0 / dx;
                                    else d = 1.0e20;
                                    dl += d;
                                    redf += d * cl.R;
                                    gref += d * cl.G;
                                    bluf += d * cl.B;
                                }
                            }
                        }
                    }
                }
                for (n = m - 1; n >= 1; n--)
                {
                    hLine hlnext2 = (hLine)sel[n];
                    if (hlnext2.y < i - 1)
                        break;
                    else if (hlnext2.y == i - 1)
                    {
                        if (hlnext2.b <= hl.e && hlnext2.b >= hl.b)
                        {
                            hLine hlnext = (hLine)sel[n - 1];
                            if (hlnext.y < i - 1)
                                break;
                            else if (hlnext.e <= hl.e && hlnext.e >= hl.b)
                            {
                                for (xtemp = hlnext.e; xtemp <= hlnext2.b; xtemp++)
                                {
                                    Color cl = b.GetPixel(xtemp, i);
                                    dx = (xtemp - iW) * (xtemp - iW) + (i - iH) * (i - iH);
                                    if (dx > 0.0)
                                        d = 1.0 / dx;
                                    else d = 1.0e20;
                                    dl += d;
                                    redf += d * cl.R;
                                    gref += d * cl.G;
                                    bluf += d * cl.B;
                                }
                            }
                        }
                    }
                }
            }//  for (i=0...)
            // Each weighted sum is divided by the total weight and clamped to 0–255 before the
            // colour is built.
            red = (int)(redf / dl);
            if (red < 0) red = 0;
            if (red > 255) red = 255;
            gre = (int)(gref / dl);
            if (gre < 0) gre = 0;
            if (gre > 255) gre = 255;
            blu = (int)(bluf / dl);
            if (blu < 0) blu = 0;
            if (blu > 255) blu = 255;
            resColor = Color.FromArgb(red, gre, blu);
            return resColor;
        }

        /// <summary>
        /// Applies a click at bitmap point iP to the shared selection. A point outside the bitmap
        /// resets the selection to the whole bitmap. Otherwise a new area is collected into
        /// currentSelection, combined with selection by addReplaceExtractSelections and merged with
        /// the gap control's value, and the main picture is redrawn.
        /// </summary>
        private void updateSelection(Point iP)
        {
            if (!pictureIsOpen)
                return;
            // The control is set to 0 before gapSelectionPrev, so a ValueChanged handler raised
            // here still sees the old previous value, finds no increase and does nothing; with
            // both at 0, any later increase of the gap is applied.
            gapBetwenSelection.Value = 0;
            gapSelectionPrev = 0;
            if (iP.X < 0 || iP.Y < 0 || iP.X >= initialBitmapRGB24.Width || iP.Y >= initialBitmapRGB24.Height)
            {
                selectWholeBitmap(ref undoBitmap);
                updateSituationAtMainBitmap();
                return;
            }
            makeSelectionWithImprovingBitmapBeforeSearch(ref currentSelection, iP);
            
            
            addReplaceExtractSelections(ref selection, ref currentSelection);

            // The gap is 0 here, set above, so only runs that share a column are merged.
            cleanUpSelection(ref selection, (int)gapBetwenSelection.Value);
            updateSituationAtMainBitmap();
        }
        /// <summary>
        /// Handles a click on the main picture by mode, in this order: paste clipBitmap, draw label
        /// text, Ctrl-click colour pick, then selection. The first two draw on undoBitmap, refresh
        /// the shown image and return. The colour pick does not return, so the selection test still
        /// runs after it.
        /// </summary>
        private void mainPicture_Click(object sender, EventArgs e)
        {
            // While popUpClick is set, clicks are ignored; buttonClearSelection_Click sets it back
            // to false.
            if (popUpClick)
                return;
            if (!pictureIsOpen)
                return;
            Point mousePosition = mainPicture.PointToClient(Cursor.Position);
            // The control coordinates are mapped into bitmap pixels with the margin and ratio used
            // to fit the bitmap into mainPicture; the tests below treat negative results as off
            // the bitmap.
            cursorPositionInPictureLast = positionInBitmap(mousePosition, mainPicture.Size, initialBitmapRGB24.Size, marginMain, ratioMain);

            ImageAttributes imageAttributes = new ImageAttributes();
            imageAttributes.SetColorKey(Color.White, Color.White, ColorAdjustType.Default);
            if (pasteBitmapByClick)
            {
                if (initialBitmapRGB24.Width <= 0 || initialBitmapRGB24.Height <= 0)
                    return;
                Graphics g = Graphics.FromImage(undoBitmap);

                // pT is the opacity: trackBarTransparent 0 gives 1.0 and 51 gives 0.8. Matrix33 of
                // a ColorMatrix scales alpha, so only the pasted image's transparency changes.
                double pT = 1.0 - ((double)trackBarTransparent.Value) / 255.0;
                ColorMatrix ma = new ColorMatrix();
                ma.Matrix33 = (float)pT;
                ImageAttributes transAttributes = new ImageAttributes();
                transAttributes.SetColorMatrix(ma, ColorMatrixFlag.Default,
                         ColorAdjustType.Bitmap);


                // The clip is centred on the click point, placed one pixel higher and drawn one
                // pixel shorter than its own height; parts falling outside undoBitmap are clipped
                // by Graphics.
                Rectangle rectMy = new Rectangle(cursorPositionInPictureLast.X - clipBitmap.Width / 2, cursorPositionInPictureLast.Y - clipBitmap.Height / 2 - 1, clipBitmap.Width, clipBitmap.Height-1);
                
                g.DrawImage(clipBitmap, rectMy, 0, 0,
                    clipBitmap.Width, clipBitmap.Height, GraphicsUnit.Pixel, transAttributes);
                g.Dispose();
                transAttributes.Dispose();

                // The shown bitmap is rebuilt from undoBitmap at the control's aspect ratio, so
                // the drawing becomes visible.
                insertWithTheSameRatio(ref undoBitmap, ref mainPictureBitmap, mainPicture.Size, ref marginMain, ref ratioMain);

                mainPicture.Image = mainPictureBitmap;
                mainPicture.Invalidate();
                return;
            }
            if(setTextLabel)
            {
                if (initialBitmapRGB24.Width <= 0 || initialBitmapRGB24.Height <= 0)
                    return;
                Graphics g = Graphics.FromImage(undoBitmap);

                // Alpha is 255 minus the track bar value, so 51 gives 204; the text's top-left
                // corner is the click point.
                transparentColor = Color.FromArgb(255 - trackBarTransparent.Value, textBoxLabelTextInPicture.ForeColor);
                testBrush = new SolidBrush(transparentColor);
                g.DrawString(textBoxLabelTextInPicture.Text, textBoxLabelTextInPicture.Font, testBrush, cursorPositionInPictureLast.X, cursorPositionInPictureLast.Y);
                testBrush.Dispose();
                g.Dispose();
                insertWithTheSameRatio(ref undoBitmap, ref mainPictureBitmap, mainPicture.Size, ref marginMain, ref ratioMain);

                mainPicture.Image = mainPictureBitmap;
                mainPicture.Invalidate();
                return;
            }
            // The colour pick needs a click on the bitmap with Control as the only modifier
            // (Control plus Shift fails the equality), tab 4 selected and no figure being painted.
            if (cursorPositionInPictureLast.X >= 0 &&
                cursorPositionInPictureLast.Y >= 0 &&
                ModifierKeys == Keys.Control &&
                tabControlsToModify.SelectedIndex == 4 &&
                !isPaintingOfFigure())
            {//select color for filter color bar
                // The colour is read from initialBitmapRGB24 rather than from undoBitmap.
                cls = initialBitmapRGB24.GetPixel(cursorPositionInPictureLast.X, 
                    cursorPositionInPictureLast.Y);
                selectColor = cls;
                // sB is 255 minus the mean of the three channels, so white gives 0 and black 255;
                // dividing by 1.275 maps that onto 0–200, e.g. black gives 200, and the result is
                // clamped to that range.
                double sB = (765 - cls.R - cls.G - cls.B) / 3.0;  //check brightness
                int bri = (int)(sB / 1.2750000000000001);
                if (bri < 0) bri = 0;
                if (bri > 200) bri = 200;

                updateColorSelectionBitmap();
                posInColorBitmap = positionInColorBitmapForGivenColor(cls);
                updateColorSelectionBitmap();
            }

            if ((tabControlsToModify.SelectedIndex == (int)TabControlsState.color_selection) || (tabControlsToModify.SelectedIndex == 1))
                //check if selected tabPageMakeSelection(3)
            {
                // A click makes a colour selection only when none of the rectangle, ellipse or pen
                // modes is checked; a click off the bitmap is moved to (0, 0) and selects the
                // whole of initialBitmapRGB24.
                if (!checkSelectRectangle.Checked && !checSelectEllipce.Checked && !checkPenSelect.Checked)
                {
                    //draw mode was chosen
                    if (cursorPositionInPictureLast.X < 0 || cursorPositionInPictureLast.Y < 0)
                    {
                        cursorPositionInPictureLast.X = 0;
                        cursorPositionInPictureLast.Y = 0;
                        selectWholeBitmap(ref initialBitmapRGB24);
                        updateSituationAtMainBitmap();
                        return;
                    }

                    updateSelection(cursorPositionInPictureLast);
                }
            }
        }


        /// <summary>
        /// Changing the checkbox only redraws; the selection lists are left as they are.
        /// </summary>
        private void checkBoxShowSelection_CheckedChanged(object sender, EventArgs e)
        {
            updateSituationAtMainBitmap();
        }

        private void checkSelectByColor_CheckedChanged(object sender, EventArgs e)
        {
            updateSituationAtMainBitmap();
        }

        /// <summary>
        /// Resets the selection to the whole bitmap and clears popUpClick, so clicks on the picture
        /// are handled again.
        /// </summary>
        private void buttonClearSelection_Click(object sender, EventArgs e)
        {
            selectWholeBitmap(ref initialBitmapRGB24);
            updateSituationAtMainBitmap();
            popUpClick = false;
        }

        /// <summary>
        /// Repeats passes until one makes no change: each pass sorts sel and walks it from the end,
        /// merging a run into the one before it when both are on one row and the later start minus
        /// minGap is at or before the earlier end. With minGap 1, runs 10–20 and 21–30 merge into
        /// 10–30, while 10–20 and 22–30 need minGap 2. Whenever the list is or becomes empty or a
        /// single run, the method returns before validateSelection; otherwise the runs are
        /// validated against undoBitmap and sorted.
        /// </summary>
        private void cleanUpSelection(ref ArrayList sel, int minGap)
        {
            //clean up huge number of small lines
            compareLines LC = new compareLines();
            bool repeat;  int l, i, iprev;
            hLine hl, hlprev;
            do  //repeat while is any union
            {
                l = sel.Count;  i = l - 1;
                if (l <= 0)
                    return;  //nothing to clean
   
                sel.Sort(0, l, LC);
                iprev = l - 1;
                if (l <= 1)
                    return;  //only one line is in selection
                repeat = false;
                // Walking backwards means RemoveAt(i) only shifts runs already visited, so the
                // index i - 1 used next is still correct.
                for (i = iprev; i >= 1; i--)
                {
                    hl = (hLine)sel[i]; hlprev = (hLine)sel[i - 1];
                    if (hlprev.y == hl.y)
                    {
                        if (hl.b - minGap <= hlprev.e)
                        {
                            // Min and Max keep the union even when one run lies inside the other,
                            // e.g. 10–30 and 12–15 stay 10–30.
                            hlprev.b = Math.Min(hl.b, hlprev.b);
                            hlprev.e = Math.Max(hl.e, hlprev.e);
                            sel[i - 1] = hlprev;
                            sel.RemoveAt(i);
                            repeat = true;
                        }
                    }
                }
            } while (repeat == true);
            l = sel.Count;
            if (l <= 0)
                return;

            // After merging, the runs are checked against undoBitmap and sorted again.
            validateSelection(ref undoBitmap, ref sel);
            sel.Sort(0, sel.Count, LC);
        }
        /// <summary>
        /// The gap is applied only when it grows past the last applied value; lowering it changes
        /// nothing, because cleanUpSelection only joins runs and cannot split them again.
        /// </summary>
        private void gapBetwenSelection_ValueChanged(object sender, EventArgs e)
        {
            if (gapSelectionPrev < gapBetwenSelection.Value)
            {
                cleanUpSelection(ref selection, (int)gapBetwenSelection.Value);
                gapSelectionPrev = (int)gapBetwenSelection.Value;
                updateSituationAtMainBitmap();
            }
        }
        /// <summary>
        /// Writes into (tX, tY) the point (iX, iY) turned about (iXc, iYc) with the given sine and
        /// cosine; the offsets are truncated toward zero by the int casts. With sinA 1 and cosA 0
        /// about (0, 0), point (10, 0) gives (0, -10). Passing -sinA with the same cosA turns by
        /// the opposite angle. iX and iY are ref but only read.
        /// </summary>
        private void rotatePoint(int iXc, int iYc, ref int iX, ref int iY, ref int tX, ref int tY,  ref double sinA, ref double cosA)
        {
            //(iX,iY) is source point and (tX,tY) is target, rotated around (iXc,iYc)
            double dx = iX - iXc;   //displacement of x,y
            double dy = iY - iYc;
            double dxx = dx * cosA + dy * sinA;
            double dyy = dy * cosA - dx * sinA;
            
            tX = iXc + (int)dxx;
            tY = iYc + (int)dyy;
        }
        /// <summary>
        /// Builds a new bitmap that holds the whole rotated picture. Each target pixel is filled by
        /// mapping it back into the source with the inverse turn, so the result has no holes.
        /// </summary>
        private void rotatePictureAroundPointAroundPointByAngle(ref Bitmap source, ref Bitmap target, Point pointAround, double angleToRotate)
        {
            int w = source.Width;
            int h = source.Height;
            if (w <= 0 || h <= 0)
                return;
            double sinTeta = Math.Sin(angleToRotate);
            double cosTeta = Math.Cos(angleToRotate);
            double sinBack = -sinTeta;

            int yOut, xOut, xSour = 0, ySour = 0,xg,yg, xres = 0, yres = 0;

            int ii, jj, k;
            int xc = pointAround.X, yc = pointAround.Y;
            xg = 0; yg = 0;
            // The four corners are turned forward to find the bounding box of the result. Example:
            // a 100 × 50 image turned with sin 1 and cos 0 about (0, 0) gives corners (0, 0), (49,
            // 0), (0, -99) and (49, -99), so the target is 50 × 100 with xMin 0 and yMin -99.
            rotatePoint(xc, yc, ref xg, ref yg,ref xres, ref yres, ref sinTeta, ref cosTeta);
            Point p1 = new Point(xres, yres);
            xg = 0; yg = h - 1;
            rotatePoint(xc, yc, ref xg, ref yg, ref xres, ref yres, ref sinTeta, ref cosTeta);
            Point p2 = new Point(xres, yres);
            xg = w - 1; yg = 0;
            rotatePoint(xc, yc, ref xg, ref yg, ref xres, ref yres, ref sinTeta, ref cosTeta);
            Point p3 = new Point(xres, yres);
            xg = w - 1; yg = h - 1;
            rotatePoint(xc, yc, ref xg, ref yg, ref xres, ref yres, ref sinTeta, ref cosTeta);
            Point p4 = new Point(xres, yres);

            int xMin = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
            int xMax = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
            int yMin = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));
            int yMax = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));
          
            int hTarget = yMax - yMin + 1;
            int wTarget = xMax - xMin + 1;

            target = new Bitmap(wTarget, hTarget, source.PixelFormat);

            Color backColor = Color.FromArgb(255, 255, 255);
            
            // Both bitmaps stay locked for the whole loop, which indexes three bytes per pixel in
            // each, so source and therefore target must be 24-bit.
            BitmapData dataBitmapSource = source.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, source.PixelFormat);
            BitmapData dataBitmapTarget = target.LockBits(new Rectangle(0, 0, wTarget, hTarget), ImageLockMode.ReadWrite, target.PixelFormat);
            int septhSource = dataBitmapSource.Stride;
            int septhTarget = dataBitmapTarget.Stride;
            IntPtr startScanSource = dataBitmapSource.Scan0;
            IntPtr startScanTarget = dataBitmapTarget.Scan0;

            unsafe
            {
                byte* startBytesSource = (byte*)(void*)startScanSource;
                byte* startBytesTarget = (byte*)(void*)startScanTarget;
                for (yOut =0; yOut < hTarget; yOut++)
                {
                    k = yOut * septhTarget;
                    for (xOut = 0; xOut < wTarget; xOut++)
                    {
                        // Adding yMin and xMin puts the target pixel back into rotated
                        // coordinates, and turning it by sinBack maps it to the source pixel it
                        // came from.
                        int i = yOut + yMin;
                        int j = xOut + xMin;
                        rotatePoint(xc, yc, ref j, ref i, ref xSour, ref ySour, ref sinBack, ref cosTeta);
                        int k2 = ySour * septhSource;
                        int ind = k + xOut * 3;
                        int ind2 = k2 + 3 * xSour;
                        // Target pixels whose source falls outside the image are filled white; the
                        // source offset ind2 is only dereferenced after this bounds test.
                        if (ySour >= 0 && ySour < h && xSour >= 0 && xSour < w)
                        {
                            startBytesTarget[ind + 0] = startBytesSource[ind2 + 0];
                            startBytesTarget[ind + 1] = startBytesSource[ind2 + 1];
                            startBytesTarget[ind + 2] = startBytesSource[ind2 + 2];
                        }
                        else
                        {
                            startBytesTarget[ind + 0] = 255; 
                            startBytesTarget[ind + 1] = 255; 
                            startBytesTarget[ind + 2] = 255;
                        }
                    }
                }
            }
            source.UnlockBits(dataBitmapSource);
            target.UnlockBits(dataBitmapTarget);
            Cursor.Current = Cursors.Default;
        }


        /// <summary>
        /// Creates target as a new bitmap of w × zoom by h × zoomH, both truncated, and draws
        /// source stretched onto it. Example: 640 × 480 with zoom and zoomH 0.5 gives 320 × 240. A
        /// factor that truncates a side to 0 makes the Bitmap constructor throw.
        /// </summary>
        private void zoomPicture(ref Bitmap source, ref Bitmap target, double zoom, double zoomH)
        {
            int w = source.Width;
            int h = source.Height;
            if (w <= 0 || h <= 0)
                return;
            Cursor.Current = Cursors.WaitCursor;
            int thisHeigth = (int)(h * zoomH);
            int thisWidth = (int)(w * zoom);
            target = new Bitmap(thisWidth, thisHeigth, source.PixelFormat);
            Graphics gg = Graphics.FromImage(target);  //bcz for graphic zoomed and initial photo has getting Graphics from the different objects
            Rectangle desRects = new Rectangle(0, 0, thisWidth, thisHeigth);

            gg.DrawImage(source, desRects);
            gg.Dispose();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Carries the shared selection from source's size to wt × ht by drawing, resampling and
        /// scanning it again. Selected pixels are painted black on a white bitmap of source's size,
        /// that bitmap is stretched to wt × ht with DrawImage, and each row of the result is turned
        /// back into runs of pixels whose brightness is below 0.5. The runs gathered in
        /// zoomSelection then replace selection.
        /// </summary>
        private void zoomSelectedArea(ref Bitmap source, int wt, int ht)
        {
            // Nothing is done when the size is unchanged or the selection is empty.
            if (source.Width == wt && source.Height == ht)
                return;
            
            int l = selection.Count;
            if (l <= 0)
                return;

            int w = source.Width;
            int h = source.Height;
            if (w <= 0 || h <= 0)
                return;
            Cursor.Current = Cursors.WaitCursor;
            Bitmap tempBitmap = new Bitmap(w, h, source.PixelFormat);  //make same size as source
            Graphics gg = Graphics.FromImage(tempBitmap);
            using (SolidBrush white = new SolidBrush(Color.FromArgb(255,255,255)))
                gg.FillRectangle(white, 0, 0, w,h);
            hLine hl = new hLine();
            int i = 0,j=0;
            Color cl = Color.FromArgb(0, 0, 0); ;

            for (i = 0; i < l; i++)//copy selection as it befor zooming
            {
                hl = (hLine)selection[i];
                // Parts of a run outside source are skipped pixel by pixel, so only the in-range
                // part of each run is drawn.
                if (hl.y >= 0 && hl.y < h)
                for (j = hl.b; j <= hl.e; j++)
                    if(j>=0 && j<w)
                      tempBitmap.SetPixel(j, hl.y, cl);
            }

            Bitmap tempBitmap2 = new Bitmap(wt, ht, tempBitmap.PixelFormat);
            Graphics gg2 = Graphics.FromImage(tempBitmap2);  //bcz for graphic zoomed and initial photo has getting Graphics from the different objects
            Rectangle desRects = new Rectangle(0, 0, wt, ht);

            // Stretching blends black and white at run edges into greys; the 0.5 threshold below
            // decides which of those count as selected, e.g. a pixel with all channels at 102 has
            // brightness 0.4 and is kept.
            gg2.DrawImage(tempBitmap, desRects);
            gg2.Dispose();
            gg.Dispose();
            tempBitmap.Dispose();
            Cursor.Current = Cursors.Default;

            zoomSelection.Clear();
            Color newColor = Color.White;
            bool oldBelong = false; 
            double bright = 0.0;
            // Each row is scanned left to right with oldBelong marking an open run: a dark pixel
            // opens one at j, the first light pixel closes it at j - 1, and a dark pixel at column
            // wt - 1 closes a run that began earlier in the row.
            for(i=0; i<ht; i++)//search line by line
            {
                oldBelong = false;
                for(j= 0; j<wt; j++)
                {
                    newColor = tempBitmap2.GetPixel(j, i);
                    bright = newColor.GetBrightness();
                    if (bright < 0.5)
                    {
                        if (!oldBelong)
                        {
                            oldBelong = true;
                            hl.y = i;  hl.b = j; hl.e = j;
                        }
                        else
                        {
                            if (j == wt - 1)//end of the line
                            {
                                hl.e = j; zoomSelection.Add(hl);
                                oldBelong = false; 
                            }
                        }
                    }
                    else
                    {
                        if (oldBelong)
                        {
                            hl.e = j - 1;
                            zoomSelection.Add(hl);
                            oldBelong = false;

                        }
                    }
                }
            }
            tempBitmap2.Dispose();
            // zoomSelection is a field, cleared at the start of each call, and is handed by ref to
            // replaceSelections.
            replaceSelections(ref selection, ref zoomSelection);
        }
    }
}
