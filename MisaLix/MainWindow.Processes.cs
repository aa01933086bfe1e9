/*
 * Drives the guiding window's work on each camera frame and the buttons that start and stop its
 * measuring and guiding runs. ImageReady runs once per new frame. It either adds the frame to a
 * master dark stack or processes it, tracks the target, keeps the subframe on the star and calls
 * MainProccess while the shared proccess flag is on and a target is held. cmdAction_Click and
 * cmdCenter_Click flip proccess and call the matching Init or End method for align, autoguide,
 * calibrate, periodic-error or centering runs. MainProccess then acts on the shared status value.
 * ImageReady sets xMid, yMid and maxcorrection before MainProccess and ComputeCorrection read
 * them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.Ports;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace MisaLix
{
    // Main window of MisaLix (extends System.Windows.Forms.Form)
    public partial class MainWindow : Form
    {
        // After a new image is taken
        protected void ImageReady(object sender)
        {
            // Tells the guidercam the type of image to take
            if (status == StatusEnum.Calibrate)
                this.guidercam.ExposureMode = RENLALIO.Camera.eCameraReadOutMode.SingleShoot;
            else if (!ucImageControl.Stack)
                this.guidercam.ExposureMode = RENLALIO.Camera.eCameraReadOutMode.ContinueShortMode;
            else
                this.guidercam.ExposureMode = RENLALIO.Camera.eCameraReadOutMode.ContinueStackMode;

            // Tells guidercam details of sensor
            this.options.CameraPixelSizeX = this.guidercam.PixelSizeX;
            this.options.CameraPixelSizeY = this.guidercam.PixelSizeY;

            // Set the default parameters
            SetConfigParameters();

            // Elapsed time since timeInit, stored in minutes: 90 seconds gives dT = 1.5.
            // MainProccess multiplies it by 60 to get seconds back for the measurement series and
            // divides it by 60 for the data panel.
            TimeSpan tAdjust;
            DateTime dtInitAdjust = DateTime.Now;
            tAdjust = dtInitAdjust.Subtract(this.timeInit);
            this.dT = tAdjust.TotalSeconds / 60;

            // Any exception raised while fetching or handling the frame is caught below, so the
            // single-shot restart at the end of the method still runs.
            try
            {
                // Get image
                RENLALIO.Imaging.FloatImage img = this.guidercam.GetFrame();
                // A null frame skips all processing, but a single-shot exposure is still restarted
                // after the try block.
                if (img != null)
                {
                    // Master Dark
                    if (bMasterDark)
                    {
                        // Each dark frame is added to the running sum and the countdown drops by
                        // one. When it reaches zero the stack is averaged, handed to the camera
                        // and saved, and normal processing resumes on the next frame.
                        this.IMDarkStack.Add(img);
                        this.ucGuiderImgContainer.SetImage(img);
                        this.nMasterDark--;
                        if (this.nMasterDark == 0)
                        {
                            bMasterDark = false;
                            // The counter is reset before Divide, so the divisor is
                            // MasterDarkFrames. If the countdown started at that value, the result
                            // is the mean: 10 summed frames divided by 10.
                            this.nMasterDark = MasterDarkFrames;

                            // The master Dark
                            this.IMDarkStack.Divide(this.nMasterDark);

                            // Put Master dark in camera
                            this.guidercam.MasterDark = this.IMDarkStack;
                            // Dark subtraction is turned on both in the camera and in the image
                            // control, so the two stay in step.
                            this.guidercam.ApplyMasterDark = true;
                            this.ucImageControl.ApplyMDark = true; ;

                            // The stack is done and applied before the file is written, so a failed
                            // save does not hide this message.
                            ShowMessage("_StopGetDarkFrames", MessageBoxIcon.Asterisk);

                            // Export Master Dark to a file
                            string filename = Path.GetDirectoryName(Application.ExecutablePath) + "\\MDark.TIF";
                            // The averaged dark is written as MDark.TIF next to the executable,
                            // replacing any earlier file of that name.
                            RENLALIO.Imaging.ImageIO.Save(filename, this.IMDarkStack);
                        }
                    }
                    // Normal
                    else
                    {
                        // A frame whose first Sum entry is zero or less is neither shown nor used
                        // for tracking or guiding.
                        if (img.Sum[0] > 0)
                        {

                            // Show image
                            this.ucGuiderImgContainer.SetImage(img);
                            // Display settings are read from the image control on every frame, so
                            // changes made by the user apply to the next frame.
                            this.ucGuiderImgContainer.ProccessImage(
                                ucImageControl.Gamma,
                                ucImageControl.Contrast,
                                ucImageControl.Blur,
                                ucImageControl.HistMin,
                                ucImageControl.HistMax,
                                ucImageControl.RemoveHotPixels,
                                ucImageControl.AutoHist,
                                false);

                            // Processed image with histogram, blur etc.
                            Bitmap processedImg = this.ucGuiderImgContainer.GetProcessed();

                            // Only if we have a valid image
                            if (processedImg != null)
                            {
                                // Init Comparer with the new frame
                                this.imgcomparer.SetNewFrame(ref processedImg);

                                // If we have found the target, shows target
                                if (imgcomparer.TargetTaked)
                                {
                                    // The image container draws the comparer's current targets.
                                    this.ucGuiderImgContainer.Targets = this.imgcomparer.Targets;

                                    // Finding the target again silences an alarm that is still
                                    // sounding from an earlier loss.
                                    if (proccess && alarm.IsSounding)
                                        alarm.AbortPlay();
                                }
                                // If it's proccessing and does not target is taked, raised alarm
                                else
                                    if (proccess)
                                    {
                                        // lastTartetLost is reset on every frame without a target,
                                        // so tLost is the gap since the previous such frame. The
                                        // alarm plays only when that gap is over 5 seconds and an
                                        // alert sound is configured. Frames lost every 2 seconds
                                        // give a 2-second gap and no new alarm.
                                        TimeSpan tLost = DateTime.Now.Subtract(this.lastTartetLost);
                                        lastTartetLost = DateTime.Now;
                                        if (tLost.TotalSeconds > 5 && options.AlertMissingStar != "")
                                            alarm.Play(options.AlertMissingStar);
                                    }

                                // New subframe region (in telescope)
                                this.ucGuiderImgContainer.SubframeRegion = this.guidercam.LastSubframeRegion;

                                // Paint image adding info overture and thresholds
                                this.ucGuiderImgContainer.PaintImage();

                                // Coordinates of center of screen
                                prj.ScreenXMid = processedImg.Width / 2.0;
                                // The screen centre and the longest drawable correction are
                                // recomputed on every frame from the processed image. A 640 x 480
                                // image gives xMid 320, yMid 240 and maxcorrection 240*2-100 =
                                // 380.
                                xMid = (int)prj.ScreenXMid;
                                prj.ScreenYMid = processedImg.Height / 2.0;
                                yMid = (int)prj.ScreenYMid;
                                maxcorrection = yMid * 2 - 100;

                                // MAIN PROCCESS HERE
                                if (proccess && imgcomparer.TargetTaked)
                                    MainProccess();

                                //  SubFraming stuff
                                if (this.imgcomparer.TargetTaked && (this.imgcomparer.Targets.Count > 0) && guidercam.Subframe && guidercam.CanSubFrame)
                                {
                                    // Keeps the subframe the same size and centres it on the first
                                    // target, clamped so it stays on the sensor.
                                    int w = this.guidercam.SubframeRegion.Width;
                                    int h = this.guidercam.SubframeRegion.Height;
                                    int px = (int)Math.Max(0, this.imgcomparer.Targets[0].Current.X - w / 2);
                                    int py = (int)Math.Max(0, this.imgcomparer.Targets[0].Current.Y - h / 2);
                                    // A region that would reach the right edge is moved left. With
                                    // sensor width 640, w = 100 and target X = 620, px is first
                                    // 570; 570+100 >= 640, so px becomes 640-100-1 = 539.
                                    if (px + w >= this.guidercam.Width)
                                        px = Math.Max(0, this.guidercam.Width - w - 1);
                                    if (py + h >= this.guidercam.Height)
                                        py = Math.Max(0, this.guidercam.Height - h - 1);

                                    // The new region goes back to the camera, so later frames are
                                    // read around the star's latest position.
                                    this.guidercam.SubframeRegion = new Rectangle(px, py, w, h);
                                }

                                // Correction is shown only if Right Ascention and Decklination has been measured
                                if (status == StatusEnum.AzmtMissAlignMeasured ||
                                    status == StatusEnum.AzmtGuiding2StartPoint ||
                                    status == StatusEnum.AltMissAlignMeasured ||
                                    status == StatusEnum.AltGuiding2StartPoint ||
                                    status == StatusEnum.KingMeasured)
                                {
                                    // Compute the correction
                                    ComputeCorrection(false);
                                }
                                else
                                    if (status == StatusEnum.MeasuringKing ||
                                        status == StatusEnum.MeasuringAltMissAlign ||
                                        status == StatusEnum.MeasuringAzmtMissAlign)
                                    {
                                        // During a drift measurement the live dAltAzmt from
                                        // MainProccess is shown. In every other state not listed
                                        // above, the correction display is zeroed.
                                        ucData.Correction = dAltAzmt;
                                    }
                                    else
                                    {
                                        ucData.Correction = 0;
                                    }

                                // FWHM
                                this.ucData.FWHM = this.imgcomparer.MeanFWHM();
                            }
                        }

                        TimeSpan tlap = DateTime.Now.Subtract(lastT);
                        lastT = DateTime.Now;
                    }
                }
            }
            catch (Exception ex)
            {
                string p = ex.Message;
            }

            // Only single-shot mode (calibration) needs each exposure restarted here. It first
            // waits, polling every 50 ms, until the guider has finished any pulse, so the next
            // frame is not taken during a move.
            if (guidercam.ExposureMode == RENLALIO.Camera.eCameraReadOutMode.SingleShoot)
            {
                while (guider.IsGuiding)
                    Thread.Sleep(50);
                guidercam.StartExposure(ucImageControl.ExposureTime, true);
            }
        }


        /// <summary>
        /// Toggles the shared proccess flag. When the flag turns on, the preconditions are checked
        /// and the Init method for the selected process runs; any failure turns the flag off again.
        /// When the flag turns off, the matching End method runs and the buttons are restored.
        /// </summary>
        private void cmdAction_Click(object sender, EventArgs e)
        {
            proccess = !proccess;

            // Guiding marks are hidden on every toggle; InitAlign and InitPE turn them back on.
            ucGuiderImgContainer.ShowGuidingMarks = false;
            if (proccess)
            {
                // Alerts if no target is selected
                if (!imgcomparer.TargetTaked || imgcomparer.Targets.Count == 0)
                {
                    ShowMessage("_MsgNoTargetTacked", MessageBoxIcon.Asterisk);
                    proccess = false;
                    return;
                }

                // Calibrate is exempt from the camera-angle check because that process measures
                // the angle.
                if (proc != ProccessEnum.Calibrate)
                {
                    // Alerts if camera is not calibrated
                    if (!guidercam.AngleProccessed)
                    {
                        ShowMessage("_MsgCamAngleNotComputedYet", MessageBoxIcon.Asterisk);
                        proccess = false;
                        return;
                    }

                    // Alerts if guide is not calibrated
                    if (proc == ProccessEnum.Autoguide &&
                        !guiderCntrl.dataloaded)
                    {
                        ShowMessage("_MsgNoCalibratedYet", MessageBoxIcon.Asterisk);
                        proccess = false;
                        return;
                    }
                }

                switch (proc)
                {
                    case ProccessEnum.Align:
                        // InitAlign returns false for a star region it does not handle, and
                        // proccess stays off.
                        proccess = InitAlign();
                        if (!proccess)
                            return;
                        break;

                    case ProccessEnum.Autoguide:
                        // With the simulated camera, its periodic-error timing is reset so each
                        // guiding run starts from the same point.
                        if (guidercam.CamDriver is RENLALIO.Camera.Drivers.SimCamera)
                            ((RENLALIO.Camera.Drivers.SimCamera)guidercam.CamDriver).ResetInitPETime();
                        proccess = InitGuide();
                        if (proccess)
                        {
                            status = StatusEnum.Guiding;
                            // pulseT is the start time, as a tick count wrapped in a TimeSpan. The
                            // BetaTesting branch of MainProccess measures elapsed time from it.
                            pulseT = new TimeSpan(System.DateTime.Now.Ticks);
                        }
                        else
                            return;
                        break;

                    case ProccessEnum.Calibrate:
                        // InitCalibrate returns nothing, so calibration always proceeds once the
                        // checks above pass.
                        InitCalibrate();
                        break;

                    case ProccessEnum.PEMeassure:
                        if (guidercam.CamDriver is RENLALIO.Camera.Drivers.SimCamera)
                            ((RENLALIO.Camera.Drivers.SimCamera)guidercam.CamDriver).ResetInitPETime();

                        InitPE();
                        break;
                }

                // The comparer is started once any of the four processes has been set up.
                imgcomparer.Start();

                // Changes icon
                cmdAction.Image = bmpProcOn;
                // While autoguiding, calibration and centering are disabled, so they cannot change
                // status during the run.
                cmdCalibAutoguide.Enabled = !(status == StatusEnum.Guiding);
                cmdCenter.Enabled = !(status == StatusEnum.Guiding);
            }
            else
            {
                switch (proc)
                {
                    case ProccessEnum.Align:
                        toolTip1.SetToolTip(cmdCenter, Messages.getString("_btntltp_Align2StartPoint"));
                        EndAlign();
                        break;
                    case ProccessEnum.Autoguide:
                        ucData.ResetPulses();
                        EndGuide();
                        // Stopping autoguide leaves status at NoGuiding, not None.
                        status = StatusEnum.NoGuiding;
                        break;
                    case ProccessEnum.Calibrate:
                        EndCalibrate();
                        break;
                    case ProccessEnum.PEMeassure:
                        EndPE();
                        break;
                }

                // Changes icon
                cmdCalibAutoguide.Enabled = true;
                cmdCenter.Enabled = true;
                cmdAction.Image = bmpProcOff;
            }

        }

        /// <summary>
        /// Uses the same proccess flag as cmdAction_Click. When centering starts, the star is
        /// guided either to the start point of a measured misalignment correction or to the screen
        /// centre, with cmdAction disabled. When it stops, guiding ends and the saved limits and
        /// status are restored.
        /// </summary>
        private void cmdCenter_Click(object sender, EventArgs e)
        {
            proccess = !proccess;

            // Center star
            if (proccess)
            {
                // cmdAction is disabled for the whole centering run, and every early return below
                // enables it again.
                cmdAction.Enabled = false;

                // Alerts if no target is selected
                if (!imgcomparer.TargetTaked || imgcomparer.Targets.Count == 0)
                {
                    ShowMessage("_MsgNoTargetTacked", MessageBoxIcon.Asterisk);
                    proccess = false;
                    cmdAction.Enabled = true;
                    return;
                }

                // InitGuide runs while status still holds the measured state, which decides
                // whether the dec direction is reinitialised.
                proccess = InitGuide();
                if (!proccess)
                {
                    cmdAction.Enabled = true;
                    return;
                }
                // Save actual guiding parameters for speed
                gmaxpDec = options.GuideMaxPulseDec;
                gmaxpRA = options.GuideMaxPulseRA;
                gRLapse = options.GuideReadLapse;

                // Centering uses larger pulses and faster reads; the saved values are put back
                // when the star arrives in MainProccess, or when centering is stopped below.
                options.GuideMaxPulseDec = 4000;
                options.GuideMaxPulseRA = 4000;
                options.GuideReadLapse = 200;

                // After a measured misalignment, ComputeCorrection(true) moves the target to the
                // start of the drawn correction line, and status becomes the matching go-to-start
                // state. With no measurement, the target is set from the screen centre and the
                // star's current position.
                if (status == StatusEnum.AltMissAlignMeasured)
                {
                    ComputeCorrection(true);
                    status = StatusEnum.AltGuiding2StartPoint;
                }
                else
                    if (status == StatusEnum.AzmtMissAlignMeasured)
                    {
                        ComputeCorrection(true);
                        status = StatusEnum.AzmtGuiding2StartPoint;
                    }
                    else
                        if (status == StatusEnum.KingMeasured)
                        {
                            ComputeCorrection(true);
                            status = StatusEnum.KingGuiding2StartPoint;
                        }
                        else
                        {
                            status = StatusEnum.Guide2Center;
                            var x1 = imgcomparer.Targets[0].Current.X;
                            var y1 = imgcomparer.Targets[0].Current.Y;
                            imgcomparer.InitTarget(xMid, yMid, x1, y1);
                        }

            }
            else
            {
                // ResetPulses and EndGuide run before status changes, so the checks below still
                // see the state centering was in.
                cmdAction.Enabled = true;
                ucData.ResetPulses();
                EndGuide();
                // Stopping before the star arrives puts back the guide limits saved above, and
                // returns a go-to-start state to its measured state so the correction can be shown
                // again. Any other state falls back to None.
                if (status == StatusEnum.AltGuiding2StartPoint || status == StatusEnum.AzmtGuiding2StartPoint ||
                    status == StatusEnum.KingGuiding2StartPoint || status == StatusEnum.Guide2Center)
                {
                    options.GuideMaxPulseDec = gmaxpDec;
                    options.GuideMaxPulseRA = gmaxpRA;
                    options.GuideReadLapse = gRLapse;
                }
                if (status == StatusEnum.AltGuiding2StartPoint)
                    status = StatusEnum.AltMissAlignMeasured;
                else if (status == StatusEnum.AzmtGuiding2StartPoint)
                    status = StatusEnum.AzmtMissAlignMeasured;
                else if (status == StatusEnum.KingGuiding2StartPoint)
                    status = StatusEnum.KingMeasured;
                else
                    status = StatusEnum.None;
            }
        }

        #region CALIBRATE CAMERA ANGLE

        // Begins the camera calibration
        private void InitCalibrate()
        {
            // Begins measuring the camera angle by driving the scope east while frames come in;
            // CalcOrientation does the work on each frame.
            SetMessage("_MsgMeasuringAngle");

            // Checks a scope is connected to the camera
            if (!scope.IsConnected)
                ShowMessage("_MeasureNoScope", MessageBoxIcon.Asterisk);

            // Moves scope
            if (scope.IsConnected)
            {
                // A missing scope only raises a message: status still becomes MeasuringAngle, and
                // with the simulated camera its own east move still shows drift.
                scope.Move(RENLALIO.Telescope.Interfaces.ePulseDir.East);
            }

            // Moves guidercam (for simulator)
            if (guidercam.Description == "Sim")
                guidercam.Move(RENLALIO.Telescope.Interfaces.ePulseDir.East);

            // InitMeasures runs after the status change, so the measurement series starts empty
            // for the angle run.
            status = StatusEnum.MeasuringAngle;
            InitMeasures();
            toolTip1.SetToolTip(cmdAction, Messages.getString("_StopCalcAngle"));
        }

        // STOP camera calibration
        private void EndCalibrate()
        {
            // Ends the angle run whether it was stopped by the button or by CalcOrientation. It
            // therefore clears proccess and the button icon itself instead of relying on
            // cmdAction_Click.
            scope.ReleaseMove();

            // Stop mov guidercam (for simulator)
            if (guidercam.Description == "Sim")
                guidercam.ReleaseMove();

            ucData.Reset();
            status = StatusEnum.AngleMeasured;
            // The measurement series is emptied so the next process does not reuse the angle
            // samples.
            mediciones.Reset();
            cmdAction.Image = bmpProcOff;
            toolTip1.SetToolTip(cmdAction, Messages.getString("_InitCalcAngle"));
            proccess = false;

            ShowMessage("_MsgCameraAngleMeasured", MessageBoxIcon.Asterisk);
        }

        #endregion

        #region ALIGN SEQUENCE

        // InitALIGN
        private bool InitAlign()
        {
            starlocation = SetStarRegion();

            // The star region picks the measurement: Meridian gives azimuth, East/West give altitude
            // and Pole gives King's method. Any other region returns false, and cmdAction_Click then stops.
            if (starlocation == RENLALIO.Database.eStarRegion.Meridian)
                status = StatusEnum.MeasuringAzmtMissAlign;
            else
                if (starlocation == RENLALIO.Database.eStarRegion.East ||
                    starlocation == RENLALIO.Database.eStarRegion.West)
                    status = StatusEnum.MeasuringAltMissAlign;
                else
                    if (starlocation == RENLALIO.Database.eStarRegion.Pole)
                        status = StatusEnum.MeasuringKing;
                    else
                        return false;

            // Measurement series are reset only after a supported region has been chosen, so a
            // rejected region leaves earlier data alone.
            InitMeasures();

            // A yellow indicator marks a measurement in progress; EndAlign sets it back to green.
            ucData.SetSem = RENLALIO.Controls.UCDriftPanel.eStatSem.Yellow;
            toolTip1.SetToolTip(cmdAction, Messages.getString("_StopMeassures"));

            ucGuiderImgContainer.ShowCorrection = false;
            ucGuiderImgContainer.ShowGuidingMarks = true;
            SetMessage("_MsgMeasuringDrift");

            return true;
        }

        /// <summary>
        /// Turns the running measurement into its measured state, and for the simulated camera it
        /// applies the measured misalignment to the simulated mount. It then builds the result
        /// message, including a warning when the correction is too large to make by hand.
        /// </summary>
        private void EndAlign()
        {
            ucData.SetSem = RENLALIO.Controls.UCDriftPanel.eStatSem.Green;
            if (status == StatusEnum.MeasuringAltMissAlign)
            {
                status = StatusEnum.AltMissAlignMeasured;
                // Create a misslign in the MisaLixSimulator
                if (guidercam.Description == "Sim")
                    ((RENLALIO.Camera.Drivers.SimCamera)guidercam.CamDriver).CorrectAltAxis((int)dAltAzmt);
            }
            else
                if (status == StatusEnum.MeasuringAzmtMissAlign)
                {
                    status = StatusEnum.AzmtMissAlignMeasured;
                    if (guidercam.Description == "Sim")
                        ((RENLALIO.Camera.Drivers.SimCamera)guidercam.CamDriver).CorrectAzmtAxis((int)dAltAzmt);
                }
                else
                    if (status == StatusEnum.MeasuringKing)
                    {
                        status = StatusEnum.KingMeasured;
                        // Create a misslign in the MisaLixSimulator
                        if (guidercam.Description == "Sim")
                            ((RENLALIO.Camera.Drivers.SimCamera)guidercam.CamDriver).CorrectAltAxis((int)dAltAzmt);
                    }

            string msg = Messages.getString("_MsgCorrection");
            // #NL# in the resource text becomes a blank line, and {0} is then filled with the axis
            // name.
            msg = (msg.Replace("#NL#", "\r\n\r\n"));

            string wMissA = "";

            switch (starlocation)
            {
                case RENLALIO.Database.eStarRegion.East:
                case RENLALIO.Database.eStarRegion.West:
                case RENLALIO.Database.eStarRegion.Pole:
                    wMissA = Messages.getString("_Altitude");
                    break;

                case RENLALIO.Database.eStarRegion.Meridian:
                    wMissA = Messages.getString("_Azimut");
                    break;
            }

            msg = String.Format(msg, wMissA);

            // Checks if correction is too large to make it manually. In this case it's better
            // to do another guide measure
            ComputeCorrection(true);
            int n = 0;
            if (correction != 0)
            {
                n = (int)Math.Abs(dAltAzmt / correction);
            }
            if (n > 1)
            {
                msg += "\r\n\r\n" + Messages.getString("_MsgLargeCorrection");
                msg = msg.Replace("#NL#", "\r\n\r\n");
                // The appended warning is formatted separately with n, because the axis name has
                // already been substituted.
                msg = String.Format(msg, n);
            }

            toolTip1.SetToolTip(cmdAction, Messages.getString("_InitMeasures"));

            SetMessage(msg);
        }

        #endregion

        #region PEPERIODIC ERROR MEASURE SEQUENCE

        // InitPE
        private void InitPE()
        {
            // Periodic-error measurement only records the measurement series frame by frame; no
            // correction is computed from it here.
            InitMeasures();
            status = StatusEnum.MeasuringPE;
            ucData.SetSem = RENLALIO.Controls.UCDriftPanel.eStatSem.Yellow;

            ucGuiderImgContainer.ShowGuidingMarks = true;

            toolTip1.SetToolTip(cmdAction, Messages.getString("_StopPE"));
        }

        private void EndPE()
        {
            ucData.SetSem = RENLALIO.Controls.UCDriftPanel.eStatSem.Green;

            ucGuiderImgContainer.ShowGuidingMarks = false;
            toolTip1.SetToolTip(cmdAction, Messages.getString("_InitPE"));

            // Stopping returns status to None, so later frames fall into no MainProccess case.
            status = StatusEnum.None;
        }

        #endregion

        #region GUIDING SEQUENCE

        // INITGUIDE
        private bool InitGuide()
        {
            // A guider that is present must connect. Without a guider, only the simulator camera
            // may continue.
            if (guider != null)
            {
                if (!guider.IsConnected)
                    guider.Connect();

                // If connection fails, return
                if (!guider.IsConnected)
                    return false;
            }
            else
                if (guidercam.Description != "Sim")
                    return false;

            // Measurement series are cleared so guiding statistics start fresh.
            InitMeasures();

            // Sets some guidecntrl parameters (the remaining are set by linked objects)
            guiderCntrl.guidepulses = this.guidepulses;

            // Changes dec direction according to camera angle
            if ((status != StatusEnum.Calibrate) &&
                (status != StatusEnum.AzmtMissAlignMeasured) &&
                (status != StatusEnum.AltMissAlignMeasured))
                guiderCntrl.InitDecDir();

            // The comparer is restarted except in these two states.
            if ((status != StatusEnum.AltMissAlignNotMeasured) &&
                (status != StatusEnum.AzmtMissAlignMeasured))
                imgcomparer.Start();

            // Estrella en ROJO
            ucGuiderImgContainer.Targets = this.imgcomparer.Targets;

            // Starts guiding
            if (guider != null)
            {
                this.guider.StartGuider();
                this.guider.SetGuideRates(RENLALIO.Telescope.Interfaces.eMoveRate.Guide);
            }

            // Only calibrate adds trend to the graphics
            ucGMeassures.AdjustARTrend = false;
            ucGMeassures.AdjustDCTrend = false;
            ucGMeassures.SmoothARCurve = false;
            ucGMeassures.DrawARTrend = false;
            ucGMeassures.DrawDCTrend = false;

            // Border indicator in green (in UCDriftPanel/sub SetSem)
            ucData.SetSem = RENLALIO.Controls.UCDriftPanel.eStatSem.Yellow;

            // During guide calibration the stop tooltip goes on the calibration button; otherwise
            // it goes on the action button.
            if (status == StatusEnum.Calibrate)
                toolTip1.SetToolTip(cmdCalibAutoguide, Messages.getString("_StopMeassures"));
            else
                toolTip1.SetToolTip(cmdAction, Messages.getString("_StopAutoguide"));

            return true;
        }

        /// <summary>
        /// Stops pulse output on the guider, if one exists, and closes the guide controller's run.
        /// </summary>
        private void EndGuide()
        {
            ucData.SetSem = RENLALIO.Controls.UCDriftPanel.eStatSem.Green;

            // END guiding
            if (this.guider != null)
                this.guider.StopGuider();
            guiderCntrl.EndGuiding();
            toolTip1.SetToolTip(cmdAction, Messages.getString("_InitAutoguide"));
        }

        #endregion

        #region MAIN PROCCESS: DRIFT MEASURE, GUIDE AND CALIB

        // MainProccess
        private void MainProccess()
        {
            // Runs once per frame from ImageReady, and only while proccess is on and a target is
            // held. It turns the mean target shift into pixel and arcsecond deltas, fills the data
            // panel, does the work for the current status and redraws the graph.
            RENLALIO.Telescope.Interfaces.ePulseDir pulseDirection = RENLALIO.Telescope.Interfaces.ePulseDir.None;

            if (imgcomparer.Targets.Count == 0)
                return;

            // MeanDelta gives the mean target shift in image pixels. CalcDeltaARDC then fills dX,
            // dY, dAR and dDC through ref, using the projection and the scope's target.
            System.Drawing.PointF dXY = imgcomparer.MeanDelta();
            dXi = dXY.X;
            dYi = dXY.Y;
            // Convert deltas to screen pixels
            RENLALIO.ValsaRio.Calc.CalcDeltaARDC(prj, scope.Target, dXi, dYi, ref dX, ref dY, ref dAR, ref dDC);

            // If calibratin King's method with east star
            if (status == StatusEnum.MeasuringKing)
            {
                // For King's method the arcsecond deltas come straight from the pixel deltas.
                // ArcSecPerPixelX is used for both axes.
                dAR = dX * ArcSecPerPixelX;
                dDC = dY * ArcSecPerPixelX;
            }

            // Set AR and DEC arcsec deltas
            ucData.dAR = dAR;
            ucData.dDC = dDC;

            // Set measure time
            ucData.dT = dT / 60;

            // Set Deltas in pixels
            ucData.dX = dX;
            ucData.dY = dY;

            // Measure of error
            ucData.RMSAR = mediciones.RMSX();
            ucData.RMSDC = mediciones.RMSY();

            ucData.FWHM = imgcomparer.MeanFWHM();
            ucData.SNR = imgcomparer.MeanSNR();
            // Sign-flipped supplement of the camera angle for display. If Angle is positive and
            // Angle*degs is 30, c is -(180-30) = -150. A negative Angle gives +150, and zero gives
            // 0.
            double c = (double)-1 * Math.Sign(guidercam.Angle) * (180 - Math.Abs(guidercam.Angle * degs));
            ucData.CameraAngle = c;
            ucData.MaxCorrection = maxcorrection;

            // HourAngle
            double h = scope.Target.GetHourAngle();

            PointF cen = imgcomparer.MeanCentroid();
            double[] cposition = { cen.X, cen.Y };
            ucData.Centroid = cposition;

            ucData.AH = h;

            switch (status)
            {
                case StatusEnum.MeasuringAngle:
                    CalcOrientation();
                    break;

                case StatusEnum.MeasuringKing:
                    // Measurements
                    mediciones.Add(dAR, dDC, dT * 60);

                    SetSem();

                    // Needs more than 50 measurements
                    double dAR1 = (mediciones.Count > 50) ? mediciones.GetXTrend() : dAR;
                    double dDC1 = (mediciones.Count > 50) ? mediciones.GetYTrend() : dDC;

                    ucData.dAR = dAR1;
                    ucData.dDC = dDC1;

                    // EOT & For parallax correction
                    // Angular velocity of the sidereal motion
                    double omega_motionstar = omega_sid * (dT * 60);
                    // Angular velocity of the real motion
                    double rdAR_T = dAR1 * rads / (3600);
                    double rdDC_T = dDC1 * rads / (3600);
                    double omega_total = Math.Sqrt(Math.Pow(rdAR_T, 2) + Math.Pow(rdDC_T, 2)) / omega_motionstar;
                    // The direction (angle) of the correction is quite complicated to estimate, it needs the next trigonometric calculations:
                    // Find the angle of the correction vector
                    double aH_OT = scope.Target.GetHourAngle(timeInit) * rads * 360 / 24;  // HPrimer Rotation
                    // alfa combines the hour-angle term at timeInit, half of omega_motionstar and
                    // the direction of the drift vector. It is then wrapped into [0, Pi2): -0.5
                    // becomes Pi2-0.5.
                    double alfa = aH_OT + omega_motionstar / 2 - Math.Atan2(-rdAR_T, -rdDC_T);  // Alfa is the angle formed by the sidereal and real vector
                    while (alfa < 0)
                        alfa += Pi2;
                    alfa %= Pi2;

                    // For calculate the Correction > 1 arcseg, changes dXi de pixels to arcssegs in alfa axis
                    dAzmt = (-omega_total * Math.Sin(alfa) / Math.Cos(options.observatoryLocation.ObsLatitude * rads));    // This is dAzmt'
                    dAlt = (-omega_total * Math.Cos(alfa));
                    // Both parts are multiplied by 206264.80624709636 and divided by
                    // ArcSecPerPixelX, putting them in the same units as the pixel-based
                    // correction line.
                    dAzmt = dAzmt * (206264.80624709636 / ArcSecPerPixelX);
                    dAlt = dAlt * (206264.80624709636 / ArcSecPerPixelX);

                    // The King option selects which of the two parts is shown and later drawn by
                    // ComputeCorrection.
                    if (optKingAltitude.Checked)
                        dAltAzmt = dAlt;
                    else
                        dAltAzmt = dAzmt;

                    break;

                case StatusEnum.MeasuringAltMissAlign:      // RA
                    // Measurements
                    this.mediciones.Add(dAR, dDC, this.dT * 60);

                    pixdrift.Add(dX, dY, dT * 60);

                    SetSem();

                    // Needs more than 50 measurements
                    dDC1 = (mediciones.Count > 50) ? pixdrift.GetYTrend() : dY;

                    // Altitude drift rate: 228.5529 times the Y drift divided by elapsed minutes.
                    // A drift of 2 px after 10 minutes gives 45.71.
                    dAltAzmt = 228.5529 * dDC1 / dT; // dDC is pixdrift.YTrend or dY

                    // When exactAngle is set, only the sign is adjusted, negated for an eastern
                    // star. Otherwise the value is divided by the sine of the hour angle: h of 3
                    // gives 45 before the rads factor, with sine about 0.707, so the value grows
                    // by about 1.41.
                    if (exactAngle)
                    {
                        if (this.starlocation == RENLALIO.Database.eStarRegion.East)
                            dAltAzmt *= -1;
                    }
                    else
                        // Divide by the seno of the hour angle (in rads)
                        dAltAzmt /= Math.Sin(h * 15 * rads);

                    break;

                case StatusEnum.MeasuringAzmtMissAlign:     // AR:
                    // Measurements
                    mediciones.Add(dAR, dDC, this.dT * 60);

                    pixdrift.Add(dX, dY, dT * 60);

                    SetSem();

                    // Needs more than 50 measurements
                    dDC1 = (mediciones.Count > 50) ? pixdrift.GetYTrend() : dY;

                    // Azimuth drift rate: the Y drift per minute is scaled by the sine of
                    // (latitude minus declination) over the cosine of the latitude, with the same
                    // 228.5529 factor as the altitude case.
                    dAltAzmt = 228.5529 * Math.Sin((options.observatoryLocation.ObsLatitude - scope.Target.Declination) * rads) * dDC1 / (Math.Cos(options.observatoryLocation.ObsLatitude * rads) * (dT)); // dDC is pixdrift.YTrend or dY

                    // The sign is flipped when the star's declination is greater than the site
                    // latitude.
                    if (scope.Target.Declination > options.observatoryLocation.ObsLatitude)
                        dAltAzmt *= -1;
                    break;

                case StatusEnum.MeasuringPE:
                    // Periodic-error runs only record the series for the graph; no pulses are
                    // sent.
                    mediciones.Add(dAR, dDC, dT * 60);
                    break;

                case StatusEnum.AltGuiding2StartPoint:
                case StatusEnum.AzmtGuiding2StartPoint:
                case StatusEnum.KingGuiding2StartPoint:
                case StatusEnum.Guiding:
                case StatusEnum.Guide2Center:
                    DateTime temp = System.DateTime.Now;
                    TimeSpan tApp = new TimeSpan(temp.Ticks);

                    ucGuiderImgContainer.ShowGuidingMarks = true;

                    // GUIDING STATUS
                    mediciones.Add(dAR, dDC, dT * 60);

                    SetSem();

                    // Reset pulses
                    ucData.ResetPulses();

                    // Checks if guiding has finished successfull
                    if (status == StatusEnum.AltGuiding2StartPoint ||
                        status == StatusEnum.AzmtGuiding2StartPoint ||
                        status == StatusEnum.KingGuiding2StartPoint ||
                        status == StatusEnum.Guide2Center)
                    {
                        // Within 4 px on both axes counts as arrived. The guide limits saved in
                        // cmdCenter_Click are restored here (or when it is stopped by hand), and
                        // the break skips the Autoguide call for this frame.
                        if (Math.Abs(dX) < 4 && Math.Abs(dY) < 4)
                        {
                            if (status == StatusEnum.AltGuiding2StartPoint)
                                status = StatusEnum.AltMissAlignMeasured;
                            else if (status == StatusEnum.AzmtGuiding2StartPoint)
                                status = StatusEnum.AzmtMissAlignMeasured;
                            else if (status == StatusEnum.KingGuiding2StartPoint)
                                status = StatusEnum.KingMeasured;
                            else if (status == StatusEnum.Guide2Center)
                                // END SEQUENCE
                                status = StatusEnum.NoGuiding;

                            options.GuideMaxPulseDec = gmaxpDec;
                            options.GuideMaxPulseRA = gmaxpRA;
                            options.GuideReadLapse = gRLapse;
                            cmdAction.Enabled = true;
                            proccess = false;
                            break;
                        }
                    }

                    // GUIDING ITSELF
                    pulseDirection = guiderCntrl.Autoguide(dT, dAR, dDC, dX, dY);

                    if (!guider.IsGuiding)
                        ucData.ResetPulses();

                    else
                        if (pulseDirection != RENLALIO.Telescope.Interfaces.ePulseDir.None)
                        {
                            // Makes ups or downs
                            ucData.SetPulse = pulseDirection;
                        }

                    break;

                case StatusEnum.Calibrate:
                    // Measurements
                    mediciones.Add(dAR, dDC, dT * 60);

                    // Guider calibration sends its own pulses and reports through two ref flags:
                    // whether the calibration time is over and whether the final dec direction has
                    // been found.
                    bool CalibDurationDone = false;
                    bool defDetDecDone = false;

                    // GUIDING ITSELF
                    pulseDirection = guiderCntrl.Calibrate(dT, dAR, dDC, dX, dY, ref CalibDurationDone, ref defDetDecDone);

                    if (defDetDecDone)  //Required to solve very strange behaviour of image freeze after definitive DEC detection
                    {
                        imgcomparer.Start();
                    }

                    if (!guider.IsGuiding)
                        ucData.ResetPulses();
                    else
                        if (pulseDirection != RENLALIO.Telescope.Interfaces.ePulseDir.None)
                    {
                    // Makes ups or downs
                    ucData.SetPulse = pulseDirection;
                }

                    // When calibration is complete, the run stops here instead of through the
                    // button. status becomes NoGuiding, proccess is cleared and the finish message
                    // is shown.
                    if (CalibDurationDone)
                    {
                    // Stop process in guiinphases:
                    ucGuiderImgContainer.ShowGuidingMarks = false;

                    status = StatusEnum.NoGuiding;
                    proccess = false;
                    ucData.ResetPulses();
                    toolTip1.SetToolTip(cmdCalibAutoguide, Messages.getString("_mw_calibrateButton"));
                    ShowMessage("_MsgGuideCalibFinished", MessageBoxIcon.Asterisk);
                }

                break;
                // Single-pulse test. When the guider is idle and at least the pulse time plus the
                // wait time has passed since pulseT (500 + 1000 means 1500 ms), the run stops. The
                // Y delta (N/S) or X delta (E/W) is subtracted from btdPos, shown to two decimals,
                // and the test panel is enabled again.
                case StatusEnum.BetaTesting:
                // Si ha terminado el pulso, muestra el resultado
                TimeSpan tSpan = new TimeSpan(System.DateTime.Now.Ticks);
                if (!guider.IsGuiding)
                {
                    if (tSpan.Subtract(pulseT).TotalMilliseconds >= (double)(TBetaTestPulse.Value + TBetaTestWait.Value))
                    {
                        proccess = false;
                        switch (cBetaTestDir.Text)
                        {
                            case "N":
                            case "S":
                                btdPos -= dY;
                                break;

                            case "W":
                            case "E":
                                btdPos -= dX;
                                break;
                        }
                        lTestResult.Text = btdPos.ToString("F2");
                        pnBetaTestPulse.Enabled = true;
                    }
                }
                break;
            }

            // The graph is redrawn every frame, including frames where a case above ended the run.
            ucGMeassures.DrawGraph();
        }

        // ComputeCorrection
        public void ComputeCorrection(bool setTarget)
        {
            if (status == StatusEnum.KingMeasured)
            {
                if (optKingAltitude.Checked)
                    dAltAzmt = dAlt;
                else
                    dAltAzmt = dAzmt;
            }

            ucData.Correction = dAltAzmt;

            double Alt1 = dAltAzmt;
            double Alt2 = 0;

            correction = Alt1;

            double mod = maxcorrection;
            // With dAltAzmt 900 and maxcorrection 380, correction becomes 380 and Alt2 = 900 % 380
            // = 140.
            if (correction > mod)
                correction = mod;
            else
                if (correction < -mod)
                correction = -mod;

            Alt2 = Math.Abs(Alt1) % mod;

            double Alt = 0;
            double Azmt = 0;

            double usedAR = 0;
            double usedDC = 0;

            double ccX = 0;
            double ccY = 0;

            double corrDC = 0;
            double corrAR = 0;

            coord.Observatory = options.observatoryLocation;
            double now = coord.JulianDay();
            // The target's current altitude and azimuth are found with the observatory in options;
            // usedAR and usedDC keep the unshifted target for the projection below.
            coord.Equatorial2Horizontal(now, scope.Target.RightAscension, scope.Target.Declination, ref Alt, ref Azmt);
            usedAR = scope.Target.RightAscension;
            usedDC = scope.Target.Declination;

            if (status == StatusEnum.AltMissAlignMeasured ||
                (status == StatusEnum.KingMeasured && optKingAltitude.Checked) ||
                status == StatusEnum.AltGuiding2StartPoint)
            {
                // For an altitude correction, the azimuth is nudged and the position is recomputed
                // for a latitude moved by the sensor width in degrees (640 px at 2 arcsec/px adds
                // 1280/3600, about 0.36). Otherwise only the altitude is nudged.
                Azmt += 0.1;
                RENLALIO.ValsaRio.Astro.CoordsTime cTmp = new RENLALIO.ValsaRio.Astro.CoordsTime();
                cTmp.Observatory = new RENLALIO.ValsaRio.Astro.ObservatoryLocation();
                cTmp.Observatory.ObsLatitude = options.observatoryLocation.ObsLatitude + (guidercam.Width * ArcSecPerPixelX / 3600);
                cTmp.Observatory.ObsLongitude = options.observatoryLocation.ObsLongitude;
                cTmp.Observatory.ObsPressure = options.observatoryLocation.ObsPressure;
                cTmp.Observatory.ObsTemperature = options.observatoryLocation.ObsTemperature;
                cTmp.Observatory.ObsAltitude = options.observatoryLocation.ObsAltitude;
                cTmp.Equatorial2Horizontal(now, scope.Target.RightAscension, scope.Target.Declination, ref Alt, ref Azmt);
            }
            else
                Alt += 0.1;

            // The nudged horizontal position goes back to equatorial and is projected against the
            // unshifted target into camera and then screen offsets. Only the direction of that
            // offset is used.
            coord.Horizontal2Equatorial(now, Alt, Azmt, ref corrDC, ref corrAR);

            prj.Eq2ScopeCam(corrDC, corrAR, usedAR, usedDC, ref ccX, ref ccY);

            double scrTargetX = 0;
            double scrTargetY = 0;

            prj.ScopeCam2Screen(ccX, ccY, ref scrTargetX, ref scrTargetY);

            double mod1 = Math.Sqrt(scrTargetX * scrTargetX + scrTargetY * scrTargetY);
            double cosx = scrTargetX / mod1;
            // cosx and sinx form a unit vector from the screen offset; the Y component is negated.
            double sinx = -scrTargetY / mod1;

            // The line runs half its length to each side of the screen centre. correction 380
            // gives a1 = 190; from centre (320, 240) with direction (1, 0), the line runs from
            // (510, 240) to (130, 240).
            double a1 = Math.Round((correction) / 2);
            double p1 = xMid + a1 * cosx;
            double pj1 = yMid + a1 * sinx;
            double p2 = xMid - a1 * cosx;
            double pj2 = yMid - a1 * sinx;

            ucGuiderImgContainer.FromPoint = new Point((int)p1, (int)pj1);
            ucGuiderImgContainer.ToPoint = new Point((int)p2, (int)pj2);
            ucGuiderImgContainer.Correction = (int)(correction);
            ucGuiderImgContainer.MinorCorrection = (int)Alt2;
            ucGuiderImgContainer.ShowCorrection = true;

            // The target is placed at the line's start point; it keeps the first target's current
            // position when one exists.
            if (setTarget)
                // Restart target at fixed position
                if (imgcomparer.Targets.Count > 0)
                {
                    var x1 = imgcomparer.Targets[0].Current.X;
                    var y1 = imgcomparer.Targets[0].Current.Y;
                    imgcomparer.InitTarget((float)p1, (float)pj1, x1, y1);
                }
                else
                    imgcomparer.InitTarget((float)p1, (float)pj1);
        }

        // Calcula la orientación de la cámara
        private void CalcOrientation()
        {
            imgcomparer.MeanCentroid();

            // dX is positive to the right and dY positive upward, because image Y grows downward.
            dX = imgcomparer.Targets[0].Current.X - imgcomparer.Targets[0].Initial.X;
            dY = imgcomparer.Targets[0].Initial.Y - imgcomparer.Targets[0].Current.Y;

            // dY is recorded against dX in the slot that takes seconds elsewhere. After more than
            // 10 samples, dY is replaced by the fitted trend to smooth the direction.
            mediciones.Add(dY, 0, dX);
            if (mediciones.Count > 10)
                dY = mediciones.GetXTrend();

            double md = Math.Sqrt(dX * dX + dY * dY);

            // Calcula ángulo de la cámara con el ángulo del movimiento más la mitad del PI.
            if (imgcomparer.Targets[0].Current.X == imgcomparer.Targets[0].Initial.X)
            {
                // Pure vertical or horizontal moves are set directly, so the division below never
                // divides by a zero dX. These checks use the raw positions, not the trended dY.
                if (imgcomparer.Targets[0].Current.Y <= imgcomparer.Targets[0].Initial.Y)
                    guidercam.Angle = +Math.PI * 0.5;
                else
                    guidercam.Angle = -Math.PI * 0.5;
            }
            else
                if (imgcomparer.Targets[0].Current.Y == imgcomparer.Targets[0].Initial.Y)
            {
                if (imgcomparer.Targets[0].Current.X <= imgcomparer.Targets[0].Initial.X)
                    guidercam.Angle = +Math.PI;
                else
                    guidercam.Angle = 0;
            }
            else
            {
                // The quadrant fix gives the full-circle angle from atan: dX = -3 and dY = 4 give
                // atan(-4/3) = -0.927, plus pi = 2.214.
                guidercam.Angle = Math.Atan(dY / dX);
                if (dX <= 0 && dY > 0)
                    guidercam.Angle += Math.PI;
                else
                    if (dX <= 0 && dY <= 0)
                    guidercam.Angle -= Math.PI;
            }

            // Módulo al ángulo de 360
            double gCA = RENLALIO.ValsaRio.Calc.rmod(guidercam.Angle + Math.PI, Pi2);
            // The angle is shifted by pi and wrapped into [0, Pi2) before it is applied and saved
            // to options, so it persists.
            SetCameraAngle(gCA);
            options.CameraAngle = gCA;
            options.SaveOptions();
            // Calibration ends once the star is within 50 px of any edge or has moved more than
            // yMid pixels. For a 480-high image that limit is 240 px.
            if (imgcomparer.Targets[0].Current.Y < 50 || imgcomparer.Targets[0].Current.Y > yMid * 2 - 50 ||
              imgcomparer.Targets[0].Current.X < 50 || imgcomparer.Targets[0].Current.X > xMid * 2 - 50 ||
              md > yMid)
                EndCalibrate();
        }

        #endregion

    }
}
