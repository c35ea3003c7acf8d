using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoTix
{
	public partial class TorvoTix : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemOpen;
		private System.Windows.Forms.MenuItem menuItemSave;
		private System.Windows.Forms.MenuItem menuItemSaveAs;
		private System.Windows.Forms.MenuItem menuItemSaveAll;
		private System.Windows.Forms.MenuItem menuItemDeleteAll;
		private System.Windows.Forms.MenuItem menuItemScan;
		private System.Windows.Forms.ImageList imageListToolBar;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.ToolBarButton toolBarButton6;
		private System.Windows.Forms.ToolBarButton toolBarButton7;
		private System.Windows.Forms.ToolTip myToolTip_;
		private System.Windows.Forms.PictureBox mainPicture;
		private System.Windows.Forms.PictureBox workingPicture;
		private System.Windows.Forms.TabControl tabControlsToModify;
		private System.Windows.Forms.ToolBar toolBarMain;
		private System.Windows.Forms.TabPage tabPageAdjust;
		private System.Windows.Forms.TrackBar sharpnessBar;
		private System.Windows.Forms.TrackBar brightnessBar;
		private System.Windows.Forms.TrackBar contrastBar;
		private System.Windows.Forms.TrackBar trackBarSatuaration;
		private System.Windows.Forms.TrackBar lightFilterBar;
		private System.Windows.Forms.TrackBar darkFilterBar;
		private System.Windows.Forms.TrackBar trackBarNoise;
		private System.Windows.Forms.TrackBar trackBarScale;
		private System.Windows.Forms.LinkLabel linkLabelOnLineHelp;
		private System.Windows.Forms.TabPage tabPageSize;
		private System.Windows.Forms.TrackBar trackSizeRotate;
		private System.Windows.Forms.Button buttonRotateClockWise;
		private System.Windows.Forms.Button buttonRotateInvert;
		private System.Windows.Forms.Button buttonMakeMirrror;
		private System.Windows.Forms.Button buttonRotateAccept;
		private System.Windows.Forms.TrackBar trackBarZoom;
		private System.Windows.Forms.LinkLabel setZoom100;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numericUpDownZoom;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown numericUpDownH;
		private System.Windows.Forms.CheckBox checkBoxFixedRatio;
		private System.Windows.Forms.CheckBox selectionIsZoomed;
		private System.Windows.Forms.Button buttonZoomOut;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.CheckBox checkBox_IncorporatedInside;
		private System.Windows.Forms.TabPage tabPageDeformation;
		private System.Windows.Forms.TrackBar trackBarDeformation;
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.PictureBox pictureDeformationControl;
		private System.Windows.Forms.TrackBar trackZoomH;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.TabPage tabPageSelection;
		private System.Windows.Forms.Label labelSelect;
		private System.Windows.Forms.TrackBar selectByHue;
		private System.Windows.Forms.TrackBar trackBarSelBrifgtness;
		private System.Windows.Forms.TrackBar trackBarEdgeSelection;
		private System.Windows.Forms.CheckBox limitSelection;
		private System.Windows.Forms.NumericUpDown valueLimitSearch;
		private System.Windows.Forms.CheckBox checkBoxIncludeIslands;
		private System.Windows.Forms.Label labelDoFillGaps;
		private System.Windows.Forms.NumericUpDown gapBetwenSelection;
		private System.Windows.Forms.CheckBox checkBoxShowSelection;
		private System.Windows.Forms.Button buttonClearSelection;
		private System.Windows.Forms.GroupBox groupBoxSelect;
		private System.Windows.Forms.CheckBox checkSelectByColor;
		private System.Windows.Forms.CheckBox checkSelectRectangle;
		private System.Windows.Forms.CheckBox checSelectEllipce;
		private System.Windows.Forms.CheckBox checkPenSelect;
		private System.Windows.Forms.TrackBar trackBarExpandSmart;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.LinkLabel linkLabelAccepExpandSmart;
		private System.Windows.Forms.LinkLabel linkLabelExpandSelection;
		private System.Windows.Forms.LinkLabel linkLabelShrinkSelection;
		private System.Windows.Forms.LinkLabel linkLabelInvertSelection;
		private System.Windows.Forms.LinkLabel linkLabelGetSelectionAsNewPicture;
		private System.Windows.Forms.LinkLabel linkLabelPutSelectionImageBack;
		private System.Windows.Forms.LinkLabel linkLabelShowPositionOfCursor;
		private System.Windows.Forms.LinkLabel linkLabelCangeColorOfSelection;
		private System.Windows.Forms.PictureBox pictureHistogram;
		private System.Windows.Forms.ListBox listBoxColorAverage;
		private System.Windows.Forms.GroupBox groupBoxStandard;
		private System.Windows.Forms.LinkLabel linkGetAsStandard;
		private System.Windows.Forms.CheckBox checkBoxShowComparison;
		private System.Windows.Forms.ListBox listBoxComparison;
		private System.Windows.Forms.TabPage tabPageColor;
		private System.Windows.Forms.PictureBox pictureColor;
		private System.Windows.Forms.Label activeColor;
		private System.Windows.Forms.Label labelSelectColor3;
		private System.Windows.Forms.LinkLabel linkSelectWithMS;
		private System.Windows.Forms.Label labelAboutColorsAction;
		private System.Windows.Forms.LinkLabel linkLabelMakeGrey;
		private System.Windows.Forms.LinkLabel linkMakeColor;
		private System.Windows.Forms.LinkLabel linkColorFill;
		private System.Windows.Forms.LinkLabel linkAddColor;
		private System.Windows.Forms.LinkLabel linkPullColor;
		private System.Windows.Forms.LinkLabel healArea;
		private System.Windows.Forms.LinkLabel linkLabelUndo;
		private System.Windows.Forms.GroupBox groupBoxSetLabel;
		private System.Windows.Forms.TextBox textBoxLabelTextInPicture;
		private System.Windows.Forms.LinkLabel linkPasteLabel;
		private System.Windows.Forms.LinkLabel linkFontChange;
		private System.Windows.Forms.TabControl tabControlPainting;
		private System.Windows.Forms.TabPage tabPagePaint;
		private System.Windows.Forms.CheckBox checkBoxPaintPen;
		private System.Windows.Forms.CheckBox checkBoxPaintRectangle;
		private System.Windows.Forms.CheckBox checkBoxPaintLine;
		private System.Windows.Forms.CheckBox checkBoxPaintEllipse;
		private System.Windows.Forms.CheckBox checkBoxPaintFilled;
		private System.Windows.Forms.CheckBox checkBoxPaintCentered;
		private System.Windows.Forms.Label labelLinePaintSize;
		private System.Windows.Forms.NumericUpDown numericUpDownSizeOfLine;
		private System.Windows.Forms.TabPage tabPageTwoColors;
		private System.Windows.Forms.Label color_1;
		private System.Windows.Forms.Label color_2;
		private System.Windows.Forms.LinkLabel linkLabel2;
		private System.Windows.Forms.Label labelColor1Flexibility;
		private System.Windows.Forms.NumericUpDown numericUpDownFirstColor;
		private System.Windows.Forms.LinkLabel gradientPaint;
		private System.Windows.Forms.LinkLabel setVector;
		private System.Windows.Forms.CheckBox checkVectorOrRadiant;
		private System.Windows.Forms.CheckBox checkSlopeOrWave;
		private System.Windows.Forms.Label labelTransperancy;
		private System.Windows.Forms.TrackBar trackBarTransparent;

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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemOpen = new System.Windows.Forms.MenuItem();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.menuItemSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItemSaveAll = new System.Windows.Forms.MenuItem();
			this.menuItemDeleteAll = new System.Windows.Forms.MenuItem();
			this.menuItemScan = new System.Windows.Forms.MenuItem();
			this.imageListToolBar = new System.Windows.Forms.ImageList(this.components);
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton6 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton7 = new System.Windows.Forms.ToolBarButton();
			this.myToolTip_ = new System.Windows.Forms.ToolTip(this.components);
			this.mainPicture = new System.Windows.Forms.PictureBox();
			this.workingPicture = new System.Windows.Forms.PictureBox();
			this.tabControlsToModify = new System.Windows.Forms.TabControl();
			this.toolBarMain = new System.Windows.Forms.ToolBar();
			this.tabPageAdjust = new System.Windows.Forms.TabPage();
			this.sharpnessBar = new System.Windows.Forms.TrackBar();
			this.brightnessBar = new System.Windows.Forms.TrackBar();
			this.contrastBar = new System.Windows.Forms.TrackBar();
			this.trackBarSatuaration = new System.Windows.Forms.TrackBar();
			this.lightFilterBar = new System.Windows.Forms.TrackBar();
			this.darkFilterBar = new System.Windows.Forms.TrackBar();
			this.trackBarNoise = new System.Windows.Forms.TrackBar();
			this.trackBarScale = new System.Windows.Forms.TrackBar();
			this.linkLabelOnLineHelp = new System.Windows.Forms.LinkLabel();
			this.tabPageSize = new System.Windows.Forms.TabPage();
			this.trackSizeRotate = new System.Windows.Forms.TrackBar();
			this.buttonRotateClockWise = new System.Windows.Forms.Button();
			this.buttonRotateInvert = new System.Windows.Forms.Button();
			this.buttonMakeMirrror = new System.Windows.Forms.Button();
			this.buttonRotateAccept = new System.Windows.Forms.Button();
			this.trackBarZoom = new System.Windows.Forms.TrackBar();
			this.setZoom100 = new System.Windows.Forms.LinkLabel();
			this.label1 = new System.Windows.Forms.Label();
			this.numericUpDownZoom = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.numericUpDownH = new System.Windows.Forms.NumericUpDown();
			this.checkBoxFixedRatio = new System.Windows.Forms.CheckBox();
			this.selectionIsZoomed = new System.Windows.Forms.CheckBox();
			this.buttonZoomOut = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.checkBox_IncorporatedInside = new System.Windows.Forms.CheckBox();
			this.tabPageDeformation = new System.Windows.Forms.TabPage();
			this.trackBarDeformation = new System.Windows.Forms.TrackBar();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.pictureDeformationControl = new System.Windows.Forms.PictureBox();
			this.trackZoomH = new System.Windows.Forms.TrackBar();
			this.button2 = new System.Windows.Forms.Button();
			this.tabPageSelection = new System.Windows.Forms.TabPage();
			this.labelSelect = new System.Windows.Forms.Label();
			this.selectByHue = new System.Windows.Forms.TrackBar();
			this.trackBarSelBrifgtness = new System.Windows.Forms.TrackBar();
			this.trackBarEdgeSelection = new System.Windows.Forms.TrackBar();
			this.limitSelection = new System.Windows.Forms.CheckBox();
			this.valueLimitSearch = new System.Windows.Forms.NumericUpDown();
			this.checkBoxIncludeIslands = new System.Windows.Forms.CheckBox();
			this.labelDoFillGaps = new System.Windows.Forms.Label();
			this.gapBetwenSelection = new System.Windows.Forms.NumericUpDown();
			this.checkBoxShowSelection = new System.Windows.Forms.CheckBox();
			this.buttonClearSelection = new System.Windows.Forms.Button();
			this.groupBoxSelect = new System.Windows.Forms.GroupBox();
			this.checkSelectByColor = new System.Windows.Forms.CheckBox();
			this.checkSelectRectangle = new System.Windows.Forms.CheckBox();
			this.checSelectEllipce = new System.Windows.Forms.CheckBox();
			this.checkPenSelect = new System.Windows.Forms.CheckBox();
			this.trackBarExpandSmart = new System.Windows.Forms.TrackBar();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.linkLabelAccepExpandSmart = new System.Windows.Forms.LinkLabel();
			this.linkLabelExpandSelection = new System.Windows.Forms.LinkLabel();
			this.linkLabelShrinkSelection = new System.Windows.Forms.LinkLabel();
			this.linkLabelInvertSelection = new System.Windows.Forms.LinkLabel();
			this.linkLabelGetSelectionAsNewPicture = new System.Windows.Forms.LinkLabel();
			this.linkLabelPutSelectionImageBack = new System.Windows.Forms.LinkLabel();
			this.linkLabelShowPositionOfCursor = new System.Windows.Forms.LinkLabel();
			this.linkLabelCangeColorOfSelection = new System.Windows.Forms.LinkLabel();
			this.pictureHistogram = new System.Windows.Forms.PictureBox();
			this.listBoxColorAverage = new System.Windows.Forms.ListBox();
			this.groupBoxStandard = new System.Windows.Forms.GroupBox();
			this.linkGetAsStandard = new System.Windows.Forms.LinkLabel();
			this.checkBoxShowComparison = new System.Windows.Forms.CheckBox();
			this.listBoxComparison = new System.Windows.Forms.ListBox();
			this.tabPageColor = new System.Windows.Forms.TabPage();
			this.pictureColor = new System.Windows.Forms.PictureBox();
			this.activeColor = new System.Windows.Forms.Label();
			this.labelSelectColor3 = new System.Windows.Forms.Label();
			this.linkSelectWithMS = new System.Windows.Forms.LinkLabel();
			this.labelAboutColorsAction = new System.Windows.Forms.Label();
			this.linkLabelMakeGrey = new System.Windows.Forms.LinkLabel();
			this.linkMakeColor = new System.Windows.Forms.LinkLabel();
			this.linkColorFill = new System.Windows.Forms.LinkLabel();
			this.linkAddColor = new System.Windows.Forms.LinkLabel();
			this.linkPullColor = new System.Windows.Forms.LinkLabel();
			this.healArea = new System.Windows.Forms.LinkLabel();
			this.linkLabelUndo = new System.Windows.Forms.LinkLabel();
			this.groupBoxSetLabel = new System.Windows.Forms.GroupBox();
			this.textBoxLabelTextInPicture = new System.Windows.Forms.TextBox();
			this.linkPasteLabel = new System.Windows.Forms.LinkLabel();
			this.linkFontChange = new System.Windows.Forms.LinkLabel();
			this.tabControlPainting = new System.Windows.Forms.TabControl();
			this.tabPagePaint = new System.Windows.Forms.TabPage();
			this.checkBoxPaintPen = new System.Windows.Forms.CheckBox();
			this.checkBoxPaintRectangle = new System.Windows.Forms.CheckBox();
			this.checkBoxPaintLine = new System.Windows.Forms.CheckBox();
			this.checkBoxPaintEllipse = new System.Windows.Forms.CheckBox();
			this.checkBoxPaintFilled = new System.Windows.Forms.CheckBox();
			this.checkBoxPaintCentered = new System.Windows.Forms.CheckBox();
			this.labelLinePaintSize = new System.Windows.Forms.Label();
			this.numericUpDownSizeOfLine = new System.Windows.Forms.NumericUpDown();
			this.tabPageTwoColors = new System.Windows.Forms.TabPage();
			this.color_1 = new System.Windows.Forms.Label();
			this.color_2 = new System.Windows.Forms.Label();
			this.linkLabel2 = new System.Windows.Forms.LinkLabel();
			this.labelColor1Flexibility = new System.Windows.Forms.Label();
			this.numericUpDownFirstColor = new System.Windows.Forms.NumericUpDown();
			this.gradientPaint = new System.Windows.Forms.LinkLabel();
			this.setVector = new System.Windows.Forms.LinkLabel();
			this.checkVectorOrRadiant = new System.Windows.Forms.CheckBox();
			this.checkSlopeOrWave = new System.Windows.Forms.CheckBox();
			this.labelTransperancy = new System.Windows.Forms.Label();
			this.trackBarTransparent = new System.Windows.Forms.TrackBar();
			((System.ComponentModel.ISupportInitialize)(this.mainPicture)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.workingPicture)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sharpnessBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.brightnessBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.contrastBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarSatuaration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lightFilterBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.darkFilterBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarNoise)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarScale)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackSizeRotate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarZoom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownZoom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownH)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarDeformation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureDeformationControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackZoomH)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.selectByHue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarSelBrifgtness)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarEdgeSelection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.valueLimitSearch)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gapBetwenSelection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarExpandSmart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureHistogram)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureColor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownSizeOfLine)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownFirstColor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarTransparent)).BeginInit();
			this.tabControlsToModify.SuspendLayout();
			this.tabPageAdjust.SuspendLayout();
			this.tabPageSize.SuspendLayout();
			this.tabPageDeformation.SuspendLayout();
			this.tabPageSelection.SuspendLayout();
			this.groupBoxSelect.SuspendLayout();
			this.groupBoxStandard.SuspendLayout();
			this.tabPageColor.SuspendLayout();
			this.groupBoxSetLabel.SuspendLayout();
			this.tabControlPainting.SuspendLayout();
			this.tabPagePaint.SuspendLayout();
			this.tabPageTwoColors.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemFile});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemOpen,
				this.menuItemSave,
				this.menuItemSaveAs,
				this.menuItemSaveAll,
				this.menuItemDeleteAll,
				this.menuItemScan});
			this.menuItemFile.Text = "&File";
			// 
			// menuItemOpen
			// 
			this.menuItemOpen.Index = 0;
			this.menuItemOpen.Text = "&Open...";
			this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
			// 
			// menuItemSave
			// 
			this.menuItemSave.Index = 1;
			this.menuItemSave.Text = "&Save";
			this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
			// 
			// menuItemSaveAs
			// 
			this.menuItemSaveAs.Index = 2;
			this.menuItemSaveAs.Text = "Save &as...";
			this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
			// 
			// menuItemSaveAll
			// 
			this.menuItemSaveAll.Index = 3;
			this.menuItemSaveAll.Text = "Save a&ll";
			this.menuItemSaveAll.Click += new System.EventHandler(this.menuItemSaveAll_Click);
			// 
			// menuItemDeleteAll
			// 
			this.menuItemDeleteAll.Index = 4;
			this.menuItemDeleteAll.Text = "&Delete all";
			this.menuItemDeleteAll.Click += new System.EventHandler(this.menuItemDeleteAll_Click);
			// 
			// menuItemScan
			// 
			this.menuItemScan.Index = 5;
			this.menuItemScan.Text = "S&can...";
			this.menuItemScan.Click += new System.EventHandler(this.menuItemScan_Click);
			// 
			// imageListToolBar
			// 
			this.imageListToolBar.ImageSize = new System.Drawing.Size(16, 16);
			// The toolbar images are blank placeholders.
			for (int i = 0; i < 7; i++)
				this.imageListToolBar.Images.Add(new System.Drawing.Bitmap(16, 16));
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.ImageIndex = 0;
			this.toolBarButton1.Text = "Open";
			this.toolBarButton1.ToolTipText = "Open";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.ImageIndex = 1;
			this.toolBarButton2.Text = "Save";
			this.toolBarButton2.ToolTipText = "Save";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.ImageIndex = 2;
			this.toolBarButton3.Text = "Save as";
			this.toolBarButton3.ToolTipText = "Save as";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.ImageIndex = 3;
			this.toolBarButton4.Text = "Accept";
			this.toolBarButton4.ToolTipText = "Accept";
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.ImageIndex = 4;
			this.toolBarButton5.Text = "Accept as new";
			this.toolBarButton5.ToolTipText = "Accept as new";
			// 
			// toolBarButton6
			// 
			this.toolBarButton6.ImageIndex = 5;
			this.toolBarButton6.Text = "Undo";
			this.toolBarButton6.ToolTipText = "Undo";
			// 
			// toolBarButton7
			// 
			this.toolBarButton7.ImageIndex = 6;
			this.toolBarButton7.Text = "Restore";
			this.toolBarButton7.ToolTipText = "Restore";
			// 
			// mainPicture
			// 
			this.mainPicture.Name = "mainPicture";
			this.mainPicture.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainPicture.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.mainPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.mainPicture.BackColor = System.Drawing.Color.DarkGray;
			this.mainPicture.TabIndex = 0;
			this.mainPicture.Click += new System.EventHandler(this.mainPicture_Click);
			this.mainPicture.SizeChanged += new System.EventHandler(this.mainPicture_SizeChanged);
			this.mainPicture.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mainPicture_MouseDown);
			this.mainPicture.MouseUp += new System.Windows.Forms.MouseEventHandler(this.mainPicture_MouseUp);
			// 
			// workingPicture
			// 
			this.workingPicture.Name = "workingPicture";
			this.workingPicture.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.workingPicture.BackColor = System.Drawing.Color.Gainsboro;
			this.workingPicture.Size = new System.Drawing.Size(100, 100);
			this.workingPicture.TabIndex = 1;
			this.workingPicture.Click += new System.EventHandler(this.workingPicture_Click);
			this.workingPicture.SizeChanged += new System.EventHandler(this.workingPicture_SizeChanged);
			// 
			// tabControlsToModify
			// 
			this.tabControlsToModify.Controls.Add(this.tabPageAdjust);
			this.tabControlsToModify.Controls.Add(this.tabPageSize);
			this.tabControlsToModify.Controls.Add(this.tabPageDeformation);
			this.tabControlsToModify.Controls.Add(this.tabPageSelection);
			this.tabControlsToModify.Controls.Add(this.tabPageColor);
			this.tabControlsToModify.Location = new System.Drawing.Point(0, 0);
			this.tabControlsToModify.Name = "tabControlsToModify";
			this.tabControlsToModify.Dock = System.Windows.Forms.DockStyle.Left;
			this.tabControlsToModify.Size = new System.Drawing.Size(330, 600);
			this.tabControlsToModify.TabIndex = 2;
			this.tabControlsToModify.SizeChanged += new System.EventHandler(this.tabControlsToModify_SizeChanged);
			this.tabControlsToModify.SelectedIndexChanged += new System.EventHandler(this.tabControlsToModify_SelectedIndexChanged);
			// 
			// toolBarMain
			// 
			this.toolBarMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
				this.toolBarButton1,
				this.toolBarButton2,
				this.toolBarButton3,
				this.toolBarButton4,
				this.toolBarButton5,
				this.toolBarButton6,
				this.toolBarButton7});
			this.toolBarMain.Name = "toolBarMain";
			this.toolBarMain.ImageList = this.imageListToolBar;
			this.toolBarMain.ShowToolTips = true;
			this.toolBarMain.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBarMain.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBarMain.TabIndex = 3;
			this.toolBarMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarMain_ButtonClick);
			// 
			// tabPageAdjust
			// 
			this.tabPageAdjust.Controls.Add(this.linkLabelOnLineHelp);
			this.tabPageAdjust.Controls.Add(this.trackBarScale);
			this.tabPageAdjust.Controls.Add(this.trackBarNoise);
			this.tabPageAdjust.Controls.Add(this.darkFilterBar);
			this.tabPageAdjust.Controls.Add(this.lightFilterBar);
			this.tabPageAdjust.Controls.Add(this.trackBarSatuaration);
			this.tabPageAdjust.Controls.Add(this.contrastBar);
			this.tabPageAdjust.Controls.Add(this.brightnessBar);
			this.tabPageAdjust.Controls.Add(this.sharpnessBar);
			this.tabPageAdjust.Name = "tabPageAdjust";
			this.tabPageAdjust.Text = "Adjust";
			// 
			// sharpnessBar
			// 
			this.sharpnessBar.Location = new System.Drawing.Point(0, 10);
			this.sharpnessBar.Name = "sharpnessBar";
			this.sharpnessBar.Minimum = 0;
			this.sharpnessBar.Maximum = 2000;
			this.sharpnessBar.Value = 1000;
			this.sharpnessBar.TickStyle = System.Windows.Forms.TickStyle.None;
			this.sharpnessBar.Size = new System.Drawing.Size(300, 45);
			this.sharpnessBar.TabIndex = 4;
			this.sharpnessBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.brightnessBar_MouseUp);
			// 
			// brightnessBar
			// 
			this.brightnessBar.Location = new System.Drawing.Point(0, 60);
			this.brightnessBar.Name = "brightnessBar";
			this.brightnessBar.Minimum = 0;
			this.brightnessBar.Maximum = 2000;
			this.brightnessBar.Value = 1000;
			this.brightnessBar.TickStyle = System.Windows.Forms.TickStyle.None;
			this.brightnessBar.Size = new System.Drawing.Size(300, 45);
			this.brightnessBar.TabIndex = 5;
			this.brightnessBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.brightnessBar_MouseUp);
			// 
			// contrastBar
			// 
			this.contrastBar.Location = new System.Drawing.Point(0, 110);
			this.contrastBar.Name = "contrastBar";
			this.contrastBar.Minimum = 0;
			this.contrastBar.Maximum = 2000;
			this.contrastBar.Value = 1000;
			this.contrastBar.TickStyle = System.Windows.Forms.TickStyle.None;
			this.contrastBar.Size = new System.Drawing.Size(300, 45);
			this.contrastBar.TabIndex = 6;
			this.contrastBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.brightnessBar_MouseUp);
			// 
			// trackBarSatuaration
			// 
			this.trackBarSatuaration.Location = new System.Drawing.Point(0, 160);
			this.trackBarSatuaration.Name = "trackBarSatuaration";
			this.trackBarSatuaration.Minimum = 0;
			this.trackBarSatuaration.Maximum = 2000;
			this.trackBarSatuaration.Value = 1000;
			this.trackBarSatuaration.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarSatuaration.Size = new System.Drawing.Size(300, 45);
			this.trackBarSatuaration.TabIndex = 7;
			this.trackBarSatuaration.MouseUp += new System.Windows.Forms.MouseEventHandler(this.brightnessBar_MouseUp);
			// 
			// lightFilterBar
			// 
			this.lightFilterBar.Location = new System.Drawing.Point(0, 210);
			this.lightFilterBar.Name = "lightFilterBar";
			this.lightFilterBar.Minimum = 0;
			this.lightFilterBar.Maximum = 255;
			this.lightFilterBar.Value = 0;
			this.lightFilterBar.TickStyle = System.Windows.Forms.TickStyle.None;
			this.lightFilterBar.Size = new System.Drawing.Size(155, 45);
			this.lightFilterBar.TabIndex = 8;
			this.lightFilterBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.brightnessBar_MouseUp);
			// 
			// darkFilterBar
			// 
			this.darkFilterBar.Location = new System.Drawing.Point(160, 210);
			this.darkFilterBar.Name = "darkFilterBar";
			this.darkFilterBar.Minimum = 0;
			this.darkFilterBar.Maximum = 255;
			this.darkFilterBar.Value = 255;
			this.darkFilterBar.TickStyle = System.Windows.Forms.TickStyle.None;
			this.darkFilterBar.Size = new System.Drawing.Size(155, 45);
			this.darkFilterBar.TabIndex = 9;
			this.darkFilterBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.brightnessBar_MouseUp);
			// 
			// trackBarNoise
			// 
			this.trackBarNoise.Location = new System.Drawing.Point(0, 260);
			this.trackBarNoise.Name = "trackBarNoise";
			this.trackBarNoise.Minimum = 0;
			this.trackBarNoise.Maximum = 100;
			this.trackBarNoise.Value = 0;
			this.trackBarNoise.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarNoise.Size = new System.Drawing.Size(300, 45);
			this.trackBarNoise.TabIndex = 10;
			this.trackBarNoise.MouseUp += new System.Windows.Forms.MouseEventHandler(this.brightnessBar_MouseUp);
			// 
			// trackBarScale
			// 
			this.trackBarScale.Location = new System.Drawing.Point(0, 310);
			this.trackBarScale.Name = "trackBarScale";
			this.trackBarScale.Minimum = 0;
			this.trackBarScale.Maximum = 100;
			this.trackBarScale.Value = 0;
			this.trackBarScale.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarScale.Size = new System.Drawing.Size(300, 45);
			this.trackBarScale.TabIndex = 11;
			this.trackBarScale.MouseUp += new System.Windows.Forms.MouseEventHandler(this.brightnessBar_MouseUp);
			// 
			// linkLabelOnLineHelp
			// 
			this.linkLabelOnLineHelp.Location = new System.Drawing.Point(5, 370);
			this.linkLabelOnLineHelp.Name = "linkLabelOnLineHelp";
			this.linkLabelOnLineHelp.Text = "On-line help";
			this.linkLabelOnLineHelp.Size = new System.Drawing.Size(106, 16);
			this.linkLabelOnLineHelp.TabIndex = 12;
			// 
			// tabPageSize
			// 
			this.tabPageSize.Controls.Add(this.checkBox_IncorporatedInside);
			this.tabPageSize.Controls.Add(this.button1);
			this.tabPageSize.Controls.Add(this.buttonZoomOut);
			this.tabPageSize.Controls.Add(this.selectionIsZoomed);
			this.tabPageSize.Controls.Add(this.checkBoxFixedRatio);
			this.tabPageSize.Controls.Add(this.numericUpDownH);
			this.tabPageSize.Controls.Add(this.label2);
			this.tabPageSize.Controls.Add(this.numericUpDownZoom);
			this.tabPageSize.Controls.Add(this.label1);
			this.tabPageSize.Controls.Add(this.setZoom100);
			this.tabPageSize.Controls.Add(this.trackBarZoom);
			this.tabPageSize.Controls.Add(this.buttonRotateAccept);
			this.tabPageSize.Controls.Add(this.buttonMakeMirrror);
			this.tabPageSize.Controls.Add(this.buttonRotateInvert);
			this.tabPageSize.Controls.Add(this.buttonRotateClockWise);
			this.tabPageSize.Controls.Add(this.trackSizeRotate);
			this.tabPageSize.Name = "tabPageSize";
			this.tabPageSize.Text = "Rotate, size";
			// 
			// trackSizeRotate
			// 
			this.trackSizeRotate.Location = new System.Drawing.Point(0, 10);
			this.trackSizeRotate.Name = "trackSizeRotate";
			this.trackSizeRotate.Minimum = 0;
			this.trackSizeRotate.Maximum = 1800;
			this.trackSizeRotate.Value = 900;
			this.trackSizeRotate.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackSizeRotate.Size = new System.Drawing.Size(300, 45);
			this.trackSizeRotate.TabIndex = 13;
			this.trackSizeRotate.Scroll += new System.EventHandler(this.trackSizeRotate_Scroll);
			// 
			// buttonRotateClockWise
			// 
			this.buttonRotateClockWise.Location = new System.Drawing.Point(5, 60);
			this.buttonRotateClockWise.Name = "buttonRotateClockWise";
			this.buttonRotateClockWise.Text = "Clockwise";
			this.buttonRotateClockWise.Size = new System.Drawing.Size(92, 24);
			this.buttonRotateClockWise.TabIndex = 14;
			this.buttonRotateClockWise.Click += new System.EventHandler(this.buttonRotateClockWise_Click);
			// 
			// buttonRotateInvert
			// 
			this.buttonRotateInvert.Location = new System.Drawing.Point(110, 60);
			this.buttonRotateInvert.Name = "buttonRotateInvert";
			this.buttonRotateInvert.Text = "Counterclockwise";
			this.buttonRotateInvert.Size = new System.Drawing.Size(148, 24);
			this.buttonRotateInvert.TabIndex = 15;
			this.buttonRotateInvert.Click += new System.EventHandler(this.buttonRotateInvert_Click);
			// 
			// buttonMakeMirrror
			// 
			this.buttonMakeMirrror.Location = new System.Drawing.Point(5, 90);
			this.buttonMakeMirrror.Name = "buttonMakeMirrror";
			this.buttonMakeMirrror.Text = "Mirror";
			this.buttonMakeMirrror.Size = new System.Drawing.Size(68, 24);
			this.buttonMakeMirrror.TabIndex = 16;
			// 
			// buttonRotateAccept
			// 
			this.buttonRotateAccept.Location = new System.Drawing.Point(110, 90);
			this.buttonRotateAccept.Name = "buttonRotateAccept";
			this.buttonRotateAccept.Text = "Accept turn";
			this.buttonRotateAccept.Size = new System.Drawing.Size(108, 24);
			this.buttonRotateAccept.TabIndex = 17;
			this.buttonRotateAccept.Click += new System.EventHandler(this.buttonRotateAccept_Click);
			// 
			// trackBarZoom
			// 
			this.trackBarZoom.Location = new System.Drawing.Point(0, 140);
			this.trackBarZoom.Name = "trackBarZoom";
			this.trackBarZoom.Minimum = 1;
			this.trackBarZoom.Maximum = 400;
			this.trackBarZoom.Value = 100;
			this.trackBarZoom.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarZoom.Size = new System.Drawing.Size(300, 45);
			this.trackBarZoom.TabIndex = 18;
			this.trackBarZoom.Scroll += new System.EventHandler(this.trackBarZoom_Scroll);
			// 
			// setZoom100
			// 
			this.setZoom100.Location = new System.Drawing.Point(5, 190);
			this.setZoom100.Name = "setZoom100";
			this.setZoom100.Text = "100%";
			this.setZoom100.Size = new System.Drawing.Size(42, 16);
			this.setZoom100.TabIndex = 19;
			this.setZoom100.Click += new System.EventHandler(this.setZoom100_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(5, 215);
			this.label1.Name = "label1";
			this.label1.Text = "Width:";
			this.label1.Size = new System.Drawing.Size(60, 16);
			// 
			// numericUpDownZoom
			// 
			this.numericUpDownZoom.Location = new System.Drawing.Point(70, 213);
			this.numericUpDownZoom.Name = "numericUpDownZoom";
			this.numericUpDownZoom.Minimum = 1;
			this.numericUpDownZoom.Maximum = 100000;
			this.numericUpDownZoom.Value = 100;
			this.numericUpDownZoom.Size = new System.Drawing.Size(70, 20);
			this.numericUpDownZoom.TabIndex = 20;
			this.numericUpDownZoom.ValueChanged += new System.EventHandler(this.numericUpDownZoom_ValueChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(150, 215);
			this.label2.Name = "label2";
			this.label2.Text = "Height:";
			this.label2.Size = new System.Drawing.Size(60, 16);
			// 
			// numericUpDownH
			// 
			this.numericUpDownH.Location = new System.Drawing.Point(215, 213);
			this.numericUpDownH.Name = "numericUpDownH";
			this.numericUpDownH.Minimum = 1;
			this.numericUpDownH.Maximum = 100000;
			this.numericUpDownH.Value = 100;
			this.numericUpDownH.Size = new System.Drawing.Size(70, 20);
			this.numericUpDownH.TabIndex = 21;
			this.numericUpDownH.ValueChanged += new System.EventHandler(this.numericUpDownH_ValueChanged);
			// 
			// checkBoxFixedRatio
			// 
			this.checkBoxFixedRatio.Location = new System.Drawing.Point(5, 240);
			this.checkBoxFixedRatio.Name = "checkBoxFixedRatio";
			this.checkBoxFixedRatio.Text = "Fixed ratio";
			this.checkBoxFixedRatio.Checked = true;
			this.checkBoxFixedRatio.Size = new System.Drawing.Size(118, 20);
			this.checkBoxFixedRatio.TabIndex = 22;
			// 
			// selectionIsZoomed
			// 
			this.selectionIsZoomed.Location = new System.Drawing.Point(150, 240);
			this.selectionIsZoomed.Name = "selectionIsZoomed";
			this.selectionIsZoomed.Text = "Keep selection";
			this.selectionIsZoomed.Size = new System.Drawing.Size(142, 20);
			this.selectionIsZoomed.TabIndex = 23;
			// 
			// buttonZoomOut
			// 
			this.buttonZoomOut.Location = new System.Drawing.Point(5, 265);
			this.buttonZoomOut.Name = "buttonZoomOut";
			this.buttonZoomOut.Text = "Resize";
			this.buttonZoomOut.Size = new System.Drawing.Size(68, 24);
			this.buttonZoomOut.TabIndex = 24;
			this.buttonZoomOut.Click += new System.EventHandler(this.buttonZoomOut_Click);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(110, 265);
			this.button1.Name = "button1";
			this.button1.Text = "Accept size";
			this.button1.Size = new System.Drawing.Size(108, 24);
			this.button1.TabIndex = 25;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// checkBox_IncorporatedInside
			// 
			this.checkBox_IncorporatedInside.Location = new System.Drawing.Point(5, 295);
			this.checkBox_IncorporatedInside.Name = "checkBox_IncorporatedInside";
			this.checkBox_IncorporatedInside.Text = "Insert into selected frame";
			this.checkBox_IncorporatedInside.Size = new System.Drawing.Size(238, 20);
			this.checkBox_IncorporatedInside.TabIndex = 26;
			// 
			// tabPageDeformation
			// 
			this.tabPageDeformation.Controls.Add(this.button2);
			this.tabPageDeformation.Controls.Add(this.trackZoomH);
			this.tabPageDeformation.Controls.Add(this.pictureDeformationControl);
			this.tabPageDeformation.Controls.Add(this.numericUpDown1);
			this.tabPageDeformation.Controls.Add(this.trackBarDeformation);
			this.tabPageDeformation.Name = "tabPageDeformation";
			this.tabPageDeformation.Text = "Deform";
			// 
			// trackBarDeformation
			// 
			this.trackBarDeformation.Location = new System.Drawing.Point(0, 10);
			this.trackBarDeformation.Name = "trackBarDeformation";
			this.trackBarDeformation.Minimum = 0;
			this.trackBarDeformation.Maximum = 100;
			this.trackBarDeformation.Value = 0;
			this.trackBarDeformation.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarDeformation.Size = new System.Drawing.Size(300, 45);
			this.trackBarDeformation.TabIndex = 27;
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Location = new System.Drawing.Point(5, 60);
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Minimum = 0;
			this.numericUpDown1.Maximum = 100;
			this.numericUpDown1.Value = 0;
			this.numericUpDown1.Size = new System.Drawing.Size(70, 20);
			this.numericUpDown1.TabIndex = 28;
			// 
			// pictureDeformationControl
			// 
			this.pictureDeformationControl.Location = new System.Drawing.Point(5, 90);
			this.pictureDeformationControl.Name = "pictureDeformationControl";
			this.pictureDeformationControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureDeformationControl.Size = new System.Drawing.Size(300, 100);
			this.pictureDeformationControl.TabIndex = 29;
			// 
			// trackZoomH
			// 
			this.trackZoomH.Location = new System.Drawing.Point(0, 200);
			this.trackZoomH.Name = "trackZoomH";
			this.trackZoomH.Minimum = 0;
			this.trackZoomH.Maximum = 600;
			this.trackZoomH.Value = 300;
			this.trackZoomH.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackZoomH.Size = new System.Drawing.Size(300, 45);
			this.trackZoomH.TabIndex = 30;
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(5, 250);
			this.button2.Name = "button2";
			this.button2.Text = "Accept deformation";
			this.button2.Size = new System.Drawing.Size(164, 24);
			this.button2.TabIndex = 31;
			// 
			// tabPageSelection
			// 
			this.tabPageSelection.Controls.Add(this.groupBoxStandard);
			this.tabPageSelection.Controls.Add(this.listBoxColorAverage);
			this.tabPageSelection.Controls.Add(this.pictureHistogram);
			this.tabPageSelection.Controls.Add(this.linkLabelCangeColorOfSelection);
			this.tabPageSelection.Controls.Add(this.linkLabelShowPositionOfCursor);
			this.tabPageSelection.Controls.Add(this.linkLabelPutSelectionImageBack);
			this.tabPageSelection.Controls.Add(this.linkLabelGetSelectionAsNewPicture);
			this.tabPageSelection.Controls.Add(this.linkLabelInvertSelection);
			this.tabPageSelection.Controls.Add(this.linkLabelShrinkSelection);
			this.tabPageSelection.Controls.Add(this.linkLabelExpandSelection);
			this.tabPageSelection.Controls.Add(this.linkLabelAccepExpandSmart);
			this.tabPageSelection.Controls.Add(this.linkLabel1);
			this.tabPageSelection.Controls.Add(this.trackBarExpandSmart);
			this.tabPageSelection.Controls.Add(this.groupBoxSelect);
			this.tabPageSelection.Controls.Add(this.buttonClearSelection);
			this.tabPageSelection.Controls.Add(this.checkBoxShowSelection);
			this.tabPageSelection.Controls.Add(this.gapBetwenSelection);
			this.tabPageSelection.Controls.Add(this.labelDoFillGaps);
			this.tabPageSelection.Controls.Add(this.checkBoxIncludeIslands);
			this.tabPageSelection.Controls.Add(this.valueLimitSearch);
			this.tabPageSelection.Controls.Add(this.limitSelection);
			this.tabPageSelection.Controls.Add(this.trackBarEdgeSelection);
			this.tabPageSelection.Controls.Add(this.trackBarSelBrifgtness);
			this.tabPageSelection.Controls.Add(this.selectByHue);
			this.tabPageSelection.Controls.Add(this.labelSelect);
			this.tabPageSelection.Name = "tabPageSelection";
			this.tabPageSelection.Text = "Selection";
			this.tabPageSelection.AutoScroll = true;
			// 
			// labelSelect
			// 
			this.labelSelect.Location = new System.Drawing.Point(5, 5);
			this.labelSelect.Name = "labelSelect";
			this.labelSelect.Text = "Criteria (hue, brightness, edge):";
			this.labelSelect.Size = new System.Drawing.Size(300, 16);
			// 
			// selectByHue
			// 
			this.selectByHue.Location = new System.Drawing.Point(0, 22);
			this.selectByHue.Name = "selectByHue";
			this.selectByHue.Minimum = 0;
			this.selectByHue.Maximum = 100;
			this.selectByHue.Value = 30;
			this.selectByHue.TickStyle = System.Windows.Forms.TickStyle.None;
			this.selectByHue.Size = new System.Drawing.Size(300, 45);
			this.selectByHue.TabIndex = 32;
			// 
			// trackBarSelBrifgtness
			// 
			this.trackBarSelBrifgtness.Location = new System.Drawing.Point(0, 62);
			this.trackBarSelBrifgtness.Name = "trackBarSelBrifgtness";
			this.trackBarSelBrifgtness.Minimum = 0;
			this.trackBarSelBrifgtness.Maximum = 100;
			this.trackBarSelBrifgtness.Value = 30;
			this.trackBarSelBrifgtness.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarSelBrifgtness.Size = new System.Drawing.Size(300, 45);
			this.trackBarSelBrifgtness.TabIndex = 33;
			// 
			// trackBarEdgeSelection
			// 
			this.trackBarEdgeSelection.Location = new System.Drawing.Point(0, 102);
			this.trackBarEdgeSelection.Name = "trackBarEdgeSelection";
			this.trackBarEdgeSelection.Minimum = 0;
			this.trackBarEdgeSelection.Maximum = 100;
			this.trackBarEdgeSelection.Value = 30;
			this.trackBarEdgeSelection.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarEdgeSelection.Size = new System.Drawing.Size(300, 45);
			this.trackBarEdgeSelection.TabIndex = 34;
			// 
			// limitSelection
			// 
			this.limitSelection.Location = new System.Drawing.Point(5, 145);
			this.limitSelection.Name = "limitSelection";
			this.limitSelection.Text = "Limit to radius";
			this.limitSelection.Size = new System.Drawing.Size(150, 20);
			this.limitSelection.TabIndex = 35;
			// 
			// valueLimitSearch
			// 
			this.valueLimitSearch.Location = new System.Drawing.Point(160, 145);
			this.valueLimitSearch.Name = "valueLimitSearch";
			this.valueLimitSearch.Minimum = 1;
			this.valueLimitSearch.Maximum = 100000;
			this.valueLimitSearch.Value = 50;
			this.valueLimitSearch.Size = new System.Drawing.Size(70, 20);
			this.valueLimitSearch.TabIndex = 36;
			// 
			// checkBoxIncludeIslands
			// 
			this.checkBoxIncludeIslands.Location = new System.Drawing.Point(5, 168);
			this.checkBoxIncludeIslands.Name = "checkBoxIncludeIslands";
			this.checkBoxIncludeIslands.Text = "Keep islands";
			this.checkBoxIncludeIslands.Size = new System.Drawing.Size(126, 20);
			this.checkBoxIncludeIslands.TabIndex = 37;
			// 
			// labelDoFillGaps
			// 
			this.labelDoFillGaps.Location = new System.Drawing.Point(160, 170);
			this.labelDoFillGaps.Name = "labelDoFillGaps";
			this.labelDoFillGaps.Text = "Fill gaps:";
			this.labelDoFillGaps.Size = new System.Drawing.Size(70, 16);
			// 
			// gapBetwenSelection
			// 
			this.gapBetwenSelection.Location = new System.Drawing.Point(235, 168);
			this.gapBetwenSelection.Name = "gapBetwenSelection";
			this.gapBetwenSelection.Minimum = 0;
			this.gapBetwenSelection.Maximum = 1000;
			this.gapBetwenSelection.Value = 0;
			this.gapBetwenSelection.Size = new System.Drawing.Size(60, 20);
			this.gapBetwenSelection.TabIndex = 38;
			this.gapBetwenSelection.ValueChanged += new System.EventHandler(this.gapBetwenSelection_ValueChanged);
			// 
			// checkBoxShowSelection
			// 
			this.checkBoxShowSelection.Location = new System.Drawing.Point(5, 191);
			this.checkBoxShowSelection.Name = "checkBoxShowSelection";
			this.checkBoxShowSelection.Text = "Show border";
			this.checkBoxShowSelection.Size = new System.Drawing.Size(118, 20);
			this.checkBoxShowSelection.TabIndex = 39;
			this.checkBoxShowSelection.CheckedChanged += new System.EventHandler(this.checkBoxShowSelection_CheckedChanged);
			// 
			// buttonClearSelection
			// 
			this.buttonClearSelection.Location = new System.Drawing.Point(160, 189);
			this.buttonClearSelection.Name = "buttonClearSelection";
			this.buttonClearSelection.Text = "Select all";
			this.buttonClearSelection.Size = new System.Drawing.Size(100, 24);
			this.buttonClearSelection.TabIndex = 40;
			this.buttonClearSelection.Click += new System.EventHandler(this.buttonClearSelection_Click);
			// 
			// groupBoxSelect
			// 
			this.groupBoxSelect.Controls.Add(this.checkPenSelect);
			this.groupBoxSelect.Controls.Add(this.checSelectEllipce);
			this.groupBoxSelect.Controls.Add(this.checkSelectRectangle);
			this.groupBoxSelect.Controls.Add(this.checkSelectByColor);
			this.groupBoxSelect.Location = new System.Drawing.Point(5, 215);
			this.groupBoxSelect.Name = "groupBoxSelect";
			this.groupBoxSelect.Text = "Select by";
			this.groupBoxSelect.Size = new System.Drawing.Size(300, 45);
			// 
			// checkSelectByColor
			// 
			this.checkSelectByColor.Location = new System.Drawing.Point(5, 18);
			this.checkSelectByColor.Name = "checkSelectByColor";
			this.checkSelectByColor.Text = "Colour";
			this.checkSelectByColor.Checked = true;
			this.checkSelectByColor.Size = new System.Drawing.Size(70, 20);
			this.checkSelectByColor.TabIndex = 41;
			this.checkSelectByColor.CheckedChanged += new System.EventHandler(this.checkSelectByColor_CheckedChanged);
			// 
			// checkSelectRectangle
			// 
			this.checkSelectRectangle.Location = new System.Drawing.Point(75, 18);
			this.checkSelectRectangle.Name = "checkSelectRectangle";
			this.checkSelectRectangle.Text = "Rectangle";
			this.checkSelectRectangle.Size = new System.Drawing.Size(85, 20);
			this.checkSelectRectangle.TabIndex = 42;
			// 
			// checSelectEllipce
			// 
			this.checSelectEllipce.Location = new System.Drawing.Point(160, 18);
			this.checSelectEllipce.Name = "checSelectEllipce";
			this.checSelectEllipce.Text = "Ellipse";
			this.checSelectEllipce.Size = new System.Drawing.Size(70, 20);
			this.checSelectEllipce.TabIndex = 43;
			// 
			// checkPenSelect
			// 
			this.checkPenSelect.Location = new System.Drawing.Point(230, 18);
			this.checkPenSelect.Name = "checkPenSelect";
			this.checkPenSelect.Text = "Pen";
			this.checkPenSelect.Size = new System.Drawing.Size(60, 20);
			this.checkPenSelect.TabIndex = 44;
			// 
			// trackBarExpandSmart
			// 
			this.trackBarExpandSmart.Location = new System.Drawing.Point(0, 265);
			this.trackBarExpandSmart.Name = "trackBarExpandSmart";
			this.trackBarExpandSmart.Minimum = 0;
			this.trackBarExpandSmart.Maximum = 100;
			this.trackBarExpandSmart.Value = 50;
			this.trackBarExpandSmart.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarExpandSmart.Size = new System.Drawing.Size(300, 45);
			this.trackBarExpandSmart.TabIndex = 45;
			// 
			// linkLabel1
			// 
			this.linkLabel1.Location = new System.Drawing.Point(5, 305);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Text = "Smart expansion";
			this.linkLabel1.Size = new System.Drawing.Size(130, 16);
			this.linkLabel1.TabIndex = 46;
			this.linkLabel1.Click += new System.EventHandler(this.linkLabel1_Click);
			// 
			// linkLabelAccepExpandSmart
			// 
			this.linkLabelAccepExpandSmart.Location = new System.Drawing.Point(160, 305);
			this.linkLabelAccepExpandSmart.Name = "linkLabelAccepExpandSmart";
			this.linkLabelAccepExpandSmart.Text = "Accept expansion";
			this.linkLabelAccepExpandSmart.Size = new System.Drawing.Size(138, 16);
			this.linkLabelAccepExpandSmart.TabIndex = 47;
			this.linkLabelAccepExpandSmart.Click += new System.EventHandler(this.linkLabelAccepExpandSmart_Click);
			// 
			// linkLabelExpandSelection
			// 
			this.linkLabelExpandSelection.Location = new System.Drawing.Point(5, 325);
			this.linkLabelExpandSelection.Name = "linkLabelExpandSelection";
			this.linkLabelExpandSelection.Text = "Expand";
			this.linkLabelExpandSelection.Size = new System.Drawing.Size(58, 16);
			this.linkLabelExpandSelection.TabIndex = 48;
			// 
			// linkLabelShrinkSelection
			// 
			this.linkLabelShrinkSelection.Location = new System.Drawing.Point(80, 325);
			this.linkLabelShrinkSelection.Name = "linkLabelShrinkSelection";
			this.linkLabelShrinkSelection.Text = "Shrink";
			this.linkLabelShrinkSelection.Size = new System.Drawing.Size(58, 16);
			this.linkLabelShrinkSelection.TabIndex = 49;
			// 
			// linkLabelInvertSelection
			// 
			this.linkLabelInvertSelection.Location = new System.Drawing.Point(160, 325);
			this.linkLabelInvertSelection.Name = "linkLabelInvertSelection";
			this.linkLabelInvertSelection.Text = "Invert";
			this.linkLabelInvertSelection.Size = new System.Drawing.Size(58, 16);
			this.linkLabelInvertSelection.TabIndex = 50;
			// 
			// linkLabelGetSelectionAsNewPicture
			// 
			this.linkLabelGetSelectionAsNewPicture.Location = new System.Drawing.Point(5, 345);
			this.linkLabelGetSelectionAsNewPicture.Name = "linkLabelGetSelectionAsNewPicture";
			this.linkLabelGetSelectionAsNewPicture.Text = "As new picture";
			this.linkLabelGetSelectionAsNewPicture.Size = new System.Drawing.Size(122, 16);
			this.linkLabelGetSelectionAsNewPicture.TabIndex = 51;
			// 
			// linkLabelPutSelectionImageBack
			// 
			this.linkLabelPutSelectionImageBack.Location = new System.Drawing.Point(160, 345);
			this.linkLabelPutSelectionImageBack.Name = "linkLabelPutSelectionImageBack";
			this.linkLabelPutSelectionImageBack.Text = "Put back";
			this.linkLabelPutSelectionImageBack.Size = new System.Drawing.Size(74, 16);
			this.linkLabelPutSelectionImageBack.TabIndex = 52;
			// 
			// linkLabelShowPositionOfCursor
			// 
			this.linkLabelShowPositionOfCursor.Location = new System.Drawing.Point(5, 365);
			this.linkLabelShowPositionOfCursor.Name = "linkLabelShowPositionOfCursor";
			this.linkLabelShowPositionOfCursor.Text = "Cursor";
			this.linkLabelShowPositionOfCursor.Size = new System.Drawing.Size(58, 16);
			this.linkLabelShowPositionOfCursor.TabIndex = 53;
			// 
			// linkLabelCangeColorOfSelection
			// 
			this.linkLabelCangeColorOfSelection.Location = new System.Drawing.Point(160, 365);
			this.linkLabelCangeColorOfSelection.Name = "linkLabelCangeColorOfSelection";
			this.linkLabelCangeColorOfSelection.Text = "Border colour";
			this.linkLabelCangeColorOfSelection.Size = new System.Drawing.Size(114, 16);
			this.linkLabelCangeColorOfSelection.TabIndex = 54;
			this.linkLabelCangeColorOfSelection.Click += new System.EventHandler(this.linkLabelCangeColorOfSelection_Click);
			// 
			// pictureHistogram
			// 
			this.pictureHistogram.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureHistogram.Location = new System.Drawing.Point(3, 390);
			this.pictureHistogram.Name = "pictureHistogram";
			this.pictureHistogram.Size = new System.Drawing.Size(304, 304);
			this.pictureHistogram.TabIndex = 55;
			this.pictureHistogram.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureHistogram_MouseClick);
			// 
			// listBoxColorAverage
			// 
			this.listBoxColorAverage.Location = new System.Drawing.Point(3, 694);
			this.listBoxColorAverage.Name = "listBoxColorAverage";
			this.listBoxColorAverage.Items.AddRange(new object[] {
				"Average (standard deviation)", "", "", "", "", "", "", ""});
			this.listBoxColorAverage.Size = new System.Drawing.Size(304, 125);
			this.listBoxColorAverage.TabIndex = 56;
			// 
			// groupBoxStandard
			// 
			this.groupBoxStandard.Controls.Add(this.listBoxComparison);
			this.groupBoxStandard.Controls.Add(this.checkBoxShowComparison);
			this.groupBoxStandard.Controls.Add(this.linkGetAsStandard);
			this.groupBoxStandard.Location = new System.Drawing.Point(3, 824);
			this.groupBoxStandard.Name = "groupBoxStandard";
			this.groupBoxStandard.Text = "Standard";
			this.groupBoxStandard.Size = new System.Drawing.Size(304, 150);
			// 
			// linkGetAsStandard
			// 
			this.linkGetAsStandard.Location = new System.Drawing.Point(5, 18);
			this.linkGetAsStandard.Name = "linkGetAsStandard";
			this.linkGetAsStandard.Text = "Get as standard";
			this.linkGetAsStandard.Size = new System.Drawing.Size(130, 16);
			this.linkGetAsStandard.TabIndex = 57;
			this.linkGetAsStandard.Click += new System.EventHandler(this.linkGetAsStandard_Click);
			// 
			// checkBoxShowComparison
			// 
			this.checkBoxShowComparison.Location = new System.Drawing.Point(150, 16);
			this.checkBoxShowComparison.Name = "checkBoxShowComparison";
			this.checkBoxShowComparison.Text = "Compare";
			this.checkBoxShowComparison.Size = new System.Drawing.Size(86, 20);
			this.checkBoxShowComparison.TabIndex = 58;
			this.checkBoxShowComparison.CheckedChanged += new System.EventHandler(this.checkBoxShowComparison_CheckedChanged);
			// 
			// listBoxComparison
			// 
			this.listBoxComparison.Location = new System.Drawing.Point(5, 40);
			this.listBoxComparison.Name = "listBoxComparison";
			this.listBoxComparison.Size = new System.Drawing.Size(290, 100);
			this.listBoxComparison.TabIndex = 59;
			// 
			// tabPageColor
			// 
			this.tabPageColor.Controls.Add(this.trackBarTransparent);
			this.tabPageColor.Controls.Add(this.labelTransperancy);
			this.tabPageColor.Controls.Add(this.tabControlPainting);
			this.tabPageColor.Controls.Add(this.groupBoxSetLabel);
			this.tabPageColor.Controls.Add(this.linkLabelUndo);
			this.tabPageColor.Controls.Add(this.healArea);
			this.tabPageColor.Controls.Add(this.linkPullColor);
			this.tabPageColor.Controls.Add(this.linkAddColor);
			this.tabPageColor.Controls.Add(this.linkColorFill);
			this.tabPageColor.Controls.Add(this.linkMakeColor);
			this.tabPageColor.Controls.Add(this.linkLabelMakeGrey);
			this.tabPageColor.Controls.Add(this.labelAboutColorsAction);
			this.tabPageColor.Controls.Add(this.linkSelectWithMS);
			this.tabPageColor.Controls.Add(this.labelSelectColor3);
			this.tabPageColor.Controls.Add(this.activeColor);
			this.tabPageColor.Controls.Add(this.pictureColor);
			this.tabPageColor.Name = "tabPageColor";
			this.tabPageColor.Text = "Colour";
			this.tabPageColor.AutoScroll = true;
			// 
			// pictureColor
			// 
			this.pictureColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureColor.Location = new System.Drawing.Point(0, 0);
			this.pictureColor.Name = "pictureColor";
			this.pictureColor.Size = new System.Drawing.Size(315, 315);
			this.pictureColor.TabIndex = 60;
			this.pictureColor.Click += new System.EventHandler(this.pictureColor_Click);
			this.pictureColor.SizeChanged += new System.EventHandler(this.pictureColor_SizeChanged);
			// 
			// activeColor
			// 
			this.activeColor.Location = new System.Drawing.Point(3, 315);
			this.activeColor.Name = "activeColor";
			this.activeColor.Text = "";
			this.activeColor.Size = new System.Drawing.Size(310, 16);
			// 
			// labelSelectColor3
			// 
			this.labelSelectColor3.Location = new System.Drawing.Point(3, 330);
			this.labelSelectColor3.Name = "labelSelectColor3";
			this.labelSelectColor3.Text = "Colour:";
			this.labelSelectColor3.Size = new System.Drawing.Size(60, 16);
			// 
			// linkSelectWithMS
			// 
			this.linkSelectWithMS.Location = new System.Drawing.Point(70, 330);
			this.linkSelectWithMS.Name = "linkSelectWithMS";
			this.linkSelectWithMS.Text = "Select with dialog";
			this.linkSelectWithMS.Size = new System.Drawing.Size(154, 16);
			this.linkSelectWithMS.TabIndex = 61;
			this.linkSelectWithMS.Click += new System.EventHandler(this.linkSelectWithMS_Click);
			// 
			// labelAboutColorsAction
			// 
			this.labelAboutColorsAction.Location = new System.Drawing.Point(3, 350);
			this.labelAboutColorsAction.Name = "labelAboutColorsAction";
			this.labelAboutColorsAction.Text = "Actions:";
			this.labelAboutColorsAction.Size = new System.Drawing.Size(60, 16);
			// 
			// linkLabelMakeGrey
			// 
			this.linkLabelMakeGrey.Location = new System.Drawing.Point(70, 350);
			this.linkLabelMakeGrey.Name = "linkLabelMakeGrey";
			this.linkLabelMakeGrey.Text = "Grey";
			this.linkLabelMakeGrey.Size = new System.Drawing.Size(42, 16);
			this.linkLabelMakeGrey.TabIndex = 62;
			this.linkLabelMakeGrey.Click += new System.EventHandler(this.linkLabelMakeGrey_Click);
			// 
			// linkMakeColor
			// 
			this.linkMakeColor.Location = new System.Drawing.Point(130, 350);
			this.linkMakeColor.Name = "linkMakeColor";
			this.linkMakeColor.Text = "Colour";
			this.linkMakeColor.Size = new System.Drawing.Size(58, 16);
			this.linkMakeColor.TabIndex = 63;
			this.linkMakeColor.Click += new System.EventHandler(this.linkMakeColor_Click);
			// 
			// linkColorFill
			// 
			this.linkColorFill.Location = new System.Drawing.Point(200, 350);
			this.linkColorFill.Name = "linkColorFill";
			this.linkColorFill.Text = "Fill";
			this.linkColorFill.Size = new System.Drawing.Size(42, 16);
			this.linkColorFill.TabIndex = 64;
			this.linkColorFill.Click += new System.EventHandler(this.linkColorFill_Click);
			// 
			// linkAddColor
			// 
			this.linkAddColor.Location = new System.Drawing.Point(70, 370);
			this.linkAddColor.Name = "linkAddColor";
			this.linkAddColor.Text = "Add";
			this.linkAddColor.Size = new System.Drawing.Size(34, 16);
			this.linkAddColor.TabIndex = 65;
			this.linkAddColor.Click += new System.EventHandler(this.linkAddColor_Click);
			// 
			// linkPullColor
			// 
			this.linkPullColor.Location = new System.Drawing.Point(130, 370);
			this.linkPullColor.Name = "linkPullColor";
			this.linkPullColor.Text = "Pull";
			this.linkPullColor.Size = new System.Drawing.Size(42, 16);
			this.linkPullColor.TabIndex = 66;
			this.linkPullColor.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkPullColor_LinkClicked);
			// 
			// healArea
			// 
			this.healArea.Location = new System.Drawing.Point(200, 370);
			this.healArea.Name = "healArea";
			this.healArea.Text = "Heal";
			this.healArea.Size = new System.Drawing.Size(42, 16);
			this.healArea.TabIndex = 67;
			this.healArea.Click += new System.EventHandler(this.healArea_Click);
			// 
			// linkLabelUndo
			// 
			this.linkLabelUndo.Location = new System.Drawing.Point(250, 370);
			this.linkLabelUndo.Name = "linkLabelUndo";
			this.linkLabelUndo.Text = "Undo";
			this.linkLabelUndo.Size = new System.Drawing.Size(42, 16);
			this.linkLabelUndo.TabIndex = 68;
			this.linkLabelUndo.Click += new System.EventHandler(this.linkLabelUndo_Click);
			// 
			// groupBoxSetLabel
			// 
			this.groupBoxSetLabel.Controls.Add(this.linkFontChange);
			this.groupBoxSetLabel.Controls.Add(this.linkPasteLabel);
			this.groupBoxSetLabel.Controls.Add(this.textBoxLabelTextInPicture);
			this.groupBoxSetLabel.Location = new System.Drawing.Point(3, 400);
			this.groupBoxSetLabel.Name = "groupBoxSetLabel";
			this.groupBoxSetLabel.Text = "Text label";
			this.groupBoxSetLabel.Size = new System.Drawing.Size(310, 90);
			// 
			// textBoxLabelTextInPicture
			// 
			this.textBoxLabelTextInPicture.Location = new System.Drawing.Point(5, 18);
			this.textBoxLabelTextInPicture.Name = "textBoxLabelTextInPicture";
			this.textBoxLabelTextInPicture.Text = "Text";
			this.textBoxLabelTextInPicture.Size = new System.Drawing.Size(300, 26);
			this.textBoxLabelTextInPicture.TabIndex = 69;
			// 
			// linkPasteLabel
			// 
			this.linkPasteLabel.Location = new System.Drawing.Point(5, 55);
			this.linkPasteLabel.Name = "linkPasteLabel";
			this.linkPasteLabel.Text = "Paste by click";
			this.linkPasteLabel.Size = new System.Drawing.Size(122, 16);
			this.linkPasteLabel.TabIndex = 70;
			this.linkPasteLabel.Click += new System.EventHandler(this.linkPasteLabel_Click);
			// 
			// linkFontChange
			// 
			this.linkFontChange.Location = new System.Drawing.Point(160, 55);
			this.linkFontChange.Name = "linkFontChange";
			this.linkFontChange.Text = "Font";
			this.linkFontChange.Size = new System.Drawing.Size(42, 16);
			this.linkFontChange.TabIndex = 71;
			this.linkFontChange.Click += new System.EventHandler(this.linkFontChange_Click);
			// 
			// tabControlPainting
			// 
			this.tabControlPainting.Controls.Add(this.tabPagePaint);
			this.tabControlPainting.Controls.Add(this.tabPageTwoColors);
			this.tabControlPainting.Location = new System.Drawing.Point(3, 495);
			this.tabControlPainting.Name = "tabControlPainting";
			this.tabControlPainting.Size = new System.Drawing.Size(310, 135);
			this.tabControlPainting.TabIndex = 72;
			// 
			// tabPagePaint
			// 
			this.tabPagePaint.Controls.Add(this.numericUpDownSizeOfLine);
			this.tabPagePaint.Controls.Add(this.labelLinePaintSize);
			this.tabPagePaint.Controls.Add(this.checkBoxPaintCentered);
			this.tabPagePaint.Controls.Add(this.checkBoxPaintFilled);
			this.tabPagePaint.Controls.Add(this.checkBoxPaintEllipse);
			this.tabPagePaint.Controls.Add(this.checkBoxPaintLine);
			this.tabPagePaint.Controls.Add(this.checkBoxPaintRectangle);
			this.tabPagePaint.Controls.Add(this.checkBoxPaintPen);
			this.tabPagePaint.Name = "tabPagePaint";
			this.tabPagePaint.Text = "Paint";
			// 
			// checkBoxPaintPen
			// 
			this.checkBoxPaintPen.Location = new System.Drawing.Point(5, 5);
			this.checkBoxPaintPen.Name = "checkBoxPaintPen";
			this.checkBoxPaintPen.Text = "Pen";
			this.checkBoxPaintPen.Size = new System.Drawing.Size(90, 20);
			this.checkBoxPaintPen.TabIndex = 73;
			// 
			// checkBoxPaintRectangle
			// 
			this.checkBoxPaintRectangle.Location = new System.Drawing.Point(100, 5);
			this.checkBoxPaintRectangle.Name = "checkBoxPaintRectangle";
			this.checkBoxPaintRectangle.Text = "Rectangle";
			this.checkBoxPaintRectangle.Size = new System.Drawing.Size(100, 20);
			this.checkBoxPaintRectangle.TabIndex = 74;
			// 
			// checkBoxPaintLine
			// 
			this.checkBoxPaintLine.Location = new System.Drawing.Point(200, 5);
			this.checkBoxPaintLine.Name = "checkBoxPaintLine";
			this.checkBoxPaintLine.Text = "Line";
			this.checkBoxPaintLine.Size = new System.Drawing.Size(90, 20);
			this.checkBoxPaintLine.TabIndex = 75;
			// 
			// checkBoxPaintEllipse
			// 
			this.checkBoxPaintEllipse.Location = new System.Drawing.Point(5, 30);
			this.checkBoxPaintEllipse.Name = "checkBoxPaintEllipse";
			this.checkBoxPaintEllipse.Text = "Ellipse";
			this.checkBoxPaintEllipse.Size = new System.Drawing.Size(90, 20);
			this.checkBoxPaintEllipse.TabIndex = 76;
			// 
			// checkBoxPaintFilled
			// 
			this.checkBoxPaintFilled.Location = new System.Drawing.Point(100, 30);
			this.checkBoxPaintFilled.Name = "checkBoxPaintFilled";
			this.checkBoxPaintFilled.Text = "Filled";
			this.checkBoxPaintFilled.Size = new System.Drawing.Size(100, 20);
			this.checkBoxPaintFilled.TabIndex = 77;
			// 
			// checkBoxPaintCentered
			// 
			this.checkBoxPaintCentered.Location = new System.Drawing.Point(200, 30);
			this.checkBoxPaintCentered.Name = "checkBoxPaintCentered";
			this.checkBoxPaintCentered.Text = "Centered";
			this.checkBoxPaintCentered.Size = new System.Drawing.Size(90, 20);
			this.checkBoxPaintCentered.TabIndex = 78;
			// 
			// labelLinePaintSize
			// 
			this.labelLinePaintSize.Location = new System.Drawing.Point(5, 60);
			this.labelLinePaintSize.Name = "labelLinePaintSize";
			this.labelLinePaintSize.Text = "Line size:";
			this.labelLinePaintSize.Size = new System.Drawing.Size(80, 16);
			// 
			// numericUpDownSizeOfLine
			// 
			this.numericUpDownSizeOfLine.Location = new System.Drawing.Point(90, 58);
			this.numericUpDownSizeOfLine.Name = "numericUpDownSizeOfLine";
			this.numericUpDownSizeOfLine.Minimum = 1;
			this.numericUpDownSizeOfLine.Maximum = 100;
			this.numericUpDownSizeOfLine.Value = 1;
			this.numericUpDownSizeOfLine.Size = new System.Drawing.Size(70, 20);
			this.numericUpDownSizeOfLine.TabIndex = 79;
			// 
			// tabPageTwoColors
			// 
			this.tabPageTwoColors.Controls.Add(this.checkSlopeOrWave);
			this.tabPageTwoColors.Controls.Add(this.checkVectorOrRadiant);
			this.tabPageTwoColors.Controls.Add(this.setVector);
			this.tabPageTwoColors.Controls.Add(this.gradientPaint);
			this.tabPageTwoColors.Controls.Add(this.numericUpDownFirstColor);
			this.tabPageTwoColors.Controls.Add(this.labelColor1Flexibility);
			this.tabPageTwoColors.Controls.Add(this.linkLabel2);
			this.tabPageTwoColors.Controls.Add(this.color_2);
			this.tabPageTwoColors.Controls.Add(this.color_1);
			this.tabPageTwoColors.Name = "tabPageTwoColors";
			this.tabPageTwoColors.Text = "Two colours";
			// 
			// color_1
			// 
			this.color_1.Location = new System.Drawing.Point(5, 5);
			this.color_1.Name = "color_1";
			this.color_1.BackColor = System.Drawing.Color.Blue;
			this.color_1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.color_1.Size = new System.Drawing.Size(40, 20);
			this.color_1.Click += new System.EventHandler(this.color_1_Click);
			// 
			// color_2
			// 
			this.color_2.Location = new System.Drawing.Point(50, 5);
			this.color_2.Name = "color_2";
			this.color_2.BackColor = System.Drawing.Color.Lime;
			this.color_2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.color_2.Size = new System.Drawing.Size(40, 20);
			this.color_2.Click += new System.EventHandler(this.color_2_Click);
			// 
			// linkLabel2
			// 
			this.linkLabel2.Location = new System.Drawing.Point(100, 7);
			this.linkLabel2.Name = "linkLabel2";
			this.linkLabel2.Text = "Replace 1 by 2";
			this.linkLabel2.Size = new System.Drawing.Size(122, 16);
			this.linkLabel2.TabIndex = 80;
			this.linkLabel2.Click += new System.EventHandler(this.linkLabel2_Click);
			// 
			// labelColor1Flexibility
			// 
			this.labelColor1Flexibility.Location = new System.Drawing.Point(5, 35);
			this.labelColor1Flexibility.Name = "labelColor1Flexibility";
			this.labelColor1Flexibility.Text = "Tolerance, %:";
			this.labelColor1Flexibility.Size = new System.Drawing.Size(100, 16);
			// 
			// numericUpDownFirstColor
			// 
			this.numericUpDownFirstColor.Location = new System.Drawing.Point(110, 33);
			this.numericUpDownFirstColor.Name = "numericUpDownFirstColor";
			this.numericUpDownFirstColor.Minimum = 0;
			this.numericUpDownFirstColor.Maximum = 100;
			this.numericUpDownFirstColor.Value = 10;
			this.numericUpDownFirstColor.Size = new System.Drawing.Size(60, 20);
			this.numericUpDownFirstColor.TabIndex = 81;
			// 
			// gradientPaint
			// 
			this.gradientPaint.Location = new System.Drawing.Point(5, 60);
			this.gradientPaint.Name = "gradientPaint";
			this.gradientPaint.Text = "Gradient";
			this.gradientPaint.Size = new System.Drawing.Size(74, 16);
			this.gradientPaint.TabIndex = 82;
			this.gradientPaint.Click += new System.EventHandler(this.gradientPaint_Click);
			// 
			// setVector
			// 
			this.setVector.Location = new System.Drawing.Point(100, 60);
			this.setVector.Name = "setVector";
			this.setVector.Text = "Set vector";
			this.setVector.Size = new System.Drawing.Size(90, 16);
			this.setVector.TabIndex = 83;
			this.setVector.Click += new System.EventHandler(this.setVector_Click);
			// 
			// checkVectorOrRadiant
			// 
			this.checkVectorOrRadiant.Location = new System.Drawing.Point(5, 82);
			this.checkVectorOrRadiant.Name = "checkVectorOrRadiant";
			this.checkVectorOrRadiant.Text = "Radial";
			this.checkVectorOrRadiant.Size = new System.Drawing.Size(90, 20);
			this.checkVectorOrRadiant.TabIndex = 84;
			// 
			// checkSlopeOrWave
			// 
			this.checkSlopeOrWave.Location = new System.Drawing.Point(100, 82);
			this.checkSlopeOrWave.Name = "checkSlopeOrWave";
			this.checkSlopeOrWave.Text = "Wave";
			this.checkSlopeOrWave.Size = new System.Drawing.Size(90, 20);
			this.checkSlopeOrWave.TabIndex = 85;
			// 
			// labelTransperancy
			// 
			this.labelTransperancy.Location = new System.Drawing.Point(3, 635);
			this.labelTransperancy.Name = "labelTransperancy";
			this.labelTransperancy.Text = "Transparency:";
			this.labelTransperancy.Size = new System.Drawing.Size(120, 16);
			// 
			// trackBarTransparent
			// 
			this.trackBarTransparent.Location = new System.Drawing.Point(0, 655);
			this.trackBarTransparent.Name = "trackBarTransparent";
			this.trackBarTransparent.Minimum = 0;
			this.trackBarTransparent.Maximum = 255;
			this.trackBarTransparent.Value = 0;
			this.trackBarTransparent.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarTransparent.Size = new System.Drawing.Size(300, 45);
			this.trackBarTransparent.TabIndex = 86;
			// 
			// TorvoTix
			// 
			this.ClientSize = new System.Drawing.Size(1100, 760);
			this.Controls.Add(this.mainPicture);
			this.Controls.Add(this.workingPicture);
			this.Controls.Add(this.tabControlsToModify);
			this.Controls.Add(this.toolBarMain);
			this.Menu = this.mainMenu1;
			this.Name = "TorvoTix";
			this.Text = "TorvoTix";
			((System.ComponentModel.ISupportInitialize)(this.mainPicture)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.workingPicture)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sharpnessBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.brightnessBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contrastBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarSatuaration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lightFilterBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.darkFilterBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarNoise)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarScale)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackSizeRotate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarZoom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownZoom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownH)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarDeformation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureDeformationControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackZoomH)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.selectByHue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarSelBrifgtness)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarEdgeSelection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.valueLimitSearch)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gapBetwenSelection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarExpandSmart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureHistogram)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureColor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownSizeOfLine)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownFirstColor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarTransparent)).EndInit();
			this.tabControlsToModify.ResumeLayout(false);
			this.tabPageAdjust.ResumeLayout(false);
			this.tabPageSize.ResumeLayout(false);
			this.tabPageDeformation.ResumeLayout(false);
			this.tabPageSelection.ResumeLayout(false);
			this.groupBoxSelect.ResumeLayout(false);
			this.groupBoxStandard.ResumeLayout(false);
			this.tabPageColor.ResumeLayout(false);
			this.groupBoxSetLabel.ResumeLayout(false);
			this.tabControlPainting.ResumeLayout(false);
			this.tabPagePaint.ResumeLayout(false);
			this.tabPageTwoColors.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
