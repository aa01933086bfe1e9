/*
 * Turns image positions and optics into angular quantities. CalcDeltaARDC runs a screen point
 * through an RCST projection to get its camera-plane position and its RA/Dec offset from the scope
 * target in arcseconds. CalcPixelXYFactor derives the plate scale from focal length and pixel
 * size.
 */
using System;
using RENLALIO.ValsaRio.Astro;
using RENLALIO.ValsaRio.Projection;

namespace RENLALIO.ValsaRio
{
    public static class Calc
    {
        private const double rads = 0.017453292519943295;
        private const double degs = 57.29577951308232;

        public static void CalcDeltaARDC(RCST prj, EquatorialCoords scopeTarget, double dXi, double dYi, ref double dX, ref double dY, ref double dAR, ref double dDC)
        {
                prj.Screen2Cam(dXi, dYi, ref dX, ref dY);
                prj.Screen2Eq(dXi, dYi, scopeTarget.RightAscension, scopeTarget.Declination, ref dAR, ref dDC);
                // RA differences are wrapped into -12..12 h, so 23.9 h becomes -0.1 h, which is
                // -5400 arcseconds at 15 × 3600 per hour, and -23.9 h becomes 0.1 h.
                dAR = dAR - scopeTarget.RightAscension;
            if (dAR > 12) dAR -= 24;
            if (dAR < -12) dAR += 24;
            dAR *= 3600D * 15D;
                // The declination difference is not wrapped; degrees become arcseconds by ×3600.
                dDC = dDC - scopeTarget.Declination;
                dDC *= 3600;
        }

        public static void CalcPixelXYFactor(
            double scopeFocalLenght,
            double cameraPixelSizeX, double cameraPixelSizeY,
            ref double PixelXPerArcMin, ref double PixelYPerArcMin,
            ref double ArcSecPerPixelX, ref double ArcSecPerPixelY)
        {
            double arcSecInRad = 206.26480624709637;
            // The angle one pixel covers is 2·atan(size/(2·focal)), scaled by arcSecInRad; 2
            // arcsec per pixel gives 60/2 = 30 pixels per arcminute.
            ArcSecPerPixelX = arcSecInRad * 2 * Math.Atan(cameraPixelSizeX / (2.0 * scopeFocalLenght));
            ArcSecPerPixelY = arcSecInRad * 2 * Math.Atan(cameraPixelSizeY / (2.0 * scopeFocalLenght));
            PixelXPerArcMin = 60.0 / (ArcSecPerPixelX);
            PixelYPerArcMin = 60.0 / (ArcSecPerPixelY);
        }
        
        public static double rmod(double x, double y)
        {
            // Truncates toward zero, so the result keeps x's sign: rmod(-25, 24) is -1, rmod(25,
            // 24) is 1.
            return x - (int)(x / y) * y;
        }
    }

}
