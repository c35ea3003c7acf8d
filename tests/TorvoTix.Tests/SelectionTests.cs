/*
 * Checks selection on tab 3 of the main form. A click selects a region of similar colour, stored
 * as hLine runs: a row y with inclusive columns b to e, as Editor counts them. Other tests set
 * fields or build runs by hand and call private methods directly. They cover the colour test, the
 * trimming of runs, gap merging, smart expansion, and the statistics, histogram and comparison
 * shown for a selection.
 */
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TorvoTix.Tests
{
	/// <summary>
	/// Selection by colour, smart expansion and the statistics of the selection.
	/// </summary>
	public class SelectionTests
	{
		const int SelectionTab = 3;

		// A red disc around (30, 40) and a blue square 70..99 x 20..49 on grey.
		internal static void OpenDiscAndSquare(Editor ed)
		{
			// The disc spans 15..44 x 25..54, about 707 pixels (15 x 15 x pi), and the square is
			// 30x30, or 900 pixels.
			ed.Open(ed.MakePicture("shapes.png", 120, 80, Color.Gray, g =>
			{
				g.FillEllipse(Brushes.Red, 15, 25, 30, 30);
				g.FillRectangle(Brushes.Blue, 70, 20, 30, 30);
			}));
		}

		static void Combine(Editor ed, int x, int y, Keys keys)
		{
			// The region at x,y is built into currentSelection first, and only then merged into
			// selection with the keys, as a click with Ctrl or Alt would do.
			ArrayList current = ed.Get<ArrayList>("currentSelection");
			ed.Call("makeSelectionWithImprovingBitmapBeforeSearch", current, new Point(x, y));
			ed.Call("addReplaceExtractSelections", ed.Selection, current, keys);
		}

		[Fact]
		public void AClickSelectsTheRegionCtrlAddsAltTakesOutAPlainClickReplaces()
		{
			using (Editor ed = new Editor())
			{
				OpenDiscAndSquare(ed);
				ed.ClickPicture(SelectionTab, 30, 40);
				// 16,40 lies just inside the left edge of the disc and 13,40 just outside it.
				Assert.True(ed.IsSelected(30, 40) && ed.IsSelected(16, 40) && ed.IsSelected(30, 26));
				Assert.False(ed.IsSelected(5, 5) || ed.IsSelected(13, 40) || ed.IsSelected(80, 30));
				int disc = ed.SelectedCount;
				Assert.InRange(disc, 600, 800);

				Combine(ed, 80, 30, Keys.Control);
				Assert.True(ed.IsSelected(30, 40) && ed.IsSelected(80, 30));
				// Ctrl adds the square's 900 pixels to the disc.
				Assert.Equal(disc + 900, ed.SelectedCount);

				Combine(ed, 30, 40, Keys.Alt);
				Assert.False(ed.IsSelected(30, 40));
				Assert.Equal(900, ed.SelectedCount);

				ed.ClickPicture(SelectionTab, 30, 40);
				// A plain click replaces the combined selection with the disc alone and empties
				// currentSelection.
				Assert.Equal(disc, ed.SelectedCount);
				Assert.Empty(ed.Get<ArrayList>("currentSelection"));
			}
		}
			[Fact]
		public void EnclosedHolesAreSelectedUnlessIslandsAreKept()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(ed.MakePicture("ring.png", 80, 80, Color.Gray, g =>
				{
					// A red ring 20..59 around a hole 32..47 in the background grey, which the
					// ring encloses.
					g.FillEllipse(Brushes.Red, 20, 20, 40, 40);
					g.FillEllipse(Brushes.Gray, 32, 32, 16, 16);
				}));
				ed.ClickPicture(SelectionTab, 23, 40);
				Assert.True(ed.IsSelected(40, 40));
				ed.Get<CheckBox>("checkBoxIncludeIslands").Checked = true;
				ed.ClickPicture(SelectionTab, 23, 40);
				// With checkBoxIncludeIslands checked, the hole at 40,40 stays out while the ring
				// itself stays selected.
				Assert.False(ed.IsSelected(40, 40));
				Assert.True(ed.IsSelected(23, 40));
			}
		}

		[Fact]
		public void TheCircleLimitKeepsTheSelectionInItsRadiusAndClearSelectsAll()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(ed.MakePicture("red.png", 80, 60, Color.Red));
				ed.Get<CheckBox>("limitSelection").Checked = true;
				ed.Get<NumericUpDown>("valueLimitSearch").Value = 10;
				ed.ClickPicture(SelectionTab, 40, 30);
				Assert.True(ed.IsSelected(40, 30) && ed.IsSelected(45, 33));
				// Every run must lie within 10 rows and 10 columns of the click at 40,30. Point
				// 45,33 is about 5.8 away, so it is inside.
				Assert.True(ed.Selection.Cast<hLine>().All(l => System.Math.Abs(l.y - 30) <= 10 && l.b >= 30 && l.e <= 50));

				ed.Handler("buttonClearSelection_Click");
				Assert.Equal(80 * 60, ed.SelectedCount);
			}
		}

		[Fact]
		public void GapMergingJoinsRunsAfterEachClickAndTheFillReachesTheLastRow()
		{
			using (Editor ed = new Editor())
			{
				// A comb: a bar on top and teeth 3 wide, 2 apart, down to the last row.
				ed.Open(ed.MakePicture("comb.png", 60, 40, Color.Gray, g =>
				{
					g.FillRectangle(Brushes.Red, 0, 0, 60, 5);
					// Teeth at x 0..2, 5..7 and so on leave gaps 2 wide, such as x 3 and 4.
					for (int x = 0; x < 60; x += 5) g.FillRectangle(Brushes.Red, x, 0, 3, 40);
				}));
				NumericUpDown gap = ed.Get<NumericUpDown>("gapBetwenSelection");
				ed.ClickPicture(SelectionTab, 1, 1);
				// The teeth run to row 39, so the fill must reach the last row. Point 3,20 lies in
				// a gap and is not selected yet.
				Assert.True(ed.IsSelected(1, 39));
				Assert.False(ed.IsSelected(3, 20));
				gap.Value = 4;
				// The change of the gap value alone must merge the present runs, with no new
				// click.
				Assert.True(ed.IsSelected(3, 20));

				ed.ClickPicture(SelectionTab, 1, 1);
				// A new click gives unmerged runs again. The value is changed to 3, which still
				// bridges the 2-pixel gaps.
				Assert.False(ed.IsSelected(3, 20));
				gap.Value = 3;
				Assert.True(ed.IsSelected(3, 20));
			}
		}

		[Fact]
		public void TheBrightOrDarkTestWeighsTheDistanceOfThePreviousPixel()
		{
			using (Editor ed = new Editor())
			{
				Bitmap b = new Bitmap(2, 1);
				b.SetPixel(0, 0, Color.FromArgb(240, 240, 240));
				b.SetPixel(1, 0, Color.FromArgb(250, 250, 50));
				ed.Set("selBr", Color.FromArgb(250, 250, 250).GetBrightness());
				ed.Set("redSelect", 250); ed.Set("greenSelect", 250); ed.Set("blueSelect", 250);
				ed.Set("sensLum", 1.0); ed.Set("sensHue", 50.0); ed.Set("partOfJump", 0.5f);
				Assert.True((bool)ed.Call("isPointBelongToAreaByColorJumpBites", b, new Point(0, 0), new Point(0, 0)));
				// The light grey at 0,0 belongs when compared with itself, and the yellowish
				// 250,250,50 beside it does not.
				Assert.False((bool)ed.Call("isPointBelongToAreaByColorJumpBites", b, new Point(0, 0), new Point(1, 0)));
			}
		}

		[Fact]
		public void CleanUpDropsRunsOutsideThePicture()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(ed.MakePicture("grey.png", 20, 10, Color.Gray));
				ArrayList runs = new ArrayList();
				// Rows 3, 50 and 2 with columns 2..30 on a 20x10 picture. Row 50 is dropped, the
				// other two come back in row order, and each is cut off at column 19.
				foreach (int y in new[] { 3, 50, 2 })
				{
					hLine l = new hLine(); l.y = y; l.b = 2; l.e = 30;
					runs.Add(l);
				}
				ed.Call("cleanUpSelection", runs, 1);
				Assert.Equal(new[] { 2, 3 }, runs.Cast<hLine>().Select(l => l.y));
				Assert.Equal(19, ((hLine)runs[0]).e);
			}
		}

		[Fact]
		public void SmartExpansionGrowsIntoSimilarColoursAndAcceptMakesItTheSelection()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(ed.MakePicture("halo.png", 80, 80, Color.Gray, g =>
				{
					// A dark red ring, 190,0,0, around a bright red centre. The click at 40,40
					// with tight hue and brightness limits takes only the centre.
					g.FillEllipse(new SolidBrush(Color.FromArgb(190, 0, 0)), 20, 20, 40, 40);
					g.FillEllipse(Brushes.Red, 30, 30, 20, 20);
				}));
				ed.Get<TrackBar>("selectByHue").Value = 10;
				ed.Get<TrackBar>("trackBarSelBrifgtness").Value = 5;
				ed.Get<TrackBar>("trackBarEdgeSelection").Value = 0;
				ed.ClickPicture(SelectionTab, 40, 40);
				Assert.False(ed.IsSelected(40, 25));
				ed.Get<TrackBar>("trackBarExpandSmart").Value = 100;
				ed.Handler("linkLabel1_Click");
				// Expansion fills exdpandedSelection, reaching 40,25 in the dark ring, while the
				// selection stays as it was until accept.
				Assert.Contains(ed.Get<ArrayList>("exdpandedSelection").Cast<hLine>(), l => l.y == 25 && l.b <= 40 && 40 <= l.e);
				Assert.False(ed.IsSelected(40, 25));
				ed.Handler("linkLabelAccepExpandSmart_Click");
				Assert.True(ed.IsSelected(40, 25));
				Assert.False(ed.IsSelected(5, 5));
			}
		}

		[Fact]
		public void AOneColourSelectionHasNoDeviation()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(ed.MakePicture("green.png", 120, 80, Color.Gray, g => g.FillRectangle(new SolidBrush(Color.FromArgb(30, 200, 60)), 10, 10, 100, 60)));
				ed.ClickPicture(SelectionTab, 50, 40);
				ListBox averages = ed.Get<ListBox>("listBoxColorAverage");
				// The green block is 100 x 60 = 6000 pixels. With a single colour, each of the six
				// lines after it shows a deviation of 0.0.
				Assert.Equal("for 6000 pixels of selected area(s)", (string)averages.Items[1]);
				for (int i = 2; i < 8; i++)
					Assert.EndsWith("  (0.0)", (string)averages.Items[i]);
			}
		}

		static void ClickHistogram(Editor ed, int x, int y)
		{
			// The coordinates travel in the event arguments, in pixels of the histogram box.
			ed.Call("pictureHistogram_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		[Fact]
		public void TheNamesOnTheHistogramSwitchItsType()
		{
			using (Editor ed = new Editor())
			{
				OpenDiscAndSquare(ed);
				ed.ClickPicture(SelectionTab, 30, 40);
				ListBox averages = ed.Get<ListBox>("listBoxColorAverage");
				// Hue is the histogram shown after a selection. Each click on a name at the given
				// point must switch to that type.
				Assert.StartsWith("Red = 2", (string)averages.Items[5]);
				Assert.Equal((int)TypeOfColorDistribution.hue, ed.Get<int>("typeOfHistogram"));
				string[] names = { "red", "green", "blue", "hue", "brightness", "saturation" };
				Point[] at = { new Point(15, 25), new Point(50, 25), new Point(90, 25), new Point(15, 10), new Point(60, 10), new Point(150, 10) };
				for (int i = 0; i < names.Length; i++)
				{
					ClickHistogram(ed, at[i].X, at[i].Y);
					Assert.Equal(names[i], ((TypeOfColorDistribution)ed.Get<int>("typeOfHistogram")).ToString());
				}
			}
		}

		[Fact]
		public void SaturationBarsAreColouredByTheirBin()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(ed.MakePicture("half.png", 40, 30, Color.FromArgb(191, 64, 64)));
				ed.Get<TabControl>("tabControlsToModify").SelectedIndex = SelectionTab;
				// A one-colour picture gives a single saturation bin. The row 20 pixels above the
				// bottom crosses its bar, and each bar pixel there must have every channel above
				// 20.
				ClickHistogram(ed, 150, 10);
				Bitmap h = (Bitmap)ed.Get<PictureBox>("pictureHistogram").Image;
				Color background = Color.FromArgb(235, 245, 215);
				int bars = 0;
				for (int x = 15; x < h.Width - 10; x++)
				{
					Color c = h.GetPixel(x, h.Height - 20);
					if (c.ToArgb() == background.ToArgb()) continue;
					bars++;
					Assert.True(System.Math.Min(c.R, System.Math.Min(c.G, c.B)) > 20, c.ToString());
				}
				Assert.True(bars > 0);
			}
		}

		[Fact]
		public void TheStandardIsComparedWithTheSelection()
		{
			using (Editor ed = new Editor())
			{
				OpenDiscAndSquare(ed);
				ed.ClickPicture(SelectionTab, 30, 40);
				ed.Handler("linkGetAsStandard_Click");
				ed.Get<CheckBox>("checkBoxShowComparison").Checked = true;
				ListBox comparison = ed.Get<ListBox>("listBoxComparison");
				// The standard is taken from the disc, so comparing it with the same selection
				// gives hue 100.0. The blue square then brings similarityHue under 50.
				Assert.Equal("Hue = 100.0", (string)comparison.Items[1]);
				ed.ClickPicture(SelectionTab, 80, 30);
				Assert.True(ed.Get<double>("similarityHue") < 50);
				Assert.NotEqual("Hue = 100.0", (string)comparison.Items[1]);
			}
		}
	}
}
