// Stand-in for the Windows Image Acquisition (WIA) library and its scanner device: one
// simulated flatbed scanner, with only the types and members that src/scanner.cs uses.
// The page lying on the bed is the image file named by the environment variable
// WIA_SCANNER_PAGE, stretched over the whole bed; without it the page is plain white.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace WIA
{
	public enum WiaDeviceType { UnspecifiedDeviceType = 0 }

	public class Property
	{
		private object value;
		private Func<object, bool> accept;

		internal Property(string name, object value, Func<object, bool> accept)
		{
			Name = name;
			this.value = value;
			this.accept = accept;
		}

		public string Name { get; private set; }

		public object get_Value() { return value; }

		/// <summary>
		/// Throws, as the device does, for a value it does not support.
		/// </summary>
		public void set_Value(ref object newValue)
		{
			if (accept == null || !accept(newValue))
				throw new COMException("The device does not accept " + Name + " = " + newValue, unchecked((int)0x80070057));
			value = newValue;
		}

		internal void force(object newValue) { value = newValue; }
	}

	public class Properties : IEnumerable
	{
		private ArrayList list = new ArrayList();

		internal Property Add(string name, object value, Func<object, bool> accept)
		{
			Property p = new Property(name, value, accept);
			list.Add(p);
			return p;
		}

		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	/// <summary>
	/// The flatbed: resolutions in dpi, start positions and extents in pixels at that resolution.
	/// </summary>
	public class Item
	{
		internal static readonly int[] supportedResolutions = { 50, 100, 200, 300, 600, 1200 };
		internal const int bedWidth = 8500, bedHeight = 11700;
		private Property hRes, vRes, xStart, yStart, xExtent, yExtent;

		internal Item()
		{
			Properties = new Properties();
			hRes = Properties.Add("Horizontal Resolution", 100, v => setResolution(v, true));
			vRes = Properties.Add("Vertical Resolution", 100, v => setResolution(v, false));
			xStart = Properties.Add("Horizontal Start Position", 0, v => setStart(v, xExtent, pixels(bedWidth, hRes)));
			yStart = Properties.Add("Vertical Start Position", 0, v => setStart(v, yExtent, pixels(bedHeight, vRes)));
			xExtent = Properties.Add("Horizontal Extent", pixels(bedWidth, hRes), v => fits(xStart, (int)v, pixels(bedWidth, hRes)));
			yExtent = Properties.Add("Vertical Extent", pixels(bedHeight, vRes), v => fits(yStart, (int)v, pixels(bedHeight, vRes)));
		}

		public Properties Properties { get; private set; }

		private static int value(Property p) { return (int)p.get_Value(); }

		private static int pixels(int thousandths, Property resolution) { return thousandths * value(resolution) / 1000; }

		private static bool fits(Property start, int extent, int bedPixels) { return extent >= 1 && value(start) + extent <= bedPixels; }

		// A new resolution puts the area back to the whole bed at that resolution.
		private bool setResolution(object v, bool horizontal)
		{
			if (!(v is int) || Array.IndexOf(supportedResolutions, (int)v) < 0) return false;
			(horizontal ? xStart : yStart).force(0);
			(horizontal ? xExtent : yExtent).force((horizontal ? bedWidth : bedHeight) * (int)v / 1000);
			return true;
		}

		// A start inside the bed; the extent shrinks to what is left of the bed after it.
		private bool setStart(object v, Property extent, int bedPixels)
		{
			if (!(v is int) || (int)v < 0 || (int)v >= bedPixels) return false;
			extent.force(Math.Min(value(extent), bedPixels - (int)v));
			return true;
		}

		/// <summary>
		/// Cuts the set area out of the page at the set resolution.
		/// </summary>
		internal Bitmap scan()
		{
			int w = value(xExtent), h = value(yExtent);
			Bitmap result = new Bitmap(w, h, PixelFormat.Format24bppRgb);
			using (Graphics g = Graphics.FromImage(result))
			{
				string pageFile = Environment.GetEnvironmentVariable("WIA_SCANNER_PAGE");
				if (string.IsNullOrEmpty(pageFile))
				{
					g.Clear(Color.White);
					return result;
				}
				using (Bitmap page = new Bitmap(pageFile))
				{
					double kx = (double)page.Width * 1000 / bedWidth / value(hRes);
					double ky = (double)page.Height * 1000 / bedHeight / value(vRes);
					// The area of the page, in whole page pixels, stretched over the scan.
					Rectangle area = Rectangle.FromLTRB((int)(value(xStart) * kx), (int)(value(yStart) * ky),
						(int)Math.Ceiling((value(xStart) + w) * kx), (int)Math.Ceiling((value(yStart) + h) * ky));
					area.Intersect(new Rectangle(0, 0, page.Width, page.Height));
					g.InterpolationMode = InterpolationMode.NearestNeighbor;
					g.PixelOffsetMode = PixelOffsetMode.Half;
					using (Bitmap part = page.Clone(area, page.PixelFormat))
						g.DrawImage(part, new Rectangle(0, 0, w, h));
				}
			}
			return result;
		}
	}

	public class Items
	{
		private Item flatbed = new Item();

		/// <summary>1-based, as in the library.</summary>
		public Item this[int index]
		{
			get
			{
				if (index != 1) throw new ArgumentOutOfRangeException("index");
				return flatbed;
			}
		}
	}

	public class Device
	{
		internal Device()
		{
			Properties = new Properties();
			Properties.Add("Description", "Simulated flatbed scanner", null);
			Properties.Add("Horizontal Optical Resolution", 1200, null);
			Properties.Add("Vertical Optical Resolution", 1200, null);
			Properties.Add("Horizontal Bed Size", Item.bedWidth, null);
			Properties.Add("Vertical Bed Size", Item.bedHeight, null);
			Items = new Items();
		}

		internal static readonly Device theScanner = new Device();

		public string DeviceID { get { return "{6BDD1FC6-810F-11D0-BEC7-08002BE2092F}\\0000"; } }
		public Properties Properties { get; private set; }
		public Items Items { get; private set; }
	}

	public class DeviceInfo
	{
		public string DeviceID { get { return Device.theScanner.DeviceID; } }
		public Properties Properties { get { return Device.theScanner.Properties; } }
		public Device Connect() { return Device.theScanner; }
	}

	public interface DeviceManager
	{
		DeviceInfo[] DeviceInfos { get; }
	}

	public class DeviceManagerClass : DeviceManager
	{
		public DeviceInfo[] DeviceInfos { get { return new DeviceInfo[] { new DeviceInfo() }; } }
	}

	public class Vector
	{
		public object BinaryData { get; internal set; }
	}

	public class ImageFile
	{
		public Vector FileData { get; internal set; }
	}

	public class CommonDialogClass
	{
		/// <summary>
		/// There is one device, so it is returned without a dialog.
		/// </summary>
		public Device ShowSelectDevice(WiaDeviceType deviceType, bool alwaysSelectDevice, bool cancelError)
		{
			return Device.theScanner;
		}

		/// <summary>
		/// Scans the item's area and returns it as JPEG data.
		/// </summary>
		public object ShowTransfer(Item item, string formatID, bool cancelError)
		{
			using (Bitmap scan = item.scan())
			using (MemoryStream stream = new MemoryStream())
			{
				scan.Save(stream, ImageFormat.Jpeg);
				return new ImageFile { FileData = new Vector { BinaryData = stream.ToArray() } };
			}
		}
	}
}
