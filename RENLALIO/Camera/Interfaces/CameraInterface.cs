/*
 * Defines the contract each camera driver meets so Camera can use any of them: sensor, cooling,
 * binning and subframe properties, exposure control and pulse guiding. Camera starts an exposure,
 * polls ImageReady, then reads Image, and forwards guider calls only when CanPulseGuide is true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RENLALIO.Camera.Interfaces
{
    /// <summary>
    /// NotConnected is also what Camera.CameraState reports with no connected driver.
    /// </summary>
    public enum eCameraStatus {CameraIdle, CameraWaiting, CameraExposing, CameraReading, CameraDownload, CameraError, NotConnected}
    public delegate void ConfigEvent(object sender);

    public interface CameraInterface 
    {
        //Multi-device
        int ActiveDevice {get; set;}
       
        // Not required functions
		int BinX {get; set;}
		int BinY {get; set;}
		eCameraStatus CameraState {get;}
		bool CanAbortExposure {get;} 
		bool CanAsymmetricBin {get;}  
		bool CanAutoguide {get;}  
		bool CanGetCoolerPower {get;}  
		bool CanPulseGuide {get;}  
		bool CanSetCCDTemperature {get;}  
		bool CanStopExposure {get;}  
		bool CanSubFrame {get;}  
		double CCDTemperature {get;}  
		int Channels {get;}
		bool CoolerOn {get; set;} 
		double CoolerPower {get;}  
		RENLALIO.Telescope.Interfaces.ePulseDir CurrentPulse {get;}  
		string Description {get;set;}  
		double ElectronsPerADU {get;}  
		double FullWellCapacity {get;}
		bool HasShutter {get;}  
		double HeatSinkTemperature {get;}  
		int Height {get;}  
		RENLALIO.Imaging.FloatImage Image {get;}  
		bool ImageReady {get;}  
		bool IsConnected {get;}  
		bool IsGuiding {get;}
		string LastError {get;}  
		double LastExposureDuration {get;}
		DateTime LastStartTime {get;}
		int MaxADU {get;}
		int MaxBinX {get;}
		int MaxBinY {get;}
		double PixelSizeX {get; set;}  
		double PixelSizeY {get; set;}  
		double SetCCDTemperature {get; set;}
		Rectangle LastSubframeRegion {get;}  
		Rectangle SubframeRegion {get; set;}
        bool Subframe {get; set;}	
		int Width {get;}

        // Exportable methods of ASCOM Devices
        void AbortExposure();
        void Connect();
        /// <summary>
        /// Camera uses this overload when it has a device id, such as a non-negative idDevice for
        /// Atik, SBIG or WDM, and the parameterless one otherwise.
        /// </summary>
        void Connect(int camid);
        void Disconnect();
        System.Windows.Forms.DialogResult SetupDialog();
        /// <summary>
        /// Camera holds a lock on the returned Image object while it reads it.
        /// </summary>
        bool StartExposure(double Duration, bool light);
        void StopExposure();
        void StartGuider();
        void StopGuider();
        void PulseGuide(RENLALIO.Telescope.Interfaces.ePulseDir direction, int duration);
        void PulseGuide(RENLALIO.Telescope.Interfaces.ePulseDir direction, int durationRA, int durationDC);
        void Move(RENLALIO.Telescope.Interfaces.ePulseDir direction);
        void ReleaseMove();
    }
}
