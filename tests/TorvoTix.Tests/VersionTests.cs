/*
 * Tests drive the picture editor's form through the Editor helper, with no user input involved.
 * Each test opens pictures generated in a scratch folder, sets a slider and fires the shared
 * mouse-up handler, or fakes a toolbar click by image index or a File menu handler. It then checks
 * the shown picture, the version count, the active index, the window title, the thumbnail strip or
 * the files written. Release, Toolbar and Stored are the shared steps; every test disposes its
 * Editor through a using block.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace TorvoTix.Tests
{
	/// <summary>
	/// Adjust, accept, versions, undo, save: the toolbar and File menu jobs.
	/// </summary>
	public class VersionTests
	{
		/// <summary>
		/// Moves any slider, not only brightness, then fires brightnessBar_MouseUp, so the tests
		/// rely on that one handler reading every slider's current value.
		/// </summary>
		static void Release(Editor ed, string bar, int value)
		{
			ed.Get<TrackBar>(bar).Value = value;
			ed.Call("brightnessBar_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
		}

		/// <summary>
		/// The button is built fresh and never added to a toolbar; only its ImageIndex reaches the
		/// handler, which chooses the action from it. As used below: 1 saves, 3 accepts, 4 accepts
		/// as a new version, 5 removes the active version and 6 restores.
		/// </summary>
		static void Toolbar(Editor ed, int imageIndex)
		{
			ToolBarButton b = new ToolBarButton();
			b.ImageIndex = imageIndex;
			ed.Call("toolBarMain_ButtonClick", null, new ToolBarButtonClickEventArgs(b));
		}

		/// <summary>
		/// Casts entry i of the undoBitmaps list; an index past its end throws rather than
		/// returning null.
		/// </summary>
		static Bitmap Stored(Editor ed, int i) { return (Bitmap)ed.Get<ArrayList>("undoBitmaps")[i]; }

		[Fact]
		public void AdjustPreviewsRestoreUndoesItAndAcceptKeepsIt()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(ed.MakePicture("grey.png", 60, 40, Color.FromArgb(100, 100, 100)));
				// Grey 100 goes above 110 at 1800, and 1000 is the neutral value that accepting
				// resets the slider to.
				Release(ed, "brightnessBar", 1800);
				Assert.True(ed.Picture.GetPixel(30, 20).R > 110);
				Toolbar(ed, 6);
				Assert.Equal(100, ed.Picture.GetPixel(30, 20).R);

				Release(ed, "brightnessBar", 1800);
				Toolbar(ed, 3);
				// After accept the adjusted pixels, not the grey original, are stored as version
				// 0.
				Assert.True(Stored(ed, 0).GetPixel(30, 20).R > 110);
				Assert.Equal(1000, ed.Get<TrackBar>("brightnessBar").Value);
			}
		}

		[Fact]
		public void AcceptAsNewAddsAVersionNamedWithPAndNeutralSliders()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(ed.MakePicture("grey.png", 60, 40, Color.FromArgb(100, 100, 100)));
				Release(ed, "contrastBar", 300);
				Release(ed, "brightnessBar", 1800);
				byte adjusted = ed.Picture.GetPixel(30, 20).R;
				// Contrast 300 and brightness 1800 are both baked into the new version, which then
				// shows the same pixels with neutral sliders.
				Toolbar(ed, 4);
				Assert.Equal(2, ed.Versions);
				Assert.Equal(1, ed.Active);
				Assert.EndsWith("grey_p.png", ed.Form.Text);
				Assert.Equal(1000, ed.Get<TrackBar>("brightnessBar").Value);
				Assert.Equal(adjusted, ed.Picture.GetPixel(30, 20).R);
				// The new version leaves the first one's stored pixels at the original grey.
				Assert.Equal(100, Stored(ed, 0).GetPixel(30, 20).R);
			}
		}

		[Fact]
		public void UndoRemovesTheActiveVersionAndShowsANeighbour()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(ed.MakePicture("red.png", 60, 40, Color.Red));
				ed.Open(ed.MakePicture("lime.png", 60, 40, Color.Lime));
				ed.Open(ed.MakePicture("blue.png", 60, 40, Color.Blue));
				// Taken from the front, the next version is shown and worked on; taken off the
				// end, the one before it.
				foreach (int removed in new[] { 0, 1 })
				{
					// The index field and the click-on-index handler are both set, so removal acts
					// on the chosen version.
					ed.Set("indexOfBitmapsArray", removed);
					ed.Call("workingPicture_ClickOnIndex", removed);
					Toolbar(ed, 5);
					// Trace: from red, lime, blue, removing 0 leaves lime, blue with lime at 0.
					// Then removing 1 (blue) leaves lime alone, so 2 - removed gives 2, then 1.
					Assert.Equal(2 - removed, ed.Versions);
					Assert.Equal(0, ed.Active);
					Assert.EndsWith("lime.png", ed.Form.Text);
					Assert.Equal(Color.Lime.ToArgb(), ed.Picture.GetPixel(5, 5).ToArgb());
				}
			}
		}

		[Fact]
		public void AClickOnTheFirstThumbnailMakesItActive()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(ed.MakePicture("red.png", 60, 40, Color.Red));
				ed.Open(ed.MakePicture("blue.png", 60, 40, Color.Blue));
				PictureBox strip = ed.Get<PictureBox>("workingPicture");
				// The click handler gets no coordinates, so the cursor is put over the strip's
				// left edge and DoEvents lets the new position register before the call.
				Cursor.Position = strip.PointToScreen(new Point(3, 3));
				Application.DoEvents();
				ed.Call("workingPicture_Click", strip, System.EventArgs.Empty);
				Assert.Equal(0, ed.Active);
				Assert.EndsWith("red.png", ed.Form.Text);
				Assert.Equal(255, ed.Picture.GetPixel(5, 5).R);
				Bitmap thumbnails = (Bitmap)strip.Image;
				Assert.Equal(Color.Red.ToArgb(), thumbnails.GetPixel(0, 10).ToArgb());
			}
		}

		[Fact]
		public void SaveWritesTheAdjustedPictureInTheFormatOfItsName()
		{
			using (Editor ed = new Editor())
			{
				string file = ed.MakePicture("grey.png", 60, 40, Color.FromArgb(100, 100, 100));
				ed.Open(file);
				Release(ed, "brightnessBar", 1800);
				Toolbar(ed, 1);
				// Reading the bytes into a MemoryStream keeps GDI+ from holding the file open, so
				// it can be rewritten or deleted later.
				using (Bitmap saved = new Bitmap(new MemoryStream(File.ReadAllBytes(file))))
					Assert.True(saved.GetPixel(30, 20).R > 110);

				// Save As, after its dialog: the version takes the new name.
				string[] names = { "a.bmp", "a.jpg", "a.png", "a.gif", "a.tif" };
				ImageFormat[] formats = { ImageFormat.Bmp, ImageFormat.Jpeg, ImageFormat.Png, ImageFormat.Gif, ImageFormat.Tiff };
				for (int i = 0; i < names.Length; i++)
				{
					// Stands in for the Save As dialog by setting the target name directly before
					// the save routine.
					ed.Set("OpenedFileName", Path.Combine(ed.Folder, names[i]));
					ed.Call("SavePicture");
					// ImageFormat instances are compared by Guid, because RawFormat is not the
					// same object as the static format.
					using (Image saved = Image.FromStream(new MemoryStream(File.ReadAllBytes(Path.Combine(ed.Folder, names[i])))))
						Assert.Equal(formats[i].Guid, saved.RawFormat.Guid);
				}
			}
		}

		[Fact]
		public void SaveAllWritesEveryVersionAndLeavesTheLastActive()
		{
			using (Editor ed = new Editor())
			{
				string red = ed.MakePicture("red.bmp", 60, 40, Color.Red, null, ImageFormat.Bmp);
				string blue = ed.MakePicture("blue.bmp", 60, 40, Color.Blue, null, ImageFormat.Bmp);
				ed.Open(red);
				ed.Open(blue);
				ed.Set("indexOfBitmapsArray", 0);
				ed.Call("workingPicture_ClickOnIndex", 0);
				// Deleting both files first means their existence afterwards proves Save All wrote
				// them.
				File.Delete(red);
				File.Delete(blue);
				ed.Handler("menuItemSaveAll_Click");
				Assert.True(File.Exists(red) && File.Exists(blue));
				Assert.Equal(1, ed.Active);
				Assert.EndsWith("blue.bmp", ed.Form.Text);
				Bitmap strip = (Bitmap)ed.Get<PictureBox>("workingPicture").Image;
				// Checks the colours at the strip's two ends after Save All.
				Assert.Equal(Color.Red.ToArgb(), strip.GetPixel(strip.Width - 1, strip.Height / 2).ToArgb());
				Assert.Equal(Color.Green.ToArgb(), strip.GetPixel(0, strip.Height / 2).ToArgb());

				// Accept and Save still act on the last version.
				Release(ed, "brightnessBar", 200);
				Toolbar(ed, 3);
				Toolbar(ed, 1);
				using (Bitmap saved = new Bitmap(new MemoryStream(File.ReadAllBytes(blue))))
					Assert.True(saved.GetPixel(30, 20).B < 200);
			}
		}

		[Fact]
		public void DeleteAllEmptiesTheWindowAndSaveThenDoesNothing()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(ed.MakePicture("red.png", 60, 40, Color.Red));
				ed.Handler("menuItemDeleteAll_Click");
				Assert.Equal(0, ed.Versions);
				Assert.Null(ed.Get<PictureBox>("mainPicture").Image);
				Assert.Equal("TorvoTix", ed.Form.Text);
				ed.Set("OpenedFileName", "");
				ed.Handler("menuItemSave_Click");
				// Only the absence of a .bmp file in the scratch folder is checked.
				Assert.Empty(Directory.GetFiles(ed.Folder, "*.bmp"));
			}
		}

		/// <summary>
		/// Builds a 130 by 97 black picture with 2-pixel white stripes every 4 pixels and a 10 by
		/// 10 grey square at (60, 40); the odd sizes don't divide evenly when scaled.
		/// </summary>
		static string Stripes(Editor ed)
		{
			return ed.MakePicture("stripes.png", 130, 97, Color.Black, g =>
			{
				for (int x = 0; x < 130; x += 4) g.FillRectangle(Brushes.White, x, 0, 2, 97);
				g.FillRectangle(Brushes.Gray, 60, 40, 10, 10);
			});
		}

		[Fact]
		public void ScaleShowsCoarseVirtualPixelsAtTheSameSize()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(Stripes(ed));
				// The scale is applied at the original size, so coarser pixels must be filled back
				// up to 130 by 97.
				Release(ed, "trackBarScale", 33);
				Assert.Equal(new Size(130, 97), ed.Picture.Size);
				// At half size the 2-pixel stripes are gone: neighbours agree.
				Assert.Equal(ed.Picture.GetPixel(10, 50), ed.Picture.GetPixel(11, 50));
			}
		}

		[Fact]
		public void WithScaleAndNoiseTheSharpnessStillActs()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(Stripes(ed));
				// Set without a release, the scale takes effect only when the noise release fires
				// the handler.
				ed.Get<TrackBar>("trackBarScale").Value = 5;
				Release(ed, "trackBarNoise", 50);
				// (64, 44) lies inside the grey square, away from the stripe edges.
				Color plain = ed.Picture.GetPixel(64, 44);
				Release(ed, "sharpnessBar", 300);
				Assert.NotEqual(plain, ed.Picture.GetPixel(64, 44));
			}
		}

		[Fact]
		public void StrongBlurSpreadsALineEvenlyToBothSides()
		{
			using (Editor ed = new Editor())
			{
				ed.Open(ed.MakePicture("line.png", 40, 30, Color.Black, g => g.FillRectangle(Brushes.White, 20, 0, 1, 30)));
				// A 1-pixel white line at x = 20 is blurred; equal pixels at distances 1 and 2 on
				// both sides show the kernel is centred on it.
				Release(ed, "sharpnessBar", 500);
				Bitmap p = ed.Picture;
				Assert.True(p.GetPixel(19, 15).R > 0);
				Assert.Equal(p.GetPixel(19, 15), p.GetPixel(21, 15));
				Assert.Equal(p.GetPixel(18, 15), p.GetPixel(22, 15));
			}
		}
	}
}
