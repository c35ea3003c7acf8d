using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorvoTix.Tests
{
	/// <summary>
	/// The main form as the program builds it, shown on the display, with its private members
	/// reached by name. Pictures for a test are drawn into a folder of its own.
	/// </summary>
	public class Editor : IDisposable
	{
		public readonly TorvoTix Form = new TorvoTix();
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "torvotix-test-" + Guid.NewGuid().ToString("N"));
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		public Editor()
		{
			Directory.CreateDirectory(Folder);
			Form.Show();
			Application.DoEvents();
		}

		public object Call(string name, params object[] args)
		{
			MethodInfo m = typeof(TorvoTix).GetMethods(Any).Single(x => x.Name == name && x.GetParameters().Length == args.Length);
			try { return m.Invoke(m.IsStatic ? null : Form, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		public void Handler(string name) { Call(name, null, EventArgs.Empty); }

		public T Get<T>(string name) { return (T)typeof(TorvoTix).GetField(name, Any).GetValue(Form); }

		public void Set(string name, object value) { typeof(TorvoTix).GetField(name, Any).SetValue(Form, value); }

		public Bitmap Picture { get { return Get<Bitmap>("initialBitmapRGB24"); } }
		public ArrayList Selection { get { return Get<ArrayList>("selection"); } }
		public int Versions { get { return Get<ArrayList>("undoBitmaps").Count; } }
		public int Active { get { return Get<int>("indexOfBitmapsArray"); } }

		/// <summary>
		/// Writes a picture of the given size, drawn by draw over a background colour.
		/// </summary>
		public string MakePicture(string name, int w, int h, Color background, Action<Graphics> draw = null, ImageFormat format = null)
		{
			string path = Path.Combine(Folder, name);
			using (Bitmap b = new Bitmap(w, h, PixelFormat.Format24bppRgb))
			{
				using (Graphics g = Graphics.FromImage(b))
				{
					g.Clear(background);
					if (draw != null) draw(g);
				}
				b.Save(path, format ?? ImageFormat.Png);
			}
			return path;
		}

		/// <summary>
		/// Opens a file the way File > Open does after its dialog.
		/// </summary>
		public void Open(string path) { Call("openPictureFromFile", path); }

		/// <summary>
		/// A click on the picture at a pixel of it, on the given tab.
		/// </summary>
		public void ClickPicture(int tab, int x, int y)
		{
			Get<TabControl>("tabControlsToModify").SelectedIndex = tab;
			PictureBox p = Get<PictureBox>("mainPicture");
			Cursor.Position = p.PointToScreen(ToControl(x, y));
			Application.DoEvents();
			Call("mainPicture_Click", p, EventArgs.Empty);
		}

		/// <summary>
		/// Runs act and closes each message box that it shows; gives how many there were.
		/// </summary>
		public static int AnswerMessageBoxes(Action act)
		{
			int shown = 0;
			using (Timer timer = new Timer())
			{
				timer.Interval = 100;
				timer.Tick += (sender, e) =>
				{
					foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
					{
						shown++;
						f.Close();
					}
				};
				timer.Start();
				act();
			}
			return shown;
		}

		public Point ToControl(int x, int y)
		{
			Point m = Get<Point>("marginMain");
			double r = Get<double>("ratioMain");
			return new Point(m.X + (int)Math.Ceiling(x / r), m.Y + (int)Math.Ceiling(y / r));
		}

		public bool IsSelected(int x, int y)
		{
			return Selection.Cast<hLine>().Any(l => l.y == y && l.b <= x && x <= l.e);
		}

		public int SelectedCount { get { return Selection.Cast<hLine>().Sum(l => l.e - l.b + 1); } }

		public void Dispose()
		{
			Form.Close();
			Form.Dispose();
			Application.DoEvents();
			try { Directory.Delete(Folder, true); } catch (IOException) { }
		}
	}
}
