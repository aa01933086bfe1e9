/*
 * Follows one or more stars across successive camera frames and reports their drift. SetNewFrame
 * stores each frame and keeps a clone of the previous one; when targets exist, it runs Compare.
 * For every target, Compare can first shift the position by FFT correlation of a 128-pixel window.
 * It then re-detects the star near that position to refresh its centroid, FWHM, SNR and Found
 * flag. Start copies each Current position into Initial, so MeanDelta and TargetPos.Delta measure
 * movement since that call; the Mean methods average only targets marked Found.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using RENLALIO.ValsaRio.Astro.Astrometry;

namespace RENLALIO.ValsaRio
{
	public class ImgComparer
	{
		//propertyes
		protected bool useCorrelation;
		protected List<TargetPos> targets;
		protected Bitmap bmpOld;
		protected Bitmap bmpTacked;
		//medida los desplazamentos entre imagenes

		AstrometryProcces astrom;
		int FDim;

		//methods
		#region Constructors
		public ImgComparer()
		{
			targets=new List<TargetPos>();
			astrom=new AstrometryProcces();
			FDim=128;
		}
		#endregion
		#region Properties
		public bool TargetTaked
		{
			get{
				bool r=false;
				for(int i=0;i<targets.Count;i++)
					if(targets[i].Found)
					{
						r=true;
						break;
					}
					return r;
			}
		}
		public bool UseCorrelation
		{
			get{return useCorrelation;}
			set{useCorrelation=value;}
		}
		public List<TargetPos> Targets
		{
			get{return targets;}
			set{targets=value;}
		}
		public Bitmap LastImage
		{
			get{return bmpTacked;}
		}
		/// <summary>
		/// Until a frame arrives, the size falls back to 640 by 480.
		/// </summary>
		public int Width
		{
			get
			{
				if(bmpTacked!=null)
					return bmpTacked.Width;
				else
					return 640;
			}
		}
		public int Height
		{
			get
			{
				if(bmpTacked!=null)
					return bmpTacked.Height;
				else
					return 480;
			}
		}
		#endregion

		/// <summary>
		/// Starts a single target with FWHM and radius set to 5 and Found set to true.
		/// </summary>
		public void InitTarget(float x, float y)
		{
			Reset();
			targets.Add(new TargetPos(new PointF(x,y),new PointF(x,y),5,5));
		}
		public void InitTarget(float targetX, float targetY, float currentX, float currentY)
		{
			Reset();
			targets.Add(new TargetPos(new PointF(targetX,targetY),new PointF(currentX,currentY),5,5));
		}
		/// <summary>
		/// Keeps the passed bitmap itself and disposes it when the next frame arrives, so the
		/// caller must not dispose or reuse it. Returns false if storing or comparing throws.
		/// </summary>
		public bool SetNewFrame(ref Bitmap bmp)
		{
			bool r;
			try
			{
				if(bmpTacked!=null)
				{
					if(bmpOld!=null)
						bmpOld.Dispose();

					bmpOld=(Bitmap)bmpTacked.Clone();
					bmpTacked.Dispose();
				}

				bmpTacked=bmp;
				r=true;

				if(bmpOld!=null && targets.Count>0)
					Compare();
			}
			catch
			{
				r=false;
			}
			return r;

		}
		public PointF MeanCentroid()
		{
			PointF ret=new PointF(0,0);
			if(targets.Count>0)
			{
				float k=0;
				for(int i=0;i<targets.Count;i++)
				{
					if(targets[i].Found)
					{
						ret.X+=targets[i].Current.X;
						ret.Y+=targets[i].Current.Y;
						k++;
					}
				}
				if(k>0)
				{
					ret.X/=k;
					ret.Y/=k;
				}
			}
			return ret;
		}
		public float MeanFWHM()
		{
			float ret=0;
			if(targets.Count>0)
			{
				float cont=0;
				for(int i=0;i<targets.Count;i++)
				{
					if(targets[i].Found)
					{
						ret+=targets[i].FWHM;
						cont++;
					}
				}
				if(cont>0)
				{
					ret/=cont;
				}
			}
			return ret;
		}
		public float MeanSNR()
		{
			float ret=0;
			if(targets.Count>0)
			{
				float cont=0;
				for(int i=0;i<targets.Count;i++)
				{
					if(targets[i].Found)
					{
						ret+=targets[i].SNR;
						cont++;
					}
				}
				if(cont>0)
				{
					ret/=cont;
				}
			}
			return ret;
		}
		public PointF MeanDelta()
		{
			PointF ret=new PointF(0,0);
			if(targets.Count>0)
			{
				float k=0;
				for(int i=0;i<targets.Count;i++)
				{
					if(targets[i].Found)
					{
						ret.X+=targets[i].Current.X-targets[i].Initial.X;
						// Y is Initial minus Current while X is Current minus Initial, so the two
						// axes take opposite signs; TargetPos.Delta follows the same convention.
						ret.Y+=targets[i].Initial.Y -targets[i].Current.Y;
						k++;
					}
				}
				if(k>0)
				{
					ret.X/=k;
					ret.Y/=k;
				}
			}
			return ret;
		}
		public void FindStar(int x, int y)
		{
			FindStar(x,y,true,true,-1);
		}
		/// <summary>
		/// Both paths add the found star; with modeadd false, the list is cleared first.
		/// </summary>
		public void FindStar(int x,int y, bool modeadd)
		{
			FindStar(x,y,modeadd,(!modeadd),-1);
		}
	
		/// <summary>
		/// Searches within 30 pixels of (x, y) in the last frame and uses only the first detected
		/// row. With modeadd true or idxS negative, the star is appended as a new target. Otherwise
		/// targets[idxS] is updated in place, and a failed search marks it not Found. Detection
		/// errors are swallowed, which leaves no rows.
		/// </summary>
		public void FindStar(int x, int y, bool modeadd, bool clearlist, int idxS)
		{
			if(clearlist)
				Reset();

			AstrometryData astrData=new AstrometryData();
			DataTable FoundStars=astrData.FoundStars;
			astrom.CalcFWHM=true;
			astrom.DrawFWHM=false;
			int Det=50;
			int rSearch=30;

			try
			{
				Bitmap FI=null;

				if(bmpTacked!=null)
					astrom.FindStarInZone(new Point(x,y),rSearch,ref bmpTacked,ref FoundStars,Det,ref FI);
			}
			catch{}

			if(astrData.FoundStars.Rows.Count>0)
			{
				float fndLX=(float)Math.Round((double)astrData.FoundStars.Rows[0]["LocalX"],3);
				float fndLY=(float)Math.Round((double)astrData.FoundStars.Rows[0]["LocalY"],3);
				float fndFWHM=(float)((double)astrData.FoundStars.Rows[0]["FWHM"]);
				float fndSNR=(float)((double)astrData.FoundStars.Rows[0]["SNR"]);
				float fndRad=(float)((double)astrData.FoundStars.Rows[0]["Radious"]);
				if(fndRad<2) fndRad=2;

				if(modeadd || idxS<0)
					targets.Add(new TargetPos(new PointF(fndLX,fndLY),new PointF(fndLX,fndLY),fndFWHM,fndRad));
				else
				{
					TargetPos trg=targets[idxS];
					trg.FWHM=fndFWHM;
					trg.SNR=fndSNR;
					trg.Current.X=fndLX;
					trg.Current.Y=fndLY;
					trg.Rad=fndRad;
					trg.Found=true;
				}
			}
			else
			{
				if(!modeadd && idxS>=0 && idxS<targets.Count)//no hay tocar estrella
					targets[idxS].Found=false;
			}
		}
	
		/// <summary>
		/// Replaces the list, so a list obtained earlier from Targets is emptied and no longer
		/// tracked.
		/// </summary>
		public void Reset()
		{
			if(targets!=null)
			{
				targets.Clear();
				targets=null;
			}
			targets=new List<TargetPos>();
		}
		public void Start()
		{
			for(int i=0;i<targets.Count;i++)
			{
				targets[i].Initial.X=targets[i].Current.X;
				targets[i].Initial.Y=targets[i].Current.Y;
			}
		}
		private void Compare()
		{
			int DimF2=FDim/2;
			for(int i=0;i<targets.Count;i++)
			{
				// Clamps the window inside the old frame. Current.X = 20 gives xIni = -44, which
				// is raised to 0; on a 640-wide frame, Current.X = 620 gives 556, which is lowered
				// to 511.
				float xIni=targets[i].Current.X-DimF2;
				float yIni=targets[i].Current.Y-DimF2;

				if(xIni<0) xIni=0;
				if(xIni+FDim>bmpOld.Width) xIni=bmpOld.Width-FDim-1;
				if(yIni<0) yIni=0;
				if(yIni+FDim>bmpOld.Height) yIni=bmpOld.Height-FDim-1;

				// A failure for one target is swallowed, so the remaining targets are still
				// processed.
				try
				{
					if(useCorrelation)
					{
						Bitmap FI=new Bitmap(FDim,FDim, bmpOld.PixelFormat);
						// Under Mono an in-memory bitmap has 0 dpi, which SetResolution refuses.
						if(bmpOld.HorizontalResolution>0) FI.SetResolution(bmpOld.HorizontalResolution, bmpOld.VerticalResolution);
						Graphics g=Graphics.FromImage(FI);
						g.CompositingQuality=System.Drawing.Drawing2D.CompositingQuality.HighQuality;
						g.SmoothingMode=System.Drawing.Drawing2D.SmoothingMode.HighQuality;
						g.DrawImage(bmpOld,(-xIni),(-yIni));
						g.Dispose();
						Corr(i,FI,ref bmpTacked, (int)xIni,(int)yIni);
						FI.Dispose();
					}
					FindStar((int)Math.Round(targets[i].Current.X,0),(int)Math.Round(targets[i].Current.Y,0),false,false,i);
				}
				catch{}
			}
		}
		private void Corr(int idx, Bitmap FI, ref Bitmap bimg, int xIni, int yIni)
		{
			int DimF2=FDim/2;
			float x=0;
			float y=0;

			Bitmap bimgC=new Bitmap(FDim, FDim, bimg.PixelFormat);
			if(bimg.HorizontalResolution>0) bimgC.SetResolution(bimg.HorizontalResolution, bimg.VerticalResolution);
			Graphics g=Graphics.FromImage(bimgC);
			g.CompositingQuality=System.Drawing.Drawing2D.CompositingQuality.HighQuality;
			g.SmoothingMode=System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			g.DrawImage(bimg,(-xIni),(-yIni));
			g.Dispose();

			float PX=0, PY=0;
			AForge.Fourier.ComplexImage cImg1=new AForge.Fourier.ComplexImage();
			cImg1=cImg1.FromBitmap(FI);
			cImg1.Correlation(bimgC,ref PX,ref PY);
			cImg1.Dispose();
			bimgC.Dispose();

			// Circular correlation places negative shifts in the upper half, so a peak at or above
			// 64 is unwrapped by subtracting 128. For example, PX = 126 means x = -2, and
			// Current.X grows by 2.
			if(PX>=DimF2 && PY>=DimF2)
			{
				x=PX-FDim;
				y=PY-FDim;
			}
			else if(PX>=DimF2 && PY<DimF2)
			{
				x=PX-FDim;
				y=PY;
			}
			else if(PX<DimF2 && PY>=DimF2)
			{
				x=PX;
				y=PY-FDim;
			}
			else if(PX<DimF2 && PY<DimF2)
			{
				x=PX;
				y=PY;
			}

			float fndX=this.targets[idx].Current.X-(float)Math.Round(x,3);
			float fndY=this.targets[idx].Current.Y-(float)Math.Round(y,3);
			// A shifted position outside the frame is dropped per axis, and that coordinate keeps
			// its old value.
			if(fndX>=0 && fndX<=bimg.Width)
				this.targets[idx].Current.X=fndX;

			if(fndY>=0 && fndY<=bimg.Height)
				this.targets[idx].Current.Y=fndY;
		}
	}
	public class TargetPos
	{
		public PointF Initial;
		public PointF Current;
		public float FWHM,SNR;
		public float Rad;
		public bool Found;
		/// <summary>
		/// Found starts false here, while the four-argument constructor marks the target found;
		/// neither constructor sets SNR, so it stays 0.
		/// </summary>
		public TargetPos()
		{
			Initial=new PointF();
			Current=new PointF();
			FWHM=0;
			Rad=0;
			Found=false;
		}
		public TargetPos(PointF initial, PointF current, float fwhm, float rad)
		{
			Initial=new PointF(initial.X,initial.Y);
			Current=new PointF(current.X, current.Y);
			FWHM=fwhm;
			Rad=rad;
			Found=true;
		}
		public PointF Delta()
		{
			return new PointF(Current.X-Initial.X,Initial.Y -Current.Y);
		}

	}
	
}
