/*
 * Builds a strip that shows every frame side by side, saves frames to disk, and runs a pixel
 * adjustment pipeline over a selection. updateSituationAtWorkingBitmaps scales the frames in
 * undoBitmaps to one shared height and places them into undoWorkingBitmap through insertOneCadr.
 * markActiveBitmapInArray then copies that strip into workingBitmap and draws green borders around
 * the frames and a red border around the frame at indexOfBitmapsArray. SavePicture runs the active
 * frame through transformSelectionInBitmapDependOnSituation into initialBitmapRGB24 and writes the
 * result in the format chosen by the file extension; Save As and Save All set OpenedFileName
 * before calling it. The transform works on locked 24bpp pixel data, with the selection held as a
 * list of horizontal runs (hLine y, b, e), and it switches to a downscaled variant whenever
 * trackBarScale is above zero.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Windows.Forms;
using WIA;

namespace TorvoTix
{
	public partial class TorvoTix : System.Windows.Forms.Form 
	{
		/// <summary>
		/// Sizes the strip in one of three ways. If the tallest frame and the summed widths both
		/// fit, the strip is 1:1. If only the width is too large, everything is scaled by the width
		/// ratio. If the height is too large, each frame is scaled to the picture height and the
		/// scaled widths are summed. Example: frames of 400x300 and 200x300 in a 300x100 picture
		/// give 1+133+66 = 200, so the strip is 200x100.
		/// </summary>
		private void updateSituationAtWorkingBitmaps()
		{
			// The count is refreshed from undoBitmaps, because the loops below and
			// markActiveBitmapInArray use the stored field.
			numberOfBitmapsInArray = undoBitmaps.Count;

			// With no frames, the display is updated with a null bitmap, which empties the strip.
			if (numberOfBitmapsInArray <= 0)
			{
				workingBitmap = null; 
				updateWorkingPictureDemoOrNot(ref workingBitmap); 
				return; 
			}

			// An active index outside the frame range leaves the previous strip and workingBitmap
			// unchanged.
			if (
				numberOfBitmapsInArray > 0 &&
				indexOfBitmapsArray >= 0 && 
				indexOfBitmapsArray < numberOfBitmapsInArray)
			{
			}
			else
			{
				return; 
			}
			Size wholeSizeCadrs = new Size(0,0);
 
			int hMax;
			int wSum; 
			int hMax2; 
			int wMax; 
			int h; 
			int w; 
			// Frame 0 seeds the running totals so the loop can start at 1: wSum is the total width
			// and hMax2 is the tallest height.
			h = ((Bitmap)undoBitmaps[0]).Height;
			w = ((Bitmap)undoBitmaps[0]).Width;
			wSum = w; 
			hMax = h;
			hMax2 = h; 
			wMax = w;
			for (int i=1; i<undoBitmaps.Count; i++)
			{
				h = ((Bitmap)undoBitmaps[i]).Height;
				w = ((Bitmap)undoBitmaps[i]).Width;
				wSum += w; 
				if (hMax2 < h)
					hMax2 = h; 
				if (wMax < w)
					wMax = w; 
			}
			hMax = hMax2; 

			double zoomTemp; 
			int wSum2;

			// Cases are tested in order. A frame taller than the picture always takes the third
			// branch, whatever the total width is.
			if (hMax <= workingPicture.Height && wSum <= workingPicture.Width)
			{
				zoomTemp = 1;
				wholeSizeCadrs = new Size(wSum, hMax);  
			}
			else
			if (hMax <= workingPicture.Height && wSum > workingPicture.Width)
			{
				// Example: total width 800 and height 100 in a 400x300 picture give zoomTemp 0.5
				// and a 400x50 strip.
				zoomTemp = (double)workingPicture.Width / wSum;
				wholeSizeCadrs = new Size((int)(wSum * zoomTemp), (int)(hMax * zoomTemp));  
			}
			else
			if (hMax > workingPicture.Height)
			{ 
				wSum2 = 1;
				for (int i=0; i<undoBitmaps.Count; i++)
				{
					h = ((Bitmap)undoBitmaps[i]).Height;
					w = ((Bitmap)undoBitmaps[i]).Width;
					// Each frame gets its own factor that fits its height to the picture, so
					// frames of different heights end up equally tall.
					zoomTemp = (double)workingPicture.Height / h;
					wSum2 += (int)(w * zoomTemp);
				}
				if (wSum2 > workingPicture.Width)
				{
					zoomTemp = (double)workingPicture.Width / wSum2;
					hMax = workingPicture.Width;
					wholeSizeCadrs = new Size(hMax, (int)(workingPicture.Height * zoomTemp));  
				}
				else
				{
					wholeSizeCadrs = new Size(wSum2, workingPicture.Height);  
				}
			}
			// Truncation can leave a zero dimension; returning here keeps the old
			// undoWorkingBitmap and skips the allocation.
			if (wholeSizeCadrs.Width <= 0 || wholeSizeCadrs.Height <= 0)
				return; 
			// The previous strip is disposed before it is replaced, so its GDI+ bitmap is
			// released.
			if (undoWorkingBitmap != null)
				undoWorkingBitmap.Dispose(); 
			undoWorkingBitmap = new Bitmap(wholeSizeCadrs.Width, wholeSizeCadrs.Height, PixelFormat.Format24bppRgb);  

			int prevOfset = 0; 
			double zoom;
			// prevOfset is a byte offset into each strip row: 3 bytes per 24bpp pixel times the
			// frame's scaled width. Example: a 400x300 frame in a strip 100 high has zoom 3 and
			// scaled width 133, so the next frame starts 399 bytes to the right.
			for (int i=0; i<numberOfBitmapsInArray; i++)
			{
				wCadr = ((Bitmap)undoBitmaps[i]).Width;
				zoom = (double)((Bitmap)undoBitmaps[i]).Height/wholeSizeCadrs.Height;
				// insertOneCadr computes the same scaled width from the same height ratio, so
				// consecutive frames meet without a gap.
				insertOneCadr(ref undoWorkingBitmap, i, prevOfset);
				prevOfset+=3*(int)(wCadr/zoom);
			} 

			markActiveBitmapInArray(); 

			updateWorkingPictureDemoOrNot(ref workingBitmap); 
		}
		
		/// <summary>
		/// Requires undoWorkingBitmap to have been built by updateSituationAtWorkingBitmaps.
		/// Borders are drawn into a fresh copy, so the strip itself never collects markings.
		/// </summary>
		private void markActiveBitmapInArray()
		{
			if (numberOfBitmapsInArray <= 0)
				return; 

			if (indexOfBitmapsArray >= 0 && 
				indexOfBitmapsArray < numberOfBitmapsInArray)
			{
			}
			else
			{
				return; 
			}
			// Cloning keeps undoWorkingBitmap unmarked. Redrawing after the active index changes
			// then only needs this method, not a full rebuild of the strip.
			if (workingBitmap != null)
				workingBitmap.Dispose(); 
			workingBitmap =	undoWorkingBitmap.Clone(
				new Rectangle(0, 0, undoWorkingBitmap.Width, undoWorkingBitmap.Height), undoWorkingBitmap.PixelFormat);


			// The index is checked against isFromOtheBitmap's own count, because that list is
			// sized separately from undoBitmaps.
			if (isFromOtheBitmap.Count > 0 && indexOfBitmapsArray >= 0 && indexOfBitmapsArray < isFromOtheBitmap.Count)
				linkLabelPutSelectionImageBack.Enabled = (bool)isFromOtheBitmap[indexOfBitmapsArray];

			Color colorActive = Color.Red;
			Color colorNotActive = Color.Green;
			int i; 

			int hMax = workingBitmap.Height-1;
			int wSum = workingBitmap.Width; 
			int wSumMax = wSum; 
			
			int wSum2 = 0;
			int wSumLeft = 0; 
			int wSumRight = 0; 
			int wLeftActive = 0; 
			int wRightActive = 0; 
			
			// The top and bottom rows of the whole strip are painted green first, including any
			// width the frames do not cover.
			for (i=0; i<wSum; i++)
			{
				workingBitmap.SetPixel(i, 0, colorNotActive);
				workingBitmap.SetPixel(i, hMax, colorNotActive); 
			}

			int h; 
			int w; 
			double zoomTemp;
			// Frame edges are recomputed from the clone's height the same way the strip was built,
			// and clamped to the strip width. Each right edge becomes the next frame's left edge,
			// so neighbouring frames share one border column.
			for (int j=0; j<undoBitmaps.Count; j++)
			{
				h = ((Bitmap)undoBitmaps[j]).Height;
				w = ((Bitmap)undoBitmaps[j]).Width;
				zoomTemp = (double)workingBitmap.Height / h;
				wSum2 += (int)(w * zoomTemp);
				if (wSum2 > wSumMax)
					wSum2 = wSumMax; 
				wSumRight = wSum2-1;
				if (wSumRight < 0)
					wSumRight = 0; 
				// The active frame's columns are only recorded here; its red border is drawn after
				// every green one.
				if (j == indexOfBitmapsArray)
				{
					wLeftActive = wSumLeft; 
					wRightActive = wSumRight; 
				}
				for (i=0; i<=hMax; i++)
				{
					workingBitmap.SetPixel(wSumLeft, i, colorNotActive); 
					workingBitmap.SetPixel(wSumRight, i, colorNotActive); 
				}
				for (i=wSumLeft; i<=wSumRight; i++)
				{
					workingBitmap.SetPixel(i, 0, colorNotActive);
					workingBitmap.SetPixel(i, hMax, colorNotActive); 
				}
				wSumLeft = wSumRight; 
			}


			// Red is painted last so it overwrites the green on the columns shared with
			// neighbouring frames.
			for (i=0; i<=hMax; i++)
			{
				workingBitmap.SetPixel(wLeftActive, i, colorActive); 
				workingBitmap.SetPixel(wRightActive, i, colorActive); 
			}
			for (i=wLeftActive; i<=wRightActive; i++)
			{
				workingBitmap.SetPixel(i, 0, colorActive);
				workingBitmap.SetPixel(i, hMax, colorActive); 
			}
		}



		/// <summary>
		/// Copies frame iOfCadr into the bitmap passed in, starting at byte offset prevOfset, using
		/// nearest-neighbour sampling. zoom is the source height divided by the target height, and
		/// both rows and columns are sampled with it. Example: source height 300 and target height
		/// 100 give zoom 3, so target row 10 reads source row 30 and target column 5 reads source
		/// column 15.
		/// </summary>
		private unsafe void insertOneCadr(ref Bitmap workingBitmap, int iOfCadr, int prevOfset)
		{
			int wCadr = ((Bitmap)undoBitmaps[iOfCadr]).Width;
			int hCadr = ((Bitmap)undoBitmaps[iOfCadr]).Height;

			// Both bitmaps are locked for raw pointer access. They are unlocked at the end
			// whichever format branch runs.
			BitmapData tempBitmapDataUndo = ((Bitmap)undoBitmaps[iOfCadr]).LockBits(
				new Rectangle(0, 0, wCadr, hCadr), ImageLockMode.ReadWrite, ((Bitmap)undoBitmaps[iOfCadr]).PixelFormat);
			BitmapData workingBitmapData = workingBitmap.LockBits(
				new Rectangle(0, 0, workingBitmap.Width, workingBitmap.Height), ImageLockMode.ReadWrite, workingBitmap.PixelFormat);

			int workingBitmapByteStride = workingBitmapData.Stride;  
			int tempBitmapByteStrideUndo = tempBitmapDataUndo.Stride;  
			int cntByteUndo;
			int cntByteWorking; 
			int iUndo;
			int iWorking;

			// Only 24bpp frames are copied. For any other format, the target region stays as it
			// was.
			if (((Bitmap)undoBitmaps[iOfCadr]).PixelFormat.Equals(PixelFormat.Format24bppRgb)
				&&
				((Bitmap)undoBitmaps[iOfCadr]).PixelFormat.Equals(PixelFormat.Format24bppRgb))
			{
				IntPtr unmanagedPointerWorking = workingBitmapData.Scan0;  
				IntPtr unmanagedPointerUndo = tempBitmapDataUndo.Scan0;  
				byte* bytePointerWorking = (byte*)(void*)unmanagedPointerWorking;  
				byte* bytePointerUndo = (byte*)(void*)unmanagedPointerUndo;

				int wWorking = workingBitmap.Width;
				int hWorking = workingBitmap.Height;
				int wUndo = wCadr;
				int hUndo = hCadr;

				double zoom = (double)hUndo /hWorking; 

				// The scaled width in pixels uses the same formula as the caller's offset step.
				int zoomInside = (int)((double)((Bitmap)undoBitmaps[iOfCadr]).Width / zoom); 
				int iiWorkingInt;
				int jjjWorkingInt;

				cntByteUndo = 0;

				for (int i=0; i<hWorking; i++)
				{
					// Target rows that map past the source height are skipped, which keeps the
					// source pointer inside the frame.
					iiWorkingInt = (int)(zoom*i); 
					if (iiWorkingInt < 0 || iiWorkingInt >= hUndo)
						continue; 

					iWorking = i*workingBitmapByteStride + prevOfset;
					iUndo = iiWorkingInt*tempBitmapByteStrideUndo; 

					for (int jj=0; jj<zoomInside; jj++)
					{
						// prevOfset/3 turns the byte offset back into a pixel column, so columns
						// past the strip's right edge are dropped.
						if (prevOfset/3 + jj >= wWorking)
							break; 

						cntByteWorking = iWorking + jj*3; 

						jjjWorkingInt = (int)(zoom*jj);
						if (jjjWorkingInt < 0 || jjjWorkingInt >= wCadr)
							continue; 

						cntByteUndo = iUndo + 3*(jjjWorkingInt);
						bytePointerWorking[cntByteWorking]  =   bytePointerUndo[cntByteUndo];  
						bytePointerWorking[cntByteWorking+1]  = bytePointerUndo[cntByteUndo+1];   
						bytePointerWorking[cntByteWorking+2]  = bytePointerUndo[cntByteUndo+2];   
					}
				} 
			}
			workingBitmap.UnlockBits(workingBitmapData);
			((Bitmap)undoBitmaps[iOfCadr]).UnlockBits(tempBitmapDataUndo);
		}


		//***************************************************************
		// Saves the active frame into the file it belongs to, in the format
		// given by the file extension.
		private void SavePicture()
		{
			// The extension is the text after the last dot, and it must be at most four
			// characters. Example: "a.jpeg" has 5 characters from the dot onward and passes, while
			// a five-letter extension returns without saving.
			if (OpenedFileName == "" )
				return;

			// Any open myStream is closed before the file is written.
			if(myStream!=null)
				myStream.Close() ;


			String strGeneralExt; 
			int dotIndex = OpenedFileName.LastIndexOf(".");
			if (dotIndex < 0)
				return;
			int strLen = OpenedFileName.Length; 
			if (strLen - dotIndex > 5)
				return;
			strGeneralExt = OpenedFileName.Substring(dotIndex+1,strLen-dotIndex-1);
			strGeneralExt = strGeneralExt.ToLower();

			numberOfBitmapsInArray = undoBitmaps.Count;

			if (numberOfBitmapsInArray <= 0)
				return;

			if (indexOfBitmapsArray < 0 || indexOfBitmapsArray >= numberOfBitmapsInArray)
				return;
			
			// The file receives the active frame after every current adjustment has been applied
			// within the selection, not the raw frame.
			undoBitmap = (Bitmap)undoBitmaps[indexOfBitmapsArray]; 
			transformSelectionInBitmapDependOnSituation(ref undoBitmap, ref initialBitmapRGB24, ref selection);

			// Each recognised extension saves and then calls openBitmap. An unrecognised extension
			// writes nothing.
			if (strGeneralExt.Equals("bmp"))
			{
				initialBitmapRGB24.Save(OpenedFileName, ImageFormat.Bmp);
				openBitmap();
				return;
			}
			if (strGeneralExt.Equals("jpg") ||
				strGeneralExt.Equals("jpeg") ||
				strGeneralExt.Equals("jpe") ||
				strGeneralExt.Equals("jfif"))
			{
				initialBitmapRGB24.Save(OpenedFileName, ImageFormat.Jpeg);
				openBitmap();
				return;
			}
			if (strGeneralExt.Equals("gif"))
			{
				initialBitmapRGB24.Save(OpenedFileName, ImageFormat.Gif);
				openBitmap();
				return;
			}
			if (strGeneralExt.Equals("tif") ||
				strGeneralExt.Equals("tiff"))
			{
				initialBitmapRGB24.Save(OpenedFileName, ImageFormat.Tiff);
				openBitmap();
				return;
			}
			if (strGeneralExt.Equals("emf"))
			{
				initialBitmapRGB24.Save(OpenedFileName, ImageFormat.Emf);
				openBitmap();
				return;
			}
			if (strGeneralExt.Equals("exf") ||
				strGeneralExt.Equals("exif"))
			{
				initialBitmapRGB24.Save(OpenedFileName, ImageFormat.Exif);
				openBitmap();
				return;
			}
			if (strGeneralExt.Equals("png"))
			{
				initialBitmapRGB24.Save(OpenedFileName, ImageFormat.Png);
				openBitmap();
				return;
			}				
			if (strGeneralExt.Equals("wmf"))
			{
				initialBitmapRGB24.Save(OpenedFileName, ImageFormat.Wmf);
				openBitmap();
				return;
			}				
		} 
		//***************************************************************
		// Displays a file dialog so the user can save the active frame
		// under a new name.
		private void SavePictureAs()
		{

			// Uses the count stored by earlier calls; it is not refreshed here.
			if (numberOfBitmapsInArray <= 0)
				return;
			OpenFileDialog s = new OpenFileDialog();
			s.InitialDirectory = directory;
			s.DefaultExt = ""; 
			s.Title = "Save image file";
			// Turning off CheckFileExists lets the user type a name that does not exist yet.
			s.CheckFileExists = false;

			s.Filter = 
				"Bitmap |*.bmp"+
				"|JPG |*.jpg;*.jpeg;*.jpe;*.jfif"+
				"|TIFF|*.tif;*.tiff;" +
				"|GIF |*.gif" + 
				"|PNG |*.png" +
				"|EMF |*.emf" + 
				"|Exif|*.exf" + 
				"|All files |*.*";

			s.FilterIndex = 0; 

			if (OpenedFileName == "")
			{
				s.FileName = "";
			}
			else
			{
				s.FileName = OpenedFileName; 
			}
			// On OK, the chosen path replaces the active frame's entry in pathBitmapCadr.
			// SavePicture then chooses the format from the new extension.
			if(s.ShowDialog() == DialogResult.OK)
			{
				OpenedFileName = s.FileName;
				pathBitmapCadr[indexOfBitmapsArray] = OpenedFileName;  
				// directory keeps everything up to and including the last separator. With no
				// separator, LastIndexOf returns -1 and directory becomes an empty string.
				directory = OpenedFileName.Substring(0, OpenedFileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar)+1);
				this.Text = "TorvoTix - " + OpenedFileName; 
				SavePicture();
			}
		}
		private void menuItemOpen_Click(object sender, System.EventArgs e)
		{
			openPicture();
		}
		//***************************************************************
		// Deletes all frames and pictures.
		private void DeleteAll()
		{
			// The lists are emptied before updateSituationAtWorkingBitmaps runs, so it sees zero
			// frames and clears the strip display.
			undoBitmaps.RemoveRange(0, undoBitmaps.Count); 
			pathBitmapCadr.RemoveRange(0, pathBitmapCadr.Count); 
			this.Text = "TorvoTix";
			workingBitmap = null; 
			undoBitmap = null;
			initialBitmapRGB24 = null;
			mainPictureBitmap = null;
			mainPicture.Image = null; 
			tempToShowSelection = null;

			updateSituationAtWorkingBitmaps(); 
			if(myStream!=null)
				myStream.Close() ;
			pictureIsOpen = false;

			this.Invalidate(); 
		}
		//***************************************************************
		// Calls de delete Function
		private void menuItemDeleteAll_Click(object sender, System.EventArgs e)
		{
			DeleteAll();	
		}

		
		private void mainPicture_SizeChanged(object sender, System.EventArgs e)
		{
			// The opened picture is refitted into the resized control with its aspect ratio kept,
			// and the main view is then refreshed.
			if (pictureIsOpen)
			{
				if (initialBitmapRGB24.Height > 0 && initialBitmapRGB24.Width > 0)
				{
					insertWithTheSameRatio(ref initialBitmapRGB24, ref mainPictureBitmap, mainPicture.Size, ref marginMain, ref ratioMain); 
					updateMainPictureDemoOrNot(ref mainPictureBitmap); 
				}
			}
		}
		
		private void menuItemSave_Click(object sender, System.EventArgs e)
		{
			// Without a file name there is nowhere to save, so the click does nothing.
			if (OpenedFileName != "")
			{
				SavePicture();
			}
		}
		private void menuItemSaveAs_Click(object sender, System.EventArgs e)
		{
			SavePictureAs();
		}

		/// <summary>
		/// Saves every frame to its own path, then makes the last frame active, as a click on its
		/// thumbnail does.
		/// </summary>
		public void SaveAll_do()
		{
			// OpenedFileName and indexOfBitmapsArray are overwritten for each frame, because
			// SavePicture reads both. Afterwards OpenedFileName holds the last frame's path.
			if (numberOfBitmapsInArray <= 0)
				return;
			indexOfBitmapsArray = 0;
			while (indexOfBitmapsArray < numberOfBitmapsInArray)
			{
				OpenedFileName = (string)pathBitmapCadr[indexOfBitmapsArray];

				SavePicture();
				indexOfBitmapsArray++; 
			}
			indexOfBitmapsArray = numberOfBitmapsInArray - 1;
			workingPicture_ClickOnIndex(indexOfBitmapsArray);
		}
		
		private void menuItemSaveAll_Click(object sender, System.EventArgs e)
		{
			// Repeats the steps of SaveAll_do inline: each frame is saved to its own path, and
			// then the last frame is made active.
			if (numberOfBitmapsInArray <= 0)
				return;
			indexOfBitmapsArray = 0;
			while (indexOfBitmapsArray < numberOfBitmapsInArray)
			{
				OpenedFileName = (string)pathBitmapCadr[indexOfBitmapsArray];

				SavePicture();
				indexOfBitmapsArray++; 
			}
			indexOfBitmapsArray = numberOfBitmapsInArray - 1;
			workingPicture_ClickOnIndex(indexOfBitmapsArray);
		}
		/// <summary>
		/// Dispatches on the button's image index, 0 to 6. Any other index does nothing. popUpClick
		/// is cleared before any action runs.
		/// </summary>
		private void toolBarMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{ 
			popUpClick = false;	// not a popUp
			switch (e.Button.ImageIndex)
			{
				case 0:
					openPicture();
					break; 
				case 1:
					SavePicture();
					break; 
				case 2:
					SavePictureAs();
					break; 
				
				case 3:
					AcceptToMain();
					break; 
				case 4:
					AcceptToMainPlus();
					break; 

				case 5:
					UndoChanges();
					break; 
				case 6:
					restoreInitial();
					break; 
			}
		}
		
		/// <summary>
		/// Resizing the strip control changes the fit, so the strip is rebuilt from the frames.
		/// </summary>
		private void workingPicture_SizeChanged(object sender, System.EventArgs e)
		{
			updateSituationAtWorkingBitmaps(); 
		}


		/// <summary>
		/// Clears selection and adds Height entries of l. Before each add, l.y is set to the row
		/// index, while b and e span columns 0 to Width-1.
		/// </summary>
		private void selectWholeBitmap(ref Bitmap bt)
		{
			hLine l = new hLine();
			l.b = 0;
			l.e = bt.Width-1;
			int h = bt.Height;
			selection.RemoveRange(0, selection.Count); 
			for (int i=0; i<h; i++)
			{
				l.y = i;  
				selection.Add(l); 
			}
		}

		private void brightnessBar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			updateSituationAtMainBitmap(); 
		}

		/// <summary>
		/// Works on a downscaled copy and scales the result back up. The factor is
		/// 1/(1+0.03*scale); example: trackBarScale 10 gives about 0.769, so a 1000x800 image is
		/// processed at 769x615. Sharpening runs first here, before the noise and colour steps.
		/// Only the selected pixels of the upscaled result are copied into target.
		/// </summary>
		unsafe private void transformSelectionInBitmapDependOnSituationZoom(ref Bitmap source, ref Bitmap target, 
			ref ArrayList sl)
		{
			if (!pictureIsOpen)
				return; 
			if (source.Size.Width <= 0 || source.Height <= 0)
				return;

			if (!source.PixelFormat.Equals(PixelFormat.Format24bppRgb)) 
				return; 

			int wSrc = source.Width;
			int hSrc = source.Height; 
			double zoom = 1; 
			int hToDo = 0; 
			int wToDo = 0;

			zoom = (double)1/((double)1+(double)(0.03*(double)trackBarScale.Value));

			wToDo = (int)(zoom*(double)wSrc);
			hToDo = (int)(zoom*(double)hSrc);
			// For images that would shrink to 1 pixel or less in either direction, the method
			// returns and target is left unchanged.
			if (wToDo <= 1 || hToDo <= 1)
				return; 
			// There are two same-size copies because the filters read one buffer and write the
			// other. bitmapSrc2 collects the result.
			Bitmap bitmapSrc = new Bitmap(source, wToDo, hToDo);
			Bitmap bitmapSrc2 = new Bitmap(source, wToDo, hToDo);
			zoomPicture(ref source, ref bitmapSrc, zoom, zoom); 
			zoomPicture(ref source, ref bitmapSrc2, zoom, zoom);

			ArrayList slZoom = new ArrayList(0);
			// The selection runs are rescaled to the small image's coordinates, because the
			// filters index pixels by those runs.
			zoomDownSelection(ref sl, ref slZoom, zoom, wToDo, hToDo, wSrc, hSrc); 

			Cursor.Current = Cursors.WaitCursor; 

			BitmapData bitmapDataSrc = bitmapSrc.LockBits(
				new Rectangle(0, 0, wToDo, hToDo), ImageLockMode.ReadWrite, bitmapSrc.PixelFormat); 
			BitmapData bitmapDataSrc2 = bitmapSrc2.LockBits(
				new Rectangle(0, 0, wToDo, hToDo), ImageLockMode.ReadWrite, bitmapSrc2.PixelFormat); 
			int srcBitmapByteStride2 = bitmapDataSrc2.Stride;  
			IntPtr unmanagedPointer = bitmapDataSrc.Scan0;  
			IntPtr unmanagedPointer2 = bitmapDataSrc2.Scan0;
			byte* bytePointerSrc = (byte*)(void*)unmanagedPointer;  
			byte* bytePointerSrc2 = (byte*)(void*)unmanagedPointer2;  

			// 1000 on the sharpness bar is neutral, and sharpness = -0.001*(value-1000). Example:
			// 1200 gives -0.2, a sharpening 3x3 kernel; 500 gives 0.5, a 5x5 blur. The convolution
			// reads bytePointerSrc and writes bytePointerSrc2.
			if (sharpnessBar.Value != 1000)
			{
				double sharpness = -0.001*(sharpnessBar.Value-1000); 
				double offsetC = 0; 
				double factor = 0; 
				int dimension = 0; 
				if (fillUpConvolutionMatrix(sharpness, ref globalConvMatrix, ref dimension, ref factor, ref offsetC))
					doConvolution(ref slZoom, bytePointerSrc2, bytePointerSrc, 
						srcBitmapByteStride2, wToDo, hToDo, dimension, ref globalConvMatrix, factor, 0);
			}

			double brightnessAverage = 0; 
			double brightnessMax = 0; 
			double brightnessMin = 1000; 
			double brightnessSpread = 0; 
			int brightnessCount = 0; 
			calculateAverageBrightnessAndMore(ref slZoom, bytePointerSrc2, srcBitmapByteStride2, wToDo, hToDo, 
				ref brightnessAverage, ref brightnessMax, ref brightnessMin, ref brightnessSpread, ref brightnessCount); 

			if (trackBarNoise.Value != 0)
			{
				// Example: a noise bar at 5 gives a level of 0.3, which removeNoise scales into
				// its smoothing threshold.
				double noiseLevel = 0.06*trackBarNoise.Value; 
				// The sharpened pixels are copied into the scratch bitmap first, so the filter
				// reads them rather than the unsharpened ones.
				copyExact(ref slZoom, bytePointerSrc, bytePointerSrc2, srcBitmapByteStride2, wToDo, hToDo); 
				removeNoise(ref slZoom, bytePointerSrc2, bytePointerSrc, srcBitmapByteStride2, wToDo, hToDo, 7, noiseLevel); 
			}
			makeSaturate(ref slZoom, bytePointerSrc2, srcBitmapByteStride2, wToDo, hToDo); 
			makeBrighter(ref slZoom, bytePointerSrc2, srcBitmapByteStride2, wToDo, hToDo); 
			// On this path, brightness is measured again after saturation and brightening, so
			// contrast and the colour action use the adjusted average.
			calculateAverageBrightnessAndMore(ref slZoom, bytePointerSrc2, srcBitmapByteStride2, wToDo, hToDo, 
				ref brightnessAverage, ref brightnessMax, ref brightnessMin, ref brightnessSpread, ref brightnessCount); 
			makeContraster(ref slZoom, bytePointerSrc2, srcBitmapByteStride2, wToDo, hToDo, brightnessAverage); 
			makeFilter(ref slZoom, bytePointerSrc2, srcBitmapByteStride2, wToDo, hToDo); 
			colorActionToDo(ref slZoom, bytePointerSrc2, srcBitmapByteStride2, wToDo, hToDo, brightnessAverage); 

			bitmapSrc.UnlockBits(bitmapDataSrc);
			bitmapSrc.Dispose();
			bitmapSrc2.UnlockBits(bitmapDataSrc2);

			// target starts as a full-size copy of source, so pixels outside the selection keep
			// their original values.
			target = source.Clone(
				new Rectangle(0, 0, wSrc, hSrc), PixelFormat.Format24bppRgb); 
			Bitmap bitmapTarget = new Bitmap(wSrc, hSrc, PixelFormat.Format24bppRgb); 
			// Factors a half pixel over wSrc/wToDo and hSrc/hToDo, so the truncated size is exactly wSrc x hSrc.
			zoomPicture(ref bitmapSrc2, ref bitmapTarget, (wSrc + 0.5) / wToDo, (hSrc + 0.5) / hToDo); 

			bitmapDataSrc2 = null; 
			bitmapDataSrc = null; 
			bitmapDataSrc2 = target.LockBits(
				new Rectangle(0, 0, wSrc, hSrc), ImageLockMode.ReadWrite, target.PixelFormat); 
			bitmapDataSrc = bitmapTarget.LockBits(
				new Rectangle(0, 0, wSrc, hSrc), ImageLockMode.ReadWrite, bitmapTarget.PixelFormat); 
			srcBitmapByteStride2 = bitmapDataSrc2.Stride;  
			unmanagedPointer = bitmapDataSrc.Scan0;  
			unmanagedPointer2 = bitmapDataSrc2.Scan0;
			bytePointerSrc = (byte*)(void*)unmanagedPointer;  
			bytePointerSrc2 = (byte*)(void*)unmanagedPointer2;  
			// Copies only the selected runs, in full-size coordinates, from the upscaled result
			// into target.
			copyExact(ref sl, bytePointerSrc2, bytePointerSrc, 
				srcBitmapByteStride2, wSrc, hSrc);		
			bitmapTarget.UnlockBits(bitmapDataSrc);
			target.UnlockBits(bitmapDataSrc2);
			bitmapTarget.Dispose(); 
			bitmapSrc2.Dispose(); 

			Cursor.Current = Cursors.Default; 
		}

		/// <summary>
		/// Full-resolution pipeline. Order: brightness statistics, noise, saturation, brightness,
		/// contrast, filter, colour action, then sharpening last. initSrc is a second copy of
		/// source that serves as the read buffer for the steps that need two buffers, while target
		/// collects the result.
		/// </summary>
		unsafe private void transformSelectionInBitmapDependOnSituation(ref Bitmap source, ref Bitmap target, 
			ref ArrayList sl)
		{
			if (!pictureIsOpen)
				return; 
			if (source.Size.Width <= 0 || source.Height <= 0)
				return;

			if (!source.PixelFormat.Equals(PixelFormat.Format24bppRgb)) 
				return; 

			// Any positive scale sends the work to the downscaled variant, which then performs the
			// whole transform.
			if (trackBarScale.Value > 0)
			{
				transformSelectionInBitmapDependOnSituationZoom(ref source, ref target, ref sl);
				return; 
			}

			Bitmap initSrc = source.Clone(new Rectangle(
				0, 0, source.Width, source.Height), PixelFormat.Format24bppRgb); 
			target = source.Clone(
				new Rectangle(0, 0, source.Width, source.Height), PixelFormat.Format24bppRgb); 

			Cursor.Current = Cursors.WaitCursor; 

			int wSrc = source.Width;
			int hSrc = source.Height; 

			BitmapData bitmapDataSrc = initSrc.LockBits(
				new Rectangle(0, 0, initSrc.Width, initSrc.Height), ImageLockMode.ReadWrite, initSrc.PixelFormat); 
			BitmapData bitmapDataSrc2 = target.LockBits(
				new Rectangle(0, 0, wSrc, hSrc), ImageLockMode.ReadWrite, target.PixelFormat); 
			int srcBitmapByteStride2 = bitmapDataSrc2.Stride;  
			IntPtr unmanagedPointer = bitmapDataSrc.Scan0;  
			IntPtr unmanagedPointer2 = bitmapDataSrc2.Scan0;
			byte* bytePointerSrc = (byte*)(void*)unmanagedPointer;  
			byte* bytePointerSrc2 = (byte*)(void*)unmanagedPointer2;  

			double brightnessAverage = 0; 
			double brightnessMax = 0; 
			double brightnessMin = 1000; 
			double brightnessSpread = 0; 
			int brightnessCount = 0; 
			// The average is taken once from the unmodified pixels and reused by both contrast and
			// the colour action.
			calculateAverageBrightnessAndMore(ref sl, bytePointerSrc2, srcBitmapByteStride2, wSrc, hSrc, 
				ref brightnessAverage, ref brightnessMax, ref brightnessMin, ref brightnessSpread, ref brightnessCount); 

			if (trackBarNoise.Value != 0)
			{
				double noiseLevel = 0.06*trackBarNoise.Value; 
				// Noise removal reads the untouched initSrc and writes target.
				removeNoise(ref sl, bytePointerSrc2, bytePointerSrc, srcBitmapByteStride2, wSrc, hSrc, 7, noiseLevel); 
			}
			makeSaturate(ref sl, bytePointerSrc2, srcBitmapByteStride2, wSrc, hSrc); 
			makeBrighter(ref sl, bytePointerSrc2, srcBitmapByteStride2, wSrc, hSrc); 
			makeContraster(ref sl, bytePointerSrc2, srcBitmapByteStride2, wSrc, hSrc, brightnessAverage); 
			makeFilter(ref sl, bytePointerSrc2, srcBitmapByteStride2, wSrc, hSrc); 
			colorActionToDo(ref sl, bytePointerSrc2, srcBitmapByteStride2, wSrc, hSrc, brightnessAverage); 

			if (sharpnessBar.Value != 1000)
			{
				double sharpness = -0.001*(sharpnessBar.Value-1000); 
				double offsetC = 0; 
				double factor = 0; 
				int dimension = 0; 
				if (fillUpConvolutionMatrix(sharpness, ref globalConvMatrix, ref dimension, ref factor, ref offsetC))
				{
					// The adjusted target pixels are copied into initSrc first, so the convolution
					// sharpens the adjusted image rather than the original.
					copyExact(ref sl, bytePointerSrc, bytePointerSrc2, srcBitmapByteStride2, wSrc, hSrc); 
					doConvolution(ref sl, bytePointerSrc2, bytePointerSrc, 
						srcBitmapByteStride2, wSrc, hSrc, dimension, ref globalConvMatrix, factor, 0);
				}
			}

			target.UnlockBits(bitmapDataSrc2);
			initSrc.UnlockBits(bitmapDataSrc);
			initSrc.Dispose();  

			Cursor.Current = Cursors.Default; 
		}
		
		
		/// <summary>
		/// Builds a histogram of grey values over the selection and finds its most populated bin.
		/// The mean distance of the bins at or above that peak, times iNoise and doubled, becomes a
		/// threshold. Each channel of each pixel is then replaced by the mean of its sM x sM window
		/// only when it differs from that mean by less than the threshold, so small deviations are
		/// smoothed and strong edges are kept.
		/// </summary>
		unsafe private void removeNoise(ref ArrayList sl, byte* pT, byte* pS, 
			int widthBitmapByteTarget, int w, int h, int sM, double iNoise)
		{
			if (sl.Count <= 0)
				return;

			int hWallWidth =  sM/2; 
			if (hWallWidth < 1)
				return; 
			hLine line;
			int x, y, yloc;
			int slCount = sl.Count; 
			int xloc, xMin, xMax; 
			byte b; 
			// These limits keep the window inside the image: rows from sM up to h-hWallWidth-1,
			// and columns from hWallWidth to w-hWallWidth-1. Example: sM 7 gives hWallWidth 3.
			int ymm = h-hWallWidth; 
			int xmm = w-hWallWidth-1; 


			uint xArg, yArg, xTr; 
			int ii;
			double[,] convolutionMatrix = new double[sM, sM]; 
			convolutionMatrix.Initialize(); 

			long[] histogrammArray = new long[256]; 
			for (ii=0; ii<256; ii++)
				histogrammArray[ii] = 0; 

			int mm; 
			int locValue; 
			uint xbb; 

			for (ii=0; ii<slCount; ii++)
			{
				line = (hLine)sl[ii]; 
				if (line.y >= 0 &&  line.y < h)
				{
					y = line.y; 

					yloc = y*widthBitmapByteTarget;

					xMin=line.b; 
					xMax=line.e; 
					if (xMin < 0)
						xMin = 0; 
					if (xMin >= w)
						xMin = w-1; 
					if (xMax < 0)
						xMax = 0; 
					if (xMax >= w)
						xMax = w-1; 
					for (x=xMin; x<=xMax; x++)
					{
						xloc = y*widthBitmapByteTarget+3*x; 
						// The grey value is the plain average of the three bytes of the pixel.
						locValue = (pS[xloc]+pS[xloc+1]+pS[xloc+2])/3; 
						
						xbb = secureByteInterval(locValue); 
						histogrammArray[xbb]++; 
					}
				}
			}
			long summary = 0;  
			long historSum = 0; 
			long weightedSummaryAverage = 0;
			long weightedAverage; 
			long maxValue = 0; 

			ii = 0; 
			historSum = 0;   
			maxValue =histogrammArray[0]; 

			// The peak search starts at bin 1 with bin 0's count as the initial maximum, and a tie
			// keeps the lower bin.
			for (mm=1; mm<256; mm++)
			{
				locValue = (int)histogrammArray[mm];
				weightedSummaryAverage+=mm*locValue;
				historSum+=locValue;
				if (locValue > maxValue)
				{
					ii = mm; 
					maxValue = histogrammArray[mm]; 
				}
			}
			// Forcing historSum to 1 stops the weighted average from dividing by zero when every
			// pixel falls in bin 0.
			if (historSum == 0)
				historSum = 1; 
			weightedAverage = weightedSummaryAverage/historSum;
			double bb;

			summary = 0; 
			historSum = 0; 
			// Spread is the count-weighted distance of each bin above the peak, divided by the
			// number of pixels in those bins.
			for (mm=((int)ii); mm<256; mm++)
			{
				locValue = (int)histogrammArray[mm];
				bb = (mm-((int)ii))*locValue; 
				summary += (long)System.Math.Abs(bb); 	
				historSum +=locValue;
			}
			summary = (long)((double)summary/historSum); 
			// Example: spread 20 with iNoise 0.3 gives blackValue 2*6 = 12.
			int blackValue = 2*(int)(summary*iNoise); 

			int imageValue = 0; 
			int firstValue = 0; 


			// Example: for sM 7 the box mean divides by 49.
			double summaryDevider = 1.0/(sM*sM); 
			for (ii=0; ii<slCount; ii++)
			{
				line = (hLine)sl[ii]; 
				if (line.y >= sM &&  line.y < ymm)
				{
					y = line.y; 
					yloc = y*widthBitmapByteTarget;

					xMin=line.b; 
					xMax=line.e; 
					if (xMin < hWallWidth)
						xMin = hWallWidth; 
					if (xMin > xmm)
						xMin = xmm; 
					if (xMax < hWallWidth)
						xMax = hWallWidth; 
					if (xMax > xmm)
						xMax = xmm; 
					for (x=xMin; x<=xMax; x++)
					{
						imageValue = 0;
						firstValue = 0;

						// Window for the first byte of each pixel. The blocks below repeat this
						// with +1 and +2, so each channel is filtered on its own. The centre
						// sample is the one at yArg and xTr equal to hWallWidth.
						for (yArg=0; yArg<sM; yArg++)
						{
							xArg = 
								(uint) (((y+yArg-hWallWidth)*widthBitmapByteTarget)+
									(x*3)-(3*hWallWidth));
							for (xTr=0; xTr<sM; xTr++)
							{
								uint sampleIndex = xArg+3*xTr;
								imageValue += pS[sampleIndex]; 
								if (yArg == hWallWidth && xTr == hWallWidth)
								{
									firstValue = pS[sampleIndex]; 
								}
							}
						} 
						imageValue = (int)(imageValue*summaryDevider); 
						// Example with blackValue 12: a centre of 100 with a mean of 95 becomes
						// 95, while a centre of 100 with a mean of 80 stays 100.
						if (System.Math.Abs(imageValue-firstValue) < blackValue)
							b = secureByteInterval(imageValue);
						else
							b = secureByteInterval(firstValue); 

						xloc = yloc+x*3; 
						pT[xloc] = b; 
				
						// ***
						imageValue = 0;
						firstValue = 0;

						for (yArg=0; yArg<sM; yArg++)
						{
							xArg = 
								(uint) (((y+yArg-hWallWidth)*widthBitmapByteTarget)+
									(x*3)-(3*hWallWidth)+1);
							for (xTr=0; xTr<sM; xTr++)
							{
								uint sampleIndex = xArg+3*xTr;
								imageValue += pS[sampleIndex]; 
								if (yArg == hWallWidth && xTr == hWallWidth)
								{
									firstValue = pS[sampleIndex]; 
								}
							}
						} 
						imageValue = (int)(imageValue*summaryDevider); 
						if (System.Math.Abs(imageValue-firstValue) < blackValue)
							b = secureByteInterval(imageValue);
						else
							b = secureByteInterval(firstValue); 

						xloc = yloc+x*3 + 1; 
						pT[xloc] = b; 
			
						// ***
						imageValue = 0;
						firstValue = 0;

						for (yArg=0; yArg<sM; yArg++)
						{
							xArg = 
								(uint) (((y+yArg-hWallWidth)*widthBitmapByteTarget)+
									(x*3)-(3*hWallWidth)+2);
							for (xTr=0; xTr<sM; xTr++)
							{
								uint sampleIndex = xArg+3*xTr;
								imageValue += pS[sampleIndex]; 
								if (yArg == hWallWidth && xTr == hWallWidth)
								{
									firstValue = pS[sampleIndex]; 
								}
							}
						} 
						//***
						imageValue = (int)(imageValue*summaryDevider); 
						if (System.Math.Abs(imageValue-firstValue) < blackValue)
							b = secureByteInterval(imageValue);
						else
							b = secureByteInterval(firstValue); 

						xloc = yloc+x*3 + 2; 
						pT[xloc] = b; 
					}
				}
			}
		}

		
		/// <summary>
		/// Fills the dimension x dimension matrix it reports. The centre is 1 and each neighbour is coeff/R, where
		/// R is the squared distance from the centre, so edge neighbours get coeff and corners get
		/// coeff/2. Positive sharpness gives 2*s and blurs; negative sharpness gives 0.15*s, which
		/// has negative neighbours and sharpens. factor is the sum of the entries, so flat areas
		/// keep their brightness. It returns false when that sum is near zero, which would mean
		/// dividing by zero.
		/// </summary>
		bool fillUpConvolutionMatrix(double sharpnessToDo, ref double[,] convMatrixToFill, ref int dimension, ref double factor, ref double offsetCC)
		{
			double sharpness = sharpnessToDo; 
			double convCenter = 1;

			double convMultylayerCoeff = 1; 
			double convMCCurrent; 
			double convAll = 1;

			if (sharpness > 0)
			{
				convMultylayerCoeff = 2*sharpness; 
			}
			else
			{
				convMultylayerCoeff = 0.15*sharpness; 
			}

			// Example: sharpness 0.2 gives a coefficient of 0.4, so the matrix is 5x5. Sharpness
			// -0.2 gives -0.03, so it stays 3x3 and factor is 1+6*(-0.03) = 0.82.
			int convMSize = 3; 
			// With a coefficient above 0.3 the matrix is 5x5.
			if (convMultylayerCoeff > 0.30)
				convMSize = 5; 

			dimension = convMSize; 

			int convCenterIndex = convMSize/2;
			
			convCenter = 1; 
			convAll = convCenter; 
			if (convCenterIndex < 1)
				return false; 
			// Every position within dimension is written: the centre here, and all others in the
			// loop. The caller's matrix must hold at least dimension x dimension entries.
			convMatrixToFill[convCenterIndex, convCenterIndex] = convCenter; 

			int R;
			for (int i=0; i < convMSize; i++)
				for (int j = 0; j < convMSize; j++)
				{
					R = (convCenterIndex-j)*(convCenterIndex-j)+(convCenterIndex-i)*(convCenterIndex-i);
					if (R != 0)
					{
						convMCCurrent = (double)convMultylayerCoeff/R;
						convMatrixToFill[i, j] = convMCCurrent;
						convAll += convMCCurrent; 
					}
				}
			// For a 3x3 matrix the sum is 1+6c, which reaches zero at c = -1/6, that is, at
			// sharpness of about -1.11.
			if (System.Math.Abs(convAll) < 0.000001)
				return false; 
			factor = convAll; 
			return true; 
		}

		/// <summary>
		/// For each selected pixel away from the border, the sM x sM neighbourhood of each channel
		/// is copied from pS into a scratch matrix, convolved, and written to pT. Only pS is read,
		/// so it must hold unfiltered pixels distinct from pT. One stride is used for both buffers,
		/// so they must share the same layout.
		/// </summary>
		unsafe private void doConvolution(ref ArrayList sl, byte* pT, byte* pS, int widthBitmapByteTarget, 
			int w, int h, int sM, ref double[,] convMatrix, double factor, double offsetC)
		{
			if (sl.Count <= 0)
				return;

			int hWallWidth =  sM/2; 
			if (hWallWidth < 1)
				return; 
			hLine line;
			int x, y, yloc;
			int slCount = sl.Count; 
			int xloc, xMin, xMax; 
			byte b; 
			int ymm = h-hWallWidth; 
			int xmm = w-hWallWidth-1; 


			uint xArg, yArg, xTr; 
			int ii;
			double[,] convolutionMatrix = new double[sM, sM]; 
			convolutionMatrix.Initialize(); 
			for (ii=0; ii<slCount; ii++)
			{
				line = (hLine)sl[ii]; 
				// Rows start at sM and columns are clamped so the window never leaves the image.
				// Pixels near the edges are left as they are in pT.
				if (line.y >= sM &&  line.y < ymm)
				{
					y = line.y; 

					yloc = y*widthBitmapByteTarget;

					xMin=line.b; 
					xMax=line.e; 
					if (xMin < hWallWidth)
						xMin = hWallWidth; 
					if (xMin > xmm)
						xMin = xmm; 
					if (xMax < hWallWidth)
						xMax = hWallWidth; 
					if (xMax > xmm)
						xMax = xmm; 
					for (x=xMin; x<=xMax; x++)
					{
						for (yArg=0; yArg<sM; yArg++)
						{
							// xArg is the byte index of the window's top-left sample for this
							// channel. Adding 3*xTr steps to the next pixel in the row.
							xArg = 
								(uint) (((y+yArg-hWallWidth)*widthBitmapByteTarget)+
									(x*3)-(3*hWallWidth));
							for (xTr=0; xTr<sM; xTr++)
							{
								convolutionMatrix[yArg, xTr] = pS[xArg+3*xTr];  
							}
						} 
						// The weighted sum is converted to a byte by secureByteInterval before it
						// is stored.
						b = secureByteInterval((int)convolute(ref convolutionMatrix, ref convMatrix, sM, 
							factor, offsetC));

						xloc = yloc+x*3; 
						pT[xloc] = b; 
				
						for (yArg=0; yArg<sM; yArg++)
						{
							xArg = 
								(uint) (((y+yArg-hWallWidth)*widthBitmapByteTarget)+
								(x*3)-(3*hWallWidth)+1);
							for (xTr=0; xTr<sM; xTr++)
							{
								convolutionMatrix[yArg, xTr] = pS[xArg+3*xTr];  
							}
						} 
						b = secureByteInterval((int)convolute(ref convolutionMatrix, ref convMatrix, sM, 
							factor, offsetC));

						xloc = yloc+x*3 + 1; 
						pT[xloc] = b; 
			
					
						for (yArg=0; yArg<sM; yArg++)
						{
							xArg = 
								(uint) (((y+yArg-hWallWidth)*widthBitmapByteTarget)+
								(x*3)-(3*hWallWidth)+2);
							for (xTr=0; xTr<sM; xTr++)
							{
								convolutionMatrix[yArg, xTr] = pS[xArg+3*xTr];  
							}
						} 
						

						b = secureByteInterval((int)convolute(ref convolutionMatrix, ref convMatrix, sM, 
							factor, offsetC));

						xloc = yloc+x*3 + 2; 
						pT[xloc] = b; 
			
					}
					
				}
			}
		}

		/// <summary>
		/// Returns the sum of the sample and filter products divided by factor, plus offsetC. With
		/// factor equal to the sum of the filter entries, a flat area of 100 returns 100.
		/// </summary>
		public double convolute(ref double[,] convMatrix, ref double[,] filterMatrix, int n, 
			double factor, double offsetC)
		{
			double result;
			double ConvMatrixNormalize = 0;
			result = 0; 
			for (int i=0; i < n; i++)
				for (int j=0; j < n; j++)
				{
					ConvMatrixNormalize+=filterMatrix[i, j];
					result+=convMatrix[i, j]*filterMatrix[i, j];
				}
			result = result/factor; 
			result+= offsetC; 
			return result; 
		}

	}
}
