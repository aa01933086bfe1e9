/*
 * Event handlers of the main window, tied together by shared fields. Menu items and bottom-bar
 * combos pick the telescope controller, guider, camera, site and scope, and write site and scope
 * values to options before calling SetConfigParameters. The control buttons switch the working
 * mode: each first calls DisProccessBtn to reset every button and panel, then sets its own tab,
 * panels, proc and status, and decides whether a running process (proccess) carries on. The event
 * processors route pad commands and key presses to the scope, guider or simulated camera, and run
 * a background thread that follows a slew and reports through SynchCtx. Targets picked in dialogs
 * or read from the mount update scope.Target, the projection and the simulated camera.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Threading;

using MisaLix.Properties;


using Ephemerids;
using RENLALIO;
using RENLALIO.Camera;
using RENLALIO.Imaging;
using RENLALIO.Controls;
using RENLALIO.Controls.CameraControls;
using RENLALIO.Controls.ScopeControls;
using RENLALIO.ValsaRio;
using RENLALIO.ValsaRio.Astro;
using RENLALIO.Devices;
using RENLALIO.i18n;
using RENLALIO.Database;
using RENLALIO.Database.Interfaces;
using RENLALIO.Telescope;
using Interfaces = RENLALIO.Telescope.Interfaces;

namespace MisaLix
{
    public partial class MainWindow : Form
    {
        #region Menu events

        // Scoppe Menu

        private void ASCOMItem_Click(object sender, EventArgs e)
        {
            // ASCOM is chosen with the "ASCOM." prefix and no port. The telescope-controller combo
            // turns any ASCOM entry into this same prefix, so both paths reach SetScope alike.
            SetScope("ASCOM.","");
        }

        private void StarBookItem_Click(object sender, EventArgs e)
        {
            // StarBook gets no port, like ASCOM. LX200 and DA1 below reuse the port saved in
            // options.ScopePort.
            SetScope("StarBook", "");
        }

        private void lX200Item_Click(object sender, EventArgs e)
        {
            SetScope("LX200", options.ScopePort);
        }

        private void dA1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetScope("DA1", options.ScopePort);
        }

        private void noneItem_Click(object sender, EventArgs e)
        {
            // Only the DA1, ASCOM and LX200 items are unchecked before "none" is checked.
            dA1ToolStripMenuItem.Checked = false;
            ASCOMItem.Checked = false;
            lX200Item.Checked = false;
            noneItem.Checked = true;
            TSscopeinfo.Text = "";
            // The driver is freed only when connected, using the description stored in
            // options.ScopeDriver by configureItem_Click.
            if (scope.IsConnected)
                devices.FreeScope(options.ScopeDriver);
            configureItem.Text = Messages.getString("_mw_mnDisconnected");
        }
        
        private void configureItem_Click(object sender, EventArgs e)
        {
            // The && short-circuits, so the configuration dialog opens only on a connected scope.
            // Port and description are saved only when the user confirms with OK.
            if (scope.IsConnected && scope.Configure() == DialogResult.OK)
            {
                options.ScopePort = scope.Port;
                options.ScopeDriver = scope.Description;
                options.SaveOptions();
            }
        }

        // Head menu

        private void mnCat_Click(object sender, EventArgs e)
        {
            // An owned form named "userObjects" is reused if one exists; if several match, the
            // last one wins. A new one is owned by this window, so later clicks find it in
            // OwnedForms instead of opening a second copy.
            userObjects a = null;
            foreach (Form i in OwnedForms)
                if (i.Name == "userObjects")
                    a = (userObjects)i;
            if (a == null)
            {
                // The database is passed by reference.
                a = new userObjects(ref database);
                a.Owner = this;
            }
            a.Show();
        }

        private void mnSysSolar_Click(object sender, EventArgs e)
        {
            // Same reuse pattern as the catalog menu. The setup below runs only for a new
            // instance, so TargetTaked is attached to UserTargetChanged once per dialog and a
            // reused dialog is not subscribed twice.
            dlgOrbitalElements a = null;
            foreach (Form i in OwnedForms)
                if (i.Name == "dlgOrbitalElements")
                    a = (dlgOrbitalElements)i;
            if (a == null)
            {
                a = new dlgOrbitalElements();
                a.ConfigOptions = options;
                a.SetUILanguage();
                a.Database = database;
                a.UserTargetChanged += TargetTaked;
                a.Owner = this;
            }
            a.Show();
        }

        // Tools Menu
        private void mnHelp_Click(object sender, EventArgs e)
        {
        }

        // Bottom Bar

        private void actualSite_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While initFlag is set, selection changes from filling the combo are ignored, so they
            // do not overwrite saved options.
            if (initFlag)
                return;
            double lat = 0;
            double lon = 0;
            int alt=0;
            int temp=0;
            int press=0;
            string mplace = "";
            // getSite fills the ref locals. On any result other than Success the options are left
            // as they were and the zero defaults are discarded.
            eStatusDB result = database.getSite(actualSite.Text, ref lat, ref lon, ref alt, ref temp, ref press, ref mplace);
            if (result == eStatusDB.Success)
            {
                options.observatoryLocation.ObsAltitude = alt;
                options.observatoryLocation.ObsLatitude = lat;
                options.observatoryLocation.ObsLongitude = lon;
                options.observatoryLocation.ObsPressure = press;
                options.observatoryLocation.ObsTemperature = temp;
                options.Observatory = actualSite.Text;
                options.ObsDescription = mplace;
                // Options are saved before SetConfigParameters runs and before the projection
                // image is rebuilt for the new site.
                options.SaveOptions();
                SetConfigParameters();
                ucProjection.getImage();
            }
        }

        private void actualCamera_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index is used directly as the position in cameraList, so the combo entries
            // and cameraList must be in the same order.
            int idx = actualCamera.SelectedIndex;
            caminfo = (object[])cameraList[idx];
            // When the guide mode equals camid, the guider combo is moved to simguideridx before
            // SetCamera runs.
            if (options.GuideMode == camid)
                actualGuider.SelectedIndex = simguideridx;
           
            SetCamera();
        }

        private void actualScope_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same initFlag guard as the site combo.
            if (initFlag)
                return;

            int dia = 0;
            int len = 0;
            string nam="";
            // On success the diameter, focal length and scope name go into options, which are
            // saved before SetConfigParameters. On failure nothing changes.
            eStatusDB result = database.getScope(actualScope.Text, ref dia, ref len, ref nam);
            if (result == eStatusDB.Success)
            {
                options.ScopeDiameter = dia;
                options.ScopeFocalLenght = len;
                options.ScopeName = actualScope.Text;
                options.SaveOptions();
                SetConfigParameters();
            }
        }

        private void actualGuider_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = actualGuider.SelectedIndex;
            // The guider combo index is taken as a position in devices.GuiderList, so both must
            // list the guiders in the same order; the entry's id is then handed to SetGuider.
            guiderinfo gi = (guiderinfo)devices.GuiderList.GetByIndex(i); 
            SetGuider(gi.id);
        }

        private void actualTelescopeController_SelectedIndexChanged(object sender, EventArgs e)
        {
            // LX200 and DA1 take the saved port. Any text containing "ASCOM" becomes the "ASCOM."
            // prefix with no port, and other names go to SetScope with an empty port. "Manual"
            // calls nothing, leaving the current controller in place.
            string driver = actualTelescopeController.Text;
            string port = "";
            if (driver == "LX200" || driver == "DA1")
                port = options.ScopePort;
            else if (driver.IndexOf("ASCOM")>=0)
                driver = "ASCOM.";
            if(driver != "Manual")
                SetScope(driver, port);

        }

        private void toolBNightVision_Click(object sender, EventArgs e)
        {
            nv.Toggle();
        }
        #endregion

        private void mainTab_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void mnAbout_Click(object sender, EventArgs e)
        {
            // The dialog title and version label both read "MisaLix" followed by
            // version.CurrentToString(), with no separator added here.
            AcercaDeMisaLix about = new AcercaDeMisaLix();
            about.Messages = Messages;
            about.SetUILanguage(options.Language);
            about.Text = "MisaLix" + version.CurrentToString();
            about.lVersion.Text = "MisaLix" + version.CurrentToString();
            about.ShowDialog();
        }

        private void mnHelpFile_Click(object sender, EventArgs e)
        {
            // The help file name comes from the localized messages, so each UI language can name
            // its own file. It is looked for in the executable's folder and opened with a Process
            // started on that path.
            string helpfile = Messages.getString("helpFile");
            if (File.Exists(Path.GetDirectoryName(Application.ExecutablePath) + @"\" + helpfile))
            {
                Process p = new Process();
                p.StartInfo.FileName = Path.GetDirectoryName(Application.ExecutablePath) + @"\" + helpfile;
                p.Start();
            }
            else
            {
                // When the file is missing, the user gets a localized message into which the help
                // file name is formatted.
                string m=Messages.getString("helpFileNotExist");
                if(m.IndexOf("{0}")>0)
                    m = String.Format(m,helpfile);
                MessageBox.Show(m, "MisaLix 2", MessageBoxButtons.OK, MessageBoxIcon.Information);
                
            }
        }

        private void mnCheckNewVErsion_Click(object sender, EventArgs e)
        {
            UpdateVersion();
        }

        #region  Control Buttons

        private void homeButton_Click(object sender, EventArgs e)
        {
            // Every mode handler starts with DisProccessBtn to clear all highlights and mode
            // panels, then turns on only what its own mode needs.
            DisProccessBtn();
            homeButton.BackColor = Color.CornflowerBlue;
            ucProjection.RequestZone(eStarRegion.None);
            mainTab.SelectedTab = tabProjection;
            pnProccessContent.Visible = false;
            ucGuiderImgContainer.ShowGuidingMarks = false;
            // Home is a resting mode: proc None, process panel hidden and guiding marks off.
            proc = ProccessEnum.None;
            SetMessage("_MsgWelcome");
        }

        private void calibrateButton_Click(object sender, EventArgs e)
        {
            DisProccessBtn();
            mainTab.Dock = DockStyle.Fill;
            calibrateButton.BackColor = Color.CornflowerBlue;
            ucGuiderImgContainer.ShowGuidingMarks = false;
            mainTab.SelectedTab = tabGuideCam;
            pnProccessContent.Visible = true;
            ucGuiderImgContainer.ShowCorrection = false;
            // Calibrate mode always stops any running process, sets proccess false with the off
            // image, and picks the starting status from whether the guide camera already holds a
            // processed angle.
            if (guidercam.AngleProccessed)
                status = StatusEnum.AngleMeasured;
            else
                status = StatusEnum.AngleNotMeasured;
            proccess = false;
            cmdAction.Image = bmpProcOff;
            proc = ProccessEnum.Calibrate;
            toolTip1.SetToolTip(this.cmdAction, Messages.getString("_InitCalcAngle"));
            SetMessage("_MsgCalibrate");
        }

        private void alignButton_Click(object sender, EventArgs e)
        {
            DisProccessBtn();
            SetStarLocation();
            mainTab.Dock = DockStyle.Fill;
            alignButton.BackColor = Color.CornflowerBlue;
            ucGuiderImgContainer.ShowGuidingMarks = false;
            mainTab.SelectedTab = tabGuideCam;
            pnProccessContent.Visible = true;
            pnAlign.Visible = true;
            // A running process carries on into alignment only when it came from PE measuring or
            // no mode. The hour angle then picks the measurement: values above 23 or below 1
            // measure azimuth misalignment, others altitude. For example 23.5 or 0.4 gives
            // MeasuringAzmtMissAlign, 3.0 gives MeasuringAltMissAlign.
            if (proccess && (proc == ProccessEnum.PEMeassure || proc == ProccessEnum.None))
            {
                double ha = scope.Target.GetHourAngle();
                if (ha > 23 || ha < 1)
                    status = StatusEnum.MeasuringAzmtMissAlign;
                else
                    status = StatusEnum.MeasuringAltMissAlign;
            }
            else
            {
                // When stopped, the correction overlay stays visible if a King, altitude or
                // azimuth result already exists. Otherwise status is reset to None.
                if (status == StatusEnum.KingMeasured ||
                    status == StatusEnum.AltMissAlignMeasured ||
                    status == StatusEnum.AzmtMissAlignMeasured)
                {
                    ucGuiderImgContainer.ShowCorrection = true;
                    toolTip1.SetToolTip(this.cmdAction, Messages.getString("_StopMeassures"));
                }
                else
                {
                    ucGuiderImgContainer.ShowCorrection = false;
                    status = StatusEnum.None;
                    toolTip1.SetToolTip(this.cmdAction, Messages.getString("_InitMeasures"));
                }
                proccess = false;
                cmdAction.Image = bmpProcOff;
            }
            proc = ProccessEnum.Align;
            SetMessage("_MsgAlign");
        }

        private void guideButton_Click(object sender, EventArgs e)
        {
            DisProccessBtn();
            mainTab.Dock = DockStyle.Fill;
            guideButton.BackColor = Color.CornflowerBlue;
            mainTab.SelectedTab = tabGuideCam;
            pnProccessContent.Visible = true;
            pnGuideGain.Visible = true;
            cmdGuideConfig.Visible = true;
            cmdCalibAutoguide.Visible = true;
            ucGuiderImgContainer.ShowCorrection = false;
            // Only a running guiding or autoguide calibration survives entering this mode.
            // Anything else is stopped and reset to status None.
            if (!(proccess && (status== StatusEnum.Guiding || status == StatusEnum.Calibrate)))
            {
                status = StatusEnum.None;
                proccess = false;
                cmdAction.Image = bmpProcOff;
                toolTip1.SetToolTip(this.cmdAction, Messages.getString("_InitAutoguide"));
            }
            else
            {
                // In the running case only calibration changes the tooltip, to the stop text.
                if (status == StatusEnum.Calibrate)
                    toolTip1.SetToolTip(this.cmdAction, Messages.getString("_StopAutoguide"));
                ucGuiderImgContainer.ShowGuidingMarks = true;
            }
            // proc follows status, so an autoguide calibration in progress keeps proc Calibrate
            // instead of Autoguide.
            if (status == StatusEnum.Calibrate)
                proc = ProccessEnum.Calibrate;
            else
                proc = ProccessEnum.Autoguide;
            // While guiding, the calibrate and center buttons are disabled.
            this.cmdCalibAutoguide.Enabled = status != StatusEnum.Guiding;
            this.cmdCenter.Enabled = status != StatusEnum.Guiding;
            SetMessage("_MsgAutoguide");
        }

        private void measurePEButton_Click(object sender, EventArgs e)
        {
            DisProccessBtn();
            mainTab.Dock = DockStyle.Fill;
            measurePEButton.BackColor = Color.CornflowerBlue;
            ucGuiderImgContainer.ShowGuidingMarks = false;
            mainTab.SelectedTab = tabGuideCam;
            pnProccessContent.Visible = true;
            ucGuiderImgContainer.ShowCorrection = false;
            // This mirrors the alignment rule: a running process continues as a PE measurement
            // only when it came from alignment or no mode. Otherwise measuring is stopped.
            if (proccess && (proc == ProccessEnum.Align || proc == ProccessEnum.None))
            {
                status = StatusEnum.MeasuringPE;
                toolTip1.SetToolTip(this.cmdAction, Messages.getString("_StopPE"));
            }
            else
            {
                status = StatusEnum.None;
                proccess = false;
                cmdAction.Image = bmpProcOff;
                toolTip1.SetToolTip(this.cmdAction, Messages.getString("_InitPE"));
            }
            proc = ProccessEnum.PEMeassure;
            SetMessage("_MsgPEMeasure");
        }

        private void analizeButton_Click(object sender, EventArgs e)
        {
            ucGuiderImgContainer.ShowGuidingMarks = false;
            AnalizeProcess();
        }

        private void AnalizeProcess()
        {
            // Kept apart from the button click, which only clears guiding marks first. The graph
            // is drawn only when mediciones holds entries.
            DisProccessBtn();
            analizeButton.BackColor = Color.CornflowerBlue;
            mainTab.SelectedTab = tabAnalysis;
            pnProccessContent.Visible = false;
            proc = ProccessEnum.None;
            if (mediciones.Count > 0)
                ucPicMeasures1.DrawGraph();
            SetMessage("_MsgGraph");
        }

        private void gotoButton_Click(object sender, EventArgs e)
        {
            DisProccessBtn();
            gotoButton.BackColor = Color.CornflowerBlue;
            ucGuiderImgContainer.ShowGuidingMarks = false;
            mainTab.SelectedTab = tabGoto;
            pnProccessContent.Visible = false;
            proc = ProccessEnum.None;
            SetMessage("_MsgGoto");
        }

        /// <summary>
        /// DisProccessBtn resets all seven mode buttons to SystemColors.Info, restores the
        /// center-button tooltip and re-enables cmdAction. It also hides the King, align and gain
        /// panels and the two guide buttons, then clears the data panel's pulses.
        /// </summary>
        private void DisProccessBtn()
        {
            homeButton.BackColor = SystemColors.Info;
            calibrateButton.BackColor = SystemColors.Info;
            alignButton.BackColor = SystemColors.Info;
            guideButton.BackColor = SystemColors.Info;
            measurePEButton.BackColor = SystemColors.Info;
            analizeButton.BackColor = SystemColors.Info;
            gotoButton.BackColor = SystemColors.Info;
            toolTip1.SetToolTip(this.cmdCenter, Messages.getString("_btntltp_CenterStar"));
            cmdAction.Enabled = true;
            pnKing.Visible = false;
            pnAlign.Visible = false;
            pnGuideGain.Visible = false;
            cmdGuideConfig.Visible = false;
            cmdCalibAutoguide.Visible = false;

            ucData.ResetPulses();
        }
        #endregion

#region Event processors
        /// <summary>
        /// Pad commands from the target control. Slew casts sender to UCScopeTarget, so it must
        /// come from that control.
        /// </summary>
        public void ScopeCommand(object sender, eScopePadCommand command, int rate)
        {
            switch (command)
            {
                case eScopePadCommand.Slew:
                    scope.Target.RightAscension = ((UCScopeTarget)sender).Target.RightAscension;
                    scope.Target.Declination = ((UCScopeTarget)sender).Target.Declination;
                    // Any monitoring thread still running is stopped first, so at most one follows
                    // the mount.
                    if (ThSlew != null && ThSlew.IsAlive)
                        ThSlew.Abort();
                    // currentTarget is recorded and a monitoring thread started only when GoTo
                    // reports success. The thread is a background STA thread, so it does not keep
                    // the process alive on exit.
                    if (scope.GoTo())
                    {
                        currentTarget.RightAscension = scope.Target.RightAscension;
                        currentTarget.Declination = scope.Target.Declination;
                        ThSlew = new Thread(new ThreadStart(SlewThread));
                        ThSlew.Name = "ScopeSlewing";
                        ThSlew.TrySetApartmentState(System.Threading.ApartmentState.STA);
                        ThSlew.IsBackground = true;
                        ThSlew.Start();
                    }
                    break;
                case eScopePadCommand.GetPos:
                    GetScopeTarget();
                    break;
                case eScopePadCommand.Stop:
                    // The monitoring thread is ended before the mount slew is aborted.
                    if (ThSlew != null && ThSlew.IsAlive)
                        ThSlew.Abort();
                    scope.AbortSlew();
                    break;
                case eScopePadCommand.Sync:
                    scope.Sync();
                    break;
                case eScopePadCommand.Guidespeed:
                    // The rate goes to the first available device, in this order: a connected
                    // scope, a connected separate guider, then the guide camera when its
                    // description is "Sim". With none of these the command is dropped.
                    Interfaces.GuiderInterface guider;
                    if (scope.IsConnected)
                        guider = scope;
                    else if (this.guider != null && this.guider.IsConnected)
                        guider = this.guider;
                    else if (guidercam != null && guidercam.Description == "Sim")
                        guider = guidercam;
                    else return;
                    // Rate 0 to 3 is the pad's list: Guide, Center, Move and Slew. Any other value
                    // is ignored.
                    switch (rate)
                    {
                        case 0: 
                            guider.SetGuideRates(Interfaces.eMoveRate.Guide); 
                            break;
                        case 1:
                            guider.SetGuideRates(Interfaces.eMoveRate.Center); 
                            break;
                        case 2:
                            guider.SetGuideRates(Interfaces.eMoveRate.Move); 
                            break;
                        case 3:
                            guider.SetGuideRates(Interfaces.eMoveRate.Slew);
                            break;
                    }
                    break;

            }
        }

        /// <summary>
        /// Reads the mount position into scope.Target, shows it in the target control, and calls
        /// TargetChanged so the projection and simulated camera follow the mount.
        /// </summary>
        private void GetScopeTarget()
        {
            double sra = 0;
            double sdc = 0;
            double schp = 0;
            double sdecp = 0;
            double ha = 0;
            DateTime date = DateTime.Now;
            scope.GetScopeInfo(ref sra, ref sdc, ref date, ref ha, ref schp, ref sdecp);
            scope.Target.RightAscension = sra;
            scope.Target.Declination = sdc;
            ucScopeTarget.Target = scope.Target;
            TargetChanged(this, scope.Target);
        }

        /// <summary>
        /// Polls the mount every 500 ms and passes each position to the synchronization context
        /// through currentCoord. &amp;&amp; binds before ||, so the loop ends when both RA and Dec
        /// are within 0.5 of currentTarget, or after 2 minutes. Example: target 5.0/20.0 with a
        /// reading of 4.7/19.8 gives differences 0.3 and 0.2 and stops the loop.
        /// </summary>
        private void SlewThread()
        {
            bool loop = true;
            double sra = 0;
            double sdc = 0;
            double schp = 0;
            double sdecp = 0; 
            double ha = 0;
            DateTime date = DateTime.Now, now;
            TimeSpan span;
            now = DateTime.Now;
            do
            {
                scope.GetScopeInfo(ref sra, ref sdc, ref date, ref ha, ref schp, ref sdecp);
                currentCoord.RightAscension = sra;
                currentCoord.Declination = sdc;
                // Send runs sendDelegate on the context's thread and waits for it, so currentCoord
                // is not overwritten while it is in use.
                SynchCtx.Send(sendDelegate, Thread.CurrentThread.ManagedThreadId.ToString());
                span = DateTime.Now.Subtract(now);
                if (Math.Abs(sra - currentTarget.RightAscension) < 0.5 &&
                    Math.Abs(sdc - currentTarget.Declination) < 0.5 ||
                    span.TotalMinutes > 2)
                    loop = false;
                else
                    Thread.Sleep(500);
            } while (loop);
            // After the loop, currentCoord is set exactly to the target and sent once more, so the
            // display ends on the target even when the loop stopped on the timeout.
            currentCoord.RightAscension = currentTarget.RightAscension;
            currentCoord.Declination = currentTarget.Declination;
            SynchCtx.Send(sendDelegate, Thread.CurrentThread.ManagedThreadId.ToString());
        }

        /// <summary>
        /// Its object parameter fits a SendOrPostCallback; the argument is not used, and
        /// currentCoord is passed on through TargetChanged.
        /// </summary>
        private void ChangeTarget(object args)
        {
            TargetChanged(this, currentCoord);
        }

        private void MainWindow_Resize(object sender, EventArgs e)
        {
            // Any exception from redrawing the projection during a resize is swallowed, so
            // resizing never fails.
            try
            {
                if (ucProjection != null)
                    ucProjection.getImage();
            }
            catch { }
        }

        protected void ControlPadKeyPressed(object sender, Interfaces.ePulseDir direction)
        {
            // At negative latitude North and South are swapped for a real camera, but not for the
            // simulated one. Example: at latitude -33 a North key press is sent as South.
            if (guidercam.Description != "Sim" && options.observatoryLocation.ObsLatitude < 0)
            {
                if (direction == RENLALIO.Telescope.Interfaces.ePulseDir.North)
                    direction = Interfaces.ePulseDir.South;
                else if (direction == Interfaces.ePulseDir.South)
                    direction = Interfaces.ePulseDir.North;
            }
            Interfaces.GuiderInterface driver = null;
            // The pad drives the connected scope first and the separate guider otherwise. Driver
            // errors do not break the key handler; a failed stop is reported, as the mount may
            // still be moving.
            if (scope != null && scope.IsConnected)
                driver = scope;
            else if (guider != null && guider.IsConnected)
                driver = guider;
            if (driver != null)
            {
                // Stop and None release the motion; any other direction starts a move.
                try
                {
                    if (direction != Interfaces.ePulseDir.Stop && direction != Interfaces.ePulseDir.None)
                        driver.Move(direction);
                    else
                        driver.ReleaseMove();
                }
                catch (Exception ex)
                {
                    // A failed move is ignored, but a failed stop is reported, since the mount may
                    // still be moving.
                    if (direction == Interfaces.ePulseDir.Stop || direction == Interfaces.ePulseDir.None)
                        ShowMessage("_err_ScopeNotRespond", ex.Message, MessageBoxIcon.Error);
                }
            }
            // The simulated camera is moved as well as any real driver, with the unswapped
            // direction and without exception handling.
            if (guidercam.Description == "Sim")
            {
                driver = guidercam;

                if (direction != Interfaces.ePulseDir.Stop && direction != Interfaces.ePulseDir.None)
                    driver.Move(direction);
                else
                    driver.ReleaseMove();
            }

        }

        protected void UserPickStar(object sender, int x, int y)
        {
            // While a process runs, clicks are ignored except during angle measurement.
            if (proccess && status != StatusEnum.MeasuringAngle)
                return;

            // When no star is found the comparer is reset. Otherwise its targets are passed to the
            // image container for display.
            imgcomparer.FindStar(x, y, modeadd);
            ucGuiderImgContainer.TargetTaked = imgcomparer.TargetTaked;
            if (!imgcomparer.TargetTaked)
            {
                imgcomparer.Reset();
            }
            else
            {
                ucGuiderImgContainer.Targets = imgcomparer.Targets;
            }
        }

        protected void UserSubFrameTacked(object sender, Rectangle frame)
        {
            // The subframe is set only on a connected camera.
            if (guidercam.IsConnected)
            {
                guidercam.Subframe = true;
                guidercam.SubframeRegion = frame;
            }
        }

        protected void ImageProps(object sender)
        {
            // Camera settings are copied only while connected. The master dark is loaded from
            // MDark.TIF in the executable's folder once, while IMDarkStack is null; if opening
            // fails, the option is cleared in the control.
            if (guidercam.IsConnected)
            {
                guidercam.ExposureTime = ucImageControl.ExposureTime;

                guidercam.ApplyMasterDark = ucImageControl.ApplyMDark;

                if (IMDarkStack == null && ucImageControl.ApplyMDark) //Si la imagen oscura no esta cargada y ya fue creada
                {
                    string file = Path.GetDirectoryName(Application.ExecutablePath) + @"\MDark.TIF";
                    try
                    {
                        IMDarkStack = ImageIO.Open(file);
                        guidercam.MasterDark = IMDarkStack;
                    }
                    catch
                    {
                        ucImageControl.ApplyMDark = false;
                    }
                }
            }

            // Readout mode, mirroring and post-processing below are applied whether or not the
            // camera is connected.
            if (ucImageControl.Stack)
            {
                guidercam.StackMode = ucImageControl.StackMode;
                guidercam.StackFrames = ucImageControl.StackFrames;
                guidercam.ExposureMode = eCameraReadOutMode.ContinueStackMode;
            }
            else
                guidercam.ExposureMode = eCameraReadOutMode.ContinueShortMode;
            ucGuiderImgContainer.ShowReticle = ucImageControl.ShowReticle;
            ucGuiderImgContainer.Zoom = ucImageControl.Zoom;
            // When zoomed beyond 1, the cursor info text is cleared.
            if (ucGuiderImgContainer.Zoom > 1)
                TSGuiderCamInfo.Text = "";
            // A negative InvertDC turns on mirroring.
            guidercam.Mirror = ucImageControl.InvertDC < 0.0;
            // Processing runs only when some setting differs from neutral: gamma 1, contrast 0, no
            // blur, histogram 0 to 1, no hot-pixel removal and no auto histogram. Example: gamma
            // 1, contrast 0 and HistMax 0.9 still trigger processing.
            if (ucImageControl.Gamma != 1f||
                ucImageControl.Contrast != 0.0 ||
                ucImageControl.Blur > 0.0  ||
                ucImageControl.HistMin > 0.0 ||
                ucImageControl.HistMax  < 1.0 ||
                ucImageControl.RemoveHotPixels ||
                ucImageControl.AutoHist)
                ucGuiderImgContainer.ProccessImage(ucImageControl.Gamma, ucImageControl.Contrast,
                            ucImageControl.Blur,ucImageControl.HistMin,ucImageControl.HistMax,
                    ucImageControl.RemoveHotPixels,ucImageControl.AutoHist, true);
        }

        /// <summary>
        /// Handles targets picked in the orbital elements dialog. options.ScopeJDate selects the
        /// DateAR/DateDC pair for the scope instead of AR/DC.
        /// </summary>
        protected void TargetTaked(object sender, StarObject target)
        {
            if (scope != null)
            {
                if (options.ScopeJDate)
                {
                    scope.Target.RightAscension = target.DateAR;
                    scope.Target.Declination = target.DateDC;
                }
                else
                {
                    scope.Target.RightAscension = target.AR;
                    scope.Target.Declination = target.DC;
                }
            }
            ucScopeTarget.Target = scope.Target;
            ucData.AH = scope.Target.GetHourAngle();
            ucProjection.Target = target;
            ucProjection.RefreshTarget();
            SetStarLocation();
            // An alignment waiting for a picked zone returns to the guide camera tab. zoneRequest
            // is cleared whether or not that happens.
            if (zoneRequest && proc == ProccessEnum.Align)
            {
                mainTab.SelectedTab = tabGuideCam;
                pnProccessContent.Visible = true;
            }
            zoneRequest = false;
            // The simulated camera gets scope.Target so its images follow the chosen target.
            if (guidercam.Description == "Sim") 
                ((RENLALIO.Camera.Drivers.SimCamera)guidercam.CamDriver).ScopeTarget = scope.Target; 
        }

        /// <summary>
        /// Fills both coordinate pairs of the projection target by precession. With ScopeJDate the
        /// incoming coordinates go in DateAR/DateDC and are precessed from jd to jd2000 for AR/DC.
        /// Otherwise they go in AR/DC and are precessed from jd2000 to jd for DateAR/DateDC.
        /// </summary>
        protected void TargetChanged(object sender, EquatorialCoords target)
        {
            if (scope != null)
            {
                scope.Target.RightAscension = target.RightAscension;
                scope.Target.Declination = target.Declination;
            }
            ucData.AH = scope.Target.GetHourAngle();
            SetStarLocation();
            double ar = 0, dc = 0;
            double ar2 = 0, dc2 = 0;
            double jd = coord.JulianDay();
            if (options.ScopeJDate)
            {
                ar = target.RightAscension;
                dc = target.Declination;
                coord.Precession(jd, jd2000, ar, dc, ref ar2, ref dc2);
            }
            else
            {
                ar2 = target.RightAscension;
                dc2 = target.Declination;
                coord.Precession(jd2000, jd, ar2, dc2, ref ar, ref dc);
            }
            ucProjection.Target.DateAR = ar;
            ucProjection.Target.DateDC = dc;
            ucProjection.Target.AR = ar2;
            ucProjection.Target.DC = dc2;
            ucProjection.RefreshTarget();
            if (guidercam != null && guidercam.Description == "Sim") 
                ((RENLALIO.Camera.Drivers.SimCamera)guidercam.CamDriver).ScopeTarget = scope.Target; 
        }

        protected void SetGuider(string newguiderid)
        {
            // Choosing the same guider again does not reconnect it. Only a GPINT-PT guider is
            // reinitialized with the pin settings saved in options.
            if (guiderid == newguiderid)
            {
                if (guiderid == "GPINT-PT")
                    ((ParallelST4)guider).InitGPINTPT(options.PPST4RAM, options.PPST4RAP, options.PPST4DecM, options.PPST4DecP, 0, options.GuideST4ParallelPort);
                return;
            }
            if (guiderid != "")
                devices.FreeGuider(guiderid);
            // An empty id, "none" and "SimCam" all map to "SimCam". GetGuider receives the id and
            // parallel port by ref.
            if (newguiderid == "" || newguiderid == "SimCam" || newguiderid == "none")
                newguiderid = "SimCam";
            RENLALIO.Telescope.Interfaces.GuiderInterface newguider = null;
            DevStatus ds = devices.GetGuider(ref newguiderid, ref options.GuideST4ParallelPort, ref newguider);
            if (ds == DevStatus.Ok)
            {
                // On success the possibly updated id becomes the guide mode and the guider is
                // handed to guiderCntrl. Options are saved unless the id contains "ASCOM".
                options.GuideMode = newguiderid;
                guiderid = newguiderid;
                guider = newguider;
                this.guiderCntrl.guider = guider;
                if (guiderid == "GPINT-PT")
                    ((ParallelST4)guider).InitGPINTPT(options.PPST4RAM, options.PPST4RAP, options.PPST4DecM, options.PPST4DecP, 0, options.GuideST4ParallelPort);
                if (!newguiderid.Contains("ASCOM"))
                    options.SaveOptions();
                if (TSguiderinfo != null)
                    TSguiderinfo.Text = "Guider: " + options.GuideMode;
            }
            else
            {
                ShowMessage("_err_GuiderNotRespond", MessageBoxIcon.Error);
                if (TSguiderinfo != null)
                    TSguiderinfo.Text = "";
                // guiderid and the port are cleared before falling back to "SimCam". The empty id
                // skips FreeGuider on the failed device and keeps the same-id shortcut from
                // matching.
                guiderid = "";
                options.GuideST4ParallelPort = "";
                SetGuider("SimCam");
            }
        }

        protected void ConfigPPST4()
        {
            // Edits the pin and port settings straight into the options fields by ref, only when a
            // GPINT-PT guider is active. Nothing is saved here.
            if (guiderid == "GPINT-PT")
                ((ParallelST4)guider).Config(ref options.PPST4RAP, ref options.PPST4RAM, ref options.PPST4DecP, ref options.PPST4DecM, ref options.GuideST4ParallelPort);
        }

        protected void CameraSettingsEvent(object sender)
        {
            // Pixel sizes are taken only when the camera setup dialog returns OK.
            // SetConfigParameters runs before the options are saved.
            if (guidercam.SetupDialog() == DialogResult.OK)
            {
                options.CameraPixelSizeX = guidercam.PixelSizeX;
                options.CameraPixelSizeY = guidercam.PixelSizeY;
                SetConfigParameters();
                options.SaveOptions();
            }
        }

        protected void MasterDarkEvent(object sender)
        {
            // Prepares master dark capture. Applying the old dark is stopped, the frame counter
            // nMasterDark is set to MasterDarkFrames, and any previous stack is disposed.
            guidercam.ApplyMasterDark = false;
            nMasterDark = MasterDarkFrames;
            if (IMDarkStack != null)
            {
                IMDarkStack.Dispose();
                IMDarkStack = null;
            }
            // The subframe is turned off before the new buffer is sized from Width, Height and
            // Channels, and bMasterDark is raised only after that buffer exists.
            guidercam.Subframe = false;
            IMDarkStack = new FloatImage(guidercam.Width, guidercam.Height, guidercam.Channels);
            ShowMessage("_InitGetDarkFrames", MessageBoxIcon.Information);
            bMasterDark = true;
        }

        protected void CamMouseInfo(object sender, string info)
        {
            TSGuiderCamInfo.Text = info;
        }

        protected void ChangeOpacity()
        {
            Opacity = options.FrmOpacity;
        }

        #endregion
    }
}
