using System;

using RENLALIO.ValsaRio.Astro;

namespace RENLALIO.ValsaRio.Projection
{
    /// <summary>
    /// Different coordinates systems can coexist in the same scenario
    /// So with this class we simplify the conversion of those systems for different use
    /// 
    /// The coordinates systems used are the following
    /// 
    /// Img - The image coordinates with default coordinate system (0,0) top left corner, and (height,lenght) at the bottom right corner,  
    /// Screen -  Image coordinates converted to the RA X DC Cartesian coordinates (ou Right and Down  plane coordinates)
    /// Camera- Converted point to the camera sensor plane coordinates (one point is related to the camera position).
    /// Scope Camera - Converted point to the scope position (     one point in the camera can moove without conversion to the scope position)
    /// </summary>
    public class RCST
    {
        private const double degs = 57.29577951308232;
        private const double rads = 0.017453292519943295;
        private const double pi2 = 2.0 * Math.PI;
        private const double pid2 = Math.PI / 2.0;

        private double xMid;
        private double yMid;
        private double cosang;
        private double sinang;

        private double cameraAngle;
        private double invertDCAxis;

        private double arcSecPerPixelX;
        private double arcSecPerPixelY;

        public double ScreenXMid
        {
            get { return xMid; }
            set { xMid = value; }
        }

        public double ScreenYMid
        {
            get { return yMid; }
            set { yMid = value; }
        }

        public double CameraAngle
        {
            set
            {
                // Cos and sin are cached here, so the angle must be set through this property to
                // keep them in step. Radians.
                cameraAngle = value;
                cosang = Math.Cos(cameraAngle);
                sinang = Math.Sin(cameraAngle);
            }
            //Angulo da camera
        }

        public double InvertDCAxis
        {
            get { return invertDCAxis; }
            set { invertDCAxis = value; }
        }

        public double ArcSecPerPixelX
        {
            set { arcSecPerPixelX = value; }
        }

        public double ArcSecPerPixelY
        {
            set { arcSecPerPixelY = value; }
        }

        /// <summary>
        /// Primeiro Construtor da classe RCST
        /// </summary>
        public RCST()
        {
            // A default of π gives cos -1 and sin near 0, so camera x is the negated screen x.
            cameraAngle = Math.PI;
            cosang = Math.Cos(cameraAngle);
            sinang = Math.Sin(cameraAngle);
            // A scale of 1 keeps scope-camera units equal to screen pixels until the real scale is
            // set.
            arcSecPerPixelY = 1;
            arcSecPerPixelX = 1;
            invertDCAxis = 1;
            //Para a conversão do sistema de coordenadas C++ que a RENLALIO utiliza para o sistema de coordenada usando cordenada Polar estabilizada , utilizar 1.0
            //Para a conversão Inversa ao sistema de coordenada do projeto (ou seja, o que entra é polar estabilizada e temos que transformar nas coordenadas do C++, utilizar a conversão -1.0
        }


