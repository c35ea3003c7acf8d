/*
 * Holds the picture editor's state and handles opening files, combining selections, histograms,
 * colour tools, and rotating and resizing. A selection is an ArrayList of boxed hLine runs, one
 * row and column span each, kept sorted by compareLines after every combine. Rotation and resizing
 * always read from undoBitmap and draw the preview into initialBitmapRGB24. acceptShownPicture
 * then clones that preview back into undoBitmap and calls AcceptToMain, so a preview must be drawn
 * before it is accepted. The static selection criteria are read by the static isPointBelongTo
 * tests, so linkLabel1_Click widens them only for the duration of one search.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace TorvoTix
{
	public partial class TorvoTix : System.Windows.Forms.Form
	{
		#region state
		private Bitmap initialBitmap, initialBitmapRGB24, undoBitmap, mainPictureBitmap, workingBitmap, undoWorkingBitmap,
			tempToShowSelection, histogramBitmap, colorSelectionBitmap, clipBitmap;
		// The five parallel lists of versions.
		private ArrayList undoBitmaps = new ArrayList(), pathBitmapCadr = new ArrayList(), isFromOtheBitmap = new ArrayList(),
			rectangleFromOtherBitmap = new ArrayList(), indexOfOtherBitmap = new ArrayList();
		/// <summary>
		/// Every list here holds hLine runs; exdpandedSelection holds a pending smart expansion
		/// until linkLabelAccepExpandSmart_Click copies it into selection.
		/// </summary>
		private ArrayList selection = new ArrayList(), undoSelection = new ArrayList(), currentSelection = new ArrayList(),
			exdpandedSelection = new ArrayList(), zoomSelection = new ArrayList();
		private long[] redDistr = new long[256], greenDistr = new long[256], blueDistr = new long[256], brightDistr = new long[256],
			brightDistrForEnchantment = new long[256], hueDistr = new long[360], saturationDistr = new long[100];
		/// <summary>
		/// linkGetAsStandard_Click fills these with clones, so later histogram updates of the
		/// current arrays leave them unchanged.
		/// </summary>
		private long[] redDistrStandard = new long[256], greenDistrStandard = new long[256], blueDistrStandard = new long[256],
			brightDistrStandard = new long[256], hueDistrStandard = new long[360],
			saturationDistrStandard = new long[100];
		private double avRedSel, avGreenSel, avBlueSel, avBrightSel, avHueSel, avSaturationSel;
		private double stDevRedSel, stDevGreenSel, stDevBlueSel, stDevBrightSel, stDevHueSel, stDevSaturationSel;
		private double maxRedPartSel, maxGreenPartSel, maxBluePartSel, maxBrightPartSel, maxHuePartSel, maxSaturationPartSel;
		private double maxRedPartSelStandard, maxGreenPartSelStandard, maxBluePartSelStandard, maxBrightPartSelStandard,
			maxHuePartSelStandard, maxSaturationPartSelStandard;
		private double similarityRed, similarityGreen, similarityBlue, similarityBright, similarityHue, similaritySaturation;
		/// <summary>
		/// angleToRotate is in radians; the track bar sets it outright and the quarter-turn buttons
		/// add to it.
		/// </summary>
		private double ratioMain = 1.0, angleToRotate;
		private long maxRedSel, maxGreenSel, maxBlueSel, maxBrightSel, maxHueSel, maxSaturationSel,
			nPointsInSelection, nPointsInSelectionStandard;
		// The criteria of the last click, read by the static isPointBelongTo... tests.
		private static float selBr, selHue, selSat, partOfJump, colorXsel, colorYsel;
		/// <summary>
		/// Equals π/180, the radians in one degree.
		/// </summary>
		private static float pi360 = (float)(Math.PI / 180.0);
		private static double sensHue, sensLum;
		private static int redSelect, greenSelect, blueSelect;
		private Color cls, selectColor = Color.Red, selectionColor = Color.Yellow, transparentColor;
		private Point marginMain, posInColorBitmap, cursorPositionInPictureLast, cursorVectorStart, cursorVectorFinish;
		/// <summary>
		/// indexOfBitmapsArray is -1 while there is no version; set100Zoom checks it against
		/// undoBitmaps.Count before indexing.
		/// </summary>
		private int numberOfBitmapsInArray, indexOfBitmapsArray = -1, maxBitmapInArray = 20, colorAction, typeOfHistogram,
			wCadr, gapSelectionPrev, howToDoGradientFillingStyle;
		// Sizes of the palette drawing in pictureColor.
		private int marginW_ColorControl = 10, marginH_ColorControl = 10, greyHeight_colorControl = 20;
		private bool pictureIsOpen, popUpClick, makeSmartSelection, pasteBitmapByClick, setTextLabel, twoColorsFill,
			itIsSmartEnchantment;
		// Set by setVector: the next press and release on the picture give the gradient's vector.
		private bool vectorIsBeingSet;
		// Set while one size box follows the other with "Fixed ratio", so that it does not set it back.
		private bool sizeIsKeptInRatio;
		/// <summary>
		/// Starts as the process's current directory and is replaced after each successful open.
		/// </summary>
		private string OpenedFileName = "", directory = Directory.GetCurrentDirectory();
		private char[] dotChar = new char[1];
		private double[,] globalConvMatrix = new double[5, 5];
		private FileStream myStream;
		private Brush testBrush;
		private statOfValue statLightness, statSaturation, statHue;
		private scanner objScanner;
		#endregion

		public TorvoTix()
		{
			InitializeComponent();
			setToolTips_();
			updateColorSelectionBitmap();
			// The scanner's delegate routes each scanned file through openPictureFromFile, so a
			// scan becomes a new version the same way a file does.
			objScanner = new scanner();
			objScanner.AddPictureFromScan_Item = new scanner.AddPictureFromScan(openPictureFromFile);
		}

		private void updateMainPictureDemoOrNot(ref Bitmap b)
		{
			mainPicture.Image = b;
			mainPicture.Invalidate();
		}

		private void updateWorkingPictureDemoOrNot(ref Bitmap b)
		{
			workingPicture.Image = b;
			workingPicture.Invalidate();
		}

		/// <summary>
		/// Loads a file as a new version, the way File > Open does after its dialog.
		/// </summary>
		private void openPictureFromFile(string fileName)
		{
			// OpenedFileName is set before openBitmap runs and put back if that throws
			// ArgumentException.
			string previousFileName = OpenedFileName;
			OpenedFileName = fileName;
			// A file that is no picture is told to the user; the active version keeps its name.
			try { openBitmap(); }
			catch (ArgumentException)
			{
				OpenedFileName = previousFileName;
				MessageBox.Show("The file " + fileName + " is not a picture that can be opened.");
				return;
			}

			// A picture with no width or height adds no version.
			if(initialBitmapRGB24.Width <= 0 || initialBitmapRGB24.Height <= 0) return;
			addNewPictureToArrayOfPictures(false,new Rectangle(0,0,0,0),-1);

			// After a successful open, the directory is stored without its trailing separator.
			directory = OpenedFileName.Substring(0,OpenedFileName.LastIndexOf(Path.DirectorySeparatorChar));
			// The histogram is redrawn for the new version.
			updateHistogramBitmap();
		}

		private void menuItemScan_Click(object sender, EventArgs e)
		{
			getFromScanner();
		}

		#region selection
		/// <summary>
		/// Entries are boxed hLine values, so clearing source afterwards, as
		/// addReplaceExtractSelections does with current, leaves target intact.
		/// </summary>
		private void replaceSelections(ref ArrayList target, ref ArrayList source)
		{
			target.Clear();
			target.AddRange(source);
		}

		/// <summary>
		/// Clips the runs to the bitmap and drops the runs that lie wholly outside it.
		/// </summary>
		private void validateSelection(ref Bitmap b, ref ArrayList sel)
		{
			// The loop walks backwards so RemoveAt does not shift runs that are still to be
			// checked.
			for (int i = sel.Count - 1; i >= 0; i--)
			{
				hLine hl = (hLine)sel[i];
				if (hl.y < 0 || hl.y >= b.Height || hl.e < 0 || hl.b >= b.Width || hl.e < hl.b)
				{
					sel.RemoveAt(i);
					continue;
				}
				// Example: in a bitmap 8 pixels wide, the run y=5, b=-3, e=10 becomes b=0, e=7.
				hl.b = Math.Max(hl.b, 0);
				hl.e = Math.Min(hl.e, b.Width - 1);
				// hl is an unboxed copy, so the clipped run must be stored back.
				sel[i] = hl;
			}
		}

		/// <summary>
		/// Ctrl held adds current to selection, Alt held takes it out, otherwise current replaces
		/// selection. current is emptied for the next click.
		/// </summary>
		private void addReplaceExtractSelections(ref ArrayList selection, ref ArrayList current)
		{
			// ModifierKeys is read at call time, so the keys held at that moment decide the
			// combine.
			addReplaceExtractSelections(ref selection, ref current, ModifierKeys);
		}

		private void addReplaceExtractSelections(ref ArrayList selection, ref ArrayList current, Keys modifiers)
		{
			// Control is tested first, so Ctrl+Alt adds rather than subtracts.
			if ((modifiers & Keys.Control) == Keys.Control)
				selection.AddRange(current);
			else if ((modifiers & Keys.Alt) == Keys.Alt)
			{
				// Each selected run is cut by every current run on the same row, in list order.
				// Example: with s = row 3, columns 0..9 and c = 3..5, the piece 0..2 is kept at
				// once and the piece becomes 6..9, which is kept after the loop.
				ArrayList rest = new ArrayList();
				foreach (hLine s in selection)
				{
					hLine piece = s;
					foreach (hLine c in current)
					{
						if (c.y != s.y || c.e < piece.b || c.b > piece.e) continue;
						if (c.b > piece.b)
						{
							hLine left = piece;
							left.e = c.b - 1;
							rest.Add(left);
						}
						piece.b = c.e + 1;
						// The piece is fully covered, so no later current run can leave anything
						// of it.
						if (piece.b > piece.e) break;
					}
					if (piece.b <= piece.e) rest.Add(piece);
				}
				replaceSelections(ref selection, ref rest);
			}
			else
				replaceSelections(ref selection, ref current);
			// The order must be by row, then by first column, which hLine.farthestRight and
			// farthestLeft rely on.
			selection.Sort(new compareLines());
			current.Clear();
		}

		/// <summary>
		/// Unselected areas that the selection encloses become selected.
		/// </summary>
		private void excludeIslandsFromArea(ref ArrayList sel)
		{
			// An empty selection is left as it is.
			if (sel.Count <= 0) return;
			int x0 = int.MaxValue, x1 = int.MinValue, y0 = int.MaxValue, y1 = int.MinValue;
			foreach (hLine hl in sel)
			{
				x0 = Math.Min(x0, hl.b); x1 = Math.Max(x1, hl.e);
				y0 = Math.Min(y0, hl.y); y1 = Math.Max(y1, hl.y);
			}
			// A frame of one unselected pixel around the runs' box, from which the outside is
			// flooded: what the flood does not reach is selected or enclosed.
			int w = x1 - x0 + 3, h = y1 - y0 + 3;
			// Pixel (x, y) sits at (y - y0 + 1) * w + x - x0 + 1. Example: for runs spanning x
			// 2..4 and y 7..8, w=5 and h=4, and pixel (2,7) is at index 6.
			bool[] inside = new bool[w * h];
			foreach (hLine hl in sel)
				for (int x = hl.b; x <= hl.e; x++) inside[(hl.y - y0 + 1) * w + x - x0 + 1] = true;
			bool[] outside = new bool[w * h];
			// The flood uses an explicit stack and four neighbours, so the outside cannot pass
			// through a diagonal gap between selected pixels, and such pockets count as enclosed.
			Stack open = new Stack();
			open.Push(0);
			outside[0] = true;
			while (open.Count > 0)
			{
				int k = (int)open.Pop();
				int kx = k % w, ky = k / w;
				// -1 marks a neighbour beyond the frame.
				int[] next = { kx > 0 ? k - 1 : -1, kx < w - 1 ? k + 1 : -1, ky > 0 ? k - w : -1, ky < h - 1 ? k + w : -1 };
				foreach (int n in next)
					if (n >= 0 && !outside[n] && !inside[n])
					{
						outside[n] = true;
						open.Push(n);
					}
			}
			// The runs are rebuilt row by row from the pixels the flood did not reach, shifted
			// back by x0-1 and y0-1, so they come out already sorted.
			sel.Clear();
			for (int y = 1; y < h - 1; y++)
				for (int x = 1; x < w - 1; x++)
				{
					if (outside[y * w + x]) continue;
					hLine hl = new hLine();
					hl.y = y + y0 - 1;
					hl.b = x + x0 - 1;
					while (x + 1 < w - 1 && !outside[y * w + x + 1]) x++;
					hl.e = x + x0 - 1;
					sel.Add(hl);
				}
		}

		private void linkLabel1_Click(object sender, EventArgs e)
		{
			if (!pictureIsOpen) return;
			// The copy grows with the criteria of the last click, widened by trackBarExpandSmart.
			replaceSelections(ref exdpandedSelection, ref selection);
			// The static sensitivities are saved because the static tests read them. Example: with
			// trackBarExpandSmart at 25, k = 1.5, and both are restored after the search.
			double hue = sensHue, lum = sensLum, k = 1.0 + 0.02 * trackBarExpandSmart.Value;
			sensHue *= k;
			sensLum *= k;
			// The brightness of the last click, between 0.2 and 0.8 exclusive, chooses the R test;
			// otherwise the D test is used.
			if (selBr < 0.8 && selBr > 0.2)
				findAreaAroundArea(ref undoBitmap, ref exdpandedSelection, isPointBelongToAreaByColorR);
			else findAreaAroundArea(ref undoBitmap, ref exdpandedSelection, isPointBelongToAreaByColorD);
			sensHue = hue;
			sensLum = lum;
			cleanUpSelection(ref exdpandedSelection, 1);
			// The expansion stays pending until linkLabelAccepExpandSmart_Click copies it into
			// selection.
			makeSmartSelection = true;
			updateSituationAtMainBitmap();
		}

		private void linkLabelAccepExpandSmart_Click(object sender, EventArgs e)
		{
			if (!makeSmartSelection) return;
			replaceSelections(ref selection, ref exdpandedSelection);
			makeSmartSelection = false;
			updateSituationAtMainBitmap();
		}

		private void linkLabelCangeColorOfSelection_Click(object sender, EventArgs e)
		{
			ColorDialog myColorDialog = new ColorDialog();
			myColorDialog.Color = selectionColor;
			// Cancel keeps the old colour, but the picture is redrawn either way.
			if (myColorDialog.ShowDialog() == DialogResult.OK)
				selectionColor = myColorDialog.Color;
			myColorDialog.Dispose();
			updateSituationAtMainBitmap();
		}
		#endregion

		#region statistics
		/// <summary>
		/// A click on one of the names drawn at the top of the histogram switches to it.
		/// </summary>
		private void pictureHistogram_MouseClick(object sender, MouseEventArgs e)
		{
			// Rows 5..19 pick hue below x=50, brightness below x=140, otherwise saturation; rows
			// 20..34 pick red below x=40, green below x=85, otherwise blue. Example: a click at
			// (100, 25) picks blue. Any other row changes nothing.
			if (e.Y >= 5 && e.Y < 20)
				typeOfHistogram = (int)(e.X < 50 ? TypeOfColorDistribution.hue : e.X < 140 ? TypeOfColorDistribution.brightness : TypeOfColorDistribution.saturation);
			else if (e.Y >= 20 && e.Y < 35)
				typeOfHistogram = (int)(e.X < 40 ? TypeOfColorDistribution.red : e.X < 85 ? TypeOfColorDistribution.green : TypeOfColorDistribution.blue);
			else return;
			updateHistogramBitmap();
		}

		private void linkGetAsStandard_Click(object sender, EventArgs e)
		{
			// Clones keep the standard separate from arrays that later selections refill.
			redDistrStandard = (long[])redDistr.Clone();
			greenDistrStandard = (long[])greenDistr.Clone();
			blueDistrStandard = (long[])blueDistr.Clone();
			brightDistrStandard = (long[])brightDistr.Clone();
			hueDistrStandard = (long[])hueDistr.Clone();
			saturationDistrStandard = (long[])saturationDistr.Clone();
			maxRedPartSelStandard = maxRedPartSel;
			maxGreenPartSelStandard = maxGreenPartSel;
			maxBluePartSelStandard = maxBluePartSel;
			maxBrightPartSelStandard = maxBrightPartSel;
			maxHuePartSelStandard = maxHuePartSel;
			maxSaturationPartSelStandard = maxSaturationPartSel;
			nPointsInSelectionStandard = nPointsInSelection;
			updateHistogramBitmap();
		}

		private void checkBoxShowComparison_CheckedChanged(object sender, EventArgs e)
		{
			updateHistogramBitmap();
		}

		private void tabControlsToModify_SelectedIndexChanged(object sender, EventArgs e)
		{
			updateHistogramBitmap();
		}
		#endregion

		#region colour
		private bool isPaintingOfFigure()
		{
			return checkBoxPaintPen.Checked || checkBoxPaintRectangle.Checked || checkBoxPaintLine.Checked || checkBoxPaintEllipse.Checked;
		}

		private void healArea_Click(object sender, EventArgs e)
		{
			colorAction = 25;
			updateSituationAtMainBitmap();
		}

		private void linkLabel2_Click(object sender, EventArgs e)
		{
			colorAction = 31;
			updateSituationAtMainBitmap();
		}

		private void gradientPaint_Click(object sender, EventArgs e)
		{
			colorAction = 32;
			updateSituationAtMainBitmap();
		}

		private void color_1_Click(object sender, EventArgs e)
		{
			// Each swatch takes the current selectColor when clicked.
			color_1.BackColor = selectColor;
		}

		private void color_2_Click(object sender, EventArgs e)
		{
			color_2.BackColor = selectColor;
		}

		private void setVector_Click(object sender, EventArgs e)
		{
			vectorIsBeingSet = true;
		}

		private void mainPicture_MouseDown(object sender, MouseEventArgs e)
		{
			// Coordinates are in mainPicture's client space and are recorded only while a vector
			// is being set.
			if (vectorIsBeingSet) cursorVectorStart = e.Location;
		}

		private void mainPicture_MouseUp(object sender, MouseEventArgs e)
		{
			if (!vectorIsBeingSet) return;
			cursorVectorFinish = e.Location;
			// Clearing the flag stops later drags from moving the vector.
			vectorIsBeingSet = false;
		}

		/// <summary>
		/// Share of the second colour at (x, y): 0 at the vector's start and 1 at its end, along
		/// the vector, or by the distance from the start when "radial" is checked.
		/// </summary>
		private double mixtureInColor(int x1, int y1, int x2, int y2, int x, int y)
		{
			double dx = x2 - x1, dy = y2 - y1, len2 = dx * dx + dy * dy;
			// A vector of zero length gives 0 everywhere. Results are not clamped: in linear mode,
			// points behind the start give less than 0 and points past the end give more than 1.
			if (len2 <= 0) return 0;
			if (checkVectorOrRadiant.Checked)
				return Math.Sqrt(((x - x1) * (x - x1) + (y - y1) * (y - y1)) / len2);
			// Example: for the vector (0,0)→(10,0) and the point (5,3), linear gives 50/100 = 0.5
			// and radial gives √(34/100) ≈ 0.58.
			return ((x - x1) * dx + (y - y1) * dy) / len2;
		}

		private void linkFontChange_Click(object sender, EventArgs e)
		{
			FontDialog fontDialog = new FontDialog();
			fontDialog.Font = textBoxLabelTextInPicture.Font;
			if (fontDialog.ShowDialog() == DialogResult.OK)
				textBoxLabelTextInPicture.Font = fontDialog.Font;
			fontDialog.Dispose();
		}

		private void linkPasteLabel_Click(object sender, EventArgs e)
		{
			setTextLabel = !setTextLabel;
		}
		#endregion

		#region rotate and resize
		private void set100Zoom()
		{
			// The track bar is reset even without a version; the size boxes then show the active
			// version's size.
			trackBarZoom.Value = 100;
			if (indexOfBitmapsArray < 0 || indexOfBitmapsArray >= undoBitmaps.Count) return;
			Bitmap b = (Bitmap)undoBitmaps[indexOfBitmapsArray];
			numericUpDownZoom.Value = b.Width;
			numericUpDownH.Value = b.Height;
		}

		private void setInitialsForDeformation()
		{
			trackBarDeformation.Value = 0;
			numericUpDown1.Value = 0;
		}

		/// <summary>
		/// Shows the untouched version turned by angleToRotate, counterclockwise for a positive angle.
		/// </summary>
		private void rotateShownPicture()
		{
			if (!pictureIsOpen) return;
			// The source is always undoBitmap, so repeated scrolling does not compound the
			// rotation; it turns about undoBitmap's centre.
			rotatePictureAroundPointAroundPointByAngle(ref undoBitmap, ref initialBitmapRGB24,
				new Point(undoBitmap.Width / 2, undoBitmap.Height / 2), angleToRotate);
			updateSituationAtMainBitmapNotTransfer();
		}

		private void trackSizeRotate_Scroll(object sender, EventArgs e)
		{
			// Tenths of a degree off 900, clockwise above it.
			angleToRotate = (900 - trackSizeRotate.Value) * Math.PI / 1800.0;
			// Example: 1350 gives -450·π/1800 = -π/4, an eighth of a turn clockwise.
			rotateShownPicture();
		}

		private void buttonRotateClockWise_Click(object sender, EventArgs e)
		{
			if (!pictureIsOpen) return;
			// The quarter turn adds to whatever angle the track bar or earlier clicks left.
			angleToRotate -= Math.PI / 2;
			rotateShownPicture();
		}

		private void buttonRotateInvert_Click(object sender, EventArgs e)
		{
			if (!pictureIsOpen) return;
			angleToRotate += Math.PI / 2;
			rotateShownPicture();
		}

		/// <summary>
		/// The shown picture becomes the active version, with the whole picture selected.
		/// </summary>
		private void acceptShownPicture()
		{
			// Cloning the whole preview with its pixel format gives undoBitmap its own copy.
			undoBitmap = initialBitmapRGB24.Clone(new Rectangle(0, 0, initialBitmapRGB24.Width, initialBitmapRGB24.Height), initialBitmapRGB24.PixelFormat);
			AcceptToMain();
		}

		private void buttonRotateAccept_Click(object sender, EventArgs e)
		{
			if (!pictureIsOpen) return;
			// The preview is drawn again so the accepted picture matches angleToRotate even if
			// nothing was drawn since.
			rotateShownPicture();
			selectWholeBitmap(ref initialBitmapRGB24);
			acceptShownPicture();
		}

		private void numericUpDownZoom_ValueChanged(object sender, EventArgs e)
		{
			if (!checkBoxFixedRatio.Checked || !pictureIsOpen || sizeIsKeptInRatio) return;
			// The flag stops the other box's ValueChanged from recomputing this one. Example: for
			// 400×300, setting the width to 200 sets the height to 150.
			sizeIsKeptInRatio = true;
			numericUpDownH.Value = Math.Max(1, (int)Math.Round(numericUpDownZoom.Value * undoBitmap.Height / undoBitmap.Width));
			sizeIsKeptInRatio = false;
		}

		private void numericUpDownH_ValueChanged(object sender, EventArgs e)
		{
			if (!checkBoxFixedRatio.Checked || !pictureIsOpen || sizeIsKeptInRatio) return;
			sizeIsKeptInRatio = true;
			numericUpDownZoom.Value = Math.Max(1, (int)Math.Round(numericUpDownH.Value * undoBitmap.Width / undoBitmap.Height));
			sizeIsKeptInRatio = false;
		}

		private void trackBarZoom_Scroll(object sender, EventArgs e)
		{
			if (!pictureIsOpen) return;
			// Integer percentages: 640 wide at 50 gives 320; Max keeps each size at 1 or more.
			numericUpDownZoom.Value = Math.Max(1, undoBitmap.Width * trackBarZoom.Value / 100);
			numericUpDownH.Value = Math.Max(1, undoBitmap.Height * trackBarZoom.Value / 100);
		}

		/// <summary>
		/// Shows the untouched version stretched to the size in numericUpDownZoom and numericUpDownH.
		/// </summary>
		private void buttonZoomOut_Click(object sender, EventArgs e)
		{
			if (!pictureIsOpen) return;
			// The factors are (target + 0.5) / current size. Example: 320 on 640 gives 320.5/640 ≈
			// 0.5008.
			zoomPicture(ref undoBitmap, ref initialBitmapRGB24, ((double)numericUpDownZoom.Value + 0.5) / undoBitmap.Width,
				((double)numericUpDownH.Value + 0.5) / undoBitmap.Height);
			updateSituationAtMainBitmapNotTransfer();
		}

		private void button1_Click(object sender, EventArgs e)
		{
			if (!pictureIsOpen) return;
			// The preview is drawn first; the selection is then either zoomed to the new size or
			// set to the whole picture, and the result is accepted.
			buttonZoomOut_Click(sender, e);
			if (selectionIsZoomed.Checked) zoomSelectedArea(ref undoBitmap, initialBitmapRGB24.Width, initialBitmapRGB24.Height);
			else selectWholeBitmap(ref initialBitmapRGB24);
			acceptShownPicture();
		}

		private void setZoom100_Click(object sender, EventArgs e)
		{
			set100Zoom();
			updateSituationAtMainBitmap();
		}
		#endregion
	}
}
