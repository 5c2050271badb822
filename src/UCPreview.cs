/*
 * Renders a PrintDocument into in-memory page bitmaps and shows them one at a time, with first,
 * previous, next and last toolbar buttons and two scroll bars. Assigning Document hooks the
 * document's print events, installs UCPreviewPrintController as its print controller and calls
 * Print. The controller draws each page into a new white bitmap kept in ListBitmap, while the
 * event handlers count the pages and show the first bitmap when printing ends. StartPage clamps
 * the requested index and draws that bitmap. The scroll bars and the picture view stay in step
 * through ChangeX/ChangeY and the PicturePositionChanged event.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Collections;

namespace ZALNENOR.Controls
{
    [ToolboxItem(false)]
    public class UCPreview : UserControl
    {
        private ToolBar ToolBar;
        private ImageList imageList1;
        private ToolBarButton toolBarButton1;
        private ToolBarButton toolBarButton2;
        private ToolBarButton toolBarButton3;
        private ToolBarButton toolBarButton4;

        private PrintDocument _Document;
        private Label lbPages;
        private UCPreviewPrintController _PrintController;
        private HScrollBar hScrollBar1;
        private VScrollBar vScrollBar1;
        /// <summary>
        /// Page count of the latest print run: set to 1 at BeginPrint and raised by one for each
        /// PrintPage that reports more pages. StartPage clamps against it.
        /// </summary>
        private int _nTotalPages = 0;
        /// <summary>
        /// Zero-based index of the page shown, which is also its index in the controller's
        /// ListBitmap.
        /// </summary>
        private int _nStartPage = 0;
        private UCPictureView ucPictureView1;
        private Panel panel1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public UCPreview()
        {
            InitializeComponent();
            _PrintController = new UCPreviewPrintController();

            // Subscribed after InitializeComponent because ucPictureView1 exists only from then
            // on. Each picture move re-ranges both scroll bars.
            this.ucPictureView1.PicturePositionChanged += new UCPictureView.HanderPicturePostionChanged(ucPictureView1_PicturePositionChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
                _PrintController.DisposeBitmap();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The button Tag strings set here are the keys ToolBar_ButtonClick switches on, so
        /// changing a tag breaks that button. In order, the buttons go to the first, previous, next
        /// and last page.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UCPreview));
            this.ToolBar = new System.Windows.Forms.ToolBar();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.lbPages = new System.Windows.Forms.Label();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.ucPictureView1 = new ZALNENOR.Controls.UCPictureView();
            this.panel1 = new System.Windows.Forms.Panel ();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.ToolBar.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.ToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.ToolBar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
						this.toolBarButton1,
						this.toolBarButton2,
						this.toolBarButton3,
						this.toolBarButton4});
            this.ToolBar.Dock = System.Windows.Forms.DockStyle.None;
            this.ToolBar.DropDownArrows = true;
            this.ToolBar.ImageList = this.imageList1;
            this.ToolBar.Location = new System.Drawing.Point(-1, -2);
            this.ToolBar.Name = "ToolBar";
            this.ToolBar.ShowToolTips = true;
            this.ToolBar.Size = new System.Drawing.Size(565, 29);
            this.ToolBar.TabIndex = 2;
            this.ToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.ToolBar_ButtonClick);
            this.toolBarButton1.ImageIndex = 0;
            this.toolBarButton1.Tag = "Button1";
            this.toolBarButton2.ImageIndex = 1;
            this.toolBarButton2.Tag = "Button2";
            this.toolBarButton3.ImageIndex = 2;
            this.toolBarButton3.Tag = "Button3";
            this.toolBarButton4.ImageIndex = 3;
            this.toolBarButton4.Tag = "Button4";
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            this.lbPages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbPages.Location = new System.Drawing.Point(457, 8);
            this.lbPages.Name = "lbPages";
            this.lbPages.Size = new System.Drawing.Size(88, 16);
            this.lbPages.TabIndex = 3;
            this.lbPages.Text = "第 0/0 页";
            this.lbPages.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.hScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.hScrollBar1.LargeChange = 101;
            this.hScrollBar1.Location = new System.Drawing.Point(1, 355);
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(549, 16);
            this.hScrollBar1.TabIndex = 4;
            this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar1_Scroll);
            this.vScrollBar1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.vScrollBar1.LargeChange = 101;
            this.vScrollBar1.Location = new System.Drawing.Point(548, 28);
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.Size = new System.Drawing.Size(16, 326);
            this.vScrollBar1.TabIndex = 5;
            this.vScrollBar1.Value = 2;
            this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar1_Scroll);
            this.ucPictureView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ucPictureView1.Location = new System.Drawing.Point(-1, 28);
            this.ucPictureView1.Name = "ucPictureView1";
            this.ucPictureView1.Size = new System.Drawing.Size(550, 328);
            this.ucPictureView1.TabIndex = 6;
            this.panel1.BorderStyle = BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.lbPages);
            this.panel1.Controls.Add(this.hScrollBar1);
            this.panel1.Controls.Add(this.vScrollBar1);
            this.panel1.Controls.Add(this.ToolBar);
            this.panel1.Controls.Add(this.ucPictureView1);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(568, 376);
            this.panel1.TabIndex = 7;
            this.Controls.Add(this.panel1);

            this.Name = "UCPreview";
            this.Size = new System.Drawing.Size(568, 376);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Buttons are switched so that first and previous are off on the first page and next and
        /// last are off on the last page. The label is then rewritten with the 1-based page and the
        /// total. StartPage does the clamping and the redraw.
        /// </summary>
        private void ToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            switch (e.Button.Tag.ToString())
            {
                case "Button1":
                    StartPage = 0;
                    toolBarButton1.Enabled = false;
                    toolBarButton2.Enabled = false;
                    toolBarButton3.Enabled = true;
                    toolBarButton4.Enabled = true;
                    break;
                case "Button2":
                    if (StartPage > 0)
                    {
                        StartPage--;

                        if ((StartPage) == 0)
                        {
                            toolBarButton1.Enabled = false;
                            toolBarButton2.Enabled = false;
                        }

                        toolBarButton3.Enabled = true;
                        toolBarButton4.Enabled = true;
                    }
                    break;

                case "Button3":
                    if (StartPage < _nTotalPages)
                    {
                        StartPage++;

                        // Example with 3 pages: from index 1 the click moves to 2, which equals 3
                        // - 1, so next and last are switched off.
                        if (StartPage == _nTotalPages - 1)
                        {
                            toolBarButton3.Enabled = false;
                            toolBarButton4.Enabled = false;
    }
                        toolBarButton1.Enabled = true;
                        toolBarButton2.Enabled = true;
                    }
                    break;
                case "Button4":
                    StartPage = _nTotalPages - 1;
                    toolBarButton1.Enabled = true;
                    toolBarButton2.Enabled = true;
                    toolBarButton3.Enabled = false;
                    toolBarButton4.Enabled = false;

                    break;               
            }
                    lbPages.Text = "第 " + (StartPage + 1).ToString() + " / " + _nTotalPages.ToString() + " 页";
        }
        /// <summary>
        /// Setting the document clears the label and disables all four buttons until EndPrint
        /// enables them again. A null value frees the bitmaps and blanks the picture. The handlers
        /// are removed before they are added, so assigning the same document again does not
        /// subscribe them twice. Print runs synchronously, so every page is rendered into bitmaps
        /// before this setter returns.
        /// </summary>
        public PrintDocument Document
        {
            get
            {
                return _Document;
            }
            set
            {
                lbPages.Text = string.Empty;

                toolBarButton1.Enabled = false;
                toolBarButton2.Enabled = false;
                toolBarButton3.Enabled = false;
                toolBarButton4.Enabled = false;

                if (value == null)
                {
                    _Document = null;
                    _PrintController.DisposeBitmap();
                    ucPictureView1.Draw(null);
                    return;
                }
                _Document = value;
                _Document.EndPrint -= new PrintEventHandler(this.Document_EndPrint);
                _Document.PrintPage -= new PrintPageEventHandler(this.Document_PrintPage);
                _Document.BeginPrint -= new PrintEventHandler(this.Document_BeginPrint);

                _Document.EndPrint += new PrintEventHandler(this.Document_EndPrint);
                _Document.PrintPage += new PrintPageEventHandler(this.Document_PrintPage);
                _Document.BeginPrint += new PrintEventHandler(this.Document_BeginPrint);
                _Document.PrintController = _PrintController;
                _Document.Print();
            }
        }

        /// <summary>
        /// Runs after all pages are rendered. It enables next and last only when there is more than
        /// one page and shows the first bitmap, and the label reads page 1 because BeginPrint reset
        /// StartPage.
        /// </summary>
        private void Document_EndPrint(object sender, PrintEventArgs e)
        {
            toolBarButton1.Enabled = false;
            toolBarButton2.Enabled = false;
            toolBarButton3.Enabled = toolBarButton4.Enabled = _nTotalPages > 1 ? true : false;
            lbPages.Text = "第 " + (1 + StartPage).ToString() + " / " + _nTotalPages.ToString() + " 页";
            ucPictureView1.Draw((Bitmap)_PrintController.ListBitmap[0]);
        }
        /// <summary>
        /// HasMorePages is read as left by the handlers invoked earlier for the same event, so each
        /// page that announces a successor adds one to the count.
        /// </summary>
        private void Document_PrintPage(object sender, PrintPageEventArgs e)
        {
            if (e.HasMorePages)
                _nTotalPages += 1;
        }

        /// <summary>
        /// Writes the fields directly, so no redraw is attempted before the new bitmaps exist.
        /// </summary>
        private void Document_BeginPrint(object sender, PrintEventArgs e)
        {
            _nTotalPages = 1;
            _nStartPage = 0;
        }

        /// <summary>
        /// The setter clamps the value to 0..total-1, then draws that page's bitmap, or blanks the
        /// picture when no bitmaps exist. With 3 pages, 5 becomes 2 and -1 becomes 0. With 0 pages
        /// the upper clamp gives -1 and the lower clamp lifts it to 0.
        /// </summary>
        public int StartPage
        {
            get
            {
                return _nStartPage;
            }

            set
            {
                _nStartPage = value;

                if (_nStartPage > _nTotalPages - 1)
                {
                    _nStartPage = _nTotalPages - 1;
                }

                if (_nStartPage < 0)
                {
                    _nStartPage = 0;
                }

                if (_PrintController.ListBitmap.Count == 0)
                {
                    ucPictureView1.Draw(null);
                    return;
                }

                ucPictureView1.Draw((Bitmap)_PrintController.ListBitmap[_nStartPage]);
            }
        }

        public int PageCount
        {
            get
            {
                return _nTotalPages;
            }
        }

        /// <summary>
        /// The scroll value is the negated picture offset: value v moves the picture to -v, which
        /// matches PicturePositionChanged setting Value to -x.
        /// </summary>
        private void hScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {

            ucPictureView1.ChangeX(0 - e.NewValue);
        }

        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            ucPictureView1.ChangeY(0 - e.NewValue);
        }

        /// <summary>
        /// Re-ranges both scroll bars from the picture's position (x, y) and size (w, h) inside
        /// ucPictureView1. An empty picture collapses each bar to a fixed small range. When the
        /// picture is shifted left, the minimum is 0 and the value is -x. Example: with x = -100, w
        /// = 400 and view width 550, 300 fits inside 550, so LargeChange = 550, Maximum = 650,
        /// Minimum = 0 and Value = 100.
        /// </summary>
        private void ucPictureView1_PicturePositionChanged(int x, int y, int w, int h)
        {
            if (w == 0 || h == 0)
            {
                hScrollBar1.LargeChange = 11;//(刷新时)Property - LargeChange必须在...之间
                hScrollBar1.Maximum = 10;
                hScrollBar1.Value = 0;

                vScrollBar1.LargeChange = 11;//(刷新时)Property - LargeChange必须在...之间
                vScrollBar1.Maximum = 10;
                vScrollBar1.Value = 0;
                return;
            }

            if (x >= 0)
            {
                // When the picture runs past the right edge, one large step is the visible width
                // and the range spans the picture width.
                if (x + w > ucPictureView1.Width)
                {
                    hScrollBar1.LargeChange = ucPictureView1.Width;
                    hScrollBar1.Maximum = w;
                }
                else
                {
                    hScrollBar1.LargeChange = w;
                    hScrollBar1.Maximum = w;
                }

                hScrollBar1.Minimum = -x;
                hScrollBar1.Value = -x;
            }
            else
            {
                if (x + w > ucPictureView1.Width)
                {
                    hScrollBar1.LargeChange = ucPictureView1.Width;
                    hScrollBar1.Maximum = w;
                }
                else
                {
                    hScrollBar1.LargeChange = ucPictureView1.Width;
                    hScrollBar1.Maximum = ((-x) + ucPictureView1.Width);
                }
                hScrollBar1.Minimum = 0;
                hScrollBar1.Value = -x;
            }

            // The vertical bar follows the same rules, using y, h and the view height.
            if (y >= 0)
            {
                if (y + h > ucPictureView1.Height)
                {
                    vScrollBar1.LargeChange = ucPictureView1.Height;
                    vScrollBar1.Maximum = h;
                }
                else
                {
                    vScrollBar1.LargeChange = h;
                    vScrollBar1.Maximum = h;
                }

                vScrollBar1.Minimum = -y;
                vScrollBar1.Value = -y;
            }
            else
            {
                if (y + h > ucPictureView1.Height)
                {
                    vScrollBar1.LargeChange = ucPictureView1.Height;
                    vScrollBar1.Maximum = h;
                }
                else
                {
                    vScrollBar1.LargeChange = ucPictureView1.Height;
                    vScrollBar1.Maximum = ((-y) + ucPictureView1.Height);
                }
                vScrollBar1.Minimum = 0;
                vScrollBar1.Value = -y;
            }
        }
    }

    /// <summary>
    /// Print controller that draws to bitmaps instead of a printer. OnStartPrint frees the previous
    /// run's bitmaps, and OnStartPage creates one white bitmap per page and returns its Graphics
    /// for the document to draw on. OnEndPage and OnEndPrint dispose that Graphics, while the
    /// bitmaps stay in ListBitmap for display.
    /// </summary>
    public class UCPreviewPrintController : PrintController
    {
        /// <summary>
        /// Page bitmaps in print order, where index n holds page n + 1. They are owned here and
        /// released by DisposeBitmap.
        /// </summary>
        private ArrayList _List = new ArrayList();
        /// <summary>
        /// Graphics of the page being drawn, reset to null once the page or the run ends.
        /// </summary>
        private Graphics _Graphics = null;
        public ArrayList ListBitmap
        {
            get { return _List; }
        }

        public override void OnEndPrint(System.Drawing.Printing.PrintDocument document, System.Drawing.Printing.PrintEventArgs e)
        {
            base.OnEndPrint(document, e);
            if (_Graphics != null)
            {
                _Graphics.Dispose();
                _Graphics = null;
            }
        }

        public override void OnEndPage(System.Drawing.Printing.PrintDocument document, System.Drawing.Printing.PrintPageEventArgs e)
        {
            base.OnEndPage(document, e);
            if (_Graphics != null)
            {
                _Graphics.Dispose();
                _Graphics = null;
            }
        }

        /// <summary>
        /// Disposes each stored bitmap and empties the list, and leaves an empty list as it is.
        /// UCPreview also calls this when the document is cleared and when the control is disposed.
        /// </summary>
        public void DisposeBitmap()
        {
            if (_List.Count > 0)
            {
                for (int i = 0; i < _List.Count; i++)
                {
                    ((Bitmap)_List[i]).Dispose();
                    _List[i] = null;
                }
                _List.Clear();
            }
        }

        public override void OnStartPrint(System.Drawing.Printing.PrintDocument document, System.Drawing.Printing.PrintEventArgs e)
        {
            base.OnStartPrint(document, e);
            DisposeBitmap();
        }

        /// <summary>
        /// The bitmap takes PageBounds width and height as its pixel size, uses 24-bit RGB and is
        /// added to the list before drawing, so list order matches page order.
        /// </summary>
        public override Graphics OnStartPage(System.Drawing.Printing.PrintDocument document, System.Drawing.Printing.PrintPageEventArgs e)
        {
            int pWidth = e.PageBounds.Width;
            int pHeight = e.PageBounds.Height;
            Bitmap image = new Bitmap(pWidth, pHeight, PixelFormat.Format24bppRgb);
            System.Drawing.Printing.PreviewPageInfo pageInfo =
                new System.Drawing.Printing.PreviewPageInfo(image,
                new System.Drawing.Size((int)(image.Size.Width * 100.00 / image.HorizontalResolution), (int)(image.Size.Height * 100.00 / image.VerticalResolution)));

            _Graphics = Graphics.FromImage(image);
            //新建的位图是黑色的，先涂成白纸
            _Graphics.Clear(Color.White);
            _List.Add(image);
            return _Graphics;
        }
    }

}