        /// <summary>
        /// Image to Screen Conversion 
        /// </summary>
        /// <param name="ImgX"></param>
        /// <param name="ImgY"></param>
        /// <param name="xScreen"></param>
        /// <param name="yScreen"></param>
        public void Img2Screen(double ImgX, double ImgY, ref double xScreen, ref double yScreen)
        {
            // Screen has its origin at (xMid, yMid) with y pointing up, whereas image y points
            // down. With mid (320, 240), image (330, 200) is screen (10, 40).
            xScreen = ImgX - xMid;
            yScreen = yMid - ImgY;
        }
        /// <summary>
        /// Image to Camera
        /// </summary>
        /// <param name="ImgX"></param>
        /// <param name="ImgY"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Img2Cam(double ImgX, double ImgY, ref double x, ref double y)
        {
            double xScreen = 0.0;
            double yScreen = 0.0;
            Img2Screen(ImgX, ImgY, ref xScreen, ref yScreen);
            Screen2Cam(xScreen, yScreen, ref x, ref y);
        }
        /// <summary>
        /// Image to Scope Camera 
        /// </summary>
        /// <param name="ImgX"></param>
        /// <param name="ImgY"></param>
        /// <param name="scX"></param>
        /// <param name="scY"></param>
        public void Img2ScopeCam(double ImgX, double ImgY, ref double scX, ref double scY)
        {
            double xScreen = 0.0;
            double yScreen = 0.0;
            Img2Screen(ImgX, ImgY, ref xScreen, ref yScreen);
            Screen2ScopeCam(xScreen, yScreen, ref scX, ref scY);
        }
        /// <summary>
        /// Image to Eq Coordenates 
        /// </summary>
        /// <param name="ImgX"></param>
        /// <param name="ImgY"></param>
        /// <param name="RaCenter"></param>
        /// <param name="DecCenter"></param>
        /// <param name="RaScreen"></param>
        /// <param name="DecScreen"></param>
        public void Img2Eq(double ImgX, double ImgY, double RaCenter, double DecCenter, ref double RaScreen, ref double DecScreen)
        {
            double xScreen = 0.0;
            double yScreen = 0.0;
            Img2Screen(ImgX, ImgY, ref xScreen, ref yScreen);
            Screen2Eq(xScreen, yScreen, RaCenter, DecCenter, ref RaScreen, ref DecScreen);
        }
        /// <summary>
        /// Screen to Eq Coordinates
        /// </summary>
        /// <param name="xScreen"></param>
        /// <param name="yScreen"></param>
        /// <param name="RaCenter"></param>
        /// <param name="DecCenter"></param>
        /// <param name="RaScreen"></param>
        /// <param name="DecScreen"></param>
        public void Screen2Eq(double xScreen, double yScreen, double RaCenter, double DecCenter, ref double RaScreen, ref double DecScreen)
        {
            double scX = 0.0;
            double scY = 0.0;
            Screen2ScopeCam(xScreen, yScreen, ref scX, ref scY);
            ScopeCam2Eq(scX, scY, RaCenter, DecCenter, ref RaScreen, ref DecScreen);
        }
        /// <summary>
        /// Screen to Camera
        /// </summary>
        /// <param name="xScreen"></param>
        /// <param name="yScreen"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Screen2Cam(double xScreen, double yScreen, ref double x, ref double y)
        {
            // Rotation combined with a mirror, matrix [[cos, sin], [sin, -cos]], which is its own
            // inverse. Cam2Screen undoes it only while invertDCAxis squared is 1.
            x = xScreen * cosang + yScreen * sinang;
            y = (xScreen * sinang - yScreen * cosang) * invertDCAxis;
        }
        /// <summary>
        /// Screen to Scope Camera
        /// </summary>
        /// <param name="xScreen"></param>
        /// <param name="yScreen"></param>
        /// <param name="scX"></param>
        /// <param name="scY"></param>
        public void Screen2ScopeCam(double xScreen, double yScreen, ref double scX, ref double scY)
        {

            // Each axis is scaled to arcseconds before the rotation.
            scX = xScreen * cosang * arcSecPerPixelX + yScreen * sinang * arcSecPerPixelY;
            scY = (xScreen * sinang * arcSecPerPixelX - yScreen * cosang * arcSecPerPixelY) * invertDCAxis;
        }

