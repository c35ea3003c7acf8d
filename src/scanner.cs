/*
 * A Windows Forms dialog that drives a WIA scanner. It connects to a chosen device, reads the
 * device's optical resolution and bed size, builds a list of resolutions to offer, and takes
 * low-resolution previews of the bed. The user can drag a rectangle on a preview to narrow the
 * area, and can then scan that area at a chosen resolution, save it under a numbered file name,
 * and pass the path to the host through a delegate. Every transfer goes through getDraft into
 * draftBitmap. The selection is kept twice: once in picture-box pixels and once in bed units,
 * converted through the area the current preview covers. A device must be connected, which happens
 * when the form is first shown, before any scan works.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;
using WIA;
namespace TorvoTix
{
	/// <summary>
	/// Форма "Сканер"
	/// </summary>
	public partial class scanner : System.Windows.Forms.Form
	{
		/// <summary>
		/// Callback the host assigns; scanButton_Click invokes it with the full path of the saved
		/// file when "Open in main" is checked, so it must be set before that box is used or the
		/// invocation throws NullReferenceException.
		/// </summary>
		public delegate void AddPictureFromScan(string additionalMessage);

		#region //scan codes
		const string wiaFormatBMP  = "{B96B3CAB-0728-11D3-9D7B-0000F81EF32E}";
		const string wiaFormatPNG  = "{B96B3CAF-0728-11D3-9D7B-0000F81EF32E}";
		const string wiaFormatGIF  = "{B96B3CB0-0728-11D3-9D7B-0000F81EF32E}";
		/// <summary>
		/// Requested as the transfer format in getDraft; the returned bytes are decoded by
		/// System.Drawing whatever file type is later chosen for saving.
		/// </summary>
		const string wiaFormatJPEG = "{B96B3CAE-0728-11D3-9D7B-0000F81EF32E}";
		const string wiaFormatTIFF = "{B96B3CB1-0728-11D3-9D7B-0000F81EF32E}";

		public AddPictureFromScan    AddPictureFromScan_Item;
		//to select the paper feeder or white bed.
		private class WIA_DPS_DOCUMENT_HANDLING_SELECT
		{
			public const uint FEEDER                   = 0x001;
			public const uint FLATBED                  = 0x002;
		}
		//The status property contains the status of the document feeder.
		private class WIA_DPS_DOCUMENT_HANDLING_STATUS
		{
			public const uint FEED_READY               = 0x001;
		}
		//The status of the property IDs
		private class WIA_PROPERTIES
		{    
			public const uint WIA_RESERVED_FOR_NEW_PROPS = 1024;
			public const uint WIA_DIP_FIRST   = 2;
			/// <summary>
			/// Worked values: WIA_DPA_FIRST = 1024 + 2 = 1026, WIA_DPC_FIRST = 1024 + 1026 = 2050,
			/// WIA_DPS_FIRST = 1024 + 2050 = 3074.
			/// </summary>
			public const uint WIA_DPA_FIRST   = WIA_RESERVED_FOR_NEW_PROPS + WIA_DIP_FIRST;
			public const uint WIA_DPC_FIRST   = WIA_RESERVED_FOR_NEW_PROPS + WIA_DPA_FIRST;
			public const uint WIA_DPS_FIRST   = WIA_RESERVED_FOR_NEW_PROPS + WIA_DPC_FIRST;

			/// <summary>
			/// 3074 + 13 = 3087 for the status ID and 3074 + 14 = 3088 for the select ID.
			/// </summary>
			public const uint WIA_DPS_DOCUMENT_HANDLING_STATUS   = WIA_DPS_FIRST + 13;
			public const uint WIA_DPS_DOCUMENT_HANDLING_SELECT   = WIA_DPS_FIRST + 14;
		}
		//see error code information
		private class WIA_ERRORS
		{
			public const uint BASE_VAL_WIA_ERROR       = 0x80210000;
			/// <summary>
			/// 0x80210000 + 0x03 = 0x80210003.
			/// </summary>
			public const uint WIA_ERROR_PAPER_EMPTY    = BASE_VAL_WIA_ERROR + 0x03;		  
		}
		#endregion
		private WIA.CommonDialogClass		scannerDialog;
		private WIA.Device					currentDevice;
		private WIA.DeviceManager			deviceManager;
		/// <summary>
		/// Connected device used for every transfer; it stays null until choseDevice finds a
		/// DeviceInfo whose DeviceID matches the one picked in the dialog, and getDraft refuses to
		/// scan while it is null.
		/// </summary>
		private WIA.Device					WiaDev;
		private string						DeviceID;
		private System.Windows.Forms.Button scanButton;
		private System.Windows.Forms.Button chooseDevice;
		private System.Windows.Forms.PictureBox draftPictureBox;
		private System.Windows.Forms.TextBox propertyOfScannerBoxBox;
		private System.Windows.Forms.Button getDraftButton;
		private System.Windows.Forms.ComboBox comboBoxChooseResolution;
		private System.Windows.Forms.TextBox textBoxBaseName;
		private System.Windows.Forms.Label labelBaseName;
		private System.Windows.Forms.Label labelResolution;
		private System.Windows.Forms.Label labelFileType;
		private System.Windows.Forms.ComboBox comboBoxFileType;
		/// <summary>
		/// Требуется переменная конструктора.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Lower of the horizontal and vertical optical resolutions; the resolution list stops once
		/// a candidate reaches it.
		/// </summary>
		private int							min_max_DPI;
		/// <summary>
		/// Bed size in the device's units, which getInformationAboutDevice multiplies by 0.001 to
		/// get inches, so 8500 becomes 8.5 inches; all bed-side coordinates below use these units.
		/// </summary>
		private int							maxWidth;
		private int							maxHeigh;
		private int							maximumDPI_Horizontal;
		private int							maximumDPI_Vertical;
		private int							maximumDPI;
		private double						fieldHorizontalInInch;
		private double						fieldVerticalInInch;
		/// <summary>
		/// Resolutions accepted for the combo box, in ascending order; only the first
		/// nAvailiableResolutions entries are meaningful.
		/// </summary>
		private int[]						availiableResolutions  = new int[100];
		private int							maxAvailiableResolution=50;
		private int							minAvailiableResolution=5000;
		private string						nameOfProperty;
		private string						valueOfProperty;
		private int							nAvailiableResolutions;
		/// <summary>
		/// Taken from the process working directory when the form is created; scanButton_Click
		/// makes it the working directory again before choosing a file name, because files are
		/// saved under relative names.
		/// </summary>
		public  string						currentDirectoryToSaveScanFiles=Directory.GetCurrentDirectory();
		private System.Windows.Forms.Label labelCurDirectory;
		private System.Windows.Forms.LinkLabel linkLabelCurDirectory;
		private System.Windows.Forms.CheckBox checkBoxSaveFile;
		private System.Windows.Forms.CheckBox checkBoxOpen;
		private System.Windows.Forms.LinkLabel selectWholeLink;
		private WIA.ImageFile				img;
		private System.Drawing.Bitmap		draftBitmap;
		/// <summary>
		/// Two corners of the selection in draftPictureBox client pixels; they may be in any order,
		/// so readers take Min/Max.
		/// </summary>
		private System.Drawing.Point		selectedAreaToScan1;
		private System.Drawing.Point		selectedAreaToScan2;
		/// <summary>
		/// Bed rectangle that the image now shown in the picture box covers; it is the reference
		/// for converting pixels to bed units and back.
		/// </summary>
		private System.Drawing.Point		selectedAreaToScanOnPhysicalBed1Prev;
		private System.Drawing.Point		selectedAreaToScanOnPhysicalBed2Prev;
		/// <summary>
		/// Bed rectangle the next transfer will request.
		/// </summary>
		private System.Drawing.Point		selectedAreaToScanOnPhysicalBed1;
		private System.Drawing.Point		selectedAreaToScanOnPhysicalBed2;
		private bool						cursorInDraftWasDown=false;
		private bool						draftWasTakenBefore=false;
		private int							currentResolution;
		private System.Windows.Forms.ToolTip myToolTip = new System.Windows.Forms.ToolTip();
		/// <summary>
		/// Relative file name of the last saved scan, without the directory.
		/// </summary>
		public  string						nameOfScannedAndSavedFile="";


		public scanner()
		{
			InitializeComponent();
			setToolTips();
		}

		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(scanner));
			this.scanButton = new System.Windows.Forms.Button();
			this.chooseDevice = new System.Windows.Forms.Button();
			this.draftPictureBox = new System.Windows.Forms.PictureBox();
			this.propertyOfScannerBoxBox = new System.Windows.Forms.TextBox();
			this.getDraftButton = new System.Windows.Forms.Button();
			this.comboBoxChooseResolution = new System.Windows.Forms.ComboBox();
			this.textBoxBaseName = new System.Windows.Forms.TextBox();
			this.labelBaseName = new System.Windows.Forms.Label();
			this.labelResolution = new System.Windows.Forms.Label();
			this.labelFileType = new System.Windows.Forms.Label();
			this.comboBoxFileType = new System.Windows.Forms.ComboBox();
			this.labelCurDirectory = new System.Windows.Forms.Label();
			this.linkLabelCurDirectory = new System.Windows.Forms.LinkLabel();
			this.checkBoxSaveFile = new System.Windows.Forms.CheckBox();
			this.checkBoxOpen = new System.Windows.Forms.CheckBox();
			this.selectWholeLink = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.draftPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// scanButton
			// 
			this.scanButton.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.scanButton.Font = new System.Drawing.Font("Times New Roman", 14.25F, (System.Drawing.FontStyle.Bold), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.scanButton.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(64)), ((System.Byte)(0)));
			this.scanButton.Location = new System.Drawing.Point(0, 0);
			this.scanButton.Name = "scanButton";
			this.scanButton.Size = new System.Drawing.Size(120, 24);
			this.scanButton.TabIndex = 0;
			this.scanButton.Text = "Scan";
			this.scanButton.UseVisualStyleBackColor = false;
			this.scanButton.Click += new System.EventHandler(this.scanButton_Click);
			// 
			// chooseDevice
			// 
			this.chooseDevice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chooseDevice.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.chooseDevice.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chooseDevice.ForeColor = System.Drawing.Color.Green;
			this.chooseDevice.Location = new System.Drawing.Point(0, 336);
			this.chooseDevice.Name = "chooseDevice";
			this.chooseDevice.Size = new System.Drawing.Size(128, 24);
			this.chooseDevice.TabIndex = 1;
			this.chooseDevice.Text = "Change device";
			this.chooseDevice.UseVisualStyleBackColor = false;
			this.chooseDevice.Click += new System.EventHandler(this.chooseDevice_Click);
			// 
			// draftPictureBox
			// 
			this.draftPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.draftPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.draftPictureBox.Location = new System.Drawing.Point(376, 0);
			this.draftPictureBox.Name = "draftPictureBox";
			this.draftPictureBox.Size = new System.Drawing.Size(376, 444);
			this.draftPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.draftPictureBox.TabIndex = 2;
			this.draftPictureBox.TabStop = false;
			this.draftPictureBox.SizeChanged += new System.EventHandler(this.draftPictureBox_SizeChanged);
			this.draftPictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.draftPictureBox_Paint);
			this.draftPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.draftPictureBox_MouseDown);
			this.draftPictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.draftPictureBox_MouseMove);
			this.draftPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.draftPictureBox_MouseUp);
			// 
			// propertyOfScannerBoxBox
			// 
			this.propertyOfScannerBoxBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.propertyOfScannerBoxBox.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.propertyOfScannerBoxBox.Font = new System.Drawing.Font("Times New Roman", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.propertyOfScannerBoxBox.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.propertyOfScannerBoxBox.Location = new System.Drawing.Point(0, 360);
			this.propertyOfScannerBoxBox.Multiline = true;
			this.propertyOfScannerBoxBox.Name = "propertyOfScannerBoxBox";
			this.propertyOfScannerBoxBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.propertyOfScannerBoxBox.Size = new System.Drawing.Size(344, 88);
			this.propertyOfScannerBoxBox.TabIndex = 3;
			this.propertyOfScannerBoxBox.Text = "Device property:";
			// 
			// getDraftButton
			// 
			this.getDraftButton.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.getDraftButton.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.getDraftButton.ForeColor = System.Drawing.Color.Green;
			this.getDraftButton.Location = new System.Drawing.Point(232, 0);
			this.getDraftButton.Name = "getDraftButton";
			this.getDraftButton.Size = new System.Drawing.Size(112, 24);
			this.getDraftButton.TabIndex = 4;
			this.getDraftButton.Text = "Get draft";
			this.getDraftButton.UseVisualStyleBackColor = false;
			this.getDraftButton.Click += new System.EventHandler(this.getDraftButton_Click);
			// 
			// comboBoxChooseResolution
			// 
			this.comboBoxChooseResolution.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.comboBoxChooseResolution.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.comboBoxChooseResolution.Location = new System.Drawing.Point(126, 170);
			this.comboBoxChooseResolution.Name = "comboBoxChooseResolution";
			this.comboBoxChooseResolution.Size = new System.Drawing.Size(136, 27);
			this.comboBoxChooseResolution.TabIndex = 5;
			this.comboBoxChooseResolution.Text = "0";
			// 
			// textBoxBaseName
			// 
			this.textBoxBaseName.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.textBoxBaseName.Font = new System.Drawing.Font("Times New Roman", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxBaseName.Location = new System.Drawing.Point(126, 114);
			this.textBoxBaseName.Name = "textBoxBaseName";
			this.textBoxBaseName.Size = new System.Drawing.Size(136, 26);
			this.textBoxBaseName.TabIndex = 6;
			this.textBoxBaseName.Text = "scan";
			// 
			// labelBaseName
			// 
			this.labelBaseName.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelBaseName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.labelBaseName.Location = new System.Drawing.Point(0, 120);
			this.labelBaseName.Name = "labelBaseName";
			this.labelBaseName.Size = new System.Drawing.Size(120, 16);
			this.labelBaseName.TabIndex = 7;
			this.labelBaseName.Text = "Base name of file:";
			// 
			// labelResolution
			// 
			this.labelResolution.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelResolution.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.labelResolution.Location = new System.Drawing.Point(0, 176);
			this.labelResolution.Name = "labelResolution";
			this.labelResolution.Size = new System.Drawing.Size(96, 23);
			this.labelResolution.TabIndex = 8;
			this.labelResolution.Text = "Resolution:";
			// 
			// labelFileType
			// 
			this.labelFileType.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelFileType.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.labelFileType.Location = new System.Drawing.Point(0, 144);
			this.labelFileType.Name = "labelFileType";
			this.labelFileType.Size = new System.Drawing.Size(88, 16);
			this.labelFileType.TabIndex = 9;
			this.labelFileType.Text = "File type:";
			// 
			// comboBoxFileType
			// 
			this.comboBoxFileType.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.comboBoxFileType.Font = new System.Drawing.Font("Times New Roman", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.comboBoxFileType.Items.AddRange(new object[] {
                                                              "jpg",
                                                              "gif",
                                                              "tif",
                                                              "png",
                                                              "bmp"});
			this.comboBoxFileType.Location = new System.Drawing.Point(126, 138);
			this.comboBoxFileType.Name = "comboBoxFileType";
			this.comboBoxFileType.Size = new System.Drawing.Size(136, 27);
			this.comboBoxFileType.TabIndex = 10;
			this.comboBoxFileType.Text = "jpg";
			// 
			// labelCurDirectory
			// 
			this.labelCurDirectory.Font = new System.Drawing.Font("Times New Roman", 9.75F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelCurDirectory.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.labelCurDirectory.Location = new System.Drawing.Point(0, 72);
			this.labelCurDirectory.Name = "labelCurDirectory";
			this.labelCurDirectory.Size = new System.Drawing.Size(48, 16);
			this.labelCurDirectory.TabIndex = 11;
			this.labelCurDirectory.Text = "Folder:";
			this.labelCurDirectory.Click += new System.EventHandler(this.labelCurDirectory_Click);
			// 
			// linkLabelCurDirectory
			// 
			this.linkLabelCurDirectory.Location = new System.Drawing.Point(56, 72);
			this.linkLabelCurDirectory.Name = "linkLabelCurDirectory";
			this.linkLabelCurDirectory.Size = new System.Drawing.Size(296, 40);
			this.linkLabelCurDirectory.TabIndex = 12;
			this.linkLabelCurDirectory.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelCurDirectory_LinkClicked);
			// 
			// checkBoxSaveFile
			// 
			this.checkBoxSaveFile.Checked = true;
			this.checkBoxSaveFile.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxSaveFile.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxSaveFile.Location = new System.Drawing.Point(0, 32);
			this.checkBoxSaveFile.Name = "checkBoxSaveFile";
			this.checkBoxSaveFile.Size = new System.Drawing.Size(104, 24);
			this.checkBoxSaveFile.TabIndex = 13;
			this.checkBoxSaveFile.Text = "Save in file";
			this.checkBoxSaveFile.CheckedChanged += new System.EventHandler(this.checkBoxSaveFile_CheckedChanged);
			// 
			// checkBoxOpen
			// 
			this.checkBoxOpen.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxOpen.Location = new System.Drawing.Point(110, 32);
			this.checkBoxOpen.Name = "checkBoxOpen";
			this.checkBoxOpen.Size = new System.Drawing.Size(104, 24);
			this.checkBoxOpen.TabIndex = 14;
			this.checkBoxOpen.Text = "Open in main";
			this.checkBoxOpen.CheckedChanged += new System.EventHandler(this.checkBoxOpen_CheckedChanged);
			// 
			// selectWholeLink
			// 
			this.selectWholeLink.Location = new System.Drawing.Point(232, 32);
			this.selectWholeLink.Name = "selectWholeLink";
			this.selectWholeLink.Size = new System.Drawing.Size(112, 24);
			this.selectWholeLink.TabIndex = 15;
			this.selectWholeLink.Text = "Select whole bed";
			this.selectWholeLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.selectWholeLink_LinkClicked);
			// 
			// scanner
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(752, 444);
			this.Controls.Add(this.selectWholeLink);
			this.Controls.Add(this.checkBoxOpen);
			this.Controls.Add(this.checkBoxSaveFile);
			this.Controls.Add(this.linkLabelCurDirectory);
			this.Controls.Add(this.labelCurDirectory);
			this.Controls.Add(this.comboBoxFileType);
			this.Controls.Add(this.labelFileType);
			this.Controls.Add(this.labelResolution);
			this.Controls.Add(this.labelBaseName);
			this.Controls.Add(this.textBoxBaseName);
			this.Controls.Add(this.comboBoxChooseResolution);
			this.Controls.Add(this.getDraftButton);
			this.Controls.Add(this.propertyOfScannerBoxBox);
			this.Controls.Add(this.draftPictureBox);
			this.Controls.Add(this.chooseDevice);
			this.Controls.Add(this.scanButton);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "scanner";
			this.Text = "Scan";
			this.VisibleChanged += new System.EventHandler(this.scanner_VisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.draftPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}


		private void setToolTips()
		{
			myToolTip.SetToolTip(this.comboBoxChooseResolution,"Select scan resolution");
			myToolTip.SetToolTip(this.textBoxBaseName,"Set base name to save");
			myToolTip.SetToolTip(this.labelCurDirectory,"Click to open directory with scans");
			myToolTip.SetToolTip(this.linkLabelCurDirectory,"Click to change directory where saving scans");
			myToolTip.SetToolTip(this.scanButton,"Click to scan with selected resolution");
			myToolTip.SetToolTip(this.getDraftButton,"Initial scan whole working field of scanner");
			myToolTip.SetToolTip(this.draftPictureBox,"Select area to scan");
		}
		#endregion
		/// <summary>
		/// Selected scan action
		/// </summary>
		private void scanButton_Click(object sender, System.EventArgs e)
		{
			// With no preview yet there is no selection to honour, so the first scan covers the
			// whole bed at minAvailiableResolution.
			if(!draftWasTakenBefore)
			{
				currentResolution=minAvailiableResolution;
				comboBoxChooseResolution.Text=currentResolution.ToString();
				selectWholeBed();
			}
			else if(!int.TryParse(comboBoxChooseResolution.Text,out currentResolution))
			{
				System.Windows.Forms.MessageBox.Show("The resolution must be a whole number of dpi.");
				return;
			}

			// A scan that did not come about saves and opens nothing.
			if(!getDraft())
				return;
				// A file is also written when only "Open in main" is checked, because the host
				// receives a path rather than the image; the directory, base name and type are
				// then taken from the controls even though they are disabled.
				if(checkBoxSaveFile.Checked||checkBoxOpen.Checked)
				{
					Directory.SetCurrentDirectory(currentDirectoryToSaveScanFiles);
					// Numbering starts at 1 and takes the first free name; with base "scan" and
					// type "jpg", existing scan_1.jpg and scan_2.jpg lead to scan_3.jpg. After
					// 5000 taken names the method returns without saving or opening.
					int nOfFilesWithMatchBaseName=1;
					string nameOfFileToSelect=textBoxBaseName.Text+"_"+nOfFilesWithMatchBaseName.ToString()+"."+comboBoxFileType.Text;
					while(System.IO.File.Exists(nameOfFileToSelect))
					{
						nOfFilesWithMatchBaseName++;
						if(nOfFilesWithMatchBaseName>5000)
						{
							System.Windows.Forms.MessageBox.Show("Too many files with based name.\nChange base name and try again.");
							return;
						}
						nameOfFileToSelect=textBoxBaseName.Text+"_"+nOfFilesWithMatchBaseName.ToString()+"."+comboBoxFileType.Text;
					}
					// JPEG is the default, so text typed into the combo box that matches no case
					// still saves as JPEG under the typed extension.
					ImageFormat selectedImageFormat=ImageFormat.Jpeg;
					string typeOfFile=comboBoxFileType.Text.ToString();
					switch(typeOfFile)
					{
						case "jpg":	selectedImageFormat=ImageFormat.Jpeg;
							break;
						case "png":	selectedImageFormat=ImageFormat.Png;
							break;
						case "gif":	selectedImageFormat=ImageFormat.Gif;
							break;
						case "bmp":	selectedImageFormat=ImageFormat.Bmp;
							break;
						case "tif":	selectedImageFormat=ImageFormat.Tiff;
							break;
					}
					// draftBitmap now holds the scan just taken by getDraft at currentResolution,
					// not an earlier preview.
					draftBitmap.Save(nameOfFileToSelect,selectedImageFormat);
					nameOfScannedAndSavedFile=nameOfFileToSelect;
				}
			if(checkBoxOpen.Checked)
			{
				// Joins the save directory and the relative name so the host gets an absolute path
				// even though the file was written relative to the working directory.
				AddPictureFromScan_Item(currentDirectoryToSaveScanFiles+Path.DirectorySeparatorChar+nameOfScannedAndSavedFile);
			}
		}
		private void choseDevice()
		{
			if(scannerDialog!=null)
			{
				scannerDialog=null;
			}

			scannerDialog=new WIA.CommonDialogClass();
			// Shows the WIA device-selection dialog for any device type; the returned Device only
			// gives the ID, and the connection itself is made below.
			currentDevice=scannerDialog.ShowSelectDevice(
				WIA.WiaDeviceType.UnspecifiedDeviceType,true,false);

			if(currentDevice!=null)
			{
				DeviceID=currentDevice.DeviceID;
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("No device selected");
				return;
			}

			
			// Enumerates the installed devices and connects to the first one whose DeviceID
			// matches; if none matches, WiaDev stays null and later scans report that no device is
			// selected.
			deviceManager=new WIA.DeviceManagerClass();
			WiaDev = null;
			foreach (WIA.DeviceInfo info in deviceManager.DeviceInfos) 
			{
				if (info.DeviceID==DeviceID)
				{
					WIA.Properties props = info.Properties;
					WiaDev = info.Connect();
					break;               
				}
			}

			// Runs even when WiaDev is null, and getInformationAboutDevice then reads
			// WiaDev.Items.
			getInformationAboutDevice();
		}

		private void chooseDevice_Click(object sender, System.EventArgs e)
		{
			choseDevice();
		}
		private void getInformationAboutDevice()
		{
			if(currentDevice==null)
				return;

			linkLabelCurDirectory.Text=currentDirectoryToSaveScanFiles;

			// WIA collections are 1-based, so index 1 is the first scan item; its properties hold
			// the current resolution setting.
			WIA.Item item = WiaDev.Items[1]; 
			propertyOfScannerBoxBox.Text="Device property: \r\n";

			string deviceDescription=null;
			foreach(WIA.Property prop in currentDevice.Properties)
			{
				nameOfProperty=prop.Name;
				valueOfProperty=prop.get_Value().ToString();

				if(nameOfProperty.Equals("Description"))
				{
					deviceDescription=valueOfProperty;
				}
				if(nameOfProperty.Equals("Horizontal Optical Resolution"))
				{
					maximumDPI_Horizontal=Convert.ToInt32(valueOfProperty);
				}
				if(nameOfProperty.Equals("Vertical Optical Resolution"))
				{
					maximumDPI_Vertical=Convert.ToInt32(valueOfProperty);
				}

				if(nameOfProperty.Equals("Horizontal Bed Size"))
				{
					maxWidth=Convert.ToInt32(valueOfProperty);
					fieldHorizontalInInch=0.001*maxWidth;
				}
				if(nameOfProperty.Equals("Vertical Bed Size"))
				{
					maxHeigh=Convert.ToInt32(valueOfProperty);
					fieldVerticalInInch=0.001*maxHeigh;
				}
			}
			WIA.Property hresProp=null;
			foreach(WIA.Property prop in item.Properties)
			{
				nameOfProperty=prop.Name;
				valueOfProperty=prop.get_Value().ToString();

				if(nameOfProperty.Equals("Horizontal Resolution"))
				{
					hresProp=prop;
					break;
				}
			}

			// Resolution ladder: the step starts at 50 and widens to 100, 200 and 400 once an
			// accepted value reaches 100, 400 and 800. With every candidate accepted and an
			// optical limit of 1200 the list is 50, 100, 200, 300, 400, 600, 800, 1200.
			min_max_DPI=maximumDPI=Math.Min(maximumDPI_Vertical,maximumDPI_Horizontal);
			int curres=0;
			int deltadpi=50;
			int nWrongResolutions=0;
			comboBoxChooseResolution.Items.Clear();
			nAvailiableResolutions=0;
			// The loop makes at most 20 attempts; a rejected candidate keeps the current step, and
			// the fifth rejection ends the search.
			for(int i=0;i<20;i++)
			{
				curres+=deltadpi;
				if(testResolutionValue(curres,ref hresProp))
				{
					availiableResolutions[nAvailiableResolutions]=curres;
					comboBoxChooseResolution.Items.Add(curres);
					nAvailiableResolutions++;
					if(nAvailiableResolutions>20)
						break;
					// Stops at the first accepted value that reaches the optical limit or 1200
					// dpi.
					if(curres>=min_max_DPI||curres>=1200)
						break;
					if(curres>=100)
						deltadpi=100;
					if(curres>=400)
						deltadpi=200;
					if(curres>=800)
						deltadpi=400;
				}
				else
				{
					nWrongResolutions++;
					if(nWrongResolutions>4)
						break;
				}
			}
			int initialResolutionIndex;
			if(nAvailiableResolutions>=1)
			{
				// Preselects the middle entry; with the eight values above the index is 8/2 = 4,
				// which selects 400.
				initialResolutionIndex=nAvailiableResolutions/2;
				if(initialResolutionIndex<0)
					initialResolutionIndex=0;
				if(initialResolutionIndex>=nAvailiableResolutions)
					initialResolutionIndex=nAvailiableResolutions-1;
				comboBoxChooseResolution.SelectedItem=availiableResolutions[initialResolutionIndex];
			}


			propertyOfScannerBoxBox.Text="Device:   ";
			propertyOfScannerBoxBox.Text=propertyOfScannerBoxBox.Text+deviceDescription+"\r\nMaximum optical resolution: "+min_max_DPI.ToString()+" (pdi)\r\n";
			propertyOfScannerBoxBox.Text=propertyOfScannerBoxBox.Text+"Maximum availiable resolution: "+maxAvailiableResolution.ToString()+" (pdi)\r\n";
			propertyOfScannerBoxBox.Text=propertyOfScannerBoxBox.Text+"Working field: "+fieldHorizontalInInch+"x"+fieldVerticalInInch+" (inches)";
			
			// A newly connected device starts with the whole bed as both the shown and the
			// requested area.
			selectedAreaToScanOnPhysicalBed1Prev.X=0;
			selectedAreaToScanOnPhysicalBed1Prev.Y=0;
			selectedAreaToScanOnPhysicalBed2Prev.X=maxWidth;
			selectedAreaToScanOnPhysicalBed2Prev.Y=maxHeigh;
			selectedAreaToScanOnPhysicalBed1=selectedAreaToScanOnPhysicalBed1Prev;
			selectedAreaToScanOnPhysicalBed2=selectedAreaToScanOnPhysicalBed2Prev;
		}
		private bool getDraft()
		{
			// getInformationAboutDevice cannot connect a device, so this retry only succeeds if
			// WiaDev was set elsewhere in the meantime.
			if(WiaDev==null)
			{
				getInformationAboutDevice();
				if(WiaDev==null)
				{
					System.Windows.Forms.MessageBox.Show("No device selected\nTry again.");
					return false;
				}
			}
			// Passes the requested rectangle with its corners ordered, so a drag toward the
			// top-left still gives left < right and top < bottom; currentResolution is passed by
			// ref, so after the call it holds whatever setScanParameters left in it.
			if(setScanParameters(
				ref currentResolution,
				Math.Min(selectedAreaToScanOnPhysicalBed1.X,selectedAreaToScanOnPhysicalBed2.X),
				Math.Min(selectedAreaToScanOnPhysicalBed1.Y,selectedAreaToScanOnPhysicalBed2.Y),
				Math.Max(selectedAreaToScanOnPhysicalBed1.X,selectedAreaToScanOnPhysicalBed2.X),
				Math.Max(selectedAreaToScanOnPhysicalBed1.Y,selectedAreaToScanOnPhysicalBed2.Y)
				)==false)
			{
				return false;
			}

			// From here the requested area becomes the area the new image covers, which
			// defineScanAreaFromSelection and draftPictureBox_SizeChanged use as their reference.
			selectedAreaToScanOnPhysicalBed1Prev=selectedAreaToScanOnPhysicalBed1;
			selectedAreaToScanOnPhysicalBed2Prev=selectedAreaToScanOnPhysicalBed2;
			
			// Uses the dialog created in choseDevice; that is set whenever WiaDev is non-null,
			// because only choseDevice assigns WiaDev.
			img=(ImageFile)scannerDialog.ShowTransfer(WiaDev.Items[1],wiaFormatJPEG,false);
			// A cancelled transfer gives no image.
			if(img==null)
				return false;

			// The old bitmap is disposed before being replaced, because the picture box and
			// scanButton_Click only ever use the latest one.
			if(draftBitmap!=null)
				draftBitmap.Dispose();

			byte[] data = (byte[])this.img.FileData.BinaryData;
			System.IO.MemoryStream stream = new System.IO.MemoryStream(data);
			// The image decoded from the stream is copied into a new Bitmap, so the bitmap kept
			// afterwards does not depend on the stream, which is closed just below.
			using(System.Drawing.Image fromStream=System.Drawing.Image.FromStream(stream))
				draftBitmap=new System.Drawing.Bitmap(fromStream);
			stream.Close();
			data=null;

			draftPictureBox.Image=draftBitmap;
			// The new image fills the whole picture box, so the selection resets to the full
			// client area.
			selectedAreaToScan1.X=0;
			selectedAreaToScan1.Y=0;
			selectedAreaToScan2.X=draftPictureBox.Width;
			selectedAreaToScan2.Y=draftPictureBox.Height;
			draftWasTakenBefore=true;
			draftPictureBox.Invalidate();
			return true;
		}

		private void getDraftButton_Click(object sender, System.EventArgs e)
		{
			// Always previews the whole bed at the lowest listed resolution, discarding any
			// zoomed-in area.
			selectWholeBed();
			currentResolution=minAvailiableResolution;
			comboBoxChooseResolution.Text=currentResolution.ToString();
			getDraft();

		}

		private void draftPictureBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The corners are normalised with Min and Abs so a rectangle dragged in any direction
			// draws with a positive width and height.
			using(System.Drawing.Pen pen=new System.Drawing.Pen(Color.Red,2))
				e.Graphics.DrawRectangle(pen,Math.Min(selectedAreaToScan1.X,selectedAreaToScan2.X),Math.Min(selectedAreaToScan1.Y,selectedAreaToScan2.Y),
					Math.Abs(selectedAreaToScan1.X-selectedAreaToScan2.X),Math.Abs(selectedAreaToScan1.Y-selectedAreaToScan2.Y));
		}

		private void scanner_VisibleChanged(object sender, System.EventArgs e)
		{
			// Fires on both show and hide, so the device dialog appears at every visibility change
			// until a device is connected.
			if(WiaDev==null)
			{
				choseDevice();
			}
		}

		private void draftPictureBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The cursor position is converted to picture-box coordinates, so the corner is in the
			// same client pixels the Paint handler draws in.
			Point coord=draftPictureBox.PointToClient(System.Windows.Forms.Cursor.Position);
			selectedAreaToScan1=selectedAreaToScan2=coord;
			cursorInDraftWasDown=true;
		}

		private void draftPictureBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Point coord=draftPictureBox.PointToClient(System.Windows.Forms.Cursor.Position);
			selectedAreaToScan2=coord;
			cursorInDraftWasDown=false;
			// The drag is converted to bed units and then previewed at the lowest resolution, so
			// each drag zooms the preview further into the previous one.
			defineScanAreaFromSelection();
			currentResolution=minAvailiableResolution;
			comboBoxChooseResolution.Text=currentResolution.ToString();
			getDraft();
			draftPictureBox.Invalidate();
		}

		private void draftPictureBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Point coord=draftPictureBox.PointToClient(System.Windows.Forms.Cursor.Position);
			// Only a drag with the button held moves the second corner; plain hovering leaves the
			// selection unchanged.
			if(cursorInDraftWasDown)
			{
				selectedAreaToScan2=coord;
				draftPictureBox.Invalidate();
			}
		}

		private void selectWholeLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			selectWholeBed();
			draftPictureBox.Invalidate();
		}

		/// <summary>
		/// Resets the shown area, the requested area and the on-screen rectangle to the full bed
		/// but takes no new image; the next getDraft applies it.
		/// </summary>
		private void selectWholeBed()
		{
			selectedAreaToScanOnPhysicalBed1Prev.X=0;
			selectedAreaToScanOnPhysicalBed1Prev.Y=0;
			selectedAreaToScanOnPhysicalBed2Prev.X=maxWidth;
			selectedAreaToScanOnPhysicalBed2Prev.Y=maxHeigh;
			
			selectedAreaToScanOnPhysicalBed1=selectedAreaToScanOnPhysicalBed1Prev;
			selectedAreaToScanOnPhysicalBed2=selectedAreaToScanOnPhysicalBed2Prev;

			selectedAreaToScan1.X=0;
			selectedAreaToScan1.Y=0;
			selectedAreaToScan2.X=draftPictureBox.Width;
			selectedAreaToScan2.Y=draftPictureBox.Height;
		}

		private bool defineScanAreaFromSelection()
		{
			if(draftPictureBox.Size.Width<=0||draftPictureBox.Size.Height<=0||maxWidth<=0||maxHeigh<=0
				)
			{
				System.Windows.Forms.MessageBox.Show("Something wrong");
				return false;
			}
			double			kOfDimension1		=0;
			double			kOfDimension2		=0;
			int				sizeOfArea_1		=0;
			int				sizeOfArea_2		=0;

			// The scale is bed units per pixel of the area now shown. Example: shown area 0..8500
			// in a box 376 pixels wide gives 8500/376; pixels 94 and 282 map to 2125 and 6375, and
			// the shown area's left edge is added as an offset.
			sizeOfArea_1=Math.Abs(selectedAreaToScanOnPhysicalBed1Prev.X-selectedAreaToScanOnPhysicalBed2Prev.X);
			sizeOfArea_2=Math.Abs(selectedAreaToScanOnPhysicalBed1Prev.Y-selectedAreaToScanOnPhysicalBed2Prev.Y);
			
			kOfDimension1=Convert.ToDouble(sizeOfArea_1)/Convert.ToDouble(draftPictureBox.Size.Width);
			kOfDimension2=Convert.ToDouble(sizeOfArea_2)/Convert.ToDouble(draftPictureBox.Size.Height);

			selectedAreaToScanOnPhysicalBed1.X=selectedAreaToScanOnPhysicalBed1Prev.X+Math.Min(Convert.ToInt32(Convert.ToDouble(selectedAreaToScan1.X)*kOfDimension1),Convert.ToInt32(Convert.ToDouble(selectedAreaToScan2.X)*kOfDimension1));
			selectedAreaToScanOnPhysicalBed2.X=selectedAreaToScanOnPhysicalBed1Prev.X+Math.Max(Convert.ToInt32(Convert.ToDouble(selectedAreaToScan1.X)*kOfDimension1),Convert.ToInt32(Convert.ToDouble(selectedAreaToScan2.X)*kOfDimension1));
			selectedAreaToScanOnPhysicalBed1.Y=selectedAreaToScanOnPhysicalBed1Prev.Y+Math.Min(Convert.ToInt32(Convert.ToDouble(selectedAreaToScan1.Y)*kOfDimension2),Convert.ToInt32(Convert.ToDouble(selectedAreaToScan2.Y)*kOfDimension2));
			selectedAreaToScanOnPhysicalBed2.Y=selectedAreaToScanOnPhysicalBed1Prev.Y+Math.Max(Convert.ToInt32(Convert.ToDouble(selectedAreaToScan1.Y)*kOfDimension2),Convert.ToInt32(Convert.ToDouble(selectedAreaToScan2.Y)*kOfDimension2));


			// Keeps the right edge within the bed and keeps at least one unit between the left and
			// right edges; the vertical edges get the same treatment.
			if(selectedAreaToScanOnPhysicalBed2.X>maxWidth)
			{
				selectedAreaToScanOnPhysicalBed2.X=maxWidth-1;
			}
			if(selectedAreaToScanOnPhysicalBed1.X>=selectedAreaToScanOnPhysicalBed2.X)
			{
				selectedAreaToScanOnPhysicalBed1.X=selectedAreaToScanOnPhysicalBed2.X-1;
			}
			if(selectedAreaToScanOnPhysicalBed2.Y>maxHeigh)
			{
				selectedAreaToScanOnPhysicalBed2.Y=maxHeigh-1;
			}
			if(selectedAreaToScanOnPhysicalBed1.Y>=selectedAreaToScanOnPhysicalBed2.Y)
			{
				selectedAreaToScanOnPhysicalBed1.Y=selectedAreaToScanOnPhysicalBed2.Y-1;
			}
			// Negative values from a drag that ended outside the picture box are raised to 0.
			if(selectedAreaToScanOnPhysicalBed1.X<0)
			{
				selectedAreaToScanOnPhysicalBed1.X=0;
			}
			if(selectedAreaToScanOnPhysicalBed2.X<0)
			{
				selectedAreaToScanOnPhysicalBed2.X=0;
			}
			if(selectedAreaToScanOnPhysicalBed1.Y<0)
			{
				selectedAreaToScanOnPhysicalBed1.Y=0;
			}
			if(selectedAreaToScanOnPhysicalBed2.Y<0)
			{
				selectedAreaToScanOnPhysicalBed2.Y=0;
			}
			// A selection that collapses to the origin on both axes is treated as the whole bed;
			// the resolution is parsed from the combo box text, and Convert.ToInt32 throws
			// FormatException if that text is not a number.
			if(selectedAreaToScanOnPhysicalBed1.X==0&&selectedAreaToScanOnPhysicalBed2.X==0
				&&selectedAreaToScanOnPhysicalBed1.Y==0&&selectedAreaToScanOnPhysicalBed2.Y==0)
			{//whole bed
				selectWholeBed();
				currentResolution=Convert.ToInt32(comboBoxChooseResolution.Text);
			}
			return true;
		}

		private void draftPictureBox_SizeChanged(object sender, System.EventArgs e)
		{
			double			kOfDimension1		=0;
			double			kOfDimension2		=0;
			int				sizeOfArea_1		=0;
			int				sizeOfArea_2		=0;

			sizeOfArea_1=Math.Abs(selectedAreaToScanOnPhysicalBed1Prev.X-selectedAreaToScanOnPhysicalBed2Prev.X);
			sizeOfArea_2=Math.Abs(selectedAreaToScanOnPhysicalBed1Prev.Y-selectedAreaToScanOnPhysicalBed2Prev.Y);
			// Without a shown area there is nothing to scale, and the division below would divide
			// by zero.
			if(sizeOfArea_1==0||sizeOfArea_2==0)
				return;
			
			// This is the inverse of defineScanAreaFromSelection: pixels per bed unit, so the bed
			// corners 2125 and 6375 in a shown width of 8500 return to pixels 94 and 282 after the
			// box is resized to 376 pixels.
			kOfDimension1=Convert.ToDouble(draftPictureBox.Size.Width)/Convert.ToDouble(sizeOfArea_1);
			kOfDimension2=Convert.ToDouble(draftPictureBox.Size.Height)/Convert.ToDouble(sizeOfArea_2);

			selectedAreaToScan1.X=Math.Min(Convert.ToInt32(Convert.ToDouble(selectedAreaToScanOnPhysicalBed1.X-selectedAreaToScanOnPhysicalBed1Prev.X)*kOfDimension1),Convert.ToInt32(Convert.ToDouble(selectedAreaToScanOnPhysicalBed2.X-selectedAreaToScanOnPhysicalBed1Prev.X)*kOfDimension1));
			selectedAreaToScan2.X=Math.Max(Convert.ToInt32(Convert.ToDouble(selectedAreaToScanOnPhysicalBed1.X-selectedAreaToScanOnPhysicalBed1Prev.X)*kOfDimension1),Convert.ToInt32(Convert.ToDouble(selectedAreaToScanOnPhysicalBed2.X-selectedAreaToScanOnPhysicalBed1Prev.X)*kOfDimension1));
			selectedAreaToScan1.Y=Math.Min(Convert.ToInt32(Convert.ToDouble(selectedAreaToScanOnPhysicalBed1.Y-selectedAreaToScanOnPhysicalBed1Prev.Y)*kOfDimension2),Convert.ToInt32(Convert.ToDouble(selectedAreaToScanOnPhysicalBed2.Y-selectedAreaToScanOnPhysicalBed1Prev.Y)*kOfDimension2));
			selectedAreaToScan2.Y=Math.Max(Convert.ToInt32(Convert.ToDouble(selectedAreaToScanOnPhysicalBed1.Y-selectedAreaToScanOnPhysicalBed1Prev.Y)*kOfDimension2),Convert.ToInt32(Convert.ToDouble(selectedAreaToScanOnPhysicalBed2.Y-selectedAreaToScanOnPhysicalBed1Prev.Y)*kOfDimension2));
			
			// Clamps the on-screen rectangle to non-negative pixels and keeps its corners at least
			// one pixel apart.
			if(selectedAreaToScan1.X<0)
			{
				selectedAreaToScan1.X=0;
			}
			if(selectedAreaToScan2.X<0)
			{
				selectedAreaToScan2.X=0;
			}
			if(selectedAreaToScan1.Y<0)
			{
				selectedAreaToScan1.Y=0;
			}
			if(selectedAreaToScan2.Y<0)
			{
				selectedAreaToScan2.Y=0;
			}
			if(selectedAreaToScan2.X>maxWidth)
			{
				selectedAreaToScan2.X=maxWidth-1;
			}
			if(selectedAreaToScan1.X>=selectedAreaToScan2.X)
			{
				selectedAreaToScan1.X=selectedAreaToScan2.X-1;
			}
			if(selectedAreaToScan2.Y>maxHeigh)
			{
				selectedAreaToScan2.Y=maxHeigh-1;
			}
			if(selectedAreaToScan1.Y>=selectedAreaToScan2.Y)
			{
				selectedAreaToScan1.Y=selectedAreaToScan2.Y-1;
			}

		}

		private void linkLabelCurDirectory_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{

			using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
			{
				//Description - свойство, описывающее назначение диалога:
				folderBrowserDialog.Description = "Select a folder to save scanned images";
				//RootFolder - свойство, указывающее в пределах какой папки можно производить выбор:
				folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
				//метод ShowDialog() открывает диалоговое окно:
				if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
				{
					linkLabelCurDirectory.Text=folderBrowserDialog.SelectedPath;
					currentDirectoryToSaveScanFiles=linkLabelCurDirectory.Text;
					// The base name becomes the last folder of the path, such as "photos" for a
					// path ending in "\photos"; a path that ends in a separator yields an empty
					// base name, which gives file names such as "_1.jpg".
					textBoxBaseName.Text=(currentDirectoryToSaveScanFiles.Substring(currentDirectoryToSaveScanFiles.LastIndexOf(Path.DirectorySeparatorChar)+1));
				}
			}

		}

		private void checkBoxSaveFile_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only the controls that shape the file name are toggled; "Open in main" still causes
			// a save through them.
			if(checkBoxSaveFile.Checked)
			{
				linkLabelCurDirectory.Enabled=true;
				textBoxBaseName.Enabled=true;
				comboBoxFileType.Enabled=true;
			}
			else
			{
				linkLabelCurDirectory.Enabled=false;
				textBoxBaseName.Enabled=false;
				comboBoxFileType.Enabled=false;
			}
		}

		private void checkBoxOpen_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void labelCurDirectory_Click(object sender, System.EventArgs e)
		{
			// Opens the displayed save folder through the shell; the label's text is empty until a
			// device is connected or a folder is picked.
			Process.Start(linkLabelCurDirectory.Text);
		}
	}
}
