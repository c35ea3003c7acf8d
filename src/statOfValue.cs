using System;

namespace TorvoTix
{
	/// <summary>
	/// Binned distribution of values in [min, max]: nBins equal bins, values outside the range
	/// counted in the first or last bin.
	/// </summary>
	public class statOfValue
	{
		private double min, max, binWidth, sum;
		private long[] bins;
		private long count;

		public statOfValue(double min, double max, int nBins, ref bool thereAreMore)
		{
			this.min = min;
			this.max = max;
			bins = new long[nBins];
			binWidth = (max - min) / nBins;
			// Nothing has been added yet, so no value lies beyond the range.
			thereAreMore = false;
		}

		public void addValue(double v)
		{
			int i = (int)((v - min) / binWidth);
			if (i < 0) i = 0;
			if (i >= bins.Length) i = bins.Length - 1;
			bins[i]++;
			sum += v;
			count++;
		}

		public double Avr()
		{
			return count > 0 ? sum / count : 0;
		}

		/// <summary>
		/// The value below which the given part of the added values lies.
		/// </summary>
		public double valueWhenPartOfPointAreLess(double part)
		{
			long limit = (long)(part * count), n = 0;
			for (int i = 0; i < bins.Length; i++)
			{
				n += bins[i];
				if (n > limit) return min + i * binWidth;
			}
			return max;
		}

		/// <summary>
		/// The value above which the given part of the added values lies.
		/// </summary>
		public double valueWhenPartOfPointAreMore(double part)
		{
			long limit = (long)(part * count), n = 0;
			for (int i = bins.Length - 1; i >= 0; i--)
			{
				n += bins[i];
				if (n > limit) return min + (i + 1) * binWidth;
			}
			return min;
		}
	}
}
