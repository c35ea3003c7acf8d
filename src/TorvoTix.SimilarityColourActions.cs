/*
 * Scores how closely the colour histograms of the current selection match stored standard
 * histograms, and applies pixel-level colour actions to a selection. The selection is given as a
 * list of hLine spans (row y, first column b, last column e) over a 3-byte-per-pixel buffer p with
 * row stride wb, stored blue, green, red. colorActionToDo chooses an action from colorAction, and
 * several actions first call averageBrightnessAndStDev, stopping when it finds no pixels.
 * makeFilter pushes channels to black or white using limits from two track bars, and the
 * size-change handler lays out those bars. colorAtPositionInColorBitmap gives the colour of a
 * point inside a triangular colour field.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoTix {
	public partial class TorvoTix : Form {

		/// <summary>
		/// Each histogram is divided by the fields nPointsInSelectionStandard and
		/// nPointsInSelection, not by its own sum. Each bin gives a relative difference (s - c) /
		/// (s + c) in [-1, 1], which is squared and weighted. The score is then tried at three
		/// widths: single bins with a ceiling of 1.0, sums of two neighbouring bins with a ceiling
		/// of 0.9, and sums of three with a ceiling of 0.8. A wider pass runs only when the
		/// narrower score is not above its cut-off. The result is returned as 0 to 100.
		/// </summary>
		private double calculateSimilarityOfTwoHistograms(ref long[] standard, ref long[] compare, int nBins) {
			double scoreByBin = 0.0;
			double scoreByPairs = 0.0;
			double scoreByTriples = 0.0;
			double perPointCompare = 1.0;
			double perPointStandard = 1.0;
			// A non-positive point count on either side gives 0 at once and also prevents the
			// divisions just below.
			if (nPointsInSelectionStandard <= 0 || nPointsInSelection <= 0) {
				return 0.0;
			}
			perPointCompare = 1.0 / nPointsInSelection;
			perPointStandard = 1.0 / nPointsInSelectionStandard;
			double difference = 0.0;
			double sumOfSquares = 0.0;
			double partStandard = 0.0;
			double partCompare = 0.0;
			double countStandard = 0.0;
			double countCompare = 0.0;
			double weight = 0.0;
			double sumOfWeights = 0.0;
			for (int i = 0; i < nBins; i++) {
				countStandard = standard[i];
				countCompare = compare[i];
				partStandard = countStandard * perPointStandard;
				partCompare = countCompare * perPointCompare;
				// When both shares are near zero, the bin counts as no difference. Such a bin also
				// has weight 0, so it adds nothing.
				if (partStandard + partCompare > 0.0000000001) {
					difference = (partStandard - partCompare) / (partStandard + partCompare);
				} else {
					difference = 0.0;
				}
				// Sparse bins count less. For example, counts 2 and 3 give weight 0.5, and any
				// total of 10 or more gives weight 1.
				if (countStandard + countCompare < 10) {
					weight = 0.1 * (countStandard + countCompare);
				} else {
					weight = 1.0;
				}
				sumOfWeights += weight;
				sumOfSquares += weight * difference * difference;
			}
			// sumOfWeights cannot be zero here, because the early return guarantees at least one
			// non-empty bin exists. Squaring the square root gives back the weighted mean, so
			// scoreByBin = 1 - mean. For example, a mean of 0.04 gives 96.
			difference = Math.Sqrt(sumOfSquares / sumOfWeights);
			scoreByBin = 1.0 - difference * difference;
			if (scoreByBin < 0.0) {
				scoreByBin = 0.0;
			}
			// A single-bin score above 0.9 is accepted straight away, so the wider passes are
			// skipped.
			if (scoreByBin > 0.9) {
				return 100.0 * scoreByBin;
			}
			partStandard = 0;
			partCompare = 0;
			sumOfWeights = 0;
			sumOfSquares = 0;
			// Each window is bins i-1 and i, so there are nBins - 1 windows. Merging neighbours
			// forgives a shift of one bin.
			for (int i = 1; i < nBins; i++) {
				countStandard = standard[i];
				countCompare = compare[i];
				countStandard += standard[i - 1];
				countCompare += compare[i - 1];
				partStandard = countStandard * perPointStandard;
				partCompare = countCompare * perPointCompare;
				if (partStandard + partCompare > 0.0000000001) {
					difference = (partStandard - partCompare) / (partStandard + partCompare);
				} else {
					difference = 0.0;
				}
				if (countStandard + countCompare < 10) {
					weight = 0.1 * (countStandard + countCompare);
				} else {
					weight = 1.0;
				}
				sumOfWeights += weight;
				sumOfSquares += weight * difference * difference;
			}
			difference = Math.Sqrt(sumOfSquares / sumOfWeights);
			// Subtracting from 0.9 caps a match found only by pairs at 90.
			scoreByPairs = 0.9 - difference * difference;
			if (scoreByPairs < 0.0) {
				scoreByPairs = 0.0;
			}
			if (scoreByPairs > 0.8) {
				return 100.0 * scoreByPairs;
			}
			partStandard = 0.0;
			partCompare = 0.0;
			sumOfWeights = 0.0;
			sumOfSquares = 0.0;
			// Windows of bins i-2, i-1 and i forgive a shift of up to two bins, and are capped at
			// 80 just below.
			for (int i = 2; i < nBins; i++) {
				countStandard = standard[i];
				countCompare = compare[i];
				countStandard += standard[i - 1];
				countCompare += compare[i - 1];
				countStandard += standard[i - 2];
				countCompare += compare[i - 2];
				partStandard = countStandard * perPointStandard;
				partCompare = countCompare * perPointCompare;
				if (partStandard + partCompare > 0.0000000001) {
					difference = (partStandard - partCompare) / (partStandard + partCompare);
				} else {
					difference = 0.0;
				}
				if (countStandard + countCompare < 10) {
					weight = 0.1 * (countStandard + countCompare);
				} else {
					weight = 1.0;
				}
				sumOfWeights += weight;
				sumOfSquares += weight * difference * difference;
			}
			difference = Math.Sqrt(sumOfSquares / sumOfWeights);
			scoreByTriples = 0.8 - difference * difference;
			if (scoreByTriples < 0.0) {
				scoreByTriples = 0.0;
			}
			// Worked example with 100 points each: the standard is all in bin 5 and the compared
			// histogram all in bin 6. The bin pass gives 0. The pair windows (4,5), (5,6) and
			// (6,7) give squared differences 1, 0 and 1, a mean of 2/3, so the pair score is
			// 0.233. The triple windows give 1, 0, 0 and 1, a mean of 0.5, so the triple score is
			// 0.3. The result is 30.
			return 100.0 * Math.Max(Math.Max(scoreByBin, scoreByPairs), scoreByTriples);
		}

		/// <summary>
		/// With the comparison box unchecked, all six scores are reset to 0 and the list box is
		/// left as it is. Otherwise each channel is compared with its own bin count: 256 for red,
		/// green, blue and brightness, 360 for hue, and 100 for saturation.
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
			// The list is cleared and rebuilt on each call. The format "#0.0" shows one decimal,
			// so 87.24 is shown as "87.2".
			listBoxComparison.Items.Clear();
			if (checkBoxShowComparison.Checked) {
				listBoxComparison.Items.Add("Similarity with standard by:");
				listBoxComparison.Items.Add("Hue = " + similarityHue.ToString("#0.0"));
				listBoxComparison.Items.Add("Brightness = " + similarityBright.ToString("#0.0"));
				listBoxComparison.Items.Add("Saturation = " + similaritySaturation.ToString("#0.0"));
				listBoxComparison.Items.Add("Red = " + similarityRed.ToString("#0.0"));
				listBoxComparison.Items.Add("Green = " + similarityGreen.ToString("#0.0"));
				listBoxComparison.Items.Add("Blue= " + similarityBlue.ToString("#0.0"));
			}
		}

		/// <summary>
		/// Works in place on the spans. Any channel above upperLimit becomes 255 and any channel
		/// below lowerLimit becomes 0. For example, light bar 30 and dark bar 200 give limits 225
		/// and 55, so a channel of 230 becomes 255 and one of 40 becomes 0.
		/// </summary>
		private unsafe void makeFilter(ref ArrayList sl, byte* p, int wb, int w, int h) {
			if (sl.Count <= 0) return;
			// Light bar 0 with dark bar 255 gives limits 255 and 0, which could change nothing, so
			// the spans are not visited.
			if (lightFilterBar.Value == 0 && darkFilterBar.Value == 255) return;
			byte upperLimit = (byte)(0xFF - lightFilterBar.Value);
			byte lowerLimit = (byte)(0xFF - darkFilterBar.Value);
			hLine t = new hLine();
			int count = sl.Count;
			upperLimit = secureByteInterval(upperLimit);
			lowerLimit = secureByteInterval(lowerLimit);
			for (int i = 0; i < count; i++) {
				t = (hLine)sl[i];
				// Processing stops at the first span that lies outside the image. Spans before it
				// have already been changed.
				if (t.y < 0 || t.y >= h || t.b < 0 || t.b >= w || t.e < 0) {
					break;
				}
				if (t.e >= w) {
					return;
				}
				int ny = t.y * wb;
				int jBegin = t.b;
				int jEnd = t.e;
				for (int j = jBegin; j <= jEnd; j++) {
					// Each pixel is three bytes. The row offset comes from the stride wb, not from
					// w.
					int nx = ny + 3 * j;
					if (p[nx] > upperLimit) {
						p[nx] = 0xFF;
					}
					if (p[nx] < lowerLimit) {
						p[nx] = 0x00;
					}
					if (p[nx + 1] > upperLimit) {
						p[nx + 1] = 0xFF;
					}
					if (p[nx + 1] < lowerLimit) {
						p[nx + 1] = 0x00;
					}
					if (p[nx + 2] > upperLimit) {
						p[nx + 2] = 0xFF;
					}
					if (p[nx + 2] < lowerLimit) {
						p[nx + 2] = 0x00;
					}
				}
			}
		}

		/// <summary>
		/// Makes two passes over the in-bounds spans; spans outside the image are skipped, not
		/// treated as a stop. The grey of a pixel is the integer (r + g + b) / 3. aV gets the
		/// truncated mean, and stDev gets the truncated population deviation around that truncated
		/// mean. For example, greys 10, 20 and 40 give a mean of 23, squared deviations 169, 9 and
		/// 289, and a deviation of sqrt(155.7), which truncates to 12. The method returns false
		/// when no pixel is found, and then stDev is left unchanged.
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
					int jBegin = t.b;
					int jEnd = t.e;
					for (int j = jBegin; j <= jEnd; j++) {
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
			// nAv is reset so the second pass counts again and the variance is divided by its own
			// count.
			nAv = 0;
			for (int i = 0; i < count; i++) {
				t = (hLine)sl[i];
				if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
					int ny = t.y * wb;
					int jBegin = t.b;
					int jEnd = t.e;
					for (int j = jBegin; j <= jEnd; j++) {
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
		/// Changes p in place across the selection spans. A colorAction of 0, an empty list, or a
		/// code with no case leaves the pixels unchanged.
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
						// keep 1 leaves a pixel as it is and keep 0 replaces it with selectColor.
						// For example, a bar at 51 gives keep 0.2, so a blue of 100 under a
						// selected blue of 200 becomes 20 + 160 = 180.
						double keep = trackBarTransparent.Value / 255.0;
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y < 0 || t.y >= h || t.b < 0 || t.b >= w || t.e < 0) {
								break;
							}
							if (t.e >= w) {
								return;
							}
							int ib = t.y * wb;
							int jBegin = t.b;
							int jEnd = t.e;
							for (int j = jBegin; j <= jEnd; j++) {
								int nx = ib + 3 * j;
								byte r = p[nx + 2];
								byte g = p[nx + 1];
								byte b = p[nx];
								p[nx] = secureByteInterval((int)(keep * b + (1.0 - keep) * selectColor.B));
								p[nx + 1] = secureByteInterval((int)(keep * g + (1.0 - keep) * selectColor.G));
								p[nx + 2] = secureByteInterval((int)(keep * r + (1.0 - keep) * selectColor.R));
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
							int jBegin = t.b;
							int jEnd = t.e;
							for (int j = jBegin; j <= jEnd; j++) {
								int nx = ib + 3 * j;
								byte r = p[nx + 2];
								byte g = p[nx + 1];
								byte b = p[nx];
								// Integer averaging truncates, so 10, 20 and 31 give grey 20 in
								// all three channels.
								byte grey = secureByteInterval((g + r + b) / 3);
								p[nx] = grey;
								p[nx + 1] = grey;
								p[nx + 2] = grey;
							}
						}
					}
					return;
				case 3: {
						// Recolours the selection by its own brightness, scaled around the
						// selection mean. A pixel at the mean gets exactly selectColor. Each grey
						// level above the mean adds 1/colorBrightness of selectColor. A selectColor with
						// average brightness below 0.5, which means black, gives black everywhere.
						double colorBrightness = (selectColor.R + selectColor.G + selectColor.B) * 0.333333333;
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
							int jBegin = t.b;
							int jEnd = t.e;
							for (int j = jBegin; j <= jEnd; j++) {
								int nx = ny + 3 * j;
								byte b = p[nx];
								byte g = p[nx + 1];
								byte r = p[nx + 2];
								double grey = (r + g + b) / 3.0;
								double factor;
								if (colorBrightness < 0.5) {
									factor = 0;
								} else {
									// Example: selectColor (200, 100, 0) has brightness 100. With
									// a selection mean of 80, a pixel of grey 130 gets factor 1.5,
									// so red is 300 and green is 150 before secureByteInterval.
									factor = 1 + (grey - myAverage) / colorBrightness;
								}
								p[nx] = secureByteInterval((int)(selectColor.B * factor));
								p[nx + 1] = secureByteInterval((int)(selectColor.G * factor));
								p[nx + 2] = secureByteInterval((int)(selectColor.R * factor));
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
							int jBegin = t.b;
							int jEnd = t.e;
							for (int j = jBegin; j <= jEnd; j++) {
								int nx = ib + 3 * j;
								// A white pixel takes selectColor, and darker pixels subtract
								// their distance from white. For example, a selected 200 on a
								// pixel of 100 gives 200 - 155 = 45.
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
							int jBegin = t.b;
							int jEnd = t.e;
							for (int j = jBegin; j <= jEnd; j++) {
								int nx = ib + 3 * j;
								// Adds how far selectColor is from white. A white selectColor
								// leaves the pixel as it is, and a selected 200 on a pixel of 100
								// gives 155.
								p[nx] = secureByteInterval(p[nx] + (0xFF - selectColor.B));
								p[nx + 1] = secureByteInterval(p[nx + 1] + (0xFF - selectColor.G));
								p[nx + 2] = secureByteInterval(p[nx + 2] + (0xFF - selectColor.R));
							}
						}
					}
					return;
				case 10: {
						// The first pass finds the red range over the spans. The threshold is its
						// midpoint, so a range of 40 to 240 gives 140.
						float maxValue = -1000;
						float minValue = 1000;
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y < 0 || t.y >= h || t.b < 0 || t.b >= w || t.e < 0 || t.e >= w) {
								break;
							}
							int ib = t.y * wb;
							int jBegin = t.b;
							int jEnd = t.e;
							for (int j = jBegin; j <= jEnd; j++) {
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
							int jBegin = t.b;
							int jEnd = t.e;
							for (int j = jBegin; j <= jEnd; j++) {
								int nx = ib + 3 * j;
								byte b = p[nx];
								byte g = p[nx + 1];
								byte r = p[nx + 2];
								// Red is replaced by the mean of green and blue, then all three
								// channels are scaled to keep the old grey level. For example, (r
								// 200, g 60, b 40) has grey 100; the new red is 50, the new grey
								// is 50 and the multiplier is 2, giving (100, 120, 80).
								if (r > threshold) {
									int intensity = (r + g + b) / 3;
									int newred = (g + b) / 2;
									int newIntensity = (newred + g + b) / 3;
									double multi;
									// A new grey of 0 means green, blue and the new red are all 0,
									// so the multiplier is left at 1.
									if (newIntensity != 0) {
										multi = (double)intensity / newIntensity;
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
						// First every pixel is brightened by a factor of 1.10. Then the mean and
						// deviation decide a cut-off of mean minus 3 deviations. If the cut-off is
						// below 50, the method stops and only the brightening is kept.
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
								byte r, g, b;
								int ny = t.y * wb;
								int jBegin = t.b;
								int jEnd = t.e;
								for (int j = jBegin; j <= jEnd; j++) {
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
						long myAverage = 0;
						long myStDev = 0;
						long howMany = 0;
						if (!averageBrightnessAndStDev(ref sl, p, wb, w, h, avBright, ref myAverage, ref myStDev, ref howMany)) {
							return;
						}
						double k = 3.0;
						long bound = myAverage - (long)(k * myStDev);
						if (bound < 50) {
							return;
						}
						// The mean and deviation are computed again using only pixels at or above
						// the first cut-off. This gives a second cut-off, and each channel above
						// it becomes 255 and each channel at or below it becomes 0.
						myAverage = 0;
						howMany = 0;
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
								byte r, g, b;
								int ny = t.y * wb;
								int jBegin = t.b;
								int jEnd = t.e;
								for (int j = jBegin; j <= jEnd; j++) {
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
								int jBegin = t.b;
								int jEnd = t.e;
								for (int j = jBegin; j <= jEnd; j++) {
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
						myStDev = (long)(Math.Sqrt(myStDev / (double)(howMany)));
						bound = (long)(myAverage - k * myStDev);
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
								byte r, g, b;
								int ny = t.y * wb;
								int jBegin = t.b;
								int jEnd = t.e;
								for (int j = jBegin; j <= jEnd; j++) {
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
						// Uses the fixed fraction 0.01 and sets itIsSmartEnchantment.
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
						// A mean of 0 would divide by zero in the next line.
						if (myAverage == 0) return;
						// The factor equals 128 / mean, so a mean of 64 gives 2.0. It is applied
						// before a saturation step of 1.2.
						double tempMul = 1.0 + (double)(128 - myAverage) / myAverage;
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
								byte r, g, b;
								int ny = t.y * wb;
								int jBegin = t.b;
								int jEnd = t.e;
								for (int j = jBegin; j <= jEnd; j++) {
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
						// Uses the deviation measured before brightening. A deviation of 20 gives
						// 1.648, and any deviation of 57 or more gives 1.0 or less, which skips
						// the contrast pass.
						tempMul = 1.0 + (256.0 - 4.5 * myStDev) / 256.0;
						if (tempMul <= 1.0) return;
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
								byte r, g, b;
								int ny = t.y * wb;
								int jBegin = t.b;
								int jEnd = t.e;
								for (int j = jBegin; j <= jEnd; j++) {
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
						// Random.Next excludes its upper bound, so each channel moves by a whole
						// number from -175 to 174.
						var rand = new Random();
						int cnoise = 350;
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
								byte r, g, b;
								int ny = t.y * wb;
								int jBegin = t.b;
								int jEnd = t.e;
								for (int j = jBegin; j <= jEnd; j++) {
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
								int jBegin = t.b;
								int jEnd = t.e;
								for (int j = jBegin; j <= jEnd; j++) {
									int nx = ny + 3 * j;
									// The colour comes from undoBitmap for column j and row t.y,
									// once for each pixel.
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
						// The control value is a percentage of 255, so 10 gives a tolerance of
						// 25.5. This is compared with the mean absolute channel difference from
						// color_1.
						double tolerance = 255.0 * (double)numericUpDownFirstColor.Value * 0.01;
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
								int ny = t.y * wb;
								int jBegin = t.b;
								int jEnd = t.e;
								for (int j = jBegin; j <= jEnd; j++) {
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
											// color_1 is subtracted from color_2. For example, a
											// blue 10 above color_1's 100, with color_2 blue 50,
											// becomes 40.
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
						// Equal start and end cursor points give no direction for the gradient, so
						// nothing is painted.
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
						double keep = trackBarTransparent.Value / 255.0;
						for (int i = 0; i < sl.Count; i++) {
							hLine t = (hLine)sl[i];
							if (t.y >= 0 && t.y < h && t.b >= 0 && t.b < w && t.e >= 0 && t.e < w) {
								int ny = t.y * wb;
								int jBegin = t.b;
								int jEnd = t.e;
								for (int j = jBegin; j <= jEnd; j++) {
									int nx = ny + 3 * j;
									double mix = mixtureInColor(start.X, start.Y, finish.X, finish.Y, j, t.y);
									// Style 2 paints only where mix is between 0 and 1. Other
									// styles paint every pixel with mix as returned.
									if (howToDoGradientFillingStyle != 2 || !(mix < 0.0) && !(mix > 1.0)) {
										// mix 0 gives color_1 and mix 1 gives color_2. The result
										// is then blended with the existing pixel by keep, as in
										// case 1.
										double rest = 1.0 - mix;
										int nb = secureByteInterval((int)(mix * b2 + rest * b1));
										int ng = secureByteInterval((int)(mix * g2 + rest * g1));
										int nr = secureByteInterval((int)(mix * r2 + rest * r1));
										byte b = p[nx];
										byte g = p[nx + 1];
										byte r = p[nx + 2];
										p[nx] = secureByteInterval((int)(keep * b + (1.0 - keep) * nb));
										p[nx + 1] = secureByteInterval((int)(keep * g + (1.0 - keep) * ng));
										p[nx + 2] = secureByteInterval((int)(keep * r + (1.0 - keep) * nr));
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
							int jBegin = t.b;
							int jEnd = t.e;
							for (int j = jBegin; j <= jEnd; j++) {
								int nx = ib + 3 * j;
								byte r = p[nx + 2];
								byte g = p[nx + 1];
								byte b = p[nx];
								// Inverted grey: (10, 20, 30) has grey 20 and becomes 235.
								byte grey = secureByteInterval(0xFF - (r + g + b) / 3);
								p[nx] = grey;
								p[nx + 1] = grey;
								p[nx + 2] = grey;
							}
						}
					}
					return;
			}
		}

		/// <summary>
		/// Each bar is as wide as the tab's horizontal midpoint minus 5. The light bar sits at the
		/// tab's left edge and the dark bar at the midpoint. For example, Left 0 and Right 400 give
		/// width 195, with bars at 0 and 200.
		/// </summary>
		private void tabControlsToModify_SizeChanged(object sender, EventArgs e) {
			updatePositionsOfTheControlsInTab();
			darkFilterBar.Size = new Size((int)(0.5 * (tabControlsToModify.Right + tabControlsToModify.Left)) - 5, 45);
			darkFilterBar.Left = (int)(0.5 * (tabControlsToModify.Right + tabControlsToModify.Left));
			lightFilterBar.Size = new Size((int)(0.5 * (tabControlsToModify.Right + tabControlsToModify.Left)) - 5, 45);
			lightFilterBar.Left = tabControlsToModify.Left;
			lightFilterBar.Invalidate();
			darkFilterBar.Invalidate();
		}

		/// <summary>
		/// r, g and b start as selectColor, and the method returns false when the point lies
		/// outside the field. The field runs from marginsY plus heigtOfGreyField down to H -
		/// marginsY. Its half-width narrows from the bottom to the top centre. Example: W 200, H
		/// 200, margins 10 and a grey field of 20 give w 180 and h 160. Row 110 is 80 rows from the
		/// bottom, so the inset is 45 and columns 55 to 145 are inside.
		/// </summary>
		private bool colorAtPositionInColorBitmap(int i, int j, int marginsX, int marginsY, int heigtOfGreyField, int W, int H, ref byte r, ref byte g, ref byte b, int av) {
			r = selectColor.R;
			g = selectColor.G;
			b = selectColor.B;
			if (j > H - marginsY || j < marginsY + heigtOfGreyField) {
				return false;
			}
			int w = W - 2 * marginsX;
			int h = H - 2 * marginsY - heigtOfGreyField;
			int rowFromBottom = H - marginsY - j;
			double halfWidthPerRow = (0.5 * w) / h;
			int inset = (int)(rowFromBottom * halfWidthPerRow);
			int leftEdge = marginsX + inset;
			if (i < leftEdge || i > W - leftEdge) {
				return false;
			}
			// P and R are the bottom corners and Q is the top middle.
			double yP = H - marginsY;
			double yR = yP;
			double xP = marginsY;
			double xR = W - marginsY;
			double yQ = marginsY + heigtOfGreyField;
			double xQ = 0.5 * W;
			double dx = i - marginsX;
			double dy = j - marginsY - heigtOfGreyField;
			// Each length is the distance from a corner to the midpoint of the opposite side,
			// scaled by 0.1. The point's distance to that corner is divided by it.
			double lenPonCir = Math.Sqrt((0.5 * (xR + xQ) - xP) * (0.5 * (xR + xQ) - xP) + (0.5 * (yR + yQ) - yP) * (0.5 * (yR + yQ) - yP));
			double lenQonCir = Math.Sqrt((0.5 * (xR + xP) - xQ) * (0.5 * (xR + xP) - xQ) + (0.5 * (yR + yP) - yQ) * (0.5 * (yR + yP) - yQ));
			double lenRonCir = Math.Sqrt((0.5 * (xP + xQ) - xR) * (0.5 * (xP + xQ) - xR) + (0.5 * (yP + yQ) - yR) * (0.5 * (yP + yQ) - yR));
			lenPonCir *= 0.1;
			lenQonCir *= 0.1;
			lenRonCir *= 0.1;
			double lenPitem = Math.Sqrt((dx - xP) * (dx - xP) + (dy - yP) * (dy - yP));
			double lenQitem = Math.Sqrt((dx - xQ) * (dx - xQ) + (dy - yQ) * (dy - yQ));
			double lenRitem = Math.Sqrt((dx - xR) * (dx - xR) + (dy - yR) * (dy - yR));
			lenPitem /= lenPonCir;
			lenQitem /= lenQonCir;
			lenRitem /= lenRonCir;
			// Three squarings raise each ratio to the eighth power, so the nearest corner's share
			// quickly dominates.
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
			// Each channel is 255 minus av times its corner's share of the sum. Near P, red stays
			// high while green and blue drop, and a larger av darkens the field more.
			r = secureByteInterval((int)(0xFF - av * (lenPitem / sum)));
			g = secureByteInterval((int)(0xFF - av * (lenQitem / sum)));
			b = secureByteInterval((int)(0xFF - av * (lenRitem / sum)));
			return true;
		}
	}
}
