/*
 * Drives the main form's colour tab through Editor. Each test draws and opens a picture, sets
 * private fields or controls, and calls handlers by name. It then reads pixels of the working
 * picture, or of the first stored version in undoBitmaps. A colour reaches the color_1 and color_2
 * buttons through the selectColor field. Actions that should change only part of the picture come
 * after a click on tab 3 or after selecting everything.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace TorvoTix.Tests
{
	/// <summary>
	/// The colour tab: palette, colour actions, heal, two-colour replace and gradient, text label.
	/// </summary>
	public class ColourTests
	{
		const int ColourTab = 4;

		/// <summary>
		/// SelectionTests expects this handler to leave every pixel selected (80x60 gives 4800), so
		/// here it stands for select all.
		/// </summary>
		static void SelectAll(Editor ed) { ed.Handler("buttonClearSelection_Click"); }

		static void PickAs(Editor ed, string label, Color c)
		{
			// The order matters: selectColor must already hold the colour when the button's
			// handler runs.
			ed.Set("selectColor", c);
			ed.Handler(label + "_Click");
		}

		[Fact]
		public void AClickOnThePalettePicksItsColour()
		{
			using (Editor ed = new Editor())
			{
				ed.Get<TabControl>("tabControlsToModify").SelectedIndex = ColourTab;
				PictureBox palette = ed.Get<PictureBox>("pictureColor");
				// The third swatch of the strip at the bottom is red.
				double step = (palette.Width - 20) / 16.0;
				// The strip starts 10 pixels in and splits Width - 20 into 16 swatches, so 2.5
				// steps is the middle of the third. With a width of 180 the step is 10 and x is
				// 35. The handler gets EventArgs.Empty, so the point reaches it only through the
				// cursor.
				Cursor.Position = palette.PointToScreen(new Point(10 + (int)(2.5 * step), palette.Height - 12));
				Application.DoEvents();
				ed.Call("pictureColor_Click", palette, System.EventArgs.Empty);
				// The palette keeps its colours in the form its own HSL round trip gives them.
				Color picked = ed.Get<Color>("selectColor");
				Assert.True(picked.R > 250 && picked.G == 0 && picked.B == 0, picked.ToString());
				Assert.StartsWith("RGB(" + picked.R + ",0,0); HSB(0,1.000,", ed.Get<Label>("activeColor").Text);
			}
		}

		[Fact]
		public void GreyChangesOnlyTheSelectionAndUndoBringsItBack()
		{
			using (Editor ed = new Editor())
			{
				SelectionTests.OpenDiscAndSquare(ed);
				// Tab 3 is the selection tab, so this click selects the red disc at 30,40 and
				// leaves the blue square at 80,30 out.
				ed.ClickPicture(3, 30, 40);
				ed.Handler("linkLabelMakeGrey_Click");
				Color disc = ed.Picture.GetPixel(30, 40);
				Assert.True(disc.R == disc.G && disc.G == disc.B && disc.R > 50, disc.ToString());
				Assert.Equal(Color.Blue.ToArgb(), ed.Picture.GetPixel(80, 30).ToArgb());
				ed.Handler("linkLabelUndo_Click");
				Assert.Equal(Color.Red.ToArgb(), ed.Picture.GetPixel(30, 40).ToArgb());
			}
		}

		[Fact]
		public void HealMakesADarkLineInAFlatAreaVanish()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(ed.MakePicture("crack.png", 60, 40, Color.FromArgb(128, 128, 128),
					g => g.DrawLine(Pens.Black, 15, 20, 45, 22)));
				ed.ClickPicture(3, 5, 5);
				// The selection is made from the grey at 5,5, and the test needs the crack inside
				// it, so it checks a pixel of the line first.
				Assert.True(ed.IsSelected(30, 21));
				ed.Handler("healArea_Click");
				// The band x 16..44, y 19..23 covers the whole line, and each pixel in it must end
				// within 10 of the grey value 128.
				for (int x = 16; x < 45; x++)
					for (int y = 19; y <= 23; y++)
						Assert.InRange(ed.Picture.GetPixel(x, y).R, 118, 138);
			}
		}

		[Fact]
		public void ReplaceTurnsTheFirstColourIntoTheSecondWithinTheTolerance()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(ed.MakePicture("halves.png", 40, 20, Color.Red, g =>
				{
					g.FillRectangle(Brushes.Blue, 0, 0, 20, 20);
					g.FillRectangle(new SolidBrush(Color.FromArgb(20, 10, 245)), 0, 0, 5, 20);
				}));
				SelectAll(ed);
				PickAs(ed, "color_1", Color.Blue);
				PickAs(ed, "color_2", Color.Lime);
				ed.Get<NumericUpDown>("numericUpDownFirstColor").Value = 10;
				ed.Handler("linkLabel2_Click");
				// Pure blue must become exactly lime, and the near blue 20,10,245 becomes 0,245,10
				// rather than plain lime. The red half, far from blue, stays red.
				Assert.Equal(Color.Lime.ToArgb(), ed.Picture.GetPixel(10, 10).ToArgb());
				Assert.Equal(Color.FromArgb(0, 245, 10).ToArgb(), ed.Picture.GetPixel(2, 10).ToArgb());
				Assert.Equal(Color.Red.ToArgb(), ed.Picture.GetPixel(30, 10).ToArgb());
			}
		}

		[Fact]
		public void GradientPaintsAlongTheVectorOrAroundItsStart()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(ed.MakePicture("white.png", 100, 20, Color.White));
				SelectAll(ed);
				PickAs(ed, "color_1", Color.Black);
				PickAs(ed, "color_2", Color.White);
				ed.Handler("setVector_Click");
				Point start = ed.ToControl(0, 10), finish = ed.ToControl(99, 10);
				ed.Call("mainPicture_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, start.X, start.Y, 0));
				ed.Call("mainPicture_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, finish.X, finish.Y, 0));
				ed.Handler("gradientPaint_Click");
				Bitmap p = ed.Picture;
				Assert.True(p.GetPixel(3, 5).R < 30 && p.GetPixel(96, 15).R > 225);
				Assert.True(p.GetPixel(30, 10).R < p.GetPixel(50, 10).R && p.GetPixel(50, 10).R < p.GetPixel(70, 10).R);

				ed.Get<CheckBox>("checkVectorOrRadiant").Checked = true;
				// The start is kept in control coordinates, so the picture point 50,10 is
				// converted with ToControl first.
				ed.Set("cursorVectorStart", ed.ToControl(50, 10));
				ed.Handler("gradientPaint_Click");
				p = ed.Picture;
				Assert.True(p.GetPixel(50, 10).R < 30);
				// At 20 pixels either side of the start the shade must match within 12, and it
				// must be clearly lighter than the black centre.
				Assert.InRange(p.GetPixel(30, 10).R - p.GetPixel(70, 10).R, -12, 12);
				Assert.True(p.GetPixel(30, 10).R > 60);
			}
		}

		[Fact]
		public void ATextLabelIsStampedWhereClickedAndKeptByAccept()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(ed.MakePicture("white.png", 120, 60, Color.White));
				TextBox text = ed.Get<TextBox>("textBoxLabelTextInPicture");
				text.Text = "HH";
				text.Font = new Font(FontFamily.GenericSansSerif, 20, FontStyle.Bold);
				ed.Handler("linkPasteLabel_Click");
				ed.ClickPicture(ColourTab, 60, 20);
				ed.Call("AcceptToMain");
				Bitmap stored = (Bitmap)ed.Get<ArrayList>("undoBitmaps")[0];
				int inked = 0;
				// White has G 255, so a G below 128 marks ink. Each inked pixel must lie no
				// further left than x 58 and no higher than y 18, two pixels of slack round the
				// click. More than 30 must exist, so an empty stamp fails.
				for (int x = 0; x < 120; x++)
					for (int y = 0; y < 60; y++)
						if (stored.GetPixel(x, y).G < 128)
						{
							inked++;
							Assert.True(x >= 58 && y >= 18, x + "," + y);
						}
				Assert.True(inked > 30);
			}
		}
	}
}
