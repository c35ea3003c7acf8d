/*
 * Opens image files, converts them to 24-bit RGB, scales them to fit the main picture box without
 * distortion, and keeps a list of image versions that the user can accept, append, undo and pick
 * from a strip of thumbnails. The lists undoBitmaps, pathBitmapCadr, isFromOtheBitmap,
 * rectangleFromOtherBitmap and indexOfOtherBitmap are parallel: entry i of each describes the same
 * version, so they are appended together and removed together at one index. indexOfBitmapsArray
 * names the active version, and most methods read it rather than take it as an argument. The
 * editable image lives in initialBitmapRGB24, with undoBitmap as a separate copy. Any change to
 * the active image ends with insertWithTheSameRatio, which refreshes mainPictureBitmap, marginMain
 * and ratioMain.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;

namespace TorvoTix
{
	public partial class TorvoTix : System.Windows.Forms.Form
	{
		
		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread for COM-based parts
		/// such as the common file dialogs.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Blocks and runs the message loop until this form closes.
			Application.Run(new TorvoTix());
		}

		/// <summary>
		/// Sets the hover text of each control. ToolTip.SetToolTip replaces any earlier text for
		/// the same control.
		/// </summary>
		private void setToolTips_()
		{
			//---------------------Painting operations---------------------------
			myToolTip_.SetToolTip( checkBoxPaintEllipse,"Check to paint ellipse");
			//----------------------------------------------------------
			myToolTip_.SetToolTip( linkLabelMakeGrey, "Make selection black and white");
			myToolTip_.SetToolTip( linkMakeColor, "Make selection painted with currently selected color");
			myToolTip_.SetToolTip( linkColorFill, "Make selection filled with selected color");
			myToolTip_.SetToolTip( linkAddColor,"Add selected color to existing ones");
			myToolTip_.SetToolTip( linkPullColor,"Extract selected color from existing ones");
			myToolTip_.SetToolTip( healArea,"Heal cracks in selected area");
			myToolTip_.SetToolTip( linkLabelUndo,"Undo last action");
			myToolTip_.SetToolTip( trackBarNoise, "Select how much noise to remove");
			myToolTip_.SetToolTip( trackBarScale, "Change size of virtual pixel in image");
			myToolTip_.SetToolTip( sharpnessBar, "IChange sharpness of the picture");
			//----------------------------------------------------------
			myToolTip_.SetToolTip( labelSelect, "Set criteria for smart automatic selection around the clicked point in picture.");
			myToolTip_.SetToolTip( limitSelection,"Ыуе limit area for smart automatic selection.");
			myToolTip_.SetToolTip( checkBoxShowSelection,"Check box to show border of selection.");
			myToolTip_.SetToolTip( checkBoxIncludeIslands, "Check box to permit non-selected areas inside selected area.");
			myToolTip_.SetToolTip( labelDoFillGaps, "Fill gaps between selected areas if they are less thab given size.");

			myToolTip_.SetToolTip( linkLabelExpandSelection, "Expand up selected area in all directions.");
			myToolTip_.SetToolTip( linkLabelShrinkSelection, "Shrink down selected area in all directions.");
			myToolTip_.SetToolTip( linkLabelInvertSelection, "Invert selected areas.");
			myToolTip_.SetToolTip( buttonClearSelection, "Select whole image.");
			myToolTip_.SetToolTip( groupBoxSelect,"Chose shape to select area by moving pushed mouse. Hold Ctrl to add to existing or Alt - to extract from.");
			myToolTip_.SetToolTip( trackBarExpandSmart,"Expand selected area by smart automatic rules.");
			myToolTip_.SetToolTip( linkLabel1, "Do smart expansion of selected area");
			myToolTip_.SetToolTip( linkLabelAccepExpandSmart, "Accept smart selection for next operations.");
			myToolTip_.SetToolTip( linkLabelGetSelectionAsNewPicture, "Take selected areas and create new image that includes all of them.");
			myToolTip_.SetToolTip( linkLabelPutSelectionImageBack,"After editing selected area as a new image do place it at previous place back.");
			myToolTip_.SetToolTip( linkLabelShowPositionOfCursor,"Hide or show cursor.");
			myToolTip_.SetToolTip( linkLabelCangeColorOfSelection, "Click to change color of border for selected areas.");
			//----------------------------------------------------------
			myToolTip_.SetToolTip( trackSizeRotate,"Set angle to rotate image around.");
			myToolTip_.SetToolTip( buttonRotateClockWise, "Rotate clockwise.");
			myToolTip_.SetToolTip( buttonRotateInvert, "Rotage counterclockwise.");
			myToolTip_.SetToolTip( buttonMakeMirrror, "Make image mirror like.");
			myToolTip_.SetToolTip( buttonRotateAccept, "Accept changes to image.");
			//---------------------------------------------------------
			myToolTip_.SetToolTip( trackBarZoom, "Slide track bar to set zoom value.");
			myToolTip_.SetToolTip( setZoom100, "Click to return zoom level to initial 100%.");
			myToolTip_.SetToolTip( label1, "Set horizontal size of the image to be after size change.");
			myToolTip_.SetToolTip( label2, "Set vetical size of the image to be after size change.");
			myToolTip_.SetToolTip( checkBoxFixedRatio, "Check box to fix vertical/horizontal ratio of the image.");
			myToolTip_.SetToolTip( buttonZoomOut, "Click to change size of image zooming the picture.");
			myToolTip_.SetToolTip( button1, "Click to accept new size of the image.");
			myToolTip_.SetToolTip( selectionIsZoomed, "Check if want to keep selected area after zooming if not whole image will be selected.");
			myToolTip_.SetToolTip( checkBox_IncorporatedInside, "If checked image will be inserted into the selected frame.");
			//--------------------------------------------------------
			myToolTip_.SetToolTip( trackBarDeformation, "Select level of image deformation.");
			myToolTip_.SetToolTip( pictureDeformationControl, "Click on desirable figure represented style of deformation.");
			myToolTip_.SetToolTip( button2, "Click to accept results of deformation.");
			//--------------------------------------------------------
			myToolTip_.SetToolTip( numericUpDown1,"Select level of image deformation.");
			//-------------------------------------------------------
			myToolTip_.SetToolTip( pictureHistogram,"See statistics of the selected area.");
			//-------------------------------------------------------
			myToolTip_.SetToolTip( textBoxLabelTextInPicture, "Type text to paste by click into image.");
			myToolTip_.SetToolTip( linkPasteLabel, "Click to paste text ito image by click.");
			myToolTip_.SetToolTip( linkFontChange, "Click to select font for text to paste.");
			//----------------------------------------------------------
			myToolTip_.SetToolTip( tabControlPainting,  "Select one or two colors paint operations.");
			myToolTip_.SetToolTip( labelLinePaintSize,  "Select size of painting lines.");
			myToolTip_.SetToolTip( checkBoxPaintPen,  "Check to select pen as painting instrument.");
			myToolTip_.SetToolTip( checkBoxPaintRectangle,  "Check to select rectangle as painting instrument.");
			myToolTip_.SetToolTip( checkBoxPaintLine,  "Check to select line as painting instrument.");
			// checkBoxPaintEllipse already got a tooltip above, and this later call replaces that
			// text.
			myToolTip_.SetToolTip( checkBoxPaintEllipse,  "Check to select ellipse as painting instrument.");
			myToolTip_.SetToolTip( checkBoxPaintFilled,  "Check to make rectangle or ellipse color filled.");
			myToolTip_.SetToolTip( checkBoxPaintCentered,  "Check to make ellipse instrument centered circle.");
			myToolTip_.SetToolTip( trackBarTransparent,  "Set transparance of painting instruments.");
			myToolTip_.SetToolTip( color_1,  "Select first color for two colors operation.");
			myToolTip_.SetToolTip( color_2,  "Select second color for two colors operation");

			myToolTip_.SetToolTip( linkLabel2,  "Click to replace first color with second.");
			myToolTip_.SetToolTip( labelColor1Flexibility,  "Set flexibility with defining the first color to replace.");
			myToolTip_.SetToolTip( numericUpDownFirstColor,  "Set flexibility of first color to replace.");
			myToolTip_.SetToolTip( gradientPaint,  "Click to paint gradiently rom first color to second.");
			myToolTip_.SetToolTip( setVector,  "Click to set vector for two color painting.");
			myToolTip_.SetToolTip( checkVectorOrRadiant,  "Select to paint two color in radiand like style.");
			myToolTip_.SetToolTip( checkSlopeOrWave,  "Select style of painting slope or wave like");
			//----------------------------------------------------------
			myToolTip_.SetToolTip( linkLabelOnLineHelp,  "Click to go to TorvoTix web page.");

		}

		/// <summary>
		/// Fits initialBitmap into a box of size putInto while keeping its aspect ratio. The scaled
		/// copy goes to newBitmap, and margin gets the offset that centres it. Both ratio and the
		/// return value end up as original width divided by displayed width, so a distance on
		/// screen times this value gives image pixels.
		/// </summary>
		public  double insertWithTheSameRatio(ref Bitmap initialBitmap, ref Bitmap newBitmap,
			Size putInto, ref Point margin, ref double ratio)
		{
			// For a box with no area, or a source that is not 24bpp, newBitmap is left as it is.
			// Only the margin is centred on it, so newBitmap must already be non-null here.
			if(putInto.Height <=0 || putInto.Width <= 0 || initialBitmap.PixelFormat != PixelFormat.Format24bppRgb)
			{
				margin.X = (putInto.Width - newBitmap.Width)/2;
				margin.Y = (putInto.Height - newBitmap.Height)/2;
				ratio = 1.0;
				return 1.0;
			}

			Size drawSize = new Size(1,1);
			Size imgSize = new Size(initialBitmap.Width, initialBitmap.Height);

			int dw = putInto.Width - imgSize.Width;
			int dh = putInto.Height - imgSize.Height;

			ratio = 1.0;

			// An image smaller than the box in both directions is copied at full size and not
			// enlarged, so the ratio stays 1.0.
			if(dw > 0 && dh > 0)
			{
				newBitmap = initialBitmap.Clone(
					new Rectangle(0,0,initialBitmap.Width,initialBitmap.Height),
					PixelFormat.Format24bppRgb);
				// Subtracting 2 moves the image two pixels up and left of the exact centre. The
				// scaled path below applies the same shift.
				margin.X = (putInto.Width - newBitmap.Width)/2 - 2;
				margin.Y = (putInto.Height - newBitmap.Height)/2 - 2;

				return 1.0;
			}

			else if (dw > 0 && dh <=0)
			{
				drawSize.Height = putInto.Height;
				ratio = (double)putInto.Height/imgSize.Height;
				drawSize.Width = (int)(ratio*imgSize.Width);
			}
			else if (dw <= 0 && dh >0)
			{
				// The box is taller but not wider, so the width is fitted and the height follows
				// the same ratio.
				drawSize.Width = putInto.Width;
				ratio = (double)putInto.Width/imgSize.Width;
				drawSize.Height = (int)(ratio*imgSize.Height);
			}
			else if (dw <= 0 && dh <=0)
			{
				// Both sides are too big. The height is fitted first, and if the width still
				// overflows, the width is fitted instead. Example: 2000x1000 into 500x400 gives
				// ratio 0.4 and width 800, which is over 500, so ratio becomes 0.25 and the size
				// is 500x250.
				drawSize.Height = putInto.Height;
				ratio = (double)putInto.Height/imgSize.Height;
				drawSize.Width = (int)(ratio*imgSize.Width);
				if(drawSize.Width > putInto.Width)
				{
					drawSize.Width = putInto.Width;
					ratio = (double)putInto.Width/imgSize.Width;
					drawSize.Height = (int)(ratio*imgSize.Height);
				}
			}

			// Draws the whole source stretched into the target size. The Graphics object is
			// disposed once drawing ends.
			newBitmap = new Bitmap(drawSize.Width, drawSize.Height,PixelFormat.Format24bppRgb);
			Graphics gr = Graphics.FromImage(newBitmap);
			Rectangle drawArea = new Rectangle(0,0,newBitmap.Width, newBitmap.Height);
			gr.DrawImage(initialBitmap,drawArea,0,0,initialBitmap.Width,initialBitmap.Height,
				GraphicsUnit.Pixel);
			gr.Dispose();

			margin.X = (putInto.Width - newBitmap.Width)/2 - 2;
			margin.Y = (putInto.Height - newBitmap.Height)/2 - 2;
			// Inverts the scale and uses the rounded width. Example: 800 / 533 = 1.501, not
			// exactly 1 / 0.667.
			ratio = (double)initialBitmap.Width/newBitmap.Width;
			return ratio;
		}

		/// <summary>
		/// Gives the scanner dialog the current folder before it is shown modally.
		/// </summary>
		private void getFromScanner()
		{
			objScanner.currentDirectoryToSaveScanFiles = directory;
			objScanner.ShowDialog();
		}

		/// <summary>
		/// Appends the current initialBitmapRGB24 reference and its description to all five
		/// parallel lists in one step, so their indices stay aligned. It then makes the new entry
		/// active and resets the selection, deformation and zoom for it.
		/// </summary>
		private void addNewPictureToArrayOfPictures(bool isFromOtherBitmap, Rectangle regionFromOtherBitmap, int indexOfOther)
		{
			undoBitmaps.Add(initialBitmapRGB24);
			pathBitmapCadr.Add(OpenedFileName);
			isFromOtheBitmap.Add(isFromOtherBitmap);
			rectangleFromOtherBitmap.Add(regionFromOtherBitmap);
			indexOfOtherBitmap.Add(indexOfOther);
			// The link that puts an image back is enabled only for an entry that was cut from
			// another bitmap.
			linkLabelPutSelectionImageBack.Enabled = isFromOtherBitmap;
			numberOfBitmapsInArray = undoBitmaps.Count;
			
			updateMainPictureDemoOrNot(ref mainPictureBitmap);
			mainPicture.Image = mainPictureBitmap;
			// The entry just added is the last one, so it becomes the active version.
			indexOfBitmapsArray = undoBitmaps.Count - 1;

			updateSituationAtWorkingBitmaps();

			this.Text = "TorvoTix - " + OpenedFileName;
			pictureIsOpen = true;
			selectWholeBitmap(ref initialBitmapRGB24);
			setInitialsForDeformation();
			set100Zoom();
		}

		private void openPicture()
		{
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			openFileDialog1.InitialDirectory = directory;
			openFileDialog1.DefaultExt = "";
			openFileDialog1.Title = "Open image file";
			openFileDialog1.CheckFileExists = true;
			// The first filter lists the image extensions. The second filter accepts any file, so
			// a file may still fail later when it is read as an image.
			openFileDialog1.Filter = "Image files|*.jpg;*.jpeg;*.jpe;*.bmp;*.jfif;*.gif;*.tif;*.tiff;*.png;*.emf;*.exf;*.exif;*.wmf|All files|*.*";
			openFileDialog1.FilterIndex = 0;

			// An empty name leaves the dialog blank. Otherwise the dialog starts on the last file,
			// and directory keeps its trailing separator.
			if(OpenedFileName =="")openFileDialog1.FileName = "";
			else 
			{
				openFileDialog1.FileName = OpenedFileName;
				// Keeps everything up to and including the last separator, for example
				// "pics\cat.jpg" becomes "pics\". A name with no separator gives LastIndexOf -1,
				// then Substring(0,0), so the directory becomes empty.
				directory = OpenedFileName.Substring(0,OpenedFileName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
			}

            

				// Only an OK result passes the chosen path on. Cancel leaves the current picture
				// untouched.
				if(openFileDialog1.ShowDialog() == DialogResult.OK)
					openPictureFromFile(openFileDialog1.FileName);
			
			this.Invalidate();
			// The dialog was created here, so it is disposed here after it is used.
			openFileDialog1.Dispose();
		}

		
		/// <summary>
		/// Loads OpenedFileName into initialBitmap and makes a 24bpp working copy in
		/// initialBitmapRGB24. It is marked unsafe because the palette conversion writes through
		/// raw pointers.
		/// </summary>
		private unsafe void openBitmap()
		{
			if(OpenedFileName =="") return;
			// Closes the stream of the image loaded before, so only one file is held open at a
			// time.
			if(myStream != null) myStream.Close();

			// The stream is kept open in myStream and closed on the next open. It only reads, so
			// read-only files open too, and ReadWrite sharing lets the file stay in use while the
			// bitmap reads from it.
			myStream = new FileStream(OpenedFileName,FileMode.OpenOrCreate,
				FileAccess.Read,FileShare.ReadWrite);
			// A GDI+ Bitmap built from a stream needs that stream open for as long as the bitmap
			// lives, and this is why myStream is kept.
			initialBitmap = new Bitmap(myStream);

			initialBitmapRGB24 = initialBitmap.Clone(new Rectangle(0, 0, initialBitmap.Width, initialBitmap.Height), PixelFormat.Format24bppRgb);
			//-----------------------------------------------
			if(initialBitmapRGB24.PixelFormat.Equals(PixelFormat.Format8bppIndexed))
			{
				Bitmap bitGoted1 = new Bitmap(initialBitmapRGB24.Width,initialBitmapRGB24.Height,PixelFormat.Format24bppRgb);
				BitmapData bitmapData8rgb =  initialBitmapRGB24.LockBits(new Rectangle(0, 0, initialBitmapRGB24.Width, initialBitmapRGB24.Height),
					ImageLockMode.ReadWrite, initialBitmapRGB24.PixelFormat);
				

				BitmapData BitmapDataGoted = bitGoted1.LockBits(new Rectangle(0, 0, bitGoted1.Width, bitGoted1.Height),
					ImageLockMode.ReadWrite, bitGoted1.PixelFormat);
				
				int stride3 = BitmapDataGoted.Stride;
				int stride8 = bitmapData8rgb.Stride;
				ColorPalette colorPalette;
				Color[] colors = new Color[256];
				colorPalette = initialBitmapRGB24.Palette;

				int rowOffset8, rowOffset24;
				int pixelBitGotedNumber = 0, pixelBitmapTuneNumber = 0;
				
				// Copies the palette into a 256-entry array, so any byte value 0..255 can index it
				// directly.
				colorPalette.Entries.CopyTo(colors, 0);
				
				Color colorOfPalette;
				
				byte byteImgTuneB,byteImgTuneG,	byteImgTuneR, byteImgGotedG;
						
					
				IntPtr used8bppIptr = bitmapData8rgb.Scan0;
				IntPtr used3Compl	= BitmapDataGoted.Scan0;
						
				byte* scan8head = (byte*)(void*)used8bppIptr;
				byte* scan3head  = (byte*)(void*)used3Compl;


				for(int yt=0; yt<initialBitmapRGB24.Height; ++yt)
				{
					// Rows start at multiples of Stride, not Width, because GDI+ pads each row to
					// a multiple of 4 bytes.
					rowOffset8 = yt * stride8;
					rowOffset24 = yt * stride3;
					for(int xt=0; xt<initialBitmapRGB24.Width; ++xt)
					{
						pixelBitGotedNumber = rowOffset8 + xt;
						// A 24bpp pixel takes 3 bytes, so pixel x starts at byte 3*x of its row.
						pixelBitmapTuneNumber = rowOffset24 + 3*xt;
						
						byteImgGotedG = scan8head[pixelBitGotedNumber];
						colorOfPalette = colors[byteImgGotedG];
						byteImgTuneR = colorOfPalette.R;
						byteImgTuneG = colorOfPalette.G;
						byteImgTuneB = colorOfPalette.B;
						// Format24bppRgb stores each pixel in memory as blue, green, red, so B
						// goes in the lowest byte.
						scan3head[pixelBitmapTuneNumber] = byteImgTuneB;
						scan3head[pixelBitmapTuneNumber + 1] = byteImgTuneG;
						scan3head[pixelBitmapTuneNumber + 2] = byteImgTuneR;
					}
				}

				// Both bitmaps must be unlocked before they are cloned or disposed.
				initialBitmapRGB24.UnlockBits(bitmapData8rgb);
				bitGoted1.UnlockBits(BitmapDataGoted);
				
				initialBitmapRGB24 = bitGoted1.Clone(new Rectangle(0, 0, initialBitmap.Width, initialBitmap.Height), PixelFormat.Format24bppRgb);

				bitGoted1.Dispose();
			}
			//----------------------------------------------
			if(!initialBitmapRGB24.PixelFormat.Equals(PixelFormat.Format24bppRgb))
			{
				Bitmap bitGoted1 = new Bitmap(initialBitmapRGB24.Width,initialBitmapRGB24.Height,PixelFormat.Format24bppRgb);

				
				for(int yt=0; yt<initialBitmapRGB24.Height; ++yt)
				{
					for(int xt=0; xt<initialBitmapRGB24.Width; ++xt)
					{
						bitGoted1.SetPixel(xt,yt,initialBitmapRGB24.GetPixel(xt,yt));
					}
				}

			
				initialBitmapRGB24 = bitGoted1.Clone(new Rectangle(0, 0, initialBitmap.Width, initialBitmap.Height), PixelFormat.Format24bppRgb);
			
				bitGoted1.Dispose();
			
			}
			//-----------------------------------------------

			undoBitmap=initialBitmapRGB24.Clone( new Rectangle(0, 0, initialBitmapRGB24.Width, initialBitmapRGB24.Height), initialBitmapRGB24.PixelFormat);

			selectWholeBitmap(ref initialBitmapRGB24);

			// Builds the scaled display copy and stores its centring margin and pixel ratio in
			// marginMain and ratioMain.
			insertWithTheSameRatio(ref initialBitmapRGB24,ref mainPictureBitmap,mainPicture.Size,ref marginMain,ref ratioMain);
		}


		/// <summary>
		/// Makes the active version in undoBitmaps the current image and redraws the working strip.
		/// </summary>
		private void updateSituationAtWorkingBitmap()
		{
			// Nothing is done before a picture has been opened.
			if(!pictureIsOpen)return;
			
			numberOfBitmapsInArray = undoBitmaps.Count;

			if(numberOfBitmapsInArray<=0) return;

			// indexOfBitmapsArray is used without a bounds check here, so callers must keep it
			// within 0..Count-1.
			initialBitmapRGB24 = (Bitmap)undoBitmaps[indexOfBitmapsArray];

			if(initialBitmapRGB24.Width <= 0 || initialBitmapRGB24.Height  <= 0) return;

			updateSituationAtWorkingBitmaps();

			updateWorkingPictureDemoOrNot( ref workingBitmap);

		}

		/// <summary>
		/// Puts the adjustment and selection sliders back at fixed start values and sets
		/// colorAction to 0. Each control is invalidated so it repaints at once. It then redraws
		/// the main picture through updateSituationAtMainBitmap.
		/// </summary>
		private void restoreInitial()
		{
			sharpnessBar.Value = 1000;
			sharpnessBar.Invalidate();

			brightnessBar.Value = 1000;
			brightnessBar.Invalidate();

			contrastBar.Value = 1000;
			contrastBar.Invalidate();

			trackBarSatuaration.Value = 1000;
			trackBarSatuaration.Invalidate();

			darkFilterBar.Value = 255;
			darkFilterBar.Invalidate();
			
			lightFilterBar.Value = 0;
			lightFilterBar.Invalidate();

			trackBarNoise.Value = 0;
			trackBarNoise.Invalidate();

			trackBarScale.Value = 0;
			trackBarScale.Invalidate();

			colorAction = 0;
			
			selectByHue.Value = 30;
			selectByHue.Invalidate();

			trackBarSelBrifgtness.Value = 30;
			trackBarSelBrifgtness.Invalidate();

			trackBarEdgeSelection.Value = 30;
			trackBarEdgeSelection.Invalidate();

			trackBarExpandSmart.Value= 50;
			trackBarExpandSmart.Invalidate();

			trackBarTransparent.Value = 0;
			trackBarTransparent.Invalidate();

			numericUpDownSizeOfLine.Value = 1;
			numericUpDownSizeOfLine.Invalidate();

			updateSituationAtMainBitmap();
		}

		/// <summary>
		/// Commits the pending edit into the active version in place, without adding an entry. It
		/// then resets the adjustment controls, refits the display, and sets the size boxes and the
		/// rotation slider to the committed image.
		/// </summary>
		private void AcceptToMain()
		{
			if(!pictureIsOpen)return;
			if(undoBitmap.Width <=0 || undoBitmap.Height <=0) return;

			numberOfBitmapsInArray = undoBitmaps.Count;

			if(numberOfBitmapsInArray<=0) return;
			// Stops when the active index does not point into the list, so the write below cannot
			// go out of range.
			if(indexOfBitmapsArray <0 || indexOfBitmapsArray>= numberOfBitmapsInArray) return;
						
			transformSelectionInBitmapDependOnSituation(ref undoBitmap,ref initialBitmapRGB24,ref selection);

			// undoBitmap becomes a new independent clone, while the list keeps initialBitmapRGB24
			// itself.
			undoBitmap = initialBitmapRGB24.Clone(new Rectangle(0, 0, initialBitmapRGB24.Width, initialBitmapRGB24.Height), initialBitmapRGB24.PixelFormat);

			undoBitmaps[indexOfBitmapsArray]=initialBitmapRGB24;

			restoreInitial();
            
		
			insertWithTheSameRatio(ref initialBitmapRGB24,ref mainPictureBitmap,mainPicture.Size,ref marginMain,ref ratioMain);

			updateMainPictureDemoOrNot(ref mainPictureBitmap);

			updateSituationAtWorkingBitmaps();

			// Writing the new width and height to the NumericUpDown boxes throws if a value is
			// outside the control's Minimum..Maximum.
			numericUpDownZoom.Value = undoBitmap.Width;
			numericUpDownZoom.Invalidate();

			numericUpDownH.Value = undoBitmap.Height;
			numericUpDownH.Invalidate();

			trackBarZoom.Value = 100;
			trackBarZoom.Invalidate();

			trackZoomH.Value = 300;
			trackZoomH.Invalidate();
			setInitialsForDeformation();

			angleToRotate = 0.0;
			// 900 is the slider position that goes with angleToRotate 0.0.
			trackSizeRotate.Value = 900;
			trackSizeRotate.Invalidate();

			replaceSelections(ref undoSelection,ref selection);

		}

		/// <summary>
		/// Like AcceptToMain, but the edited image is stored as a new version and the active one is
		/// left unchanged. The number of versions is capped at maxBitmapInArray.
		/// </summary>
		private void AcceptToMainPlus()
		{
			if(!pictureIsOpen)return;
			if(undoBitmap.Width <=0 || undoBitmap.Height <=0) return;

			numberOfBitmapsInArray = undoBitmaps.Count;

			// The limit is checked before any work, so a full list leaves the image and the lists
			// untouched.
			if(numberOfBitmapsInArray >= maxBitmapInArray)
			{
				MessageBox.Show("The limit (" + maxBitmapInArray.ToString() + ")  of picture modifications in memory is reached. Remove one and try again.");
				return;
			}
		
			if(numberOfBitmapsInArray<=0) return;
			if(indexOfBitmapsArray <0 || indexOfBitmapsArray>= numberOfBitmapsInArray) return;
						
			transformSelectionInBitmapDependOnSituation(ref undoBitmap,ref initialBitmapRGB24,ref selection);

			undoBitmap = initialBitmapRGB24.Clone(new Rectangle(0, 0, initialBitmapRGB24.Width, initialBitmapRGB24.Height), initialBitmapRGB24.PixelFormat);


			// Marks the new version by putting "_p" before the last dot, for example
			// "pics\cat.jpg" becomes "pics\cat_p.jpg", and a second accept gives "cat_p_p.jpg".
			// With no dot (-1) or a dot at index 0..2, the name is left as it is.
			int indexOfLastDot = 0;
			dotChar[0] = '.';
			indexOfLastDot = OpenedFileName.LastIndexOfAny(dotChar);

			if(indexOfLastDot > 2)
				OpenedFileName = OpenedFileName.Insert(indexOfLastDot, "_p");
			
			// The new version has no source bitmap, so it gets false, an empty rectangle and -1.
			addNewPictureToArrayOfPictures(false,new Rectangle(0,0,0,0),-1);
			restoreInitial();
        }

		/// <summary>
		/// Removes the active version from every parallel list and then shows the nearest remaining
		/// one.
		/// </summary>
		private void UndoChanges()
		{

			if(!pictureIsOpen)return;
			
			if(initialBitmapRGB24.Width <=0 || initialBitmapRGB24.Height <=0) return;

			numberOfBitmapsInArray = undoBitmaps.Count;

			if(numberOfBitmapsInArray<=0) return;
			if(numberOfBitmapsInArray == 1) DeleteAll();
			if(indexOfBitmapsArray <0 || indexOfBitmapsArray>= numberOfBitmapsInArray) return;


			if(indexOfBitmapsArray >= 0 && indexOfBitmapsArray < undoBitmaps.Count)
				undoBitmaps.RemoveAt(indexOfBitmapsArray);
			if(indexOfBitmapsArray >= 0 && indexOfBitmapsArray < pathBitmapCadr.Count)
				pathBitmapCadr.RemoveAt(indexOfBitmapsArray);

			int numberOfOtherBitmap = 0;
			// Runs before indexOfOtherBitmap loses its entry, so i still matches the old indices.
			// Source indices above the removed one shift down by one. Example: removing index 2
			// turns a stored 4 into 3.
			for(int i = 0; i < numberOfBitmapsInArray; ++ i)
			{
				numberOfOtherBitmap = (int)indexOfOtherBitmap[i];
				if(numberOfOtherBitmap > indexOfBitmapsArray) 
				{
					--numberOfOtherBitmap;
					indexOfOtherBitmap[i] = numberOfOtherBitmap;
				}


			}


			if(indexOfBitmapsArray >= 0 && indexOfBitmapsArray < rectangleFromOtherBitmap.Count)
			{
				indexOfOtherBitmap.RemoveAt(indexOfBitmapsArray);
				isFromOtheBitmap.RemoveAt(indexOfBitmapsArray);
				rectangleFromOtherBitmap.RemoveAt(indexOfBitmapsArray);
			}
			
			numberOfBitmapsInArray = undoBitmaps.Count;

			// With no versions left, the display is cleared and -1 marks that nothing is active.
			if(numberOfBitmapsInArray <= 0)
			{
				indexOfBitmapsArray = -1;
				mainPicture.Image = null;
				mainPicture.Invalidate();
				return;
			}

			// When the last entry was removed, the new last one becomes active. Example: removing
			// index 2 of 3 leaves index 1.
			if(indexOfBitmapsArray >= numberOfBitmapsInArray )indexOfBitmapsArray = numberOfBitmapsInArray - 1;
			
			undoBitmap = (Bitmap)undoBitmaps[indexOfBitmapsArray];
			OpenedFileName = (string)pathBitmapCadr[indexOfBitmapsArray];
			this.Text = "TorvoTix - " + OpenedFileName ;


			// The working image is a clone, so edits do not change the stored version until they
			// are accepted.
			initialBitmapRGB24=undoBitmap.Clone( new Rectangle(0, 0, undoBitmap.Width, undoBitmap.Height), undoBitmap.PixelFormat);

			insertWithTheSameRatio(ref initialBitmapRGB24,ref mainPictureBitmap,mainPicture.Size,ref marginMain,ref ratioMain);
			selectWholeBitmap(ref initialBitmapRGB24);

			updateMainPictureDemoOrNot(ref mainPictureBitmap);

			updateSituationAtWorkingBitmap();
		}

		/// <summary>
		/// Picks the version under the click in the thumbnail strip. Each thumbnail is scaled to
		/// the strip height and placed to the right of the one before, so the scaled widths are
		/// added up until the click lies left of a right edge.
		/// </summary>
		private void workingPicture_Click(object sender, System.EventArgs e)
		{
			if(numberOfBitmapsInArray <= 0) return;

			int x,y;
			Point worksClick;
			Point cursorPosition = Cursor.Position;
			x = cursorPosition.X;
			y = cursorPosition.Y;
		
			// Cursor.Position is in screen coordinates, so it is converted to coordinates inside
			// the strip.
			worksClick = workingPicture.PointToClient(new Point(x,y));
		
			indexOfBitmapsArray= 0;
			int cuurentXRight = 0;
			int heightMain = workingBitmap.Height;

			int currentHeight = 0;
			int currentWidth = 0;
			double currentRatio = 0.0;
			bool clickFound = false;

			for(int i = 0; i < undoBitmaps.Count; ++ i)
			{
				currentHeight = ((Bitmap)undoBitmaps[i]).Height;
				currentWidth = ((Bitmap)undoBitmaps[i]).Width;
				// Example: strip height 100 with images of 400x200 and 300x300 gives widths 200
				// and 100, and right edges 200 and 300. A click at x=250 selects index 1.
				currentRatio = (double)heightMain / currentHeight;
				cuurentXRight = cuurentXRight + (int)(currentWidth * currentRatio);

				if(worksClick.X < cuurentXRight)
				{
					indexOfBitmapsArray = i;
					clickFound = true;
					break;
				}
			}

			// A click to the right of every thumbnail selects the last version.
			if(!clickFound) indexOfBitmapsArray = undoBitmaps.Count - 1;

			if(indexOfBitmapsArray >= numberOfBitmapsInArray ) indexOfBitmapsArray = numberOfBitmapsInArray -1;
			if(indexOfBitmapsArray <= 0 ) indexOfBitmapsArray = 0;
			// The field has already been set, so methods here that read indexOfBitmapsArray see
			// the new choice.
			workingPicture_ClickOnIndex(indexOfBitmapsArray);
			
			updateSituationAtMainBitmap();

		}

		/// <summary>
		/// The parameter hides the field of the same name. Only the lookups below use the argument,
		/// while the called helpers read the field, so callers set the field to the same value
		/// first.
		/// </summary>
		private void workingPicture_ClickOnIndex(int indexOfBitmapsArray)
		{
			markActiveBitmapInArray();

			// pathBitmapCadr is indexed before the bounds check further down, so the index must
			// already be valid here.
			OpenedFileName = (string)pathBitmapCadr[indexOfBitmapsArray];
			this.Text = "TorvoTix - " + OpenedFileName ;

			updateWorkingPictureDemoOrNot( ref workingBitmap);

			selectWholeBitmap(ref initialBitmapRGB24);

			restoreInitial();

			angleToRotate = 0.0;
			trackSizeRotate.Value = 900;
			trackSizeRotate.Invalidate();
			setInitialsForDeformation();

			set100Zoom();

			if(undoBitmaps.Count <= 0) return;

			if(indexOfBitmapsArray >= 0 && indexOfBitmapsArray <undoBitmaps.Count)
			{
				// The stored version becomes the current image, and undoBitmap and
				// tempToShowSelection get independent clones of it.
				initialBitmapRGB24 = (Bitmap)undoBitmaps[indexOfBitmapsArray];
				undoBitmap = initialBitmapRGB24.Clone(new Rectangle(0, 0, initialBitmapRGB24.Width, initialBitmapRGB24.Height), initialBitmapRGB24.PixelFormat);
				tempToShowSelection= undoBitmap.Clone(new Rectangle(0, 0, undoBitmap.Width, undoBitmap.Height), undoBitmap.PixelFormat);
				selectWholeBitmap(ref undoBitmap);
			}
		}
	}
}
