/*
 * Runs the form's scanner dialog against the simulated WIA scanner. The constructor draws a
 * 170x234 page of red, lime, blue and yellow quadrants and names it in WIA_SCANNER_PAGE, so each
 * scan cuts from that page. It also sends saved scans to the test folder and picks the device,
 * which fills the resolution list. Dispose clears the variable and leaves the folder before the
 * editor deletes it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TorvoTix.Tests
{
	/// <summary>
	/// The scanner dialog on the WIA stand-in, with a page of four coloured quadrants on its bed.
	/// </summary>
	public class ScannerTests : IDisposable
	{
		readonly Editor ed = new Editor();
		readonly scanner dialog;
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public ScannerTests()
		{
			// At 50 dpi the bed of 8500 x 11700 thousandths is 425x585 pixels. Each page pixel
			// therefore spans 2.5 draft pixels, and the red quadrant covers draft x below about
			// 212.
			Environment.SetEnvironmentVariable("WIA_SCANNER_PAGE", ed.MakePicture("page.png", 170, 234, Color.Yellow, g =>
			{
				g.FillRectangle(Brushes.Red, 0, 0, 85, 117);
				g.FillRectangle(Brushes.Lime, 85, 0, 85, 117);
				g.FillRectangle(Brushes.Blue, 0, 117, 85, 117);
			}));
			dialog = ed.Get<scanner>("objScanner");
			dialog.currentDirectoryToSaveScanFiles = ed.Folder;
			Call("choseDevice");
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("WIA_SCANNER_PAGE", null);
			// A scan makes its folder the current one; the folder goes with the test.
			Directory.SetCurrentDirectory(Path.GetTempPath());
			ed.Dispose();
		}

		object Call(string name, params object[] args)
		{
			try { return typeof(scanner).GetMethod(name, Any).Invoke(dialog, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		T Get<T>(string name) { return (T)typeof(scanner).GetField(name, Any).GetValue(dialog); }

		/// <summary>
		/// Reading through a memory stream leaves the file unlocked, so the folder can be deleted
		/// when the test ends.
		/// </summary>
		static Bitmap Read(string file) { return new Bitmap(new MemoryStream(File.ReadAllBytes(file))); }

		static void AssertColour(Color expected, Color actual)
		{
			// A margin of 40 per channel leaves room for JPEG coding and nearest-neighbour
			// scaling.
			Assert.True(Math.Abs(expected.R - actual.R) < 40 && Math.Abs(expected.G - actual.G) < 40 && Math.Abs(expected.B - actual.B) < 40,
				expected + " " + actual);
		}

		[Fact]
		public void AScanOfADraggedAreaHasItsSizeAndColours()
		{
			dialog.Show();
			Call("getDraftButton_Click", null, EventArgs.Empty);
			Bitmap draft = Get<Bitmap>("draftBitmap");
			// 425x585 is the whole bed at 50 dpi. Draft point 100,100 falls on page 40,40, which
			// is red, and 300,500 falls on 120,200, which is yellow.
			Assert.Equal(new Size(425, 585), draft.Size);
			AssertColour(Color.Red, draft.GetPixel(100, 100));
			AssertColour(Color.Yellow, draft.GetPixel(300, 500));

			PictureBox box = Get<PictureBox>("draftPictureBox");
			Cursor.Position = box.PointToScreen(new Point(2, 2));
			// Both mouse handlers get null arguments, so the corners of the drag come from the
			// cursor. Ending short of the box centre keeps the area inside the red quadrant.
			Call("draftPictureBox_MouseDown", null, null);
			Cursor.Position = box.PointToScreen(new Point(box.ClientSize.Width / 2 - 4, box.ClientSize.Height / 2 - 4));
			Call("draftPictureBox_MouseUp", null, null);
			draft = Get<Bitmap>("draftBitmap");
			AssertColour(Color.Red, draft.GetPixel(3, 3));
			AssertColour(Color.Red, draft.GetPixel(draft.Width - 3, draft.Height - 3));

			Get<ComboBox>("comboBoxChooseResolution").Text = "100";
			Call("scanButton_Click", null, EventArgs.Empty);
			// Two scans are run: scan_2 is checked, and scan_1 must still exist afterwards.
			Call("scanButton_Click", null, EventArgs.Empty);
			Point p1 = Get<Point>("selectedAreaToScanOnPhysicalBed1"), p2 = Get<Point>("selectedAreaToScanOnPhysicalBed2");
			using (Bitmap scan = Read(Path.Combine(ed.Folder, "scan_2.jpg")))
			{
				// The bed points are in thousandths of an inch, so at 100 dpi the scan is a tenth
				// of their span. Half of the 8500 bed width gives at most 425.
				Assert.Equal(new Size((p2.X - p1.X) / 10, (p2.Y - p1.Y) / 10), scan.Size);
				Assert.InRange(scan.Width, 400, 425);
				AssertColour(Color.Red, scan.GetPixel(scan.Width - 3, scan.Height - 3));
			}
			Assert.True(File.Exists(Path.Combine(ed.Folder, "scan_1.jpg")));
		}

		[Fact]
		public void ARefusedResolutionIsLeftOutAndChoosingAgainGivesTheSameList()
		{
			ComboBox resolutions = Get<ComboBox>("comboBoxChooseResolution");
			Assert.Equal(new[] { 50, 100, 200, 300, 600, 1200 }, resolutions.Items.Cast<int>());
			Assert.Equal(300, resolutions.SelectedItem);
			Call("chooseDevice_Click", null, EventArgs.Empty);
			// Choosing the device again must not append a second copy of the list.
			Assert.Equal(6, resolutions.Items.Count);
			Assert.Equal(300, resolutions.SelectedItem);
			Assert.Equal(50, Get<int>("minAvailiableResolution"));
			Assert.Equal(1200, Get<int>("maxAvailiableResolution"));

			// A scan at a typed resolution that the scanner refuses is told of and saves nothing.
			Call("getDraftButton_Click", null, EventArgs.Empty);
			// 400 is not one of the item's resolutions, so setting it throws a COMException. The
			// dialog is expected to report it in one message box and save no file.
			resolutions.Text = "400";
			Assert.Equal(1, Editor.AnswerMessageBoxes(() => Call("scanButton_Click", null, EventArgs.Empty)));
			Assert.Empty(Directory.GetFiles(ed.Folder, "scan_*"));
		}

		[Fact]
		public void OpenInMainAddsTheScanAsAVersionOfTheMainWindow()
		{
			Get<CheckBox>("checkBoxOpen").Checked = true;
			Call("scanButton_Click", null, EventArgs.Empty);
			Assert.Equal(1, ed.Versions);
			Assert.Equal(Path.Combine(ed.Folder, "scan_1.jpg"), ed.Get<System.Collections.ArrayList>("pathBitmapCadr")[0]);
			// With no dragged area the scan is 425x585, the size of the whole bed at 50 dpi.
			Assert.Equal(new Size(425, 585), ed.Picture.Size);
		}
	}
}
