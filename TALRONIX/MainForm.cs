/*
 * Builds a borderless, skinned main window whose frame is drawn by picture boxes and panels
 * instead of the system border. The constructor loads embedded bitmaps for the frame pieces and
 * slices the caption-button strips into three frames each, making magenta transparent in most of
 * them. OnResize and OnLoad call ChangeBorderWidth and ChangeBorderHeight to place the frame
 * pieces from the current Width and Height, and OnResize then clips the window to a rounded
 * region. Mouse-move handlers on the frame pieces pick a cursor from the pointer position. While
 * the left button is held, they hand moving or sizing to the system through WM_SYSCOMMAND. The st
 * field links the maximize and restore buttons to those handlers: while it is Max, dragging and
 * resizing are switched off.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

namespace TALRONIX
{
    public class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Window-style index and bits used by the SetWindowLong call at the end of the
        /// constructor.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x00080000;
        private const int WS_MINIMIZEBOX = 0x00020000;
        /// <summary>
        /// The mouse handlers send WM_SYSCOMMAND with one of the codes below to the form's own
        /// handle. Each SC_SIZE_* code is paired in the handlers with a cursor for the same edge or
        /// corner, and SC_DRAGMOVE with moving the window.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_SIZE_LEFT = 0xF001;
        private const int SC_SIZE_RIGHT = 0xF002;
        private const int SC_SIZE_TOP = 0xF003;
        private const int SC_SIZE_TOPLEFT = 0xF004;
        private const int SC_SIZE_TOPRIGHT = 0xF005;
        private const int SC_SIZE_BOTTOM = 0xF006;
        private const int SC_SIZE_BOTTOMLEFT = 0xF007;
        private const int SC_SIZE_BOTTOMRIGHT = 0xF008;
        private const int SC_DRAGMOVE = 0xF009;

        public MainForm()
        {
            // Together these three styles make the form paint all of itself during WM_PAINT,
            // drawing into an off-screen buffer first.
            SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
            SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            // InitializeComponent sets ClientSize, which raises OnResize. That runs
            // ChangeBorderWidth and ChangeBorderHeight and reads Handle, so the frame is laid out
            // and the window handle exists before the skin images below are loaded.
            InitializeComponent();

            //初始化为和窗体外观一样的透明图
            ptbtr.BackgroundImage = new Bitmap(Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("TALRONIX.Res.border.bordertr.bmp")));
            // temptr is the same bitmap just assigned, so making its magenta pixels transparent
            // changes what ptbtr shows. The new Bitmap copy above keeps the image independent of
            // the resource stream, which nothing keeps a reference to.
            Bitmap temptr = ptbtr.BackgroundImage as Bitmap;
            temptr.MakeTransparent(Color.FromArgb(255, 0, 255));

            // The other corner and side pieces follow the same load, copy and key pattern. A
            // resource name that is not found yields a null stream, and the constructor then
            // throws.
            ptbtl.BackgroundImage = new Bitmap(Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("TALRONIX.Res.border.bordertl.bmp")));
            Bitmap temptl = ptbtl.BackgroundImage as Bitmap;
            temptl.MakeTransparent(Color.FromArgb(255, 0, 255));
            ptbbl.BackgroundImage = new Bitmap(Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("TALRONIX.Res.border.borderbl.bmp")));
            Bitmap tempbl = ptbbl.BackgroundImage as Bitmap;
            tempbl.MakeTransparent(Color.FromArgb(255, 0, 255));
            ptbbr.BackgroundImage = new Bitmap(Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("TALRONIX.Res.border.borderbr.bmp")));
            Bitmap tempbr = ptbbr.BackgroundImage as Bitmap;
            tempbr.MakeTransparent(Color.FromArgb(255, 0, 255));
            ptbml.BackgroundImage = new Bitmap(Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("TALRONIX.Res.border.borderml.bmp")));
            Bitmap tempml = ptbml.BackgroundImage as Bitmap;
            tempml.MakeTransparent(Color.FromArgb(255, 0, 255));
            ptbmr.BackgroundImage = new Bitmap(Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("TALRONIX.Res.border.bordermr.bmp")));
            Bitmap tempmr = ptbmr.BackgroundImage as Bitmap;
            tempmr.MakeTransparent(Color.FromArgb(255, 0, 255));
            // The three panel backgrounds are not keyed, so any magenta in them is shown as drawn.
            panelt.BackgroundImage = new Bitmap(Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("TALRONIX.Res.border.bordertm.bmp")));
            panelm.BackgroundImage = new Bitmap(Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("TALRONIX.Res.border.bg.bmp")));
            panelb.BackgroundImage = new Bitmap(Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("TALRONIX.Res.border.borderbm.bmp")));

            //关闭按钮
            Bitmap tempclose = new Bitmap(Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("TALRONIX.Res.border.CloseBtn.bmp")));
            // The strip holds three 37 × 22 frames side by side, cut at x = 0, 37 and 74 for
            // NormalImage, MoveImage and DownImage. A strip narrower than 111 px makes Clone
            // throw. Transparency is applied before slicing, so every frame inherits it.
            tempclose.MakeTransparent(Color.FromArgb(255, 0, 255));
            btclose.NormalImage = tempclose.Clone(new Rectangle(0, 0, 37, 22), System.Drawing.Imaging.PixelFormat.Format64bppPArgb);
            btclose.MoveImage = tempclose.Clone(new Rectangle(37, 0, 37, 22), System.Drawing.Imaging.PixelFormat.Format64bppPArgb);
            btclose.DownImage = tempclose.Clone(new Rectangle(74, 0, 37, 22), System.Drawing.Imaging.PixelFormat.Format64bppPArgb);
            // These loaded frames replace the images assigned in InitializeComponent;
            // BackgroundImage starts on the normal frame.
            btclose.BackgroundImage = btclose.NormalImage;

            //最小化按钮
            Bitmap tempmin = new Bitmap(Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("TALRONIX.Res.border.MinBtn.bmp")));
            // Same slicing with 31-px frames at x = 0, 31 and 62, matching btmin's 31 × 22 size.
            tempmin.MakeTransparent(Color.FromArgb(255, 0, 255));
            btmin.NormalImage = tempmin.Clone(new Rectangle(0, 0, 31, 22), System.Drawing.Imaging.PixelFormat.Format64bppPArgb);
            btmin.MoveImage = tempmin.Clone(new Rectangle(31, 0, 31, 22), System.Drawing.Imaging.PixelFormat.Format64bppPArgb);
            btmin.DownImage = tempmin.Clone(new Rectangle(62, 0, 31, 22), System.Drawing.Imaging.PixelFormat.Format64bppPArgb);
            btmin.BackgroundImage = btmin.NormalImage;

            //最大化按钮
            Bitmap tempmax = new Bitmap(Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("TALRONIX.Res.border.MaxBtn.bmp")));
            // Maximize frames are 32 px wide (x = 0, 32, 64) while btmax is 31 px wide; its
            // Stretch layout scales each frame to fit.
            tempmax.MakeTransparent(Color.FromArgb(255, 0, 255));
            btmax.NormalImage = tempmax.Clone(new Rectangle(0, 0, 32, 22), System.Drawing.Imaging.PixelFormat.Format64bppPArgb);
            btmax.MoveImage = tempmax.Clone(new Rectangle(32, 0, 32, 22), System.Drawing.Imaging.PixelFormat.Format64bppPArgb);
            btmax.DownImage = tempmax.Clone(new Rectangle(64, 0, 32, 22), System.Drawing.Imaging.PixelFormat.Format64bppPArgb);
            btmax.BackgroundImage = btmax.NormalImage;

            //还原按钮
            Bitmap tempres = new Bitmap(Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("TALRONIX.Res.button.RestrBtn.bmp")));
            // The restore button uses the same 32-px frames and shares btmax's slot. The two are
            // swapped by moving them vertically in btmax_Click and btres_Click.
            tempres.MakeTransparent(Color.FromArgb(255, 0, 255));
            btres.NormalImage = tempres.Clone(new Rectangle(0, 0, 32, 22), System.Drawing.Imaging.PixelFormat.Format64bppPArgb);
            btres.MoveImage = tempres.Clone(new Rectangle(32, 0, 32, 22), System.Drawing.Imaging.PixelFormat.Format64bppPArgb);
            btres.DownImage = tempres.Clone(new Rectangle(64, 0, 32, 22), System.Drawing.Imaging.PixelFormat.Format64bppPArgb);
            btres.BackgroundImage = btres.NormalImage;

            // Replaces the whole window style with just these two bits rather than adding them, so
            // every other style bit is cleared. Reading Handle also creates the window if it does
            // not exist yet.
            Win32.SetWindowLong(Handle, GWL_STYLE, WS_SYSMENU | WS_MINIMIZEBOX);
        }

        /// <summary>
        /// Type of st. The maximize and restore handlers set it, and the mouse handlers check it.
        /// </summary>
        private enum stat
        {
            Normal, Max, Min
        }

        private enum startPosition
        {
            CenterScreen,
            DefaultPositon
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes components only when called from Dispose() and the container exists.
            // base.Dispose then disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.ptbtl = new System.Windows.Forms.PictureBox();
            this.panelt = new System.Windows.Forms.Panel();
            this.lbtitle = new System.Windows.Forms.Label();
            this.ptbtr = new System.Windows.Forms.PictureBox();
            this.ptbml = new System.Windows.Forms.PictureBox();
            this.ptbmr = new System.Windows.Forms.PictureBox();
            this.ptbbl = new System.Windows.Forms.PictureBox();
            this.ptbbr = new System.Windows.Forms.PictureBox();
            this.panelb = new System.Windows.Forms.Panel();
            this.panelm = new System.Windows.Forms.Panel();
            this.pblogo = new System.Windows.Forms.PictureBox();
            this.btres = new TALRONIX.Button();
            this.btclose = new TALRONIX.Button();
            this.btmax = new TALRONIX.Button();
            this.btmin = new TALRONIX.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ptbtl)).BeginInit();
            this.panelt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ptbtr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptbml)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptbmr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptbbl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptbbr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pblogo)).BeginInit();
            this.SuspendLayout();
            // 
            // ptbtl
            // 
            this.ptbtl.BackColor = System.Drawing.SystemColors.Control;
            this.ptbtl.Location = new System.Drawing.Point(1, 1);
            this.ptbtl.Name = "ptbtl";
            this.ptbtl.Size = new System.Drawing.Size(9, 30);
            this.ptbtl.TabIndex = 0;
            this.ptbtl.TabStop = false;
            this.ptbtl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ptbtl_MouseMove);
            // 
            // panelt
            // 
            this.panelt.BackColor = System.Drawing.SystemColors.Control;
            this.panelt.Controls.Add(this.lbtitle);
            this.panelt.Controls.Add(this.btres);
            this.panelt.Controls.Add(this.btclose);
            this.panelt.Controls.Add(this.btmax);
            this.panelt.Controls.Add(this.btmin);
            this.panelt.Controls.Add(this.pblogo);
            this.panelt.Location = new System.Drawing.Point(10, 1);
            this.panelt.Name = "panelt";
            this.panelt.Size = new System.Drawing.Size(280, 30);
            this.panelt.TabIndex = 1;
            this.panelt.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelt_MouseMove);
            // 
            // lbtitle
            // 
            this.lbtitle.AutoSize = true;
            this.lbtitle.BackColor = System.Drawing.Color.Transparent;
            this.lbtitle.Location = new System.Drawing.Point(1, 8);
            this.lbtitle.Name = "lbtitle";
            this.lbtitle.Size = new System.Drawing.Size(41, 12);
            this.lbtitle.TabIndex = 3;
            this.lbtitle.Text = "label1";
            this.lbtitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbtitle_MouseMove);
            // 
            // ptbtr
            // 
            this.ptbtr.BackColor = System.Drawing.Color.Transparent;
            this.ptbtr.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ptbtr.Location = new System.Drawing.Point(290, 1);
            this.ptbtr.Name = "ptbtr";
            this.ptbtr.Size = new System.Drawing.Size(8, 31);
            this.ptbtr.TabIndex = 2;
            this.ptbtr.TabStop = false;
            this.ptbtr.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ptbtr_MouseMove);
            // 
            // ptbml
            // 
            this.ptbml.Location = new System.Drawing.Point(1, 31);
            this.ptbml.Name = "ptbml";
            this.ptbml.Size = new System.Drawing.Size(2, 232);
            this.ptbml.TabIndex = 3;
            this.ptbml.TabStop = false;
            this.ptbml.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ptbml_MouseMove);
            // 
            // ptbmr
            // 
            this.ptbmr.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ptbmr.Location = new System.Drawing.Point(296, 31);
            this.ptbmr.Name = "ptbmr";
            this.ptbmr.Size = new System.Drawing.Size(2, 232);
            this.ptbmr.TabIndex = 4;
            this.ptbmr.TabStop = false;
            this.ptbmr.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ptbmr_MouseMove);
            // 
            // ptbbl
            // 
            this.ptbbl.BackColor = System.Drawing.SystemColors.Control;
            this.ptbbl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ptbbl.Location = new System.Drawing.Point(1, 263);
            this.ptbbl.Name = "ptbbl";
            this.ptbbl.Size = new System.Drawing.Size(9, 35);
            this.ptbbl.TabIndex = 5;
            this.ptbbl.TabStop = false;
            this.ptbbl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ptbbl_MouseMove);
            // 
            // ptbbr
            // 
            this.ptbbr.BackColor = System.Drawing.SystemColors.Control;
            this.ptbbr.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ptbbr.Location = new System.Drawing.Point(290, 263);
            this.ptbbr.Name = "ptbbr";
            this.ptbbr.Size = new System.Drawing.Size(8, 35);
            this.ptbbr.TabIndex = 6;
            this.ptbbr.TabStop = false;
            this.ptbbr.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ptbbr_MouseMove);
            // 
            // panelb
            // 
            this.panelb.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelb.Location = new System.Drawing.Point(10, 263);
            this.panelb.Name = "panelb";
            this.panelb.Size = new System.Drawing.Size(280, 35);
            this.panelb.TabIndex = 2;
            this.panelb.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelb_MouseMove);
            // 
            // panelm
            // 
            this.panelm.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelm.Location = new System.Drawing.Point(3, 31);
            this.panelm.Name = "panelm";
            this.panelm.Size = new System.Drawing.Size(293, 232);
            this.panelm.TabIndex = 3;
            // 
            // pblogo
            // 
            this.pblogo.BackColor = System.Drawing.Color.Transparent;
            this.pblogo.Location = new System.Drawing.Point(0, 3);
            this.pblogo.Name = "pblogo";
            this.pblogo.Size = new System.Drawing.Size(20, 20);
            this.pblogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pblogo.TabIndex = 5;
            this.pblogo.TabStop = false;
            this.pblogo.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbtitle_MouseMove);
            // 
            // btres
            // 
            this.btres.BackColor = System.Drawing.Color.Transparent;
            this.btres.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btres.BackgroundImage")));
            this.btres.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btres.Caption = "";
            this.btres.DownImage = ((System.Drawing.Image)(resources.GetObject("btres.DownImage")));
            this.btres.Location = new System.Drawing.Point(211, -30);
            this.btres.MoveImage = ((System.Drawing.Image)(resources.GetObject("btres.MoveImage")));
            this.btres.Name = "btres";
            this.btres.NormalImage = ((System.Drawing.Image)(resources.GetObject("btres.NormalImage")));
            this.btres.Size = new System.Drawing.Size(31, 22);
            this.btres.TabIndex = 4;
            this.btres.Click += new System.EventHandler(this.btres_Click);
            // 
            // btclose
            // 
            this.btclose.BackColor = System.Drawing.Color.Transparent;
            this.btclose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btclose.BackgroundImage")));
            this.btclose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btclose.Caption = "";
            this.btclose.DownImage = ((System.Drawing.Image)(resources.GetObject("btclose.DownImage")));
            this.btclose.Location = new System.Drawing.Point(243, 0);
            this.btclose.MoveImage = ((System.Drawing.Image)(resources.GetObject("btclose.MoveImage")));
            this.btclose.Name = "btclose";
            this.btclose.NormalImage = ((System.Drawing.Image)(resources.GetObject("btclose.NormalImage")));
            this.btclose.Size = new System.Drawing.Size(37, 22);
            this.btclose.TabIndex = 2;
            this.btclose.Click += new System.EventHandler(this.btclose_Click);
            // 
            // btmax
            // 
            this.btmax.BackColor = System.Drawing.Color.Transparent;
            this.btmax.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btmax.BackgroundImage")));
            this.btmax.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btmax.Caption = "";
            this.btmax.DownImage = ((System.Drawing.Image)(resources.GetObject("btmax.DownImage")));
            this.btmax.Location = new System.Drawing.Point(211, 0);
            this.btmax.MoveImage = ((System.Drawing.Image)(resources.GetObject("btmax.MoveImage")));
            this.btmax.Name = "btmax";
            this.btmax.NormalImage = ((System.Drawing.Image)(resources.GetObject("btmax.NormalImage")));
            this.btmax.Size = new System.Drawing.Size(31, 22);
            this.btmax.TabIndex = 1;
            this.btmax.Click += new System.EventHandler(this.btmax_Click);
            // 
            // btmin
            // 
            this.btmin.BackColor = System.Drawing.Color.Transparent;
            this.btmin.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btmin.BackgroundImage")));
            this.btmin.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btmin.Caption = "";
            this.btmin.DownImage = ((System.Drawing.Image)(resources.GetObject("btmin.DownImage")));
            this.btmin.Location = new System.Drawing.Point(180, 0);
            this.btmin.MoveImage = ((System.Drawing.Image)(resources.GetObject("btmin.MoveImage")));
            this.btmin.Name = "btmin";
            this.btmin.NormalImage = ((System.Drawing.Image)(resources.GetObject("btmin.NormalImage")));
            this.btmin.Size = new System.Drawing.Size(31, 22);
            this.btmin.TabIndex = 0;
            this.btmin.Click += new System.EventHandler(this.btmin_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(300, 300);
            this.Controls.Add(this.panelm);
            this.Controls.Add(this.panelb);
            this.Controls.Add(this.ptbbr);
            this.Controls.Add(this.ptbbl);
            this.Controls.Add(this.ptbmr);
            this.Controls.Add(this.ptbml);
            this.Controls.Add(this.ptbtr);
            this.Controls.Add(this.ptbtl);
            this.Controls.Add(this.panelt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MainForm";
            ((System.ComponentModel.ISupportInitialize)(this.ptbtl)).EndInit();
            this.panelt.ResumeLayout(false);
            this.panelt.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ptbtr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptbml)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptbmr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptbbl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptbbr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pblogo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox ptbtl;
        private System.Windows.Forms.PictureBox ptbtr;
        private System.Windows.Forms.PictureBox ptbml;
        private System.Windows.Forms.PictureBox ptbmr;
        private System.Windows.Forms.PictureBox ptbbl;
        private System.Windows.Forms.PictureBox ptbbr;
        private TALRONIX.Button btmin;
        private TALRONIX.Button btclose;
        private TALRONIX.Button btmax;
        private System.Windows.Forms.Label lbtitle;
        /// <summary>
        /// The three panels are protected, so a derived form can reach them, for example to place
        /// its own controls on panelm.
        /// </summary>
        protected System.Windows.Forms.Panel panelt;
        protected System.Windows.Forms.Panel panelb;
        protected System.Windows.Forms.Panel panelm;
        private TALRONIX.Button btres;
        private System.Windows.Forms.PictureBox pblogo;

        #region 属性

        /// <summary>
        /// 获取窗体大小
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public System.Drawing.SizeF Size
        {
            // Hides the inherited Size with a read-only SizeF. Through a MainForm reference Size
            // cannot be set, while a Form or Control reference still reaches the base property.
            // Browsable(false) keeps it out of the property grid.
            get { return base.Size; }
        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Decides where btmin sits, both in the NeedMax setter and in ChangeBorderWidth.
        /// </summary>
        private bool needMaxbt = true;
        private bool needMinbt = true;
        private bool sizeAble = true;
        /// <summary>
        /// Set to Max by btmax_Click and back to Normal by btres_Click. While it is Max, every
        /// mouse handler returns before moving or sizing.
        /// </summary>
        private stat st = stat.Normal;
        /// <summary>
        /// Read by OnLoad to position the form.
        /// </summary>
        private int xLocation = 0;
        private int yLocation = 0;
        /// <summary>
        /// Size and location saved by btmax_Click and restored by btres_Click.
        /// </summary>
        private int orginWidth;
        private int orginHeight;
        private int X;
        private int Y;
        private System.Drawing.Image logo = null;

        [Category("GALRILIASkinDll"), Description("设置窗体宽度")]
        public int BorderWidth
        {
            get
            {
                return Width;
            }
            set
            {
                if (Width != value)
                {
                    Width = value;
                    // Setting Width raises OnResize, which already lays out the frame; this call
                    // then lays it out again from the same Width.
                    ChangeBorderWidth(Width);
                }
            }
        }

        [Category("GALRILIASkinDll"), Description("设置窗体高度")]
        public int BorderHeight
        {
            get
            {
                return Height;
            }
            set
            {
                if (Height != value)
                {
                    Height = value;
                    // Repositions the middle and bottom pieces for the new Height; OnResize,
                    // raised by the Height change, does the same.
                    ChangeBorderHeight(Height);
                }
            }
        }

        [Category("GALRILIASkinDll"), Description("是否需要最大化按钮")]
        public bool NeedMax
        {
            get
            {
                return needMaxbt;
            }
            set
            {
                needMaxbt = value;
                // Hiding moves btmax to Top -50, above panelt's 30-px height. btmin then takes the
                // slot 89 px from the right that btmax used; for Width 300 btmin moves from x =
                // 180 to 211.
                if (!value)
                {
                    btmax.Top = -50;
                    btmin.Left = Width - 89;
                }
                else
                {
                    btmax.Top = 0;
                    // btmin goes back to 120 px from the right, leaving room for btmax at 89.
                    btmin.Left = Width - 120;
                }
            }
        }

        [Category("GALRILIASkinDll"), Description("是否需要最小化按钮")]
        public bool NeedMin
        {
            get
            {
                return needMinbt;
            }
            set
            {
                needMinbt = value;
                if (!value)
                {
                    // Top -50 puts the button above panelt, out of sight and unclickable; the
                    // other buttons do not shift.
                    btmin.Top = -50;
                }
                else
                {
                    btmin.Top = 0;
                }
            }
        }

        [Category("GALRILIASkinDll"), Description("运行过程中是否可以调整大小")]
        public bool SizeAble
        {
            get
            {
                return sizeAble;
            }
            set
            {
                // Read by the frame mouse handlers. When false, the side and bottom pieces do
                // nothing and the top pieces only drag the window.
                sizeAble = value;
            }
        }

        [Category("GALRILIASkinDll"), Description("窗体加载时显示的x位置")]
        public int XLocation
        {
            get
            {
                return xLocation;
            }
            set
            {
                // OnLoad places the form at (XLocation, YLocation). With both at their default of
                // 0, the form opens at the screen's top-left corner.
                xLocation = value;
            }
        }

        [Category("GALRILIASkinDll"), Description("窗体加载时显示的y位置")]
        public int YLocation
        {
            get
            {
                return yLocation;
            }
            set
            {
                yLocation = value;
            }
        }

        [Category("GALRILIASkinDll"), Description("左上角logo")]
        public System.Drawing.Image Logo
        {
            get
            {
                return logo;
            }
            set
            {
                logo = value;
                // The label is shifted to x = 23 to clear the 20-px logo box at x = 0; a null logo
                // leaves the label where it was.
                pblogo.Image = logo;
                if (logo != null)
                {
                    lbtitle.Left = 23;
                }
            }
        }

        [Category("GALRILIASkinDll"), Description("设置窗体标题")]
        public string FormTitle
        {
            get
            {
                return lbtitle.Text;
            }
            set
            {
                lbtitle.Text = value;
                // lbtitle is AutoSize, so its width follows the new text.
                Invalidate();
            }
        }
        #endregion

        #region 方法
        protected virtual void btclose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        protected virtual void btmin_Click(object sender, System.EventArgs e)
        {
            // Minimizing goes through WindowState only; st stays as it was.
            WindowState = FormWindowState.Minimized;
        }

        protected virtual void btmax_Click(object sender, System.EventArgs e)
        {
            // btmax starts at Top 0, so -30 lifts it above panelt. btres drops from -30 to 0 into
            // the same slot, since ChangeBorderWidth gives both Left = Width - 89.
            btmax.Top -= 30;
            btres.Top = 0;
            // Size and position are saved first, because the resizes below overwrite them.
            orginHeight = Height;
            orginWidth = Width;
            X = Location.X;
            Y = Location.Y;
            // The form is placed at (-1, -1) and made 4 px larger than the primary screen's
            // working area. The rounded region from OnResize starts 1 px in, so the visible edge
            // lands at screen coordinate 0. For a 1920 × 1040 working area the form becomes 1924 ×
            // 1044.
            Top = -1;
            Left = -1;
            BorderWidth = Screen.PrimaryScreen.WorkingArea.Width + 4;
            BorderHeight = Screen.PrimaryScreen.WorkingArea.Height + 4;
            // Setting Max last blocks dragging and resizing through the mouse handlers until
            // restore.
            st = stat.Max;
        }

        private void btres_Click(object sender, System.EventArgs e)
        {
            // Reverses btmax_Click: swaps the buttons back and reapplies the saved position and
            // size.
            btmax.Top = 0;
            btres.Top -= 30;
            Left = X;
            Top = Y;
            BorderWidth = orginWidth;
            BorderHeight = orginHeight;
            st = stat.Normal;
        }

        private void lbtitle_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The title label and logo share this handler. Unlike the others, it ignores SizeAble,
            // so the window can be dragged by them whenever it is not maximized.
            if (st != stat.Max)
                if (e.Button == MouseButtons.Left)
                {
                    // Releasing the control's mouse capture lets the move started by WM_SYSCOMMAND
                    // track the pointer. The handler acts on the first move with the left button
                    // held, not on the press itself.
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_DRAGMOVE, 0);
                }
        }

        private void ptbmr_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The right side strip is 2 px wide, so every point on it is a resize point.
            if (st == stat.Max) return;
            if (!sizeAble) return;
            ptbmr.Cursor = Cursors.SizeWE;
            if (e.Button == MouseButtons.Left)
            {
                Win32.ReleaseCapture();
                Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_RIGHT, 0);
            }
        }

        private void ptbml_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Mirror of the right strip: the 2-px left strip resizes the left edge.
            if (st == stat.Max) return;
            if (!sizeAble) return;
            ptbml.Cursor = Cursors.SizeWE;
            if (e.Button == MouseButtons.Left)
            {
                Win32.ReleaseCapture();
                Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_LEFT, 0);
            }
        }

        private void ptbbr_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (st == stat.Max) return;
            if (!sizeAble) return;
            // Four disjoint tests split the 8 × 35 piece at x = 2 and y = 28, so exactly one
            // branch runs. For example, (5, 30) is the bottom-right corner, (1, 30) the bottom
            // edge, (5, 10) the right edge and (1, 10) none.
            if (e.Y >= 28 && e.X >= 2)
            {
                ptbbr.Cursor = Cursors.SizeNWSE;
                if (e.Button == MouseButtons.Left)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_BOTTOMRIGHT, 0);
                }
            }
            if (e.Y >= 28 && e.X < 2)
            {
                ptbbr.Cursor = Cursors.SizeNS;
                if (e.Button == MouseButtons.Left)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_BOTTOM, 0);
                }
            }
            if (e.Y < 28 && e.X >= 2)
            {
                ptbbr.Cursor = Cursors.SizeWE;
                if (e.Button == MouseButtons.Left)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_RIGHT, 0);
                }
            }
            if (e.Y < 28 && e.X < 2)
            {
                ptbbr.Cursor = Cursors.Default;
            }
        }

        private void panelb_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (st == stat.Max) return;
            if (!sizeAble) return;
            // Only the lowest 7 rows of the 35-px panel (y = 28 to 34) resize the bottom; above
            // that the cursor resets and nothing happens.
            if (e.Y >= 28)
            {
                panelb.Cursor = Cursors.SizeNS;
                if (e.Button == MouseButtons.Left)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_BOTTOM, 0);
                }
            }
            else
            {
                panelb.Cursor = Cursors.Default;
            }
        }

        private void panelt_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (st == stat.Max) return;
            // With resizing off, the whole top panel is a drag area. With it on, rows y = 0 to 2
            // resize the top edge and the rest drags.
            if (!sizeAble)
            {
                if (e.Button == MouseButtons.Left)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_DRAGMOVE, 0);
                }
            }
            else
            {
                if (e.Y <= 2)
                {
                    if (!sizeAble) return;
                    panelt.Cursor = Cursors.SizeNS;
                    if (e.Button == MouseButtons.Left)
                    {
                        Win32.ReleaseCapture();
                        Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_TOP, 0);
                    }
                }
                else
                {
                    panelt.Cursor = Cursors.Default;
                    if (e.Button == MouseButtons.Left)
                    {
                        Win32.ReleaseCapture();
                        Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_DRAGMOVE, 0);
                    }
                }
            }
        }

        private void ptbbl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (st == stat.Max) return;
            if (!sizeAble) return;
            // Split at x = 2 and y = 28, but row 28 falls the other way from ptbbr and counts as
            // the left edge here. Examples: (1, 30) starts a bottom-left resize, (5, 30) a bottom
            // resize, and (1, 10) a left resize.
            if (e.X <= 2 && e.Y <= 28)
            {
                ptbbl.Cursor = Cursors.SizeWE;
                if (e.Button == MouseButtons.Left)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_LEFT, 0);
                }
            }
            if (e.X <= 2 && e.Y > 28)
            {
                ptbbl.Cursor = Cursors.SizeNESW;
                if (e.Button == MouseButtons.Left)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_BOTTOMLEFT, 0);
                }
            }
            if (e.X > 2 && e.Y > 28)
            {
                ptbbl.Cursor = Cursors.SizeNS;
                if (e.Button == MouseButtons.Left)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_BOTTOM, 0);
                }
            }
            if (e.X > 2 && e.Y <= 28)
            {
                ptbbl.Cursor = Cursors.Default;
            }
        }

        private void ptbtl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (st == stat.Max) return;
            // As in panelt, with resizing disabled the corner becomes a drag area.
            if (!sizeAble)
            {
                if (e.Button == MouseButtons.Left)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_DRAGMOVE, 0);
                }
            }
            else
            {
                // Zones split at x = 3 and y = 3: (1, 10) is the left edge, (1, 1) the top-left
                // corner and (5, 1) the top edge. Points with x > 3 and y ≥ 3 match no test, so
                // the cursor keeps its last value and no command is sent.
                if (e.X <= 3 && e.Y >= 3)
                {
                    ptbtl.Cursor = Cursors.SizeWE;
                    if (e.Button == MouseButtons.Left)
                    {
                        Win32.ReleaseCapture();
                        Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_LEFT, 0);
                    }
                }
                if (e.X <= 3 && e.Y < 3)
                {
                    ptbtl.Cursor = Cursors.SizeNWSE;
                    if (e.Button == MouseButtons.Left)
                    {
                        Win32.ReleaseCapture();
                        Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_TOPLEFT, 0);
                    }
                }
                if (e.X > 3 && e.Y < 3)
                {
                    ptbtl.Cursor = Cursors.SizeNS;
                    if (e.Button == MouseButtons.Left)
                    {
                        Win32.ReleaseCapture();
                        Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_TOP, 0);
                    }
                }
            }
        }

        private void ptbtr_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (st == stat.Max) return;
            if (!sizeAble)
            {
                if (e.Button == MouseButtons.Left)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_DRAGMOVE, 0);
                }
            }
            else
            {
                // The split is mirrored here. Below row 3, the 4 px nearest the title panel (x ≤
                // 3) drag the window and x > 3 is the right edge; rows 0 to 2 give top or
                // top-right. For example, (5, 1) starts a top-right resize and (5, 10) a right
                // resize.
                if (e.X <= 3 && e.Y >= 3)
                {
                    ptbtr.Cursor = Cursors.Default;
                    if (e.Button == MouseButtons.Left)
                    {
                        Win32.ReleaseCapture();
                        Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_DRAGMOVE, 0);
                    }
                }
                if (e.X <= 3 && e.Y < 3)
                {
                    ptbtr.Cursor = Cursors.SizeNS;
                    if (e.Button == MouseButtons.Left)
                    {
                        Win32.ReleaseCapture();
                        Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_TOP, 0);
                    }
                }
                if (e.X > 3 && e.Y < 3)
                {
                    ptbtr.Cursor = Cursors.SizeNESW;
                    if (e.Button == MouseButtons.Left)
                    {
                        Win32.ReleaseCapture();
                        Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_TOPRIGHT, 0);
                    }
                }
                if (e.X > 3 && e.Y >= 3)
                {
                    ptbtr.Cursor = Cursors.SizeWE;
                    if (e.Button == MouseButtons.Left)
                    {
                        Win32.ReleaseCapture();
                        Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_RIGHT, 0);
                    }
                }
            }
        }

        #region 重置边框！！！ 改变Width和Height都会触发该方法
        protected override void OnResize(System.EventArgs e)
        {
            // Laying out the frame before base.OnResize means Resize event handlers already see
            // the pieces in place.
            ChangeBorderWidth(Width);
            ChangeBorderHeight(Height);
            base.OnResize(e);
            // The rounded region is rebuilt on every resize with 7 × 7 corner ellipses. For a 300
            // × 300 form its bounds are (1, 1) to (299, 299), and whatever lies outside is clipped
            // from view. The true argument asks for an immediate redraw.
            int r = Win32.CreateRoundRectRgn(1, 1, Width - 1, Height - 1, 7, 7);
            Win32.SetWindowRgn(Handle, r, true);
        }
        #endregion

        #region 窗体onload
        /// <summary>
        /// 窗体load
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            // Auto-scaling (as under Mono) can move the frame pieces after OnResize placed them, so
            // they are placed again from the final Width and Height.
            ChangeBorderWidth(Width);
            ChangeBorderHeight(Height);
            // Set after base.OnLoad, so this position wins over any placement made earlier, such
            // as the CenterScreen start position.
            Location = new Point(xLocation, yLocation);
        }
        #endregion

        #region 修改边框宽度
        private void ChangeBorderWidth(int newwidth)
        {
            // Positions follow from the fixed piece sizes. For Width 300, ptbmr lands at 296,
            // ptbtr and ptbbr at 290, panelm is 293 wide and panelt and panelb are 280 wide,
            // matching the designer layout.
            ptbml.Left = 1;
            ptbmr.Left = newwidth - 4;
            ptbtr.Left = newwidth - 10;
            ptbbr.Left = newwidth - 10;
            panelm.Width = newwidth - 7;
            panelb.Width = newwidth - 20;
            panelt.Width = newwidth - 20;
            // Button positions are relative to panelt, which stays at x = 10. For Width 300,
            // btclose lands at 243, btmax and btres at 211, and btmin at 180, or 211 when the
            // maximize button is off.
            btclose.Left = newwidth - 57;
            if (needMaxbt)
            {
                btmin.Left = newwidth - 120;
            }
            else
            {
                btmin.Left = newwidth - 89;
            }
            // btmax and btres always share this slot; which one shows is decided by their Top, not
            // here.
            btmax.Left = newwidth - 89;
            btres.Left = newwidth - 89;
            BorderHeight = Height;
        }
        #endregion

        #region 修改边框高度
        private void ChangeBorderHeight(int newheight)
        {
            // 68 is the 31 px above the middle band plus the 37 px kept for the bottom band. For
            // Height 300 the middle pieces are 232 high and the bottom pieces start at 263.
            panelm.Height = newheight - 68;
            ptbml.Height = newheight - 68;
            ptbmr.Height = newheight - 68;
            ptbml.Top = 31;
            ptbmr.Top = 31;
            panelb.Top = newheight - 37;
            ptbbl.Top = newheight - 37;
            ptbbr.Top = newheight - 37;
        }
        #endregion
        #endregion

    }
}
