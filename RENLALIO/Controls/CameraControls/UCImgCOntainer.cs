/*
 * Displays a camera frame in a WinForms user control and turns mouse input back into image
 * coordinates. SetImage keeps a private FloatImage buffer. ProccessImage copies it into a second
 * buffer and applies gamma, contrast, blur, stretch and median steps. PaintImage draws that second
 * buffer into PicImg, either scaled to fit (AutoStretchMode, through zoomFact) or at 1:1 behind
 * scrollbar offsets (ScrollMode), after DrawReticle adds the overlays. ChangeShowMode sets
 * zoomFact, and CalcPixelXYFactor then feeds the resulting per-display-pixel scale into prj and
 * tm, which the reticle and the cursor readout use. Mouse handlers raise events for a picked star,
 * a right-drag subframe and cursor coordinates, and the four direction buttons raise KeyPressed on
 * press and release.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using RENLALIO.ValsaRio;
using RENLALIO.ValsaRio.Astro;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.Imaging;


namespace RENLALIO.Controls.CameraControls
{
    public class UCImgCOntainer : System.Windows.Forms.UserControl
    {

        /// <summary>
        /// AutoStretchMode scales the whole image into the panel, with zoomFact as image pixels per
        /// display pixel. ScrollMode shows pixels at 1:1 and offsets the view by the scrollbar
        /// values.
        /// </summary>
        public enum ShowMode { AutoStretchMode, ScrollMode } 

        private const double rads = 0.017453292519943295;
        private const double degs = 57.29577951308232;

        /// <summary>
        /// Checked only in crop(): when false, a right-button press never starts a subframe drag.
        /// </summary>
        private bool canSubframe;

        private CoordsTime tm = new CoordsTime();
        private double camAngle;
        private double cameraPixelSizeX;
        private double cameraPixelSizeY;
        /// <summary>
        /// Kept as a double and passed unchanged to the InvertDCAxis of prj and tm; the constructor
        /// sets it to 1.
        /// </summary>
        private double camInvertDCAxis;
        private bool showReticle;
        private bool showGuidingMarks;
        private bool showInfo;

        private EquatorialCoords scopeTarget;
        /// <summary>
        /// Together with the pixel sizes, gives the base arc-second scale in CalcPixelXYFactor; the
        /// default is 1000.
        /// </summary>
        private int scopeFocalLenght;
        private bool subframe;
        /// <summary>
        /// Held in image pixel coordinates, as CropEnd builds it; DrawReticle multiplies it by
        /// zoomIFact before outlining it.
        /// </summary>
        private Rectangle subframeRegion;
        /// <summary>
        /// Enables the target circles in DrawReticle and is one of the conditions for the zoomed
        /// crop around targets[0].
        /// </summary>
        private bool targetTaked;
        /// <summary>
        /// Element 0 is the reference for the guiding marks (Initial) and the centre of the zoomed
        /// view (Current).
        /// </summary>
        private List<TargetPos> targets;
        /// <summary>
        /// Values above 1 only crop and enlarge the view in ScrollMode with targets present; any
        /// value other than 1 also disables both scrollbars and the cursor readout.
        /// </summary>
        private int zoom;
        private bool showCorrection;
        /// <summary>
        /// Together with toPoint, drawn only when showCorrection is true; coordinates are in image
        /// pixels and are scaled by ratioX/ratioY when drawn.
        /// </summary>
        private Point fromPoint;
        private Point toPoint;
        /// <summary>
        /// Radius in image pixels of the white correction circle around fromPoint; minorCorrection
        /// adds a second circle only when it is greater than 0.
        /// </summary>
        private int correction;
        private int minorCorrection;

        private ShowMode showmode;

        /// <summary>
        /// Raw frame owned by the control; it is reallocated only when the size or the plane count
        /// changes, and every later processing pass starts from it.
        /// </summary>
        private FloatImage image;
        /// <summary>
        /// prj maps between camera, image and screen coordinates for the reticle and the readout,
        /// centred on the image; prjCmd is centred on PicImg and only places the direction buttons.
        /// </summary>
        private RENLALIO.ValsaRio.Projection.RCST prj;
        private RENLALIO.ValsaRio.Projection.RCST prjCmd;

        /// <summary>
        /// zoomFact is image pixels per display pixel and zoomIFact is its inverse; for example, a
        /// 1600-pixel-wide image shown 400 pixels wide gives 4 and 0.25.
        /// </summary>
        private double zoomFact;
        private double zoomIFact;
        /// <summary>
        /// Scale values already divided or multiplied by zoomFact, so they are per displayed pixel
        /// rather than per sensor pixel.
        /// </summary>
        private double PixelXPerArcMin;
        private double PixelYPerArcMin;
        private double ArcSecPerPixelX;
        private double ArcSecPerPixelY;

        /// <summary>
        /// Image dimensions; they stay at 640x480 until the first SetImage and are used for scroll
        /// limits and projection centres.
        /// </summary>
        private int width;
        private int height;
        /// <summary>
        /// Scroll offsets sampled on mouse press; CropMove and DrawFrame reuse the values from
        /// CropInit for the whole drag.
        /// </summary>
        private int xoff;
        private int yoff;

        // Eventos
        #region Event Delegates
        public event PickStar UserPickStar;
        /// <summary>
        /// The handlers below raise these events directly inside try/catch blocks, so an event with
        /// no subscriber has its exception silently discarded.
        /// </summary>
        public event SubFrameTacked UserSubFrameTacked;
        public event CamMouseInfo CamCursorInfo;
        public event ControlPadKeyPressed KeyPressed;

        #endregion

        #region Public Properties

        public bool CanSubFrame
        {
            set { this.canSubframe = value; }
        }

        public CoordsTime LocalCoordinates
        {
            get { return tm; }
            set { tm = value; }
        }

        /// <summary>
        /// Every camera or optics setter recalculates the scale factors, so prj and tm always match
        /// the last values set.
        /// </summary>
        public double CamAngle
        {
            set { this.camAngle = value; CalcPixelXYFactor(); }
        }

        public double CameraPixelSizeX
        {
            set { this.cameraPixelSizeX = value; CalcPixelXYFactor(); }
        }

        public double CameraPixelSizeY
        {
            set { this.cameraPixelSizeY = value; CalcPixelXYFactor(); }
        }

        public double CamInvertDCAxis
        {
            set { this.camInvertDCAxis = value; CalcPixelXYFactor(); }
        }

        public bool ShowReticle
        {
            set { this.showReticle = value; }
        }

        public bool ShowGuidingMarks
        {
            set { this.showGuidingMarks = value; }
        }

        public bool ShowInfo
        {
            set { this.showInfo = value; }
        }

        public EquatorialCoords ScopeTarget
        {
            get { return scopeTarget; }
            set { this.scopeTarget = value; }
        }
        public int ScopeFocalLenght
        {
            set { this.scopeFocalLenght = value; CalcPixelXYFactor(); }
        }
        /// <summary>
        /// CropEnd sets this to true; while it is true, every DrawReticle call outlines
        /// subframeRegion.
        /// </summary>
        public bool SubFrame
        {
            get { return subframe; }
            set {
                subframe = value; 
            }
        }
        public Rectangle SubframeRegion
        {
            get { return subframeRegion; }
            set { this.subframeRegion = value; }
        }
        public bool TargetTaked
        {
            set { this.targetTaked = value; }
        }

        public List<TargetPos> Targets
        {
            get { return targets; }
            set { this.targets = value; }
        }

        /// <summary>
        /// Setting this does not repaint; it takes effect on the next PaintImage or DrawReticle.
        /// </summary>
        public int Zoom {
            get {
                return this.zoom;
            }
            set {
                this.zoom = value;
            }
        }

        public bool ShowCorrection
        {
            set { this.showCorrection = value; }
        }

        public Point FromPoint
        {
            set { this.fromPoint = value; }
        }

        public Point ToPoint
        {
            set { this.toPoint = value; }
        }

        public int Correction
        {
            set { this.correction = value; }
        }

        public int MinorCorrection
        {
            set { this.minorCorrection = value; }
        }

        #endregion

        /// <summary>
        /// InitializeComponent must run first because ChangeShowMode at the end reads PicImg,
        /// pnImage and the scrollbars.
        /// </summary>
        public UCImgCOntainer()
        {
            InitializeComponent();
            tm = new CoordsTime();
            // Inicializar otras variables.....
            zoomFact = 1;
            CropOn = false;
            zoom = 1;
            camInvertDCAxis = 1;
            cameraPixelSizeX = 1;
            cameraPixelSizeY = 1;
            camAngle = 0;

            showReticle = true;
            showGuidingMarks = false;
            showInfo = false;
            showCorrection = false;

            subframe = false;
            targetTaked = false;
            scopeTarget = new RENLALIO.ValsaRio.Astro.EquatorialCoords();
            scopeFocalLenght = 1000;

            showmode = ShowMode.ScrollMode;

            prj = new RENLALIO.ValsaRio.Projection.RCST();
            prjCmd = new RENLALIO.ValsaRio.Projection.RCST();

            width = 640;
            height = 480;

            // With no image yet, this leaves both zoom factors at 1, clears the scrollbars and
            // pushes the default optics into prj and tm.
            this.ChangeShowMode(ShowMode.AutoStretchMode);

        }

        #region Image Events

        /// <summary>
        /// The buffer is recreated, and the display mode recalculated, only when the width, height
        /// or plane count changes; a same-size frame is just drawn over the existing buffer at the
        /// origin. Nothing is repainted here, so the caller must follow with ProccessImage.
        /// </summary>
        public void SetImage(RENLALIO.Imaging.FloatImage img)
        {
            if (image == null || img.Height != image.Height || img.Width != image.Width || img.ColorPlanes != image.ColorPlanes )
            {
                if (image != null)
                {
                    image.Dispose();
                }
                image = new FloatImage(img.Width, img.Height , img.ColorPlanes);
                width = image.Width;
                height = image.Height;
                ChangeShowMode(showmode);
            }
            image.Draw(img, new Point(0,0));
        }

        #endregion

        #region ProcessImage

        private FloatImage processed;

        public void ProccessImage(float Gamma, float Contrast, float Blur, float HistMin, float HistMax, 
                                  bool RemoveHotPixels, bool autoHist, 
                                  bool paint)
        {
            // Reallocated when the dimensions differ, or when the source has more colour planes
            // and Blur is 0; with Blur above 0 an existing buffer with fewer planes is kept,
            // because that branch calls ToGray anyway.
            if (processed == null || image.Height != processed.Height || image.Width != processed.Width 
                    || (image.ColorPlanes > processed.ColorPlanes && Blur == 0) )
            {
                if (processed != null)
                {
                    processed.Dispose();
                }
                processed = new FloatImage(image.Width, image.Height, image.ColorPlanes);
            }
            // Each pass restarts from the raw frame, so repeated calls never stack adjustments.
            processed.Draw(image, new Point(0, 0));
            // A Gamma of 1 and a Contrast of 0 are treated as neutral and skipped.
            if (Gamma != 1)
            {
                processed.Gamma(Gamma);
            }

            if (Contrast != 0)
            {
                processed.Contrast(Contrast);
            }

            // Blurring always converts to grey first, so any Blur above 0 drops colour from the
            // processed image.
            if (Blur > 0)
            {
                processed.ToGray();
                processed.Blur(Blur);
            }
            // GetInfo fills Min/Max; only plane 0's range is used, and a flat frame (min equals
            // max) is left unstretched.
            if (autoHist)
            {
                processed.GetInfo();
                if(processed.Min[0]!=processed.Max[0])
                    processed.HistoStretch(processed.Min[0], processed.Max[0]);
            }
            // A second, manual stretch on the 0..1 scale that runs after the auto stretch; the
            // default pair (0, 1) skips it.
            if (HistMin > 0 || HistMax < 1)
            {
                processed.HistoStretch(HistMin, HistMax);
            }

            // The 3x3 median runs last, after all stretches.
            if (RemoveHotPixels)
            {
                processed.Median3x3();
            }

            if (paint)
            {
                PaintImage();
            }
        }

        /// <summary>
        /// Returns null before the first ProccessImage call; otherwise a new bitmap that the caller
        /// must dispose.
        /// </summary>
        public Bitmap GetProcessed()
        {
            Bitmap bmp= null;
            if (processed != null)
            {
                 bmp = processed.ToBitmap();
            }
            return bmp;
        }

        #endregion

        #region Show Image & Reticle

        /// <summary>
        /// Renders the processed buffer, not the raw frame, so ProccessImage must have run at least
        /// once. While a crop drag is active (CropOn), nothing is redrawn and the dashed frame is
        /// left undisturbed.
        /// </summary>
        public void PaintImage()
        {
            if (processed == null)
            {
                return;
            }
            if (PicImg.Height == 0 || PicImg.Width == 0)
            {
                return;
            }
            Bitmap bmp = processed.ToBitmap();

            if (bmp != null && !CropOn)
            {
                FreeImage();
                if (showmode == ShowMode.AutoStretchMode)
                {

                    // 32 bpp: Mono's libgdiplus shows a 24 bpp bitmap in a PictureBox as black.
                    Bitmap high = new Bitmap(PicImg.Width, PicImg.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
                    // Stretches the bitmap to PicImg's size, and then recomputes zoomFact from the
                    // widths only; for example, 1600 over 400 gives 4.
                    Graphics g = Graphics.FromImage(high);
                    g.DrawImage(bmp, 0, 0, PicImg.Width, PicImg.Height);
                    g.Dispose();
                    zoomFact = image.Width / (double)PicImg.Width;
                    zoomIFact = 1 / zoomFact;

                    // In this mode the overlays are drawn on the already scaled bitmap, so
                    // DrawReticle maps image coordinates to it through zoomIFact.
                    Bitmap img = DrawReticle(high);

                    PicImg.Image = img;
                }
                else
                {
                    // Overlays are drawn at full resolution, and then a PicImg-sized window is
                    // copied at negative scroll offsets. Each offset is capped at the overflow;
                    // for example, width 1280, PicImg 620 and hScroll 800 give min(660, 800) =
                    // 660.
                    zoomFact = 1;

                    Bitmap img = DrawReticle(bmp);

                    Bitmap low = new Bitmap(PicImg.Width, PicImg.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
                    Graphics g = Graphics.FromImage(low);
                    // In this case DrawReticle has already returned a PicImg-sized crop around the
                    // first target, so it is drawn at the origin with no scroll offset.
                    if (zoom > 1 && showmode == ShowMode.ScrollMode && targetTaked && targets != null && targets.Count > 0)
                    {
                        g.DrawImage(img, 0, 0);
                    }
                    else
                    {
                        g.DrawImage(img, -(Math.Min((Math.Abs(width - PicImg.Width)) , hScrollBar1.Value)), -(Math.Min((Math.Abs(height - PicImg.Height)), vScrollBar1.Value)));
                    }
                    g.Dispose();
                    // DrawReticle always returns a new bitmap, so it is released once it has been
                    // copied into low.
                    img.Dispose();

                    PicImg.Image = low;

                }
            }
            bmp.Dispose();
        }

        /// <summary>
        /// Built from the raw frame, not the processed one; the caller owns the returned bitmap,
        /// and when reticle is true only the overlaid copy is returned.
        /// </summary>
        public Bitmap GetImage(bool reticle)
        {
            Bitmap bmp = null;
            if (image != null)
            {
                bmp = image.ToBitmap();

                if (bmp != null)
                {
                    if (reticle)
                    {
                        Bitmap img = DrawReticle(bmp);
                        if (img != null)
                        {
                            bmp.Dispose();
                            bmp = img;
                        }
                    }
                }
            }
            return bmp;
        }

        /// <summary>
        /// Returns the control's live buffer, which SetImage overwrites or disposes on a size
        /// change.
        /// </summary>
        public RENLALIO.Imaging.FloatImage GetImage()
        {
            return image;
        }

        /// <summary>
        /// Disposes the displayed bitmap before clearing it; PaintImage calls this before assigning
        /// each new frame.
        /// </summary>
        public void FreeImage()
        {
            if (PicImg.Image != null)
            {
                PicImg.Image.Dispose();
            }
            PicImg.Image = null;
        }

        /// <summary>
        /// The usable area is the panel minus the scrollbar and a 6-pixel margin. In
        /// AutoStretchMode the larger ratio is used so both axes fit; for example, a 1600x1600
        /// image in an 800x400 area gives max(2, 4) = 4 and a 400x400 PicImg. CalcPixelXYFactor is
        /// called last because its outputs depend on zoomFact.
        /// </summary>
        public void ChangeShowMode(ShowMode mode)
        {
            showmode = mode;
            zoomFact = 1;
            zoomIFact = 1;

            PicImg.SizeMode = PictureBoxSizeMode.Normal;
            Double scrW = pnImage.Size.Width - vScrollBar1.Width - 6;
            Double scrH = pnImage.Size.Height - pnhScroll.Height - 6 ;
            if (showmode == ShowMode.AutoStretchMode)
            {
                if (image != null)
                {
                    zoomFact = Math.Max(image.Width / scrW, image.Height / scrH);
                    zoomIFact = 1/zoomFact;
                    PicImg.Size = new Size((int)(image.Width * zoomIFact), (int)(image.Height * zoomIFact));
                }

                // Zeroing the scrollbars makes every Min(overflow, Value) offset elsewhere come
                // out as 0 in this mode.
                hScrollBar1.Value = 0;
                hScrollBar1.Maximum = 0 ;
                vScrollBar1.Value = 0;
                vScrollBar1.Maximum = 0;
            }
            else
            {
                PicImg.SizeMode = PictureBoxSizeMode.Normal;
                // In ScrollMode PicImg fills the area, and SetScrolls sizes the scrollbars from
                // the image overflow.
                PicImg.Size = new Size((int)scrW, (int)scrH ) ;
                zoomFact = 1;

                this.SetScrolls();
            }
            CalcPixelXYFactor();
        }

        #endregion

        #region Mouse events /handling

        /// <summary>
        /// Wired to MouseUp for any button. If a crop is in progress, the release finishes it
        /// instead of picking a star. Otherwise the click is mapped to image pixels by multiplying
        /// by zoomFact (for example, (100, 50) at 2 becomes (200, 100)) or by adding the scroll
        /// offsets.
        /// </summary>
        private void pickStar(Object sender, MouseEventArgs e)
        {
            if (PicImg.Image != null)
            {
                if (CropOn)
                {
                    CropEnd(e);
                }
                else
                {
                    try
                    {
                        if (showmode == ShowMode.AutoStretchMode)
                        {
                            UserPickStar(this, (int)(e.X * zoomFact), (int)(e.Y * zoomFact));
                        }
                        else
                        {
                            xoff = Math.Min((Math.Abs(width - PicImg.Width)), hScrollBar1.Value);
                            yoff = Math.Min((Math.Abs(height - PicImg.Height)), vScrollBar1.Value);
                            UserPickStar(this, e.X + xoff, e.Y + yoff);
                        }
                    }
                    catch
                    { 
                    }
                }
            }
        }

        /// <summary>
        /// Wired to MouseDown; only the right button starts a crop, and the matching MouseUp goes
        /// through pickStar to CropEnd.
        /// </summary>
        private void crop(Object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (canSubframe)
                {
                    CropInit(e);
                }
            }
        }

        /// <summary>
        /// Stores the start point in image pixels and sets the end point equal to it, so the first
        /// frame drawn is 1x1.
        /// </summary>
        private void CropInit(MouseEventArgs e)
        {
            if (showmode == ShowMode.AutoStretchMode)
            {
                _cropInitX = (int)(e.X * zoomFact);
                _cropInitY = (int)(e.Y * zoomFact);
            }
            else
            {
                xoff = Math.Min(Math.Abs(width - PicImg.Width), hScrollBar1.Value);
                yoff = Math.Min(Math.Abs(height - PicImg.Height), vScrollBar1.Value);
                _cropInitX = e.X + xoff;
                _cropInitY = e.Y + yoff;
            }

            _cropEndX = _cropInitX;
            _cropEndY = _cropInitY;
            CropOn = true;
        }

        /// <summary>
        /// During a crop drag, only the rubber-band frame moves. Otherwise, and only at zoom 1, the
        /// cursor is converted from image to screen to camera to equatorial coordinates around the
        /// image centre and sent through CamCursorInfo. The scroll offsets here are always 0 in
        /// AutoStretchMode because that mode zeroes the scrollbars.
        /// </summary>
        private void imgMouseMove(Object sender, MouseEventArgs e)
        {
            if (PicImg.Image == null)
            {
                return;
            }
            if (CropOn)
            {
                CropMove(e);
            }
            else
            {
                double screenX, screenY;
                double ra, de;
                double img_x, img_y;
                double cam_x, cam_y;
                screenX = 0;
                screenY = 0;
                ra = 0;
                de = 0;
                img_x = 0;
                img_y = 0;
                cam_x = 0;
                cam_y = 0;
                prj.ScreenXMid = (width * zoomIFact) / 2;
                prj.ScreenYMid = (height * zoomIFact) / 2;
                if (zoom == 1)
                {
                    double x = e.X + (Math.Min(Math.Abs(width - PicImg.Width), hScrollBar1.Value));
                    double y = e.Y + (Math.Min(Math.Abs(height - PicImg.Height), vScrollBar1.Value));
                    prj.Img2Screen(x, y, ref screenX, ref screenY);
                    string pos = "Screen (x, y): (" + (screenX * zoomFact).ToString("F") + ", " + (screenY * zoomFact).ToString("F") + ") ";
                    prj.Screen2Cam(screenX, screenY, ref cam_x, ref cam_y);
                    pos += "Cam (x, y): (" + (cam_x * zoomFact).ToString("F") + ", " + (cam_y * zoomFact).ToString("F") + ") ";
                    prj.Screen2Eq(screenX, screenY, this.scopeTarget.RightAscension, scopeTarget.Declination, ref ra, ref de);
                    pos += "Eq (RA, DC): (" + RENLALIO.ValsaRio.Astro.Hours.ToString(ra) + ", " + RENLALIO.ValsaRio.Astro.Grades.ToString(de) + ") ";
                    try
                    {
                        CamCursorInfo(this, pos);
                    }
                    catch { }
                }
            }

        }

        /// <summary>
        /// Redrawing the reversible frame at the old rectangle erases it. The end point is updated
        /// and the frame is drawn again at the new position. The Graphics object is passed along
        /// but not drawn on.
        /// </summary>
        private void CropMove(MouseEventArgs e)
        {
            if (CropOn)
            {
                Point sp = new Point(0, 0);
                Point wa = new Point(0, 0);
                Graphics g = PicImg.CreateGraphics();

                DrawFrame(g, ref sp, ref wa);

                if (showmode == ShowMode.AutoStretchMode)
                {
                    _cropEndX = (int)(e.X * zoomFact);
                    _cropEndY = (int)(e.Y * zoomFact);
                }
                else
                {
                    _cropEndX = (e.X + xoff);
                    _cropEndY = (e.Y + yoff);
                }
                
                DrawFrame(g, ref sp, ref wa);

                g.Dispose();
            }
        }

        /// <summary>
        /// Normalises the two corners into a top-left point and an inclusive size; for example,
        /// start (10, 20) and end (4, 30) give sp (4, 20) and wa (7, 11). It then converts to
        /// display pixels and on to screen coordinates for ControlPaint.
        /// </summary>
        private void DrawFrame(Graphics g, ref Point sp, ref Point wa)
        {
            sp = new Point(Math.Min(_cropInitX, _cropEndX), Math.Min(_cropInitY, _cropEndY));
            wa = new Point(Math.Abs(_cropEndX - _cropInitX) + 1, Math.Abs(_cropEndY - _cropInitY) + 1);     
            if (showmode == ShowMode.AutoStretchMode)
            {
                Point q = new Point((int)(sp.X / zoomFact) + pnImage.AutoScrollPosition.X, (int)(sp.Y / zoomFact) + pnImage.AutoScrollPosition.Y);
                Point target = this.PointToScreen(q);
                ControlPaint.DrawReversibleFrame(new Rectangle(target.X, target.Y, (int)(wa.X / zoomFact), (int)(wa.Y / zoomFact)), Color.White, FrameStyle.Dashed);
            }
            else
            {
                Point q = new Point(sp.X - xoff , sp.Y - yoff );
                Point target = this.PointToScreen(q);
                ControlPaint.DrawReversibleFrame(new Rectangle(target.X, target.Y, wa.X, wa.Y), Color.White, FrameStyle.Dashed);
            }

        }

        /// <summary>
        /// Redraws the frame once to erase it, and clamps the start to 0 and the size to the image
        /// edge; for example, start x 600 with width 100 on a 640 image becomes 40. It then stores
        /// the region in image pixels, enables the subframe outline and raises UserSubFrameTacked.
        /// </summary>
        private void CropEnd(MouseEventArgs e)
        {
            if(CropOn)
            {
                Graphics g = PicImg.CreateGraphics();

                Point drawStartPoint = new Point(0, 0);
                Point drawArea = new Point(0, 0);

                DrawFrame(g, ref drawStartPoint, ref drawArea);

                g.Dispose();

                drawStartPoint.X = Math.Max(drawStartPoint.X, 0);
                drawStartPoint.Y = Math.Max(drawStartPoint.Y, 0);

                if (showmode == ShowMode.AutoStretchMode)
                {
                    drawArea.X = Math.Min(drawArea.X, width - drawStartPoint.X);
                    drawArea.Y = Math.Min(drawArea.Y, height - drawStartPoint.Y);
                }
                else
                {
                    drawArea.X = Math.Min(drawArea.X, image.Width - drawStartPoint.X);
                    drawArea.Y = Math.Min(drawArea.Y, image.Height - drawStartPoint.Y);
                }
                subframeRegion = new Rectangle(drawStartPoint.X, drawStartPoint.Y, drawArea.X, drawArea.Y);
                subframe = true;
                CropOn = false;
                try
                {
                    UserSubFrameTacked(this, SubframeRegion);
                }
                catch { }
            }
        }

        #endregion

        #region Reticle / Grafict routines

        /// <summary>
        /// Crop corners are kept in image pixels; CropOn redirects mouse move and release to the
        /// crop code and suppresses PaintImage.
        /// </summary>
        private int _cropInitX = 0;
        private int _cropInitY = 0;
        private int _cropEndX = 0;
        private int _cropEndY = 0;
        private bool CropOn = false;

        /// <summary>
        /// Gets the per-sensor-pixel scale from focal length and pixel size, and then converts it
        /// to display pixels using zoomFact; at 2, PixelXPerArcMin halves and ArcSecPerPixelX
        /// doubles. The results go into both prj and tm.
        /// </summary>
        public void CalcPixelXYFactor()
        {
            Calc.CalcPixelXYFactor(scopeFocalLenght, cameraPixelSizeX, cameraPixelSizeY, 
                                    ref PixelXPerArcMin, ref PixelYPerArcMin, 
                                    ref ArcSecPerPixelX, ref ArcSecPerPixelY);

            PixelXPerArcMin = PixelXPerArcMin / zoomFact;
            PixelYPerArcMin = PixelYPerArcMin / zoomFact;
            ArcSecPerPixelX = ArcSecPerPixelX * zoomFact;
            ArcSecPerPixelY = ArcSecPerPixelY * zoomFact;

            prj.CameraAngle = camAngle;
            prj.ArcSecPerPixelX = ArcSecPerPixelX;
            prj.ArcSecPerPixelY = ArcSecPerPixelY;
            prj.InvertDCAxis = camInvertDCAxis;
            tm.CameraAngle = camAngle;
            tm.ArcSecPerPixelX = ArcSecPerPixelX;
            tm.ArcSecPerPixelY = ArcSecPerPixelY;
            tm.InvertDCAxis = camInvertDCAxis;
        }

        /// <summary>
        /// Works on a clone and leaves the input bitmap untouched; the caller owns the returned
        /// bitmap. ratioX/ratioY map image pixels onto this bitmap, prj is centred on the image
        /// centre in display pixels, and prjCmd on PicImg's centre.
        /// </summary>
        public Bitmap DrawReticle(Bitmap img)
        {
            if (img == null)
            {
                return null;
            }

            float ratioX = img.Width / (float)(width);
            float ratioY = img.Height / (float)(height);
            Bitmap ret = null;
            ret = (Bitmap)img.Clone();

            float midX = (width * (float)zoomIFact) / 2;
            float midY = (height * (float)zoomIFact) / 2;
            prj.ScreenXMid = (double)midX;
            prj.ScreenYMid = (double)midY;

            // The direction buttons sit on a circle whose radius is 40% of PicImg's smaller side.
            double circRad = Math.Min(PicImg.Width, (double)PicImg.Height) * 0.4;
            prjCmd.CameraAngle = camAngle ;
            prjCmd.ScreenXMid = (double)PicImg.Width / 2;
            prjCmd.ScreenYMid = (double)PicImg.Height / 2;

            Graphics g = Graphics.FromImage(ret);
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            Pen redPen = new Pen(Color.Red);
            Pen yellowPen = new Pen(Color.Yellow);
            Pen maroonPen = new Pen(Color.Maroon);
            Pen yellowgreenPen = new Pen(Color.YellowGreen);
            Pen whitePen = new Pen(Color.White);
            Pen greenPen = new Pen(Color.Green);
            double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
            double x3 = 0, y3 = 0, x4 = 0, y4 = 0;

            // subframeRegion is in image pixels, so it is scaled by zoomIFact to match the
            // displayed size.
            if (subframe)
            {
                Rectangle area = new Rectangle((int)(subframeRegion.X * zoomIFact), (int)(subframeRegion.Y * zoomIFact), (int)(subframeRegion.Width * zoomIFact), (int)(subframeRegion.Height * zoomIFact));
                g.DrawRectangle(whitePen, area);
            }

            Font fnt = new Font(new FontFamily("Arial"), 10, FontStyle.Regular, GraphicsUnit.Pixel);
            SolidBrush brush = new SolidBrush(Color.White);

            // The direction buttons are shown only together with the reticle.
            this.cmdN.Visible = this.showReticle;
            this.cmdS.Visible = this.showReticle;
            this.cmdW.Visible = this.showReticle;
            this.cmdE.Visible = this.showReticle;

            if (showReticle)
            {// Herschager
                //horizontal
                prj.Cam2Img((-midX * 1.5), 0.0, ref x1, ref y1);
                // The crosshair arms run 1.5 half-widths from the centre and pass through Cam2Img,
                // so they follow prj's camera frame.
                prj.Cam2Img((midX * 1.5), 0.0, ref x2, ref y2);
                g.DrawLine(yellowPen, (float)x1, (float)y1, (float)x2, (float)y2);
                //vertical
                prj.Cam2Img(0.0, -midY * 1.5, ref x3, ref y3);
                prj.Cam2Img(0.0, midY * 1.5, ref x4, ref y4);
                g.DrawLine(redPen, (float)x3, (float)y3, (float)x4, (float)y4);

                // Comands
                int w = this.cmdS.Width / 2;
                // Half the button size is added so that each button is centred, not
                // corner-anchored, on the circle.
                int h = this.cmdS.Height / 2;
                prjCmd.Cam2Img((-circRad + w), h, ref x1, ref y1);
                cmdW.Location = new Point((int)x1, (int)y1);
                prjCmd.Cam2Img((circRad + w), h, ref x1, ref y1);
                cmdE.Location = new Point((int)x1, (int)y1);
                prjCmd.Cam2Img(w, (circRad + h), ref x1, ref y1);
                cmdN.Location = new Point((int)x1, (int)y1);
                prjCmd.Cam2Img(w, (-circRad + h), ref x1, ref y1);
                cmdS.Location = new Point((int)x1, (int)y1);


                double angle;
                double steps;

                angle = 0;

                // Tick spacing in arcminutes targets about five ticks per half-width: rounded when
                // above 1, otherwise 1 if above 0.3, else 0.5. For example, midX 320 at 16
                // px/arcmin gives 4, so there is a tick every 4'.
                steps = (midX / 5 / PixelXPerArcMin);
                if (steps > 1)
                {
                    steps = Math.Round(steps);
                }
                else if (steps > 0.3)
                {
                    steps = 1;
                }
                else
                {
                    steps = 0.5;
                }

                // arcmin is the step in display pixels. Ticks sit at odd half-steps (32, 96, ...
                // for a 64-pixel step), while the labels and circles sit one half-step further
                // out.
                double arcmin = steps * PixelXPerArcMin;
                double multi = arcmin / 2;
                // Each pass draws the ticks on all four arms, the labels and one ring, stopping
                // once a tick would pass midX; the 320/64 example gives five rings labelled 4' to
                // 20'.
                while ( multi < midX )
                {
                    angle += steps;

                    //arc min steps
                    prj.Cam2Img(multi, -2.0, ref x1, ref y1);
                    prj.Cam2Img(multi, 2.0, ref x2, ref y2);
                    g.DrawLine(redPen, (float)x1, (float)y1, (float)x2, (float)y2);

                    prj.Cam2Img(-multi, -2.0, ref x1, ref y1);
                    prj.Cam2Img(-multi, 2.0, ref x2, ref y2);
                    g.DrawLine(redPen, (float)x1, (float)y1, (float)x2, (float)y2);

                    prj.Cam2Img(multi+arcmin/2, -2.0, ref x1, ref y1);
                    g.DrawString(angle.ToString() + "'", fnt, brush, (float)x1, (float)y1);
                    prj.Cam2Img(-(multi+arcmin/2), -2.0, ref x1, ref y1);
                    g.DrawString("-" + angle.ToString() + "'", fnt, brush, (float)x1, (float)y1);

                    prj.Cam2Img(-2.0, multi, ref x1, ref y1);
                    prj.Cam2Img(2.0, multi, ref x2, ref y2);
                    g.DrawLine(redPen, (float)x1, (float)y1, (float)x2, (float)y2);

                    prj.Cam2Img(-2.0, -multi, ref x1, ref y1);
                    prj.Cam2Img(2.0, -multi, ref x2, ref y2);
                    g.DrawLine(redPen, (float)x1, (float)y1, (float)x2, (float)y2);

                    
                    prj.Cam2Img(2.0, multi +arcmin/2, ref x1, ref y1);
                    g.DrawString(angle.ToString() + "'", fnt, brush, (float)x1, (float)y1);
                    prj.Cam2Img(2.0, -(multi + arcmin / 2), ref x1, ref y1);
                    g.DrawString("-" + angle.ToString() + "'", fnt, brush, (float)x1, (float)y1);  
               
                    // Draw circle of angle radio
                    g.DrawEllipse(redPen, this.FindCircleRect((float)midX, (float)midY, (float)(multi+arcmin/2)));

                    multi += arcmin;
                }

            }

            // Two yellow-green and two maroon lines, each 5 units either side of the first
            // target's initial position in camera coordinates, spanning 2.5 half-sizes.
            if (showGuidingMarks && targets != null && targets.Count > 0)
            {
                double camX = 0, camY = 0;
                prj.Img2Cam((double)(targets[0].Initial.X * ratioX), (double)(targets[0].Initial.Y * ratioY), ref camX, ref camY);
                prj.Cam2Img(-midX * 2.5, camY + 5.0, ref x1, ref y1);
                prj.Cam2Img(midX * 2.5, camY + 5.0, ref x2, ref y2);
                g.DrawLine(yellowgreenPen, (float)x1, (float)y1, (float)x2, (float)y2);

                prj.Cam2Img(-midX * 2.5, camY - 5.0, ref x1, ref y1);
                prj.Cam2Img(midX * 2.5, camY - 5.0, ref x2, ref y2);
                g.DrawLine(yellowgreenPen, (float)x1, (float)y1, (float)x2, (float)y2);

                prj.Cam2Img(camX + 5.0, -midY * 2.5, ref x3, ref y3);
                prj.Cam2Img(camX + 5.0, midY * 2.5, ref x4, ref y4);
                g.DrawLine(maroonPen, (float)x3, (float)y3, (float)x4, (float)y4);

                prj.Cam2Img(camX - 5.0, -midY * 2.5, ref x3, ref y3);
                prj.Cam2Img(camX - 5.0, midY * 2.5, ref x4, ref y4);
                g.DrawLine(maroonPen, (float)x3, (float)y3, (float)x4, (float)y4);

            }

            // Each target's current position is scaled onto the bitmap; the radius is Rad scaled
            // plus 2, drawn red with a white ring 1 pixel larger.
            if (targetTaked && targets != null)
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    float xpos = (float)Math.Round(targets[i].Current.X * ratioX, 2);
                    float ypos = (float)Math.Round(targets[i].Current.Y * ratioY, 2);
                    int rad = (int)((double)targets[i].Rad * ratioX) + 2;

                    g.DrawEllipse(redPen, this.FindCircleRect(xpos, ypos, rad));
                    g.DrawEllipse(whitePen, this.FindCircleRect(xpos, ypos, rad + 1));
                }
            }

            // Marks the start point in maroon and the end point in lime, each with a
            // 10-image-pixel radius, joined by a yellow line, with white rings at the correction
            // radii.
            if (showCorrection)
            {
                using (Pen pen = new Pen(Color.Maroon, 2)) g.DrawEllipse(pen
                                , this.FindCircleRect(fromPoint.X * ratioX, fromPoint.Y * ratioY, (10 * (float)zoomIFact)));
                using (Pen pen = new Pen(Color.LimeGreen, 2)) g.DrawEllipse(pen
                                , this.FindCircleRect(toPoint.X * ratioX, toPoint.Y * ratioY, (10 * (float)zoomIFact)));

                g.DrawLine(yellowPen
                                , fromPoint.X * ratioX, fromPoint.Y * ratioY, toPoint.X * (float)zoomIFact, toPoint.Y * (float)zoomIFact);

                g.DrawEllipse(whitePen
                                , this.FindCircleRect(fromPoint.X * ratioX, fromPoint.Y * ratioY, (correction * (float)zoomIFact)));
                if (minorCorrection > 0)
                {
                    g.DrawEllipse(whitePen
                                    , this.FindCircleRect(fromPoint.X * ratioX, fromPoint.Y * ratioY, (minorCorrection * (float)zoomIFact)));
                }
            }
            // All pens, the font and the brush created above are released before any zoomed copy
            // is made.
            g.Dispose();
            redPen.Dispose();
            yellowPen.Dispose();
            maroonPen.Dispose();
            yellowgreenPen.Dispose();
            whitePen.Dispose();
            greenPen.Dispose();
            fnt.Dispose();
            brush.Dispose();

            // Crops a window of PicImg/zoom (times zoomFact) image pixels around the first target
            // and stretches it to PicImg's size; for example, a 600x400 PicImg at zoom 2 gives a
            // 300x200 source.
            if (zoom > 1 && showmode == ShowMode.ScrollMode && targetTaked && targets != null && targets.Count > 0)
            {
                Bitmap zoomed = new Bitmap(PicImg.Width, PicImg.Height, ret.PixelFormat);
                // Under Mono an in-memory bitmap has 0 dpi, which SetResolution refuses.
                if (ret.HorizontalResolution > 0) zoomed.SetResolution(ret.HorizontalResolution, ret.VerticalResolution);
                g = Graphics.FromImage(zoomed);
                Rectangle dst = new Rectangle(0, 0, PicImg.Width, PicImg.Height);

                int w = (int)((PicImg.Width / (float)zoom) * zoomFact);
                int h = (int)((PicImg.Height / (float)zoom) * zoomFact);
     
                Rectangle src = new Rectangle(
                     (int)targets[0].Current.X - (w/2)
                    , (int)targets[0].Current.Y - (h/2)
                    , w, h);

                g.DrawImage(ret, dst, src, GraphicsUnit.Pixel);
                g.Dispose();
                ret.Dispose();
                ret = null;
                ret = zoomed;
            }
            // Scrolling is disabled whenever zoom is not 1, because the zoomed view follows the
            // target rather than the scrollbars.
            vScrollBar1.Enabled = zoom == 1;
            hScrollBar1.Enabled = zoom == 1;
            return ret;
        }

        /// <summary>
        /// Returns the bounding box of a circle; for example, (10, 10, 3) gives (7, 7, 6, 6).
        /// </summary>
        private RectangleF FindCircleRect(float x, float y, float Rad)
        {
            return new RectangleF(x - Rad, y - Rad, Rad * 2, Rad * 2);
        }

        #endregion

        #region Window Events

        /// <summary>
        /// A panel resize recomputes the scale and layout in the current mode but does not repaint.
        /// </summary>
        private void pnImage_SizeChanged(object sender, EventArgs e)
        {
            this.ChangeShowMode(showmode);
        }

        /// <summary>
        /// Maximum starts as the overflow and LargeChange as half of the smaller of overflow and
        /// view. LargeChange is then added back because a WinForms scrollbar can only reach Maximum
        /// - LargeChange + 1; overflow 660 gives LargeChange 310, Maximum 970 and a top value of
        /// 661, which PaintImage caps at 660.
        /// </summary>
        private void SetScrolls()
        {
            if (PicImg.Width > 0)
            {
                hScrollBar1.Value = 0;
                hScrollBar1.Maximum = (width - PicImg.Width) > 0 ? (width - PicImg.Width) : 0;
                hScrollBar1.LargeChange = (int)(Math.Min(hScrollBar1.Maximum, PicImg.Width) * 0.5);
                hScrollBar1.Maximum += hScrollBar1.LargeChange;

                vScrollBar1.Value = 0;
                vScrollBar1.Maximum = (height - PicImg.Height) > 0 ? (height - PicImg.Height) : 0;
                vScrollBar1.LargeChange = (int)(Math.Min(vScrollBar1.Maximum, PicImg.Height) * 0.5);
                vScrollBar1.Maximum += vScrollBar1.LargeChange;
            }
        }
        /// <summary>
        /// Toggles between the two modes and repaints at once, unlike a panel resize.
        /// </summary>
        private void cmdDysplaySwitch_Click(object sender, EventArgs e)
        {
            if (showmode == ShowMode.ScrollMode)
            {
                showmode = ShowMode.AutoStretchMode;
            }else
            {
                showmode = ShowMode.ScrollMode;
            }
            this.ChangeShowMode(showmode);
            this.PaintImage();
        }

        /// <summary>
        /// Every scroll event repaints, because PaintImage reads the scrollbar values directly.
        /// </summary>
        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            this.PaintImage();
        }

        private void hScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            this.PaintImage();
        }

        /// <summary>
        /// Each direction button raises its direction on press; cmd_Release sends None on release
        /// of any of the four.
        /// </summary>
        private void cmdN_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                KeyPressed(this, ePulseDir.North);
            }
            catch { }
        }

        private void cmdS_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                KeyPressed(this, ePulseDir.South);
            }
            catch { }
        }

        private void cmdW_MouseDown(object sender, MouseEventArgs e)
        {
            ePulseDir dir = 0;
            dir = ePulseDir.West;
            try
            {
                KeyPressed(this, dir);
            }
            catch { }
        }

        private void cmdE_MouseDown(object sender, MouseEventArgs e)
        {
            ePulseDir dir = 0;
            dir = ePulseDir.East;
            try
            {
                KeyPressed(this, dir);
            }
            catch { }
        }

        /// <summary>
        /// Shared MouseUp handler for all four direction buttons; it signals that the pulse should
        /// stop.
        /// </summary>
        private void cmd_Release(object sender, MouseEventArgs e)
        {
            try
            {
                KeyPressed(this, ePulseDir.None);
            }
            catch { }
        }


        #endregion

        #region Dispose & Components

        /// <summary>
        /// Releases the designer component container and then defers to the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. PicImg's MouseDown, MouseMove and MouseUp go to crop, imgMouseMove and
        /// pickStar, and the panel's SizeChanged goes to pnImage_SizeChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnImage = new System.Windows.Forms.Panel();
            this.cmdW = new System.Windows.Forms.Button();
            this.cmdN = new System.Windows.Forms.Button();
            this.cmdS = new System.Windows.Forms.Button();
            this.cmdE = new System.Windows.Forms.Button();
            this.PicImg = new System.Windows.Forms.PictureBox();
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.pnhScroll = new System.Windows.Forms.Panel();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.cmdDysplaySwitch = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicImg)).BeginInit();
            this.pnhScroll.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnImage
            // 
            this.pnImage.Controls.Add(this.cmdW);
            this.pnImage.Controls.Add(this.cmdN);
            this.pnImage.Controls.Add(this.cmdS);
            this.pnImage.Controls.Add(this.cmdE);
            this.pnImage.Controls.Add(this.PicImg);
            this.pnImage.Controls.Add(this.vScrollBar1);
            this.pnImage.Controls.Add(this.pnhScroll);
            this.pnImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnImage.Location = new System.Drawing.Point(0, 0);
            this.pnImage.Name = "pnImage";
            this.pnImage.Size = new System.Drawing.Size(646, 486);
            this.pnImage.TabIndex = 7;
            this.pnImage.SizeChanged += new System.EventHandler(this.pnImage_SizeChanged);
            // 
            // cmdW
            // 
            this.cmdW.BackColor = System.Drawing.Color.Black;
            this.cmdW.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdW.ForeColor = System.Drawing.Color.Black;
            this.cmdW.Image = global::EQAControls.Properties.Resources.BtnW;
            this.cmdW.Location = new System.Drawing.Point(240, 188);
            this.cmdW.Name = "cmdW";
            this.cmdW.Size = new System.Drawing.Size(26, 26);
            this.cmdW.TabIndex = 5;
            this.cmdW.UseVisualStyleBackColor = false;
            this.cmdW.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdW_MouseDown);
            this.cmdW.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cmd_Release);
            // 
            // cmdN
            // 
            this.cmdN.BackColor = System.Drawing.Color.Black;
            this.cmdN.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdN.ForeColor = System.Drawing.Color.Black;
            this.cmdN.Image = global::EQAControls.Properties.Resources.BtnN;
            this.cmdN.Location = new System.Drawing.Point(308, 124);
            this.cmdN.Name = "cmdN";
            this.cmdN.Size = new System.Drawing.Size(26, 26);
            this.cmdN.TabIndex = 4;
            this.cmdN.UseVisualStyleBackColor = false;
            this.cmdN.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdN_MouseDown);
            this.cmdN.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cmd_Release);
            // 
            // cmdS
            // 
            this.cmdS.BackColor = System.Drawing.Color.Black;
            this.cmdS.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdS.ForeColor = System.Drawing.Color.Black;
            this.cmdS.Image = global::EQAControls.Properties.Resources.BtnS;
            this.cmdS.Location = new System.Drawing.Point(312, 256);
            this.cmdS.Name = "cmdS";
            this.cmdS.Size = new System.Drawing.Size(26, 26);
            this.cmdS.TabIndex = 3;
            this.cmdS.UseVisualStyleBackColor = false;
            this.cmdS.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdS_MouseDown);
            this.cmdS.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cmd_Release);
            // 
            // cmdE
            // 
            this.cmdE.BackColor = System.Drawing.Color.Black;
            this.cmdE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdE.ForeColor = System.Drawing.Color.Black;
            this.cmdE.Image = global::EQAControls.Properties.Resources.BtnE;
            this.cmdE.Location = new System.Drawing.Point(376, 192);
            this.cmdE.Name = "cmdE";
            this.cmdE.Size = new System.Drawing.Size(26, 26);
            this.cmdE.TabIndex = 2;
            this.cmdE.UseVisualStyleBackColor = false;
            this.cmdE.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdE_MouseDown);
            this.cmdE.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cmd_Release);
            // 
            // PicImg
            // 
            this.PicImg.BackColor = System.Drawing.Color.Black;
            this.PicImg.Cursor = System.Windows.Forms.Cursors.Cross;
            this.PicImg.Location = new System.Drawing.Point(0, 0);
            this.PicImg.Name = "PicImg";
            this.PicImg.Size = new System.Drawing.Size(629, 469);
            this.PicImg.TabIndex = 0;
            this.PicImg.TabStop = false;
            this.PicImg.MouseMove += new System.Windows.Forms.MouseEventHandler(this.imgMouseMove);
            this.PicImg.MouseDown += new System.Windows.Forms.MouseEventHandler(this.crop);
            this.PicImg.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pickStar);
            // 
            // vScrollBar1
            // 
            this.vScrollBar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar1.LargeChange = 1;
            this.vScrollBar1.Location = new System.Drawing.Point(629, 0);
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.Size = new System.Drawing.Size(17, 469);
            this.vScrollBar1.TabIndex = 1;
            this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar1_Scroll);
            // 
            // pnhScroll
            // 
            this.pnhScroll.Controls.Add(this.hScrollBar1);
            this.pnhScroll.Controls.Add(this.cmdDysplaySwitch);
            this.pnhScroll.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnhScroll.Location = new System.Drawing.Point(0, 469);
            this.pnhScroll.Name = "pnhScroll";
            this.pnhScroll.Size = new System.Drawing.Size(646, 17);
            this.pnhScroll.TabIndex = 0;
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.hScrollBar1.LargeChange = 1;
            this.hScrollBar1.Location = new System.Drawing.Point(0, 0);
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(629, 17);
            this.hScrollBar1.TabIndex = 2;
            this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar1_Scroll);
            // 
            // cmdDysplaySwitch
            // 
            this.cmdDysplaySwitch.Dock = System.Windows.Forms.DockStyle.Right;
            this.cmdDysplaySwitch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdDysplaySwitch.Image = global::EQAControls.Properties.Resources.zoom;
            this.cmdDysplaySwitch.Location = new System.Drawing.Point(629, 0);
            this.cmdDysplaySwitch.Name = "cmdDysplaySwitch";
            this.cmdDysplaySwitch.Size = new System.Drawing.Size(17, 17);
            this.cmdDysplaySwitch.TabIndex = 1;
            this.cmdDysplaySwitch.UseVisualStyleBackColor = true;
            this.cmdDysplaySwitch.Click += new System.EventHandler(this.cmdDysplaySwitch_Click);
            // 
            // UCImgCOntainer
            // 
            this.AutoSize = true;
            this.Controls.Add(this.pnImage);
            this.Name = "UCImgCOntainer";
            this.Size = new System.Drawing.Size(646, 486);
            this.pnImage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PicImg)).EndInit();
            this.pnhScroll.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private IContainer components;
        /// <summary>
        /// The display surface; ChangeShowMode sets its size, and all mouse coordinates come in
        /// relative to it.
        /// </summary>
        private PictureBox PicImg;
        private Panel pnImage;
        private Panel pnhScroll;
        private VScrollBar vScrollBar1;
        private HScrollBar hScrollBar1;
        private Button cmdDysplaySwitch;
        private ToolTip toolTip1;
        private Button cmdE;
        private Button cmdW;
        private Button cmdN;
        private Button cmdS;

        #endregion

    }
}
