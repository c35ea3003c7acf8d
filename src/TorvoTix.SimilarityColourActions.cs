using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoTix {
	public partial class TorvoTix : Form {

		/// <summary>
		/// Scores two histograms on a 0..100 scale. Each bin's counts are first normalised by their
		/// own selection's pixel count, so selections of different sizes can be compared. The score
		/// is 100 minus a weighted mean of the squared relative bin differences. Returns 0 when
		/// either selection holds no points.
		/// </summary>
		private double calculateSimilarityOfTwoHistograms(ref long[] standard, ref long[] compare, int nBins) {
			double d1 = 0.0;
			double d2 = 0.0;
			double d3 = 0.0;
			double d4 = 1.0;
			double d5 = 1.0;
			if (nPointsInSelectionStandard <= 0 || nPointsInSelection <= 0) {
				return 0.0;
			}
			d4 = 1.0 / nPointsInSelection;
			d5 = 1.0 / nPointsInSelectionStandard;
			double d8 = 0.0;
			double d9 = 0.0;
			double d11 = 0.0;
			double d12 = 0.0;
			double d13 = 0.0;
			double d14 = 0.0;
			double d15 = 0.0;
			double d16 = 0.0;
			for (int i = 0; i < nBins; i++) {
				d13 = standard[i];
				d14 = compare[i];
				d11 = d13 * d5;
				d12 = d14 * d4;
				// This guard keeps a bin that is empty in both histograms from dividing by zero.
				// Such a bin gives a difference of 0, which ranges from -1 to 1.
				if (d11 + d12 > 0.0000000001) {
					d8 = (d11 - d12) / (d11 + d12);
				} else {
					d8 = 0.0;
				}
				// Bins whose combined raw count is below 10 get weight 0.1 per count; for example,
				// 4 counts give weight 0.4. Sparse bins therefore move the score less than
				// well-filled ones.
				if (d13 + d14 < 10) {
					d15 = 0.1 * (d13 + d14);
				} else {
					d15 = 1.0;
				}
				d16 += d15;
				d9 += d15 * d8 * d8;
			}
			// d16 cannot be zero here, because the early return guarantees at least one non-empty
			// bin exists. Squaring the square root gives back the weighted mean, so d1 = 1 - mean.
			// For example, a mean of 0.04 gives 96.
			d8 = Math.Sqrt(d9 / d16);
			d1 = 1.0 - d8 * d8;
			if (d1 < 0.0) {
				d1 = 0.0;
			}
			// A score above 90 at full resolution is taken as final. Otherwise the comparison is
			// repeated on coarser bins, with a lower ceiling each time.
			if (d1 > 0.9) {
				return 100.0 * d1;
			}
			d11 = 0;
			d12 = 0;
			d16 = 0;
			d9 = 0;
			// Second pass: each bin is summed with its left neighbour, which tolerates shifts of
			// one bin. The result is capped at 0.9, so this pass alone can score at most 90.
			for (int i = 1; i < nBins; i++) {
				d13 = standard[i];
				d14 = compare[i];
				d13 += standard[i - 1];
				d14 += compare[i - 1];
				d11 = d13 * d5;
				d12 = d14 * d4;
				if (d11 + d12 > 0.0000000001) {
					d8 = (d11 - d12) / (d11 + d12);
				} else {
					d8 = 0.0;
				}
				if (d13 + d14 < 10) {
					d15 = 0.1 * (d13 + d14);
				} else {
					d15 = 1.0;
				}
				d16 += d15;
				d9 += d15 * d8 * d8;
			}
			d8 = Math.Sqrt(d9 / d16);
			d2 = 0.9 - d8 * d8;
			if (d2 < 0.0) {
				d2 = 0.0;
			}
			// A coarse score above 80 is accepted without running the third pass.
			if (d2 > 0.8) {
				return 100.0 * d2;
			}
			d11 = 0.0;
			d12 = 0.0;
			d16 = 0.0;
			d9 = 0.0;
			// Third pass: windows of three consecutive bins, capped at 0.8. The final score is the
			// best of the three passes, so coarser matching can only raise the result.
			for (int i = 2; i < nBins; i++) {
				d13 = standard[i];
				d14 = compare[i];
				d13 += standard[i - 1];
				d14 += compare[i - 1];
				d13 += standard[i - 2];
				d14 += compare[i - 2];
				d11 = d13 * d5;
				d12 = d14 * d4;
				if (d11 + d12 > 0.0000000001) {
					d8 = (d11 - d12) / (d11 + d12);
				} else {
					d8 = 0.0;
				}
				if (d13 + d14 < 10) {
					d15 = 0.1 * (d13 + d14);
				} else {
					d15 = 1.0;
				}
				d16 += d15;
				d9 += d15 * d8 * d8;
			}
			d8 = Math.Sqrt(d9 / d16);
			d3 = 0.8 - d8 * d8;
			if (d3 < 0.0) {
				d3 = 0.0;
			}
			d1 = Math.Max(Math.Max(d1, d2), d3);
			return 100.0 * d1;
		}

		/// <summary>
		/// Fills the six similarity fields and lists them in the comparison list box. When
		/// comparison is off, all scores are zeroed and the list box is left as it is. The bin
		/// counts 256, 360 and 100 must match the lengths of the distribution arrays passed in.
		/// </summary>
		private void calculateSimilarityWithStandardInSelectedArea() {
			if (!checkBoxShowComparison.Checked) {
				similarityRed = 0.0;
				similarityGreen = 0.0;
				similarityBlue = 0.0;
				similarityBright = 0.0;
				similarityHue = 0.0;
				similaritySaturation = 0.0;
				return;
			}
			similarityRed = calculateSimilarityOfTwoHistograms(ref redDistrStandard, ref redDistr, 256);
			similarityGreen = calculateSimilarityOfTwoHistograms(ref greenDistrStandard, ref greenDistr, 256);
			similarityBlue = calculateSimilarityOfTwoHistograms(ref blueDistrStandard, ref blueDistr, 256);
			similarityHue = calculateSimilarityOfTwoHistograms(ref hueDistrStandard, ref hueDistr, 360);
			similarityBright = calculateSimilarityOfTwoHistograms(ref brightDistrStandard, ref brightDistr, 256);
			similaritySaturation = calculateSimilarityOfTwoHistograms(ref saturationDistrStandard, ref saturationDistr, 100);
			listBoxComparison.Items.Clear();
			if (checkBoxShowComparison.Checked) {
				string str = "Similarity with standard by:";
				listBoxComparison.Items.Add(str);
				str = "Hue = " + similarityHue.ToString("#0.0");
				listBoxComparison.Items.Add(str);
				str = "Brightness = " + similarityBright.ToString("#0.0");
				listBoxComparison.Items.Add(str);
				str = "Saturation = " + similaritySaturation.ToString("#0.0");
				listBoxComparison.Items.Add(str);
				str = "Red = " + similarityRed.ToString("#0.0");
				listBoxComparison.Items.Add(str);
				str = "Green = " + similarityGreen.ToString("#0.0");
				listBoxComparison.Items.Add(str);
				str = "Blue= " + similarityBlue.ToString("#0.0");
				listBoxComparison.Items.Add(str);
			}
		}

		/// <summary>
		/// Clips every channel inside the selection. Values above 255 minus the light slider become
		/// 255, and values below 255 minus the dark slider become 0. With the sliders at 0 and 255,
		/// nothing would change, so the pixel pass is skipped.
		/// </summary>
		private unsafe void makeFilter(ref ArrayList sl, byte* p, int wb, int w, int h) {
			if (sl.Count <= 0) return;
			if (lightFilterBar.Value == 0 && darkFilterBar.Value == 255) return;
			byte b1 = 0xFF;
			byte b2 = 0x00;
			b1 = (byte)(0xFF - lightFilterBar.Value);
			b2 = (byte)(0xFF - darkFilterBar.Value);
			hLine t = new hLine();
			int num = sl.Count;
			b1 = secureByteInterval(b1);
			b2 = secureByteInterval(b2);
			for (int i = 0; i < num; i++) {
				t = (hLine)sl[i];
				// Pixels are 3 bytes, stored B, G, R, and rows are wb bytes apart. A line lying
				// out of bounds stops processing of all later lines. A line whose end is past the
				// width returns from the method.
				if (t.y < 0 || t.y >= h || t.b < 0 || t.b >= w || t.e < 0) {
					break;
				}
				if (t.e >= w) {
					return;
				}
				int ny = t.y * wb;
				int point2 = t.b;
				int point3 = t.e;
				for (int j = point2; j <= point3; j++) {
					int nx = ny + 3 * j;
					if (p[nx] > b1) {
						p[nx] = 0xFF;
					}
					if (p[nx] < b2) {
						p[nx] = 0x00;
					}
					if (p[nx + 1] > b1) {
						p[nx + 1] = 0xFF;
					}
					if (p[nx + 1] < b2) {
						p[nx + 1] = 0x00;
					}
					if (p[nx + 2] > b1) {
						p[nx + 2] = 0xFF;
					}
					if (p[nx + 2] < b2) {
						p[nx + 2] = 0x00;
					}
				}
			}
		}

		/// <summary>
		/// Computes the integer mean grey level of the selection, (r+g+b)/3 per pixel, and the
		/// population standard deviation around that truncated mean. Returns false when no line
		/// lies fully inside the bitmap; aV and stDev are then left as they were. avBright is not
		/// used.
		/// </summary>
		private unsafe bool averageBrightnessAndStDev(ref ArrayList sl, byte* p, int wb, int w, int h, double avBright, ref long aV, ref long stDev, ref long nAv) {
			aV = 0;
			nAv = 0;
			byte r, g, b;
			long av;
			hLine t = new hLine();
			int count = sl.Count;
			for (int i = 0; i < count; i++) {
				t = (hLine)sl[i];
				if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
					int ny = t.y * wb;
					int point2 = t.b;
					int point3 = t.e;
					for (int j = point2; j <= point3; j++) {
						int nx = ny + 3 * j;
						b = p[nx];
						g = p[nx + 1];
						r = p[nx + 2];
						av = (r + g + b) / 3;
						aV += av;
						nAv++;
					}
				}
			}
			if (nAv != 0) {
				aV = (long)(aV / (double)(nAv));
			} else {
				return false;
			}
			stDev = 0;
			nAv = 0;
			for (int i = 0; i < count; i++) {
				t = (hLine)sl[i];
				if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
					int ny = t.y * wb;
					int point2 = t.b;
					int point3 = t.e;
					for (int j = point2; j <= point3; j++) {
						int nx = ny + 3 * j;
						b = p[nx];
						g = p[nx + 1];
						r = p[nx + 2];
						av = (r + g + b) / 3;
						stDev += (aV - av) * (aV - av);
						nAv++;
					}
				}
			}
			if (nAv != 0) {
				stDev = (long)(Math.Sqrt(stDev / (double)(nAv)));
			} else {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Applies the effect chosen by colorAction to the selected lines, in place on a 24-bit BGR
		/// buffer. Action 0, or an empty selection, leaves the image unchanged.
		/// </summary>
		private unsafe void colorActionToDo(ref ArrayList sl, byte* p, int wb, int w, int h, double avBright) {
			if (colorAction == 0) {
				return;
			}
			if (sl.Count <= 0) {
				return;
			}
			switch(colorAction) {
				case 1: {
						// Blends each pixel with selectColor. A slider value of 255 keeps the
						// original pixel and 0 replaces it fully. For example, 128 gives about 50%
						// of each.
						double d1 = trackBarTransparent.Value / 255.0;
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y < 0 || t.y >= h || t.b < 0 || t.b >= w || t.e < 0) {
								break;
							}
							if (t.e >= w) {
								return;
							}
							int ib = t.y * wb;
							int point2 = t.b;
							int point3 = t.e;
							for (int j = point2; j <= point3; j++) {
								int nx = ib + 3 * j;
								byte r = p[nx + 2];
								byte g = p[nx + 1];
								byte b = p[nx];
								p[nx] = secureByteInterval((int)(d1 * b + (1.0 - d1) * selectColor.B));
								p[nx + 1] = secureByteInterval((int)(d1 * g + (1.0 - d1) * selectColor.G));
								p[nx + 2] = secureByteInterval((int)(d1 * r + (1.0 - d1) * selectColor.R));
							}
						}
					}
					return;
				case 2: {
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y < 0 || t.y >= h || t.b < 0 || t.b >= w || t.e < 0) {
								break;
							}
							if (t.e >= w) {
								return;
							}
							int ib = t.y * wb;
							int point2 = t.b;
							int point3 = t.e;
							for (int j = point2; j <= point3; j++) {
								int nx = ib + 3 * j;
								byte r = p[nx + 2];
								byte g = p[nx + 1];
								byte b = p[nx];
								int ny = secureByteInterval((g + r + b) / 3);
								p[nx] = (byte)ny;
								p[nx + 1] = (byte)ny;
								p[nx + 2] = (byte)ny;
							}
						}
					}
					return;
				case 3: {
						// Recolours the selection by its own brightness, scaled around the
						// selection mean. A pixel at the mean gets exactly selectColor. Each grey
						// level above the mean adds 1/d1 of selectColor. A selectColor with
						// average brightness below 0.5, which means black, gives black everywhere.
						double d1 = (selectColor.R + selectColor.G + selectColor.B) * 0.333333333;
						long myAverage = 0;
						long myStDev = 0;
						long howMany = 0;
						if (!averageBrightnessAndStDev(ref sl, p, wb, w, h, avBright, ref myAverage, ref myStDev, ref howMany)) {
							return;
						}
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y < 0 || t.y >= h || t.b < 0 || t.b >= w || t.e < 0) {
								break;
							}
							if (t.e >= w) {
								return;
							}
							int ny = t.y * wb;
							int point2 = t.b;
							int point3 = t.e;
							for (int j = point2; j <= point3; j++) {
								int nx = ny + 3 * j;
								byte b = p[nx];
								byte g = p[nx + 1];
								byte r = p[nx + 2];
								double d2 = (r + g + b) / 3.0;
								double d3;
								if (d1 < 0.5) {
									d3 = 0;
								} else {
									d3 = 1 + (d2 - myAverage) / (double)(d1);
								}
								p[nx] = secureByteInterval((int)(selectColor.B * d3));
								p[nx + 1] = secureByteInterval((int)(selectColor.G * d3));
								p[nx + 2] = secureByteInterval((int)(selectColor.R * d3));
							}
						}
					}
					return;
				case 4: {
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y < 0 || t.y >= h || t.b < 0 || t.b >= w || t.e < 0) {
								break;
							}
							if (t.e >= w) {
								return;
							}
							int ib = t.y * wb;
							int point2 = t.b;
							int point3 = t.e;
							for (int j = point2; j <= point3; j++) {
								int nx = ib + 3 * j;
								// Darkens by the inverse of selectColor: each channel becomes
								// selectColor - (255 - value). With white, the image is unchanged.
								p[nx] = secureByteInterval(selectColor.B - (0xFF - p[nx]));
								p[nx + 1] = secureByteInterval(selectColor.G - (0xFF - p[nx + 1]));
								p[nx + 2] = secureByteInterval(selectColor.R - (0xFF - p[nx + 2]));
							}
						}
					}
					return;
				case 5: {
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y < 0 || t.y >= h || t.b < 0 || t.b >= w || t.e < 0) {
								break;
							}
							if (t.e >= w) {
								return;
							}
							int ib = t.y * wb;
							int point2 = t.b;
							int point3 = t.e;
							for (int j = point2; j <= point3; j++) {
								int nx = ib + 3 * j;
								// Brightens by the inverse of selectColor: each channel gains 255
								// - selectColor. With white, the image is unchanged.
								p[nx] = secureByteInterval(p[nx] + (0xFF - selectColor.B));
								p[nx + 1] = secureByteInterval(p[nx + 1] + (0xFF - selectColor.G));
								p[nx + 2] = secureByteInterval(p[nx + 2] + (0xFF - selectColor.R));
							}
						}
					}
					return;
				case 10: {
						// Finds the red range of the selection. Pixels whose red lies above the
						// midpoint get red replaced by the mean of green and blue. All three
						// channels are then rescaled so the pixel keeps its original grey level.
						float maxValue = -1000;
						float minValue = 1000;
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y < 0 || t.y >= h || t.b < 0 || t.b >= w || t.e < 0 || t.e >= w) {
								break;
							}
							int ib = t.y * wb;
							int point2 = t.b;
							int point3 = t.e;
							for (int j = point2; j <= point3; j++) {
								int nx = ib + 3 * j;
								byte b = p[nx];
								byte g = p[nx + 1];
								byte r = p[nx + 2];
								if (r > maxValue) {
									maxValue = r;
								}
								if (r < minValue) {
									minValue = r;
								}
							}
						}
						float threshold = (float)(maxValue - 0.5 * (maxValue - minValue));
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y < 0 || t.y >= h || t.b < 0 || t.b >= w || t.e < 0) {
								break;
							}
							if (t.e >= w) {
								return;
							}
							int ib = t.y * wb;
							int point2 = t.b;
							int point3 = t.e;
							for (int j = point2; j <= point3; j++) {
								int nx = ib + 3 * j;
								byte b = p[nx];
								byte g = p[nx + 1];
								byte r = p[nx + 2];
								if (r > threshold) {
									int intensity = (r + g + b) / 3;
									int newred = (g + b) / 2;
									int temp = (newred + g + b) / 3;
									double multi;
									if (temp != 0) {
										multi = (double)intensity / temp;
									} else {
										multi = 1;
									}
									p[nx] = secureByteInterval((int)(b * multi));
									p[nx + 1] = secureByteInterval((int)(g * multi));
									p[nx + 2] = secureByteInterval((int)(newred * multi));
								}
							}
						}
					}
					return;
				case 11: {
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
								byte r, g, b;
								int ny = t.y * wb;
								int point2 = t.b;
								int point3 = t.e;
								for (int j = point2; j <= point3; j++) {
									int nx = ny + 3 * j;
									b = p[nx];
									g = p[nx + 1];
									r = p[nx + 2];
									makeBrighter(ref r, ref g, ref b, 1.10);
									p[nx] = b;
									p[nx + 1] = g;
									p[nx + 2] = r;
								}
							}
						}
						// The mean and deviation are measured after the 10% brightening. Pixels
						// darker than mean - 3*stdev are dropped as outliers. If that bound falls
						// below 50, the effect stops after the brightening.
						long myAverage = 0;
						long myStDev = 0;
						long howMany = 0;
						if (!averageBrightnessAndStDev(ref sl, p, wb, w, h, avBright, ref myAverage, ref myStDev, ref howMany)) {
							return;
						}
						double k = 3.0;
						long bound = 0;
						bound = myAverage - (long)(k * myStDev);
						if (bound < 50) {
							return;
						}
						myAverage = 0;
						howMany = 0;
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
								byte r, g, b;
								int ny = t.y * wb;
								int point2 = t.b;
								int point3 = t.e;
								for (int j = point2; j <= point3; j++) {
									int nx = ny + 3 * j;
									b = p[nx];
									g = p[nx + 1];
									r = p[nx + 2];
									long sr = (r + g + b) / 3;
									if (sr >= bound) {
										myAverage += sr;
										howMany++;
									}
								}
							}
						}
						if (howMany == 0) {
							return;
						}
						myAverage = (long)(myAverage / (double)(howMany));
						myStDev = 0;
						// howMany counts again for this pass, so the divisor is the number of
						// counted pixels.
						howMany = 0;
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
								byte r, g, b;
								int ny = t.y * wb;
								int point2 = t.b;
								int point3 = t.e;
								for (int j = point2; j <= point3; j++) {
									int nx = ny + 3 * j;
									b = p[nx];
									g = p[nx + 1];
									r = p[nx + 2];
									long sr = (r + g + b) / 3;
									if (sr >= bound) {
										myStDev += (myAverage - sr) * (myAverage - sr);
										howMany++;
									}
								}
							}
						}
						if (howMany == 0) {
							return;
						}
						// Every channel becomes a hard 0 or 255, depending on whether it lies
						// above the refined bound.
						myStDev = (long)(Math.Sqrt(myStDev / (double)(howMany)));
						bound = (long)(myAverage - k * myStDev);
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
								byte r, g, b;
								int ny = t.y * wb;
								int point2 = t.b;
								int point3 = t.e;
								for (int j = point2; j <= point3; j++) {
									int nx = ny + 3 * j;
									b = p[nx];
									g = p[nx + 1];
									r = p[nx + 2];
									if (b > bound) {
										p[nx] = 0xFF;
									} else {
										p[nx] = 0;
									}
									if (g > bound) {
										p[nx + 1] = 0xFF;
									} else {
										p[nx + 1] = 0;
									}
									if (r > bound) {
										p[nx + 2] = 0xFF;
									} else {
										p[nx + 2] = 0;
									}
								}
							}
						}
					}
					return;
				case 14: {
						makeLightnessDistributionBroader(ref sl, p, wb, w, h, 0.01);
						itIsSmartEnchantment = true;
					}
					return;
				case 12: {
						long myAverage = 0;
						long myStDev = 0;
						long howMany = 0;
						if (!averageBrightnessAndStDev(ref sl, p, wb, w, h, avBright, ref myAverage, ref myStDev, ref howMany)) {
							return;
						}
						if (myAverage == 0) return;
						// This factor scales the mean grey to 128; for example, a mean of 64 gives
						// 2.0. Saturation is then raised by 1.2.
						double tempMul = 1.0 + (double)(128 - myAverage) / myAverage;
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
								byte r, g, b;
								int ny = t.y * wb;
								int point2 = t.b;
								int point3 = t.e;
								for (int j = point2; j <= point3; j++) {
									int nx = ny + 3 * j;
									b = p[nx];
									g = p[nx + 1];
									r = p[nx + 2];
									makeBrighter(ref r, ref g, ref b, tempMul);
									makeSaturate(ref r, ref g, ref b, 1.2);
									p[nx] = b;
									p[nx + 1] = g;
									p[nx + 2] = r;
								}
							}
						}
						// Contrast around 128 is raised only when the deviation is below about 57
						// (256/4.5). For example, a deviation of 20 gives 1 + 166/256, about 1.65.
						tempMul = 1.0 + (256.0 - 4.5 * myStDev) / 256.0;
						if (tempMul <= 1.0) return;
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
								byte r, g, b;
								int ny = t.y * wb;
								int point2 = t.b;
								int point3 = t.e;
								for (int j = point2; j <= point3; j++) {
									int nx = ny + 3 * j;
									b = p[nx];
									g = p[nx + 1];
									r = p[nx + 2];
									makeContraster(ref r, ref g, ref b, tempMul, 128);
									p[nx] = b;
									p[nx + 1] = g;
									p[nx + 2] = r;
								}
							}
						}
					}
					return;
				case 15: {
						var rand = new Random();
						// Adds independent uniform noise from -175 to +174 to each channel,
						// clipped to 0..255. A new Random is seeded on every call.
						int cnoise = 350;
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
								byte r, g, b;
								int ny = t.y * wb;
								int point2 = t.b;
								int point3 = t.e;
								for (int j = point2; j <= point3; j++) {
									int nx = ny + 3 * j;
									b = p[nx];
									g = p[nx + 1];
									r = p[nx + 2];
									p[nx] = secureByteInterval(b - cnoise / 2 + rand.Next(0, cnoise));
									p[nx + 1] = secureByteInterval(g - cnoise / 2 + rand.Next(0, cnoise));
									p[nx + 2] = secureByteInterval(r - cnoise / 2 + rand.Next(0, cnoise));
								}
							}
						}
					}
					return;
				case 25: {
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
								int ny = t.y * wb;
								int point2 = t.b;
								int point3 = t.e;
								for (int j = point2; j <= point3; j++) {
									int nx = ny + 3 * j;
									// Samples undoBitmap rather than p, so averages come from the
									// unmodified image and are not affected by pixels already
									// rewritten in this pass.
									var cl = averageColorOfPointInsideSelection(ref undoBitmap, ref sl, j, t.y);
									p[nx] = secureByteInterval(cl.B);
									p[nx + 1] = secureByteInterval(cl.G);
									p[nx + 2] = secureByteInterval(cl.R);
								}
							}
						}
					}
					return;
				case 31: {
						int r1 = color_1.BackColor.R;
						int g1 = color_1.BackColor.G;
						int b1 = color_1.BackColor.B;
						int r2 = color_2.BackColor.R;
						int g2 = color_2.BackColor.G;
						int b2 = color_2.BackColor.B;
						// The tolerance is a percentage of 255, compared with the mean absolute
						// channel difference from colour 1. For example, 10% matches pixels within
						// 25.5 on average.
						double tolerance = 255.0 * (double)numericUpDownFirstColor.Value * 0.01;
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
								int ny = t.y * wb;
								int point2 = t.b;
								int point3 = t.e;
								for (int j = point2; j <= point3; j++) {
									int nx = ny + 3 * j;
									int dr = p[nx + 2] - r1;
									int dg = p[nx + 1] - g1;
									int db = p[nx] - b1;
									double diff = 0.333333 * (Math.Abs(dr) + Math.Abs(dg) + Math.Abs(db));
									if (diff <= tolerance) {
										if (twoColorsFill) {
											p[nx] = secureByteInterval(b2);
											p[nx + 1] = secureByteInterval(g2);
											p[nx + 2] = secureByteInterval(r2);
										} else {
											// Without twoColorsFill, the pixel's offset from
											// colour 1 is carried over, mirrored, onto colour 2,
											// so texture is kept.
											p[nx] = secureByteInterval(b2 - db);
											p[nx + 1] = secureByteInterval(g2 - dg);
											p[nx + 2] = secureByteInterval(r2 - dr);
										}
									}
								}
							}
						}
					}
					return;
				case 32: {
						// A zero-length vector gives no gradient direction, so nothing is drawn.
						if (cursorVectorStart == cursorVectorFinish) {
							return;
						}
						int r1 = color_1.BackColor.R;
						int g1 = color_1.BackColor.G;
						int b1 = color_1.BackColor.B;
						int r2 = color_2.BackColor.R;
						int g2 = color_2.BackColor.G;
						int b2 = color_2.BackColor.B;
						Point start = positionInBitmap(cursorVectorStart, mainPicture.Size, initialBitmapRGB24.Size, marginMain, ratioMain);
						Point finish = positionInBitmap(cursorVectorFinish, mainPicture.Size, initialBitmapRGB24.Size, marginMain, ratioMain);
						double d1 = trackBarTransparent.Value / 255.0;
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
								int ny = t.y * wb;
								int point2 = t.b;
								int point3 = t.e;
								for (int j = point2; j <= point3; j++) {
									int nx = ny + 3 * j;
									double mix = mixtureInColor(start.X, start.Y, finish.X, finish.Y, j, t.y);
									// Style 2 paints only pixels whose mix lies between 0 and 1,
									// that is, between the projected start and finish. Other
									// styles extrapolate, and the clamp to 0..255 limits the
									// result.
									if (howToDoGradientFillingStyle != 2 || !(mix < 0.0) && !(mix > 1.0)) {
										double rest = 1.0 - mix;
										int nb = secureByteInterval((int)(mix * b2 + rest * b1));
										int ng = secureByteInterval((int)(mix * g2 + rest * g1));
										int nr = secureByteInterval((int)(mix * r2 + rest * r1));
										byte b = p[nx];
										byte g = p[nx + 1];
										byte r = p[nx + 2];
										p[nx] = secureByteInterval((int)(d1 * b + (1.0 - d1) * nb));
										p[nx + 1] = secureByteInterval((int)(d1 * g + (1.0 - d1) * ng));
										p[nx + 2] = secureByteInterval((int)(d1 * r + (1.0 - d1) * nr));
									}
								}
							}
						}
					}
					return;
				case 51: {
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y < 0 || t.y >= h || t.b < 0 || t.b >= w || t.e < 0) {
								break;
							}
							if (t.e >= w) {
								return;
							}
							int ib = t.y * wb;
							int point2 = t.b;
							int point3 = t.e;
							for (int j = point2; j <= point3; j++) {
								int nx = ib + 3 * j;
								byte r = p[nx + 2];
								byte g = p[nx + 1];
								byte b = p[nx];
								// Negative greyscale: each pixel becomes 255 minus its grey level.
								int ny = secureByteInterval(0xFF - (r + g + b) / 3);
								p[nx] = (byte)ny;
								p[nx + 1] = (byte)ny;
								p[nx + 2] = (byte)ny;
							}
						}
					}
					return;
			}
		}

		private void tabControlsToModify_SizeChanged(object sender, EventArgs e) {
			updatePositionsOfTheControlsInTab();
			darkFilterBar.Size = new Size((int)(0.5 * (tabControlsToModify.Right + tabControlsToModify.Left)) - 5, 45);
			darkFilterBar.Left = (int)(0.5 * (tabControlsToModify.Right + tabControlsToModify.Left));
			lightFilterBar.Size = new Size((int)(0.5 * (tabControlsToModify.Right + tabControlsToModify.Left)) - 5, 45);
			lightFilterBar.Left = tabControlsToModify.Left;
			lightFilterBar.Invalidate();
			darkFilterBar.Invalidate();
		}

		private bool colorAtPositionInColorBitmap(int i, int j, int marginsX, int marginsY, int heigtOfGreyField, int W, int H, ref byte r, ref byte g, ref byte b, int av) {
			r = selectColor.R;
			g = selectColor.G;
			b = selectColor.B;
			// Returns false, with the colour left at selectColor, when the point lies outside the
			// triangular colour field below the grey strip. The field narrows towards the top; its
			// peak is centred at W/2.
			if (j > H - marginsY || j < marginsY + heigtOfGreyField) {
				return false;
			}
			int w = W - 2 * marginsX;
			int h = H - 2 * marginsY - heigtOfGreyField;
			int b1 = H - marginsY - j;
			w = W - 2 * marginsX;
			h = H - 2 * marginsY - heigtOfGreyField;
			double a1 = (0.5 * w) / h;
			int peakX = (int)(b1 * a1);
			int point1X = marginsX + peakX;
			if (i < point1X || i > W - point1X) {
				return false;
			}
			double d3 = H - marginsY;
			double d5 = d3;
			double d1 = marginsY;
			double d8 = W - marginsY;
			double d2 = marginsY + heigtOfGreyField;
			double d4 = 0.5 * W;
			double dx = i - marginsX;
			double dy = j - marginsY - heigtOfGreyField;
			double lenPonCir = Math.Sqrt((0.5 * (d8 + d4) - d1) * (0.5 * (d8 + d4) - d1) + (0.5 * (d5 + d2) - d3) * (0.5 * (d5 + d2) - d3));
			double lenQonCir = Math.Sqrt((0.5 * (d8 + d1) - d4) * (0.5 * (d8 + d1) - d4) + (0.5 * (d5 + d3) - d2) * (0.5 * (d5 + d3) - d2));
			double lenRonCir = Math.Sqrt((0.5 * (d1 + d4) - d8) * (0.5 * (d1 + d4) - d8) + (0.5 * (d3 + d2) - d5) * (0.5 * (d3 + d2) - d5));
			// Each of the three distances is divided by a tenth of a reference length and raised
			// to the 8th power by three squarings. Each corner's weight therefore falls off
			// sharply away from it. A channel is reduced by av times that corner's share of the
			// sum of the three.
			lenPonCir *= 0.1;
			lenQonCir *= 0.1;
			lenRonCir *= 0.1;
			double lenPitem = Math.Sqrt((dx - d1) * (dx - d1) + (dy - d3) * (dy - d3));
			double lenQitem = Math.Sqrt((dx - d4) * (dx - d4) + (dy - d2) * (dy - d2));
			double lenRitem = Math.Sqrt((dx - d8) * (dx - d8) + (dy - d5) * (dy - d5));
			lenPitem /= (double)(lenPonCir);
			lenQitem /= (double)(lenQonCir);
			lenRitem /= (double)(lenRonCir);
			lenPitem *= lenPitem;
			lenQitem *= lenQitem;
			lenRitem *= lenRitem;
			lenPitem *= lenPitem;
			lenQitem *= lenQitem;
			lenRitem *= lenRitem;
			lenPitem *= lenPitem;
			lenQitem *= lenQitem;
			lenRitem *= lenRitem;
			double sum = (lenPitem + lenQitem + lenRitem);
			r = secureByteInterval((int)(0xFF - av * (lenPitem / sum)));
			g = secureByteInterval((int)(0xFF - av * (lenQitem / sum)));
			b = secureByteInterval((int)(0xFF - av * (lenRitem / sum)));
			return true;
		}
	}
}
