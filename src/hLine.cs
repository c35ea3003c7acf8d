using System;
using System.Collections;
using System.Drawing;

namespace TorvoTix
{
	/// <summary>
	/// Tests whether a pixel belongs to the area being selected.
	/// </summary>
	public delegate bool isPointBelongToArea(ref Bitmap b, Point iP);
	/// <summary>
	/// Tests a pixel against the area and against its neighbour pP that was accepted just before.
	/// </summary>
	public delegate bool isPointBelongToAreaJump(ref Bitmap b, Point iP, Point pP);

	public enum TypeOfColorDistribution { hue, brightness, saturation, red, green, blue }

	public enum TabControlsState { color_selection = 3 }

	/// <summary>
	/// One run of a selection: row y, columns b..e inclusive. It is a value type, so every Add
	/// into an ArrayList stores a copy.
	/// </summary>
	public struct hLine
	{
		public int y;
		public int b;
		public int e;

		/// <summary>
		/// Last column of the stretch, starting at b, that lies on the border of the selection:
		/// b itself, then each next pixel while the row above or the row below does not cover it.
		/// sel must be sorted by compareLines and i must be this run's index in it.
		/// </summary>
		public int farthestRight(int i, ref ArrayList sel)
		{
			int x = b;
			while (x < e && !isCoveredAboveAndBelow(x + 1, i, ref sel)) x++;
			return x;
		}

		/// <summary>
		/// First column of the stretch, ending at e, that lies on the border of the selection.
		/// </summary>
		public int farthestLeft(int i, ref ArrayList sel)
		{
			int x = e;
			while (x > b && !isCoveredAboveAndBelow(x - 1, i, ref sel)) x--;
			return x;
		}

		private bool isCoveredAboveAndBelow(int x, int i, ref ArrayList sel)
		{
			return isCoveredOnRow(x, y - 1, i, -1, ref sel) && isCoveredOnRow(x, y + 1, i, 1, ref sel);
		}

		// Walks from run i in direction step while the runs are on this row or on row r.
		private static bool isCoveredOnRow(int x, int r, int i, int step, ref ArrayList sel)
		{
			for (int m = i + step; m >= 0 && m < sel.Count; m += step)
			{
				hLine l = (hLine)sel[m];
				if (l.y != r && l.y != r - step) return false;
				if (l.y == r && x >= l.b && x <= l.e) return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Orders runs by row, then by first column.
	/// </summary>
	public class compareLines : IComparer
	{
		public int Compare(object x, object y)
		{
			hLine l1 = (hLine)x, l2 = (hLine)y;
			if (l1.y != l2.y) return l1.y.CompareTo(l2.y);
			return l1.b.CompareTo(l2.b);
		}
	}
}
