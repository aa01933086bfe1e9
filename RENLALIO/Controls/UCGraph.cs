/*
 * Turns a Measures series into a bitmap shown in picDeltaGrapfh, with the drawing chosen by
 * curvetype. DrawGraph maps the two trackbar positions to zoom factors and builds the image:
 * realtime goes straight to mediciones.DrawHist, while the other types go through Graph, which
 * adds axis labels. Statediff and infercurve first derive a new Measures from mediciones. The zoom
 * factors stay in fields so the mouse-move tooltip can turn a cursor position back into seconds
 * and arcseconds. Measure must be set before DrawGraph runs, and Pulses too for infercurve;
 * releasing either trackbar redraws.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using RENLALIO;
using RENLALIO.ValsaRio;
namespace RENLALIO.Controls
{
	/// <summary>
	/// Summary description for UCGraph.
	/// </summary>
	public partial class UCGraph : System.Windows.Forms.UserControl
	{
		// Constants conversion
		const double rads = Math.PI/180;
		const double degs = 180/Math.PI;
		/// <summary>
		/// Used only in the tooltip, where dividing by it times the X pixel size turns arcseconds
		/// into camera pixels.
		/// </summary>
		const double fact = 206.26480624709637;
		/// <summary>
		/// Cursor X has this subtracted before dividing by xfactor, and X labels are shifted by it,
		/// matching the 20-pixel border that Graph adds.
		/// </summary>
		private int imgOffset = 20;
		// measures added to UCGraph
		private Measures guidepulses;
		private Measures mediciones;
		private bool forcegraph;
		private graphType curvetype;
		private double cameraPixelSizeX;
		private double cameraPixelSizeY;
		private int scopeFocalLenght;
		private bool drawDCTrend;
		private bool drawARTrend;
		private bool adjustARTrend;
		private bool adjustDCTrend;
		private bool smoothARCurve;
		private float xfactor;
		private float yfactor;
		private double PixelXPerArcMin;
		private double PixelYPerArcMin;
		private double ArcSecPerPixelX;
		private double ArcSecPerPixelY;

		public enum graphType {realtime=0,curve=1,FFT=2,statediff=3,infercurve=4};

		public UCGraph()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// A new control draws the realtime view until Curvetype is set.
			curvetype=graphType.realtime;
			forcegraph=false;
		}

		/*Graph related properties
		 * */
		public bool HasGraph
		{
			get
			{
				return !(this.picDeltaGrapfh.Image==null);
			}
		}

		public System.Drawing.Bitmap GetGraph
		{
			get
			{
				// This is the displayed bitmap itself; the next DrawGraph that produces an image
				// disposes it, so callers should copy it if they keep it.
				return (System.Drawing.Bitmap)this.picDeltaGrapfh.Image;
			}
		}

		public Measures Pulses
		{
			set
			{
				this.guidepulses=value;
			}
			get
			{
				return this.guidepulses;
			}
		}

		public Measures Measure
		{
			set
			{
				this.mediciones=value;
			}
			get
			{
				return this.mediciones;
			}
		}

		public bool ForceGraph
		{
			set
			{
				forcegraph=value;
			}
		}

		public graphType Curvetype
		{
			set
			{
				curvetype=value;
			}
		}

		public double CameraPixelSizeX
		{
			set
			{
				cameraPixelSizeX=value;
				// Each of the three optics setters recomputes all four scale fields from the
				// current values, so the last call decides the scale.
				CalcPixelXYFactor();
			}
		}

		public double CameraPixelSizeY
		{
			set
			{
				cameraPixelSizeY=value;
				CalcPixelXYFactor();
			}
		}

		public int ScopeFocalLenght
		{
			set
			{
				scopeFocalLenght=value;
				CalcPixelXYFactor();
			}
		}

		public bool DrawDCTrend
		{
			set
			{
				drawDCTrend=value;
			}
		}

		public bool DrawARTrend
		{
			set
			{
				drawARTrend=value;
			}
		}

		public bool AdjustARTrend
		{
			set
			{
				adjustARTrend=value;
			}
		}

		public bool AdjustDCTrend
		{
			set
			{
				adjustDCTrend=value;
			}
		}

		public bool SmoothARCurve
		{
			set
			{
				smoothARCurve=value;
			}
		}

		/*Graph Operations
		 * */

		public void DrawGraph()
		{
			Bitmap graph=null;

			switch (curvetype)
			{
				case graphType.realtime:
					xfactor=XFactor.Value;
					// Position 1 gives 1/(2-1+1)=0.5, 2 gives 1 and 3 gives 2; from 3 up the
					// factor is position-1, so the scale is continuous.
					if (xfactor<3)
					{
						xfactor=1/(2-xfactor+1);
					}
					else
					{
						xfactor=xfactor-1;
					}

					yfactor=YFactor.Value;
					// Position 1 gives 1/3, 2 gives 0.5, 3 gives 1, 4 gives 2 and 20 gives 18.
					if(yfactor<4)
					{
						yfactor=1/(4-yfactor);
					}
					else
					{
						yfactor=yfactor-2;
					}

					// Realtime ignores the user's trend and smoothing settings, draws only the Y
					// trend and sizes the image to the panel.
					mediciones.RemoveXTrend=false;
					mediciones.RemoveYTrend=false;
					mediciones.SmoothXCurve=false;
					mediciones.SmoothYCurve=false;
					mediciones.DrawXTrend=false;
					mediciones.DrawYTrend=true;
					graph=mediciones.DrawHist(
						this.pnGraph.Width,
						this.pnGraph.Height,
						xfactor,
						yfactor,
						forcegraph);
					break;

				case graphType.curve:
					// Position 1 gives half-scale 0.5; every other position gives position-1, so 2
					// is unzoomed.
					xfactor=(XFactor.Value==1)?0.5f:XFactor.Value-1;
					yfactor=YFactor.Value;
					graph=Graph(this.mediciones,ref xfactor,ref yfactor,false,true);
					break;

				case graphType.FFT:
					// FFT keeps the X scale at 1 and makes Graph call DrawPE instead of DrawHist.
					xfactor=1f;
					yfactor=YFactor.Value;
					graph=Graph(mediciones,ref xfactor,ref yfactor,true,true);
					break;

				case graphType.statediff:
					xfactor=(XFactor.Value==1)?0.5f:XFactor.Value-1;
					yfactor=YFactor.Value;
					graph=GetStateDiffGraph(ref xfactor,ref yfactor);
					break;
				
				case graphType.infercurve:
					xfactor=(XFactor.Value==1)?0.5f:XFactor.Value-1;
					yfactor=YFactor.Value;
					graph=GetInferCurveGraph(ref xfactor,ref yfactor);
					break;
			}
			// A null result leaves the previous image on screen; otherwise the old image is
			// disposed before being replaced.
			if(graph!=null)
			{
				if (this.picDeltaGrapfh.Image!=null)
					this.picDeltaGrapfh.Image.Dispose();
				this.picDeltaGrapfh.Image=graph;
			}
		}

		private void picDeltaGrapfh_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.picDeltaGrapfh.Image!=null)
			{
				// Example: xfactor 2, cursor X 80 gives (80-20)/2 = 30 s; image height 100, cursor
				// Y 30, yfactor 2 gives (50-30)/2 = 10 arcsec above the centre line.
				double xpos=(e.X-imgOffset)/xfactor;
				double ypos=(picDeltaGrapfh.Image.Height/2-e.Y)/yfactor;
				double pixels=ypos*this.scopeFocalLenght/(fact*this.cameraPixelSizeX);
				if (this.curvetype==graphType.realtime)
					this.toolTip1.SetToolTip(this.picDeltaGrapfh,ypos.ToString("F")+" seg.arco ("+pixels.ToString("F")+" pix)");
				else
					this.toolTip1.SetToolTip(this.picDeltaGrapfh,"("+xpos.ToString("F")+" seg., "+ypos.ToString("F")+" seg.arco = "+pixels.ToString("F")+" pix)");
			}
		}

		/// <summary>
		/// Redrawing on mouse-up rather than on every value change avoids rebuilding the bitmap
		/// while the thumb is dragged.
		/// </summary>
		private void YFactor_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.DrawGraph();
		}

		private void XFactor_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.DrawGraph();
		}

		private void CalcPixelXYFactor()
		{
			Calc.CalcPixelXYFactor(scopeFocalLenght,cameraPixelSizeX,cameraPixelSizeY,ref PixelXPerArcMin,ref PixelYPerArcMin,ref ArcSecPerPixelX,ref ArcSecPerPixelY);
		}

		/// <summary>
		/// Both comma and period become the current culture's separator, so either input form
		/// parses locally.
		/// </summary>
		private void DecimalSep(ref string str)
		{
			str=str.Replace(",",NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
			str=str.Replace(".",NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
		}

		private Bitmap Graph(Measures med,ref float xfactor,ref float yfactor,bool PECurve,bool forcefactor)
		{
			Bitmap graph=null;
			double sigmaAR=Math.Sqrt(med.GetSigmaLinearFitY());
			// The user's trend and smoothing flags are applied to med before Max, Min and drawing
			// are called.
			med.RemoveXTrend=this.adjustARTrend;
			med.RemoveYTrend=this.adjustDCTrend;
			med.DrawXTrend=this.drawARTrend;
			med.DrawYTrend=this.drawDCTrend;
			med.SmoothXCurve=this.smoothARCurve;
			double[] max=med.Max();
			double[] min=med.Min();
			// One symmetric range covers both axes: the largest magnitude among both maxima and
			// both minima.
			double maxval=Math.Max(Math.Abs(max[0]),
				Math.Max(Math.Abs(max[1]),
				Math.Max(Math.Abs(min[0]),Math.Abs(min[1]))));
			// All shown callers pass true; with false, the ref parameters reset the caller's zoom
			// fields to 4 and 1.
			if (!forcefactor)
			{
				yfactor=4;
				xfactor=1;
			}
			// Example: maxval 10, yfactor 4, ArcSecPerPixelY 1 gives 2.5*10*4*1+10 = 110 pixels.
			int height=(int)(2.5*maxval*yfactor*(float)ArcSecPerPixelY)+10;
			Bitmap bmp;
			// The width comes from the last time of mediciones even when med is derived; statediff
			// and infercurve copy T from mediciones, so the lengths agree.
			double timelenght=this.mediciones.T(this.mediciones.Count-1);
			if (PECurve)
			{
				// DrawPE may change height through ref, but labelling uses bmp.Height below.
				bmp=med.DrawPE((int)timelenght+1,ref height,yfactor);
			}
			else
			{
				bmp=med.DrawHist((int)timelenght+1,height,xfactor,yfactor,false);
			}
			if (bmp==null)
				return null;
			// A 20-pixel border, with the plot drawn at (20,10), leaves room for the Y labels on
			// the left and the X labels below. 32 bpp: under Mono a 24 bpp bitmap in a PictureBox
			// is not shown (libgdiplus).
			graph=new Bitmap(bmp.Width+20,bmp.Height+20,System.Drawing.Imaging.PixelFormat.Format32bppRgb);
			Graphics g=Graphics.FromImage(graph);
			g.CompositingQuality=System.Drawing.Drawing2D.CompositingQuality.HighQuality;
			g.SmoothingMode=System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			g.Clear(Color.White);
			g.DrawImage(bmp,20,10,bmp.Width,bmp.Height);
			Font font = new Font(new FontFamily("Arial"),10,FontStyle.Regular,GraphicsUnit.Pixel);
			SolidBrush brush = new SolidBrush(Color.Black);
			SizeF size=g.MeasureString("O",font);
			int fontheight=(int)size.Height;
			height=bmp.Height;
			// Labels fall every 10*yfactor pixels, mirrored about the centre; with yfactor 2 the
			// step is 20 px, labelled 0, ±10, ±20.
			for (int i=0;i<height;i+=(int)(10*yfactor))
			{
				int etiqueta=(int)(i/yfactor);
				SizeF size2=g.MeasureString(etiqueta.ToString(),font);
				int length=(int)size2.Width;
				g.DrawString(etiqueta.ToString(),font,brush,0,(height+imgOffset)/2-i-fontheight/2);
				if (i>0)
					g.DrawString((-etiqueta).ToString(),font,brush,0,(height+imgOffset)/2+i-fontheight/2);
			}
			// X labels fall every 30 seconds, or 60 at half scale, each centred on
			// i*xfactor+imgOffset.
			int step=30;
			if (xfactor==0.5)
				step=30*2;
			for (int i=0;i<(int)med.T(med.Count-1);i+=step)
			{
				int length=(int)g.MeasureString(i.ToString(),font).Width;
				g.DrawString(i.ToString(),font,brush,i*xfactor+imgOffset-length/2,height+imgOffset-fontheight);
			}
			g.Dispose();
			return graph;
			
		}

		public Bitmap GetStateDiffGraph(ref float xfactor,ref float yfactor)
		{
			// Each point becomes its change from the previous sample, and the first sample is kept
			// as is: X values 5, 7, 4 become 5, 2, -3.
			Measures diff=new Measures();
			for (int i=0;i<this.mediciones.Count;i++)
			{
				double xval=(float)mediciones.X(i);
				if(i>0)
					xval-=(float)mediciones.X(i-1);
				double yval=(float)mediciones.Y(i);
				if(i>0)
					yval-=(float)mediciones.Y(i-1);
				diff.Add(xval,yval,this.mediciones.T(i));
			}
			Bitmap graph=Graph(diff,ref xfactor, ref yfactor,false,true);
			diff.Dispose();
			diff=null;
			return graph;

		}

		public Bitmap GetInferCurveGraph(ref float xfactor,ref float yfactor)
		{
			// With no pulses, or a pulse count that differs from the sample count, null is
			// returned and DrawGraph keeps the old image.
			if (this.guidepulses==null)
				return null;
			if (this.mediciones.Count!=this.guidepulses.Count)
				return null;
			Measures infer=new Measures();

			double ex=0;
			double Nx=0;
			double PRAx=0;
			double Sx=0;
			double ey=0;
			double Ny=0;
			double PRAy=0;
			double Sy=0;
			
			// The running mean of motion per pulse is updated only when the pulse is nonzero, and
			// S accumulates each step's motion minus pulse*mean: a delta of 4 with pulse 2 gives
			// mean 2 and residual 0, then a delta of 3 with pulse 1 gives mean 2.5 and residual
			// 0.5.
			for (int i=0;i<mediciones.Count;i++)
			{
				double xval=(float)mediciones.X(i);
				if(i>0)
					xval-=(float)mediciones.X(i-1);
				double count=0;
				double yy=(float)guidepulses.X(i);
				if (yy!=0)
				{
					count=xval/yy;
					Nx++;
					ex+=count;
					PRAx=ex/Nx;
				}
				Sx=Sx+xval-yy*PRAx;

				double yval=(float)mediciones.Y(i);
				if(i>0)				
					yval-=(float)mediciones.Y(i-1);
				count=0;
				yy=(float)guidepulses.Y(i);
				if (yy!=0)
				{
					count=yval/yy;
					Ny++;
					ey+=count;
					PRAy=ey/Ny;
				}
				Sy=Sy+yval-yy*PRAy;
				infer.Add(Sx,Sy,this.mediciones.T(i));
			}
			Bitmap graph=Graph(infer,ref xfactor, ref yfactor,false,true);
			infer.Dispose();
			infer=null;
			return graph;
		}
	}
}
