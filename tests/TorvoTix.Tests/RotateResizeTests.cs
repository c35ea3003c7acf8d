/*
 * Turns and resizes pictures with the rotate and zoom controls of the main form. It checks the
 * working picture's size and pixels, and after accept the first stored version, the selection and
 * the reset controls. The pictures carry marks away from their centre, such as a red tip or
 * corner, so where a mark lands shows which way a turn went.
 */
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TorvoTix.Tests
{
	/// <summary>
	/// Rotate and resize the picture.
	/// </summary>
	public class RotateResizeTests
	{
		// An arrow pointing right on white, 120x60: a black shaft and a red tip at the right end.
		static void OpenArrow(Editor ed)
		{
			ed.Open(ed.MakePicture("arrow.png", 120, 60, Color.White, g =>
			{
				g.FillRectangle(Brushes.Black, 10, 25, 80, 10);
				g.FillPolygon(Brushes.Red, new[] { new Point(90, 10), new Point(115, 30), new Point(90, 50) });
			}));
		}

		[Fact]
		public void AQuarterTurnClockwisePointsTheArrowDownAndAcceptStoresIt()
		{
			using (Editor ed = new Editor())
			{
				OpenArrow(ed);
				ed.Handler("buttonRotateClockWise_Click");
				Assert.Equal(new Size(60, 120), ed.Picture.Size);
				// A clockwise turn sends x,y of the 120x60 picture to 59 - y, x. So the shaft at
				// 50,29 lands at 30,50, and the tip near 105,29 lands at 30,105.
				Assert.Equal(255, ed.Picture.GetPixel(30, 105).R);
				Assert.Equal(Color.Black.ToArgb(), ed.Picture.GetPixel(30, 50).ToArgb());
				ed.Handler("buttonRotateInvert_Click");
				ed.Handler("buttonRotateInvert_Click");
				Assert.Equal(255, ed.Picture.GetPixel(30, 15).R);

				// Setting Value from code does not raise Scroll, so the scroll handler is called
				// after each new value.
				ed.Get<TrackBar>("trackSizeRotate").Value = 1200;
				ed.Handler("trackSizeRotate_Scroll");
				Assert.True(ed.Picture.Width > 120 && ed.Picture.Height > 60);
				Assert.Equal(Color.White.ToArgb(), ed.Picture.GetPixel(0, 0).ToArgb());

				ed.Get<TrackBar>("trackSizeRotate").Value = 1800;
				ed.Handler("trackSizeRotate_Scroll");
				// Accept must store the 60x120 picture and select all of its 7200 pixels. It must
				// also put the track back to 900 and the width box to 60.
				ed.Handler("buttonRotateAccept_Click");
				Bitmap stored = (Bitmap)ed.Get<ArrayList>("undoBitmaps")[0];
				Assert.Equal(new Size(60, 120), stored.Size);
				Assert.Equal(60 * 120, ed.SelectedCount);
				Assert.Equal(900, ed.Get<TrackBar>("trackSizeRotate").Value);
				Assert.Equal(60m, ed.Get<NumericUpDown>("numericUpDownZoom").Value);

				// Each pixel of the turned picture comes from the picture: it has no white edge.
				ed.Open(ed.MakePicture("blue.png", 40, 20, Color.Blue, g => g.FillRectangle(Brushes.Red, 0, 0, 4, 4)));
				// The red 4x4 corner at 0,0 of the 40x20 picture goes to 19 - 0, 0, which is the
				// top right of the 20x40 result.
				ed.Handler("buttonRotateClockWise_Click");
				Bitmap p = ed.Picture;
				Assert.Equal(new Size(20, 40), p.Size);
				Assert.Equal(Color.Red.ToArgb(), p.GetPixel(19, 0).ToArgb());
				// Blue and red both have G under 128 while white has 255, so this loop finds any
				// white pixel.
				for (int x = 0; x < 20; x++)
					for (int y = 0; y < 40; y++)
						Assert.True(p.GetPixel(x, y).G < 128, x + "," + y);
			}
		}

		[Fact]
		public void ResizeWithFixedRatioKeepsTheSelectionScaledAndAcceptStoresIt()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(ed.MakePicture("square.png", 120, 60, Color.White, g => g.FillRectangle(Brushes.Blue, 40, 20, 40, 20)));
				ed.ClickPicture(3, 50, 30);
				ed.Get<NumericUpDown>("numericUpDownZoom").Value = 60;
				// With the ratio fixed, a width of 60 out of 120 halves the height from 60 to 30.
				Assert.Equal(30m, ed.Get<NumericUpDown>("numericUpDownH").Value);
				ed.Handler("buttonZoomOut_Click");
				Assert.Equal(new Size(60, 30), ed.Picture.Size);
				ed.Handler("setZoom100_Click");
				Assert.Equal(new Size(120, 60), ed.Picture.Size);

				ed.Get<TrackBar>("trackBarZoom").Value = 50;
				ed.Handler("trackBarZoom_Scroll");
				ed.Get<CheckBox>("selectionIsZoomed").Checked = true;
				// Accept with selectionIsZoomed halves the selection too. Rows 20..39 become
				// 10..19 and columns 40..79 become 20..39, one run per row, so ten runs.
				ed.Handler("button1_Click");
				Assert.Equal(new Size(60, 30), ((Bitmap)ed.Get<ArrayList>("undoBitmaps")[0]).Size);
				hLine[] runs = ed.Selection.Cast<hLine>().ToArray();
				Assert.Equal(10, runs.Length);
				Assert.All(runs, l => Assert.True(l.y >= 10 && l.y < 20 && l.b == 20 && l.e == 39, l.y + ":" + l.b + "-" + l.e));
			}
		}

		// A magenta square 60..89 x 45..74 on white, 150x120.
		static void OpenMagentaSquare(Editor ed)
		{
			ed.Open(ed.MakePicture("magenta.png", 150, 120, Color.White, g => g.FillRectangle(Brushes.Magenta, 60, 45, 30, 30)));
		}

		[Fact]
		public void ResizeOfOneSideStretchesThePictureAndTheKeptSelection()
		{
			using (Editor ed = new Editor())
			{
				OpenMagentaSquare(ed);
				// Only the width changes, 150 to 75, so magenta columns 60..89 become 30..44 and
				// the rows stay. So 37,60 is magenta and selected, and 20,60 is neither.
				ed.ClickPicture(3, 75, 60);
				ed.Get<CheckBox>("checkBoxFixedRatio").Checked = false;
				ed.Get<NumericUpDown>("numericUpDownZoom").Value = 75;
				ed.Get<CheckBox>("selectionIsZoomed").Checked = true;
				ed.Handler("button1_Click");
				Bitmap stored = (Bitmap)ed.Get<ArrayList>("undoBitmaps")[0];
				Assert.Equal(new Size(75, 120), stored.Size);
				Assert.Equal(Color.Magenta.ToArgb(), stored.GetPixel(37, 60).ToArgb());
				Assert.True(ed.IsSelected(37, 60) && !ed.IsSelected(20, 60));
			}
		}

		[Fact]
		public void WithFixedRatioATypedSideSetsTheOtherOnce()
		{
			using (Editor ed = new Editor())
			{
				OpenMagentaSquare(ed);
				NumericUpDown width = ed.Get<NumericUpDown>("numericUpDownZoom"), height = ed.Get<NumericUpDown>("numericUpDownH");
				height.Value = 60;
				// A height of 60 out of 120 is half, so the width of 150 follows to 75.
				Assert.Equal(75m, width.Value);
				// 77 gives a height of 62, from which the width would round back to 78.
				width.Value = 77;
				Assert.Equal(62m, height.Value);
				// The typed width is kept as it was, although the height was set from it.
				Assert.Equal(77m, width.Value);
			}
		}
	}
}