        /// <summary>
        /// Screen to Image
        /// </summary>
        /// <param name="xScreen"></param>
        /// <param name="yScreen"></param>
        /// <param name="ImgX"></param>
        /// <param name="ImgY"></param>
        public void Screen2Img(double xScreen, double yScreen, ref double ImgX, ref double ImgY)
        {
            ImgX = xMid + xScreen;
            ImgY = yMid - yScreen;
        }
        /// <summary>
        /// Camera to Screen
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="xScreen"></param>
        /// <param name="yScreen"></param>
        public void Cam2Screen(double x, double y, ref double xScreen, ref double yScreen)
        {
            // Inverse of Screen2Cam for invertDCAxis 1 or -1.
            xScreen = x * cosang + y * sinang * invertDCAxis;
            yScreen = x * sinang - y * cosang * invertDCAxis;
        }
        /// <summary>
        /// Camera to Image
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="ImgX"></param>
        /// <param name="ImgY"></param>
        public void Cam2Img(double x, double y, ref double ImgX, ref double ImgY)
        {
            double xScreen = 0.0;
            double yScreen = 0.0;
            Cam2Screen(x, y, ref xScreen, ref yScreen);
            Screen2Img(xScreen, yScreen, ref ImgX, ref ImgY);
        }
        /// <summary>
        /// Camera to Scope Camera
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="scX"></param>
        /// <param name="scY"></param>
        public void Cam2ScopeCam(double x, double y, ref double scX, ref double scY)
        {
            double xScreen = 0.0;
            double yScreen = 0.0;
            Cam2Screen(x, y, ref xScreen, ref yScreen);
            Screen2ScopeCam(xScreen, yScreen, ref scX, ref scY);
        }
        /// <summary>
        /// Camera to eq Coordinantes 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="RaCenter"></param>
        /// <param name="DecCenter"></param>
        /// <param name="RaScreen"></param>
        /// <param name="DecScreen"></param>
        public void Cam2Eq(double x, double y, double RaCenter, double DecCenter, ref double RaScreen, ref double DecScreen)
        {
            double xScreen = 0.0;
            double yScreen = 0.0;
            Cam2Screen(x, y, ref xScreen, ref yScreen);
            Screen2Eq(xScreen, yScreen, RaCenter, DecCenter, ref RaScreen, ref DecScreen);
        }
        /// <summary>
        /// Scope Camera to Screen 
        /// </summary>
        /// <param name="scX"></param>
        /// <param name="scY"></param>
        /// <param name="xScreen"></param>
        /// <param name="yScreen"></param>
        public void ScopeCam2Screen(double scX, double scY, ref double xScreen, ref double yScreen)
        {
            // Inverse of Screen2ScopeCam: it rotates back first, then divides by the scale. A zero
            // arcsec-per-pixel value gives infinity or NaN.
            xScreen = (scX * cosang + scY * sinang * invertDCAxis) / arcSecPerPixelX;
            yScreen = (scX * sinang - scY * cosang * invertDCAxis) / arcSecPerPixelY;
        }
        /// <summary>
        /// Scope Camera to Camera 
        /// </summary>
        /// <param name="scX"></param>
        /// <param name="scY"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void ScopeCam2Cam(double scX, double scY, ref double x, ref double y)
        {
            double xScreen = 0.0;
            double yScreen = 0.0;
            ScopeCam2Screen(scX, scY, ref xScreen, ref yScreen);
            Screen2Cam(xScreen, yScreen, ref x, ref y);
        }
        /// <summary>
        /// Scope Camera to Image
        /// </summary>
        /// <param name="scX"></param>
        /// <param name="scY"></param>
        /// <param name="ImgX"></param>
        /// <param name="ImgY"></param>
        public void ScopeCam2Img(double scX, double scY, ref double ImgX, ref double ImgY)
        {
            double xScreen = 0.0;
            double yScreen = 0.0;
            ScopeCam2Screen(scX, scY, ref xScreen, ref yScreen);
            Screen2Img(xScreen, yScreen, ref ImgX, ref ImgY);
        }
        /// <summary>
        /// Scope Camera to eq Coordinates
        /// </summary>
        /// <param name="scX"></param>
        /// <param name="scY"></param>
        /// <param name="RaCenter"></param>
        /// <param name="DecCenter"></param>
        /// <param name="RaScreen"></param>
        /// <param name="DecScreen"></param>
        public void ScopeCam2Eq(double scX, double scY, double RaCenter, double DecCenter, ref double RaScreen, ref double DecScreen)
        {
            // Arcseconds to radians. The distance from the centre is taken as the angular
            // separation on the sky, matching Eq2ScopeCam.
            scX = rads * scX / 3600.0;
            scY = rads * scY / 3600.0;

            // angle is 90° minus that separation, and n is the position angle measured from +scY
            // towards +scX.
            double angle = pid2 - Math.Sqrt(scX * scX + scY * scY);
            double n = Math.Atan2(scX, scY);
            double zen = 0.0;
            // With zen 0 this is asin(-sin r cos n). scY = 3600 and scX = 0 give -1°, so DecScreen
            // comes out 1° above DecCenter.
            double resdec = Math.Asin(Math.Sin(zen) * Math.Sin(angle) - Math.Cos(zen) * Math.Cos(angle) * Math.Cos(n)) + 1e-9;

            double dt = rads * DecCenter;
            // RA offset in radians at the centre's declination; a positive scX increases RA.
            double dp = Math.Atan2(Math.Cos(angle) * Math.Sin(n), Math.Cos(dt) * Math.Sin(angle) -
                Math.Sin(dt) * Math.Cos(angle) * Math.Cos(n));
            double dra = rads * RaCenter * 15 + dp + 1e-9;
            RaScreen = degs * dra / 15.0;
            // Private rmod below, which wraps into [0, 24).
            RaScreen = rmod(RaScreen, 24.0);
            DecScreen = DecCenter - degs * resdec;
            // Folds declination back past a pole: 91 becomes 89, -91 becomes -89.
            if (DecScreen > 90) DecScreen = 180 - DecScreen;
            if (DecScreen < -90) DecScreen = -180 - DecScreen;
        }
        /// <summary>
        /// Eq Coordinates to Camera
        /// </summary>
        /// <param name="RaScreen"></param>
        /// <param name="DecScreen"></param>
        /// <param name="RaCenter"></param>
        /// <param name="DecCenter"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Eq2Cam(double RaScreen, double DecScreen, double RaCenter, double DecCenter, ref double x, ref double y)
        {
            double scX = 0.0;
            double scY = 0.0;
            Eq2ScopeCam(RaScreen, DecScreen, RaCenter, DecCenter, ref scX, ref scY);
            ScopeCam2Cam(scX, scY, ref x, ref y);
        }
        /// <summary>
        /// Eq Coordinates to Scope Camera 
        /// </summary>
        /// <param name="RaScreen"></param>
        /// <param name="DecScreen"></param>
        /// <param name="RaCenter"></param>
        /// <param name="DecCenter"></param>
        /// <param name="scX"></param>
        /// <param name="scY"></param>
        public void Eq2ScopeCam(double RaScreen, double DecScreen, double RaCenter, double DecCenter, ref double scX, ref double scY)
        {
            // Input RA is in hours at 15° per hour, Dec in degrees.
            RaCenter *= rads * 15;
            RaScreen *= rads * 15;
            DecCenter *= rads;
            DecScreen *= rads;

            double Ra = RaScreen - RaCenter;
            double sinDc = Math.Sin(DecCenter);
            double sinDs = Math.Sin(DecScreen);
            double cosDc = Math.Cos(DecCenter);
            double cosDs = Math.Cos(DecScreen);
            double cosRa = Math.Cos(Ra);
            // Subtracting 1e-12 stops acos returning exactly 0 at the centre, where theta / sin
            // theta would be 0/0. The ratio then stays near 1, and both offsets come out 0.
            double theta = Math.Acos(sinDc * sinDs + cosDc * cosDs * cosRa) - 1e-12;
            // Makes the projected distance equal to the angular separation, in step with
            // ScopeCam2Eq.
            theta /= Math.Sin(theta);
            // x grows with RA and y with Dec, both in arcseconds.
            scX = degs * theta * cosDs * Math.Sin(Ra) * 3600.0;
            scY = degs * theta * (sinDs * cosDc - cosDs * sinDc * cosRa) * 3600.0;
        }
        /// <summary>
        /// Eq Coordinates to Screen 
        /// </summary>
        /// <param name="RaScreen"></param>
        /// <param name="DecScreen"></param>
        /// <param name="RaCenter"></param>
        /// <param name="DecCenter"></param>
        /// <param name="xScreen"></param>
        /// <param name="yScreen"></param>
        public void Eq2Screen(double RaScreen, double DecScreen, double RaCenter, double DecCenter, ref double xScreen, ref double yScreen)
        {
            double scX = 0.0;
            double scY = 0.0;
            Eq2ScopeCam(RaScreen, DecScreen, RaCenter, DecCenter, ref scX, ref scY);
            ScopeCam2Screen(scX, scY, ref xScreen, ref yScreen);
        }
        /// <summary>
        /// Eq Coordinates to Image 
        /// </summary>
        /// <param name="RaScreen"></param>
        /// <param name="DecScreen"></param>
        /// <param name="RaCenter"></param>
        /// <param name="DecCenter"></param>
        /// <param name="ImgX"></param>
        /// <param name="ImgY"></param>
        public void Eq2Img(double RaScreen, double DecScreen, double RaCenter, double DecCenter, ref double ImgX, ref double ImgY)
        {
            double scX = 0.0;
            double scY = 0.0;
            Eq2ScopeCam(RaScreen, DecScreen, RaCenter, DecCenter, ref scX, ref scY);
            ScopeCam2Img(scX, scY, ref ImgX, ref ImgY);
        }
        private double rmod(double x, double y)
        {
            x -= (int)(x / y) * y;
            // A negative remainder is moved up by y, so rmod(-1, 24) is 23 and rmod(25, 24) is 1.
            if (x < 0)
                x += y;
            return x;
        }
    }
}
