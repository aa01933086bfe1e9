/*
 * Sets up the main window's working state and handles several user actions. It resets the measure
 * series before a run and copies configuration options (focal length, pixel sizes, observatory)
 * into the camera driver, projection and display controls. It also fills the site, scope, camera,
 * guider and telescope-controller selectors. The shared starlocation field is set either from the
 * target's hour angle (SetStarLocation) or from the radio buttons (StarSet), and it then drives
 * the pick-star message and the projection zone request. Calibration is toggled through the
 * proccess flag, and SaveData and OpenData write and read measure files in formats chosen by the
 * dialog's filter index.
 */
namespace MisaLix
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    public partial class MainWindow : Form
    {
        /// <summary>
        /// Initialize measurement variables
        /// </summary>
        private void InitMeasures()
        {
            // The image comparer is restarted in every status except AltMissAlignNotMeasured and
            // AzmtMissAlignMeasured; in those two it is left as it is.
            if (status != StatusEnum.AltMissAlignNotMeasured && status != StatusEnum.AzmtMissAlignMeasured)
            {
                imgcomparer.Start();
            }

            // Every run starts from empty series in the guider controller, the measures and the
            // pixel drift.
            guiderCntrl.Reset();
            mediciones.Reset();
            pixdrift.Reset();

            // Trend removal, smoothing and X trend drawing start off, and the Y trend is drawn
            // unless guiding; SetConfigParameters later overwrites SmoothXCurve and DrawXTrend
            // from the options.
            mediciones.RemoveXTrend = false;
            mediciones.RemoveYTrend = false;
            mediciones.SmoothXCurve = false;
            mediciones.SmoothYCurve = false;
            mediciones.DrawXTrend = false;
            mediciones.DrawYTrend = !(status == StatusEnum.Guiding);

            // The previous mean-initial-position object is disposed before it is replaced; on the
            // first call it is null and this step is skipped.
            if (MeanInitPos != null)
            {
                MeanInitPos.Dispose();
            }

            MeanInitPos = new RENLALIO.ValsaRio.Measures();

            // Cleared so the mean initial position is gathered again for the new series.
            bMeanInitPosReached = false;

            // Start of the run; SaveData uses it for the default file name and the "Start time"
            // line.
            timeInit = System.DateTime.Now;
        }
        /// <summary>
        /// Establece las condiciones de trabajo en función de los parámetros
        /// almacenados en las opciones de configuración.
        /// </summary>
        private void SetConfigParameters()
        {
            double cPixelSizeX;
            double cPixelSizeY;
            // Security check
            if (guidercam == null)
            {
                // Without a camera nothing is set, and the pixel factors and controls keep their
                // previous values.
                return;
            }
            // Set PixelXYSize
            if (guidercam.IsConnected)
            {
                // Only WDM and DXCam drivers get the pixel size pushed from the options; for every
                // camera type the sizes used below are then read from guidercam.
                if (guidercam.Description == "WDM")
                {
                    ((RENLALIO.Camera.Drivers.WDMCam)guidercam.CamDriver).PixelSizeX = options.CameraPixelSizeX;
                    ((RENLALIO.Camera.Drivers.WDMCam)guidercam.CamDriver).PixelSizeY = options.CameraPixelSizeY;
                }
                else if (guidercam.Description == "DXCam")
                {
                    ((RENLALIO.Camera.Drivers.DXCam)guidercam.CamDriver).PixelSizeX = options.CameraPixelSizeX;
                    ((RENLALIO.Camera.Drivers.DXCam)guidercam.CamDriver).PixelSizeY = options.CameraPixelSizeY;
                }
            }

            cPixelSizeX = guidercam.PixelSizeX;
            cPixelSizeY = guidercam.PixelSizeY;

            // The same observatory location goes to the pointing model, target, coordinates,
            // projection and image container, so hour angles and local coordinates all refer to
            // one site.
            scope.PointingModel.Observatory = options.observatoryLocation;
            scope.Target.Observatory = options.observatoryLocation;

            coord.Observatory = options.observatoryLocation;

            // Derives pixels per arc minute and arc seconds per pixel for each axis from the focal
            // length and pixel sizes, written into the four fields by reference; SaveData later
            // uses ArcSecPerPixelX to scale FWHM and offsets.
            RENLALIO.ValsaRio.Calc.CalcPixelXYFactor(
                options.ScopeFocalLenght,
                cPixelSizeX,
                cPixelSizeY,
                ref PixelXPerArcMin,
                ref PixelYPerArcMin,
                ref ArcSecPerPixelX,
                ref ArcSecPerPixelY);

            // The projection gets the same camera angle and scale as the image container below,
            // with the declination axis sign fixed at 1 in both.
            prj.CameraAngle = guidercam.Angle;

            prj.ArcSecPerPixelX = this.ArcSecPerPixelX;
            prj.ArcSecPerPixelY = this.ArcSecPerPixelY;

            prj.InvertDCAxis = 1;

            // Both measure controls get the same focal length and pixel sizes as the image
            // container, so their readings agree.
            ucGMeassures.ScopeFocalLenght = options.ScopeFocalLenght;
            ucGMeassures.CameraPixelSizeX = cPixelSizeX;
            ucGMeassures.CameraPixelSizeY = cPixelSizeY;

            ucPicMeasures1.ScopeFocalLenght = options.ScopeFocalLenght;
            ucPicMeasures1.CameraPixelSizeX = cPixelSizeX;
            ucPicMeasures1.CameraPixelSizeY = cPixelSizeY;

            projection.Observatory = options.observatoryLocation;
            scope.Target.Observatory = options.observatoryLocation;

            // These options override the X smoothing and trend drawing that InitMeasures turns
            // off, so whichever of the two runs last decides them.
            mediciones.SmoothXCurve = options.SmoothARCurve;
            mediciones.DrawXTrend = options.DrawARTrend;

            ucGuiderImgContainer.LocalCoordinates.Observatory = options.observatoryLocation;
            ucGuiderImgContainer.CamAngle = guidercam.Angle;
            ucGuiderImgContainer.CameraPixelSizeX = cPixelSizeX;
            ucGuiderImgContainer.CameraPixelSizeY = cPixelSizeY;
            ucGuiderImgContainer.CamInvertDCAxis = 1;
            ucGuiderImgContainer.ScopeFocalLenght = options.ScopeFocalLenght;

            // Set the parameters for SimCam
            if (guidercam.Description == "Sim")
            {
                ((RENLALIO.Camera.Drivers.SimCamera)guidercam.CamDriver).ScopeFocalLenght = options.ScopeFocalLenght;
                ((RENLALIO.Camera.Drivers.SimCamera)guidercam.CamDriver).Observatory = options.observatoryLocation;
            }
        }
        /// <summary>
        /// Fija la localización de la estrella base a la posición de la
        /// opción seleccionada por el usuario
        /// </summary>
        private void SetStarLocation()
        {
            // Switches the panel to the Scheiner method and checks the east, west or meridian
            // option from the target's hour angle.
            pnScheinerZones.Visible = true;
            pnKing.Visible = false;
            this.optScheiner.Checked = true;

            // Above 23 or below 1 counts as meridian, above 12 as east and below 8 as west; for
            // example 22.5 gives East and 3 gives West, while any value from 8 to 12 checks
            // nothing and leaves starlocation as it was.
            double AngHour = scope.Target.GetHourAngle();
            if (AngHour > 23 || AngHour < 1)
            {
                this.optMeridianStar.Checked = true;
                starlocation = RENLALIO.Database.eStarRegion.Meridian;
            }
            else if (AngHour > 12)
            {
                this.optEastStar.Checked = true;
                starlocation = RENLALIO.Database.eStarRegion.East;
            }
            else if (AngHour < 8)
            {
                this.optWestStar.Checked = true;
                starlocation = RENLALIO.Database.eStarRegion.West;
            }
        }
        /// <summary>
        /// Fills the site and scope selectors from the database and selects the entries named in
        /// the options.
        /// </summary>
        private void LoadScope_Sites()
        {
            // initFlag is true while the lists load, so a call made during loading returns at
            // once.
            if (initFlag)
            {
                return;
            }
            initFlag = true;
            System.Collections.IList lugares = new System.Collections.ArrayList();
            database.getSiteList(ref lugares);
            // An empty list leaves the selector's data source unchanged.
            if (lugares.Count > 0)
            {
                actualSite.ComboBox.DataSource = lugares;
                try
                {
                    // FindString gives -1 when no entry matches, which clears the selection; any
                    // exception while setting the index is swallowed so the scope list still
                    // loads.
                    actualSite.SelectedIndex = this.actualSite.FindString(options.Observatory);
                }
                catch
                {
                }
            }
            System.Collections.IList scopelist = new System.Collections.ArrayList();
            database.getScopeList(ref scopelist);
            if (scopelist.Count > 0)
            {
                actualScope.ComboBox.DataSource = scopelist;
                try
                {
                    actualScope.SelectedIndex = this.actualScope.FindString(options.ScopeName);
                }
                catch
                {
                }
            }
            // Cleared only on normal completion; an exception escaping the database calls leaves
            // it set, and later calls then return at once.
            initFlag = false;

        }
        /// <summary>
        /// Load the camera list
        /// The first camera in the list will be the first in appearance
        /// </summary>
        private void LoadCameras()
        {
            // Each entry is an object array whose element 1 is the description shown in the
            // selector.
            cameraList = devices.CameraList;
            int idx = 0;
            for (int i = 0; i < cameraList.Count; i++)
            {
                object[] cam = (object[])cameraList[i];
                string desc = (string)cam[1];
                actualCamera.ComboBox.Items.Add(desc);
            }
            // The first camera is selected unless its description is "ASCOMCam", in which case the
            // second is; with an empty list cameraList[0] throws.
            if ((string)(((object[])(cameraList[idx]))[1]) == "ASCOMCam")
            {
                idx = 1;
            }
            actualCamera.SelectedIndex = idx;
        }
        /// <summary>
        /// Load the autoguider list
        /// The first guider element, in appearance, will be NONE
        /// </summary>
        private void LoadGuiders()
        {
            // Both indices stay -1 when no entry matches, which leaves the selector with no
            // selection.
            int idxguider = -1;
            this.simguideridx = -1;
            for (int i = 0; i < devices.GuiderList.Count; i++)
            {
                RENLALIO.Devices.guiderinfo guiderinfo = (RENLALIO.Devices.guiderinfo)devices.GuiderList.GetByIndex(i);
                actualGuider.Items.Add(guiderinfo.Description);
                // If several guiders share the configured id, the last one found is selected.
                if (guiderinfo.id == options.GuideMode)
                {
                    idxguider = i;
                }
                if (guiderinfo.id == "SimCam")
                {
                    // simguideridx is a field, so the SimCam position stays known after loading.
                    this.simguideridx = i;
                }
            }
            // With auto-connect the configured guider is chosen; otherwise the SimCam entry, or
            // none if it is absent.
            if (options.ScopeAutoConnect)
            {
                actualGuider.SelectedIndex = idxguider;
            }
            else
            {
                actualGuider.SelectedIndex = simguideridx;
            }
        }
        /// <summary>
        /// Load the telescope controllers
        /// The first controller element, in appearance, will be NONE
        /// </summary>
        private void LoadTelescopeControllers()
        {
            // The entries are added in a fixed order, and the indices 0 to 4 used below depend on
            // it.
            actualTelescopeController.Items.Clear();
            actualTelescopeController.ComboBox.Items.Add("Manual");
            actualTelescopeController.ComboBox.Items.Add("ASCOM");
            actualTelescopeController.ComboBox.Items.Add("StarBook");
            actualTelescopeController.ComboBox.Items.Add("LX200");
            actualTelescopeController.ComboBox.Items.Add("DA1");
            // Without auto-connect, or with an empty or "none" driver, Manual (index 0) is
            // selected.
            if (options.ScopeDriver != "" && options.ScopeDriver != "none" && options.ScopeAutoConnect)
            {
                // Any driver name containing "ASCOM" maps to the ASCOM entry; the others need an
                // exact match, and unknown names fall back to Manual.
                if (options.ScopeDriver.IndexOf("ASCOM") >= 0)
                {
                    actualTelescopeController.SelectedIndex = 1;
                }
                else if (options.ScopeDriver == "StarBook")
                {
                    actualTelescopeController.SelectedIndex = 2;
                }
                else if (options.ScopeDriver == "LX200")
                {
                    actualTelescopeController.SelectedIndex = 3;
                }
                else if (options.ScopeDriver == "DA1")
                {
                    actualTelescopeController.SelectedIndex = 4;
                }
                else
                {
                    actualTelescopeController.SelectedIndex = 0;
                    // Gemini has no entry in the list: its setting alone connects it.
                    if (options.ScopeDriver == "Gemini")
                        SetScope("Gemini", options.ScopePort);
                }
            }
            else
            {
                actualTelescopeController.SelectedIndex = 0;
            }

        }
        /// <summary>
        /// Show a informative message to the user
        /// </summary>
        /// <param name="MsgKey">Resource string to show</param>
        public void SetMessage(string MsgKey)
        {
            // Text beginning with "_" is treated as a key into Messages in the option language;
            // any other text is shown as it stands.
            string Info;
            // si comienza por _ se pide un string de Messages
            if (MsgKey.Substring(0, 1) == "_")
            {
                // Each "#NL#" becomes two line breaks, and a key with no string clears the box; an
                // empty MsgKey makes Substring throw.
                Messages.Language = options.Language;
                Info = Messages.getString(MsgKey);
                if (Info != null)
                {
                    this.txtInfo.Text = Info.Replace("#NL#", "\r\n\r\n");
                }
                else
                {
                    this.txtInfo.Text = "";
                }
            }
            else
            {
                this.txtInfo.Text = MsgKey;
            }
        }
        /// <summary>
        /// Set the align status label
        /// </summary>
        private void SetSem()
        {
            // Traffic light for the guiding error: Red beyond three times any limit, Yellow beyond
            // a limit, otherwise Green.
            if (status == StatusEnum.Guiding)
            {
                // Declination has separate plus and minus limits, while RA is symmetric through
                // Math.Abs; with GuideARL 1, a dAR of -2.5 gives Yellow and -3.5 gives Red.
                if (dDC > options.GuideDCLPlus * 3 || dDC < -options.GuideDCLMinus * 3 || Math.Abs(dAR) > options.GuideARL * 3)
                {
                    this.ucData.SetSem = RENLALIO.Controls.UCDriftPanel.eStatSem.Red;
                }
                else if (dDC > options.GuideDCLPlus || dDC < -options.GuideDCLMinus || Math.Abs(dAR) > options.GuideARL)
                {
                    this.ucData.SetSem = RENLALIO.Controls.UCDriftPanel.eStatSem.Yellow;
                }
                else
                {
                    this.ucData.SetSem = RENLALIO.Controls.UCDriftPanel.eStatSem.Green;
                }
            }
            else if (status == StatusEnum.MeasuringKing || status == StatusEnum.MeasuringAzmtMissAlign || status == StatusEnum.MeasuringAltMissAlign)
            {
                // While measuring, the light stays Red until dT exceeds 10; in any other status
                // the light is not changed.
                if (dT > 10)
                {
                    this.ucData.SetSem = RENLALIO.Controls.UCDriftPanel.eStatSem.Green;
                }
                else
                {
                    this.ucData.SetSem = RENLALIO.Controls.UCDriftPanel.eStatSem.Red;
                }
            }
        }
        /// <summary>
        /// Calc the position of the target base star for Scheiner and King methods.
        /// </summary>
        /// <returns>Zone to be used</returns>
        private RENLALIO.Database.eStarRegion SetStarRegion()
        {
            // Uses the same hour-angle bands as SetStarLocation but sets no control or field; a
            // hour angle from 8 to 12 returns None.
            RENLALIO.Database.eStarRegion tzstar = RENLALIO.Database.eStarRegion.None;
            // position of the star

            if (scope.Target.Declination > 80 || scope.Target.Declination < -80)
            {   // Near the pole
                tzstar = RENLALIO.Database.eStarRegion.Pole;
            }
            else
            {
                double AngHour = scope.Target.GetHourAngle();
                if (AngHour > 23 || AngHour < 1)
                {   // Meridian
                    tzstar = RENLALIO.Database.eStarRegion.Meridian;
                }
                else if (AngHour > 12)
                {   // East
                    tzstar = RENLALIO.Database.eStarRegion.East;
                }
                else if (AngHour < 8)
                {   // West
                    tzstar = RENLALIO.Database.eStarRegion.West;
                }
            }
            return tzstar;
        }
        private void SetChkStarLocationValue()
        {
            // Pole and None match no case, so the currently checked option stays checked.
            switch (starlocation)
            {
                case RENLALIO.Database.eStarRegion.East:
                    this.optEastStar.Checked = true;
                    break;
                case RENLALIO.Database.eStarRegion.West:
                    this.optWestStar.Checked = true;
                    break;
                case RENLALIO.Database.eStarRegion.Meridian:
                    this.optMeridianStar.Checked = true;
                    break;
            }
        }
        private void cmdPickStar_Click(object sender, System.EventArgs e)
        {
            // StarSet first syncs starlocation with the radio options.
            this.StarSet();
            if (starlocation != RENLALIO.Database.eStarRegion.None)
            {
                // The resource text holds the placeholders filled by string.Format below with the
                // region name, the coordinate name and the hour label.
                string Msg = Messages.getString("_MsgProjectionSelStar");
                Msg = Msg.Replace("#NL#", "\r\n\r\n");
                string posicionSTR = "";
                string crdSTR = "";
                string coordenada = "";
                switch (starlocation)
                {
                    case RENLALIO.Database.eStarRegion.East:
                        posicionSTR = Messages.getString("_East");
                        crdSTR = Messages.getString("_Altitude");
                        // East pairs altitude with 18h, West pairs altitude with 6h, and Meridian
                        // pairs azimuth with 0h.
                        coordenada = "18h";
                        break;
                    case RENLALIO.Database.eStarRegion.West:
                        posicionSTR = Messages.getString("_West");
                        crdSTR = Messages.getString("_Altitude");
                        coordenada = "6h";
                        break;
                    case RENLALIO.Database.eStarRegion.Meridian:
                        posicionSTR = Messages.getString("_Meridian");
                        crdSTR = Messages.getString("_Azimut");
                        coordenada = "0h";
                        break;
                }
                // A resource text whose braces do not match the three arguments makes
                // string.Format throw a FormatException.
                Msg = string.Format(Msg, posicionSTR, crdSTR, coordenada);
                // The text is already resolved, so SetMessage shows it as it stands unless it
                // begins with "_".
                this.SetMessage(Msg);
                this.mainTab.SelectedTab = tabProjection;
                pnProccessContent.Visible = false;
                // The projection tab is shown with the process panel hidden, the zone is requested
                // from the projection control, and zoneRequest records that the request was made.
                ucProjection.RequestZone(starlocation);
                zoneRequest = true;
            }
        }
        /// <summary>
        /// Both method handlers show the panel of whichever method is checked and recompute the
        /// star location.
        /// </summary>
        private void optScheiner_CheckedChanged(object sender, System.EventArgs e)
        {
            pnScheinerZones.Visible = optScheiner.Checked;
            pnKing.Visible = optKing.Checked;
            StarSet();
        }
        private void optKing_CheckedChanged(object sender, System.EventArgs e)
        {
            pnScheinerZones.Visible = optScheiner.Checked;
            pnKing.Visible = optKing.Checked;
            StarSet();
        }
        private void optEastStar_CheckedChanged(object sender, System.EventArgs e)
        {
            StarSet();
        }
        private void optWestStar_CheckedChanged(object sender, System.EventArgs e)
        {
            StarSet();
        }
        private void optMeridianStar_CheckedChanged(object sender, System.EventArgs e)
        {
            StarSet();
        }
        /// <summary>
        /// set the type and position of the base star in the align process
        /// </summary>
        private void StarSet()
        {
            // Obtiene la ubicaciónde la estrella
            if (this.optEastStar.Checked)
            {
                // Meridian is the fallback when neither east nor west is checked, so after this
                // call starlocation is always East, West or Meridian.
                starlocation = RENLALIO.Database.eStarRegion.East;
            }
            else if (this.optWestStar.Checked)
            {
                starlocation = RENLALIO.Database.eStarRegion.West;
            }
            else
            {
                starlocation = RENLALIO.Database.eStarRegion.Meridian;
            }
            // The not-exact option is only offered for east and west stars.
            this.chkNotExact.Visible = optEastStar.Checked || optWestStar.Checked;
        }
        private void chkNotExact_CheckedChanged(object sender, System.EventArgs e)
        {
            // exactAngle is always the inverse of the check box.
            this.exactAngle = !this.chkNotExact.Checked;
        }
        private void cmdGuideConfig_Click(object sender, System.EventArgs e)
        {
            AGuideConfig pidaconfig = null;
            // Looks for an already open AGuideConfig among the forms this window owns, matched by
            // Name; if several match, the last one is used.
            foreach (Form forms in this.OwnedForms)
            {
                if (forms.Name == "AGuideConfig")
                {
                    pidaconfig = (AGuideConfig)forms;
                }
            }
            if (pidaconfig == null)
            {
                // A new dialog is wired to SetGuider and ConfigPPST4 and given the options and
                // guider references; setting Owner puts it in OwnedForms, so the next click reuses
                // it instead of opening another.
                pidaconfig = new AGuideConfig();
                pidaconfig.UserChangeGuider += new ChangeGuiderEvent(SetGuider);
                pidaconfig.ConfigPPST4 += new PPST4Config(ConfigPPST4);
                pidaconfig.ConfigOptions = this.options;
                pidaconfig.SetGuider(ref guider, ref guiderid, ref devices);
                pidaconfig.Owner = this;
                pidaconfig.SetUILanguage();
                pidaconfig.Options2Screeen();
            }
            pidaconfig.Show();
        }
        /// <summary>
        /// Local event handler. Prepares the system to Calibrating the autoguider
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmdCalibAutoguide_Click(object sender, EventArgs e)
        {
            // Each click flips proccess: true starts calibration and false stops it.
            proccess = !proccess;
            if (proccess)
            {
                // Calibration needs a tracked target; without one the user is told and the flag is
                // reset, so the next click tries to start again.
                if (!imgcomparer.TargetTaked || imgcomparer.Targets.Count == 0)
                {
                    ShowMessage("_MsgNoTargetTacked", MessageBoxIcon.Information);
                    proccess = false;
                    return;
                }
                else
                {
                    this.CalibrateGuider();
                }
            }
            else
            {
                // The stop path hides the guiding marks, clears the pulse display, sets NoGuiding
                // and restores the calibrate tooltip.
                ucGuiderImgContainer.ShowGuidingMarks = false;
                ucData.ResetPulses();
                this.status = StatusEnum.NoGuiding;
                toolTip1.SetToolTip(cmdCalibAutoguide, Messages.getString("_mw_calibrateButton"));
            }
        }
        /// <summary>
        /// 2010-08-19
        /// Intenta establecer la conexión con el driver de autoguiado.
        /// si la conexión no se establece, deja las cosas como estaban
        /// </summary>
        private void CalibrateGuider()
        {
            // Connects on demand; if the guider is still not connected, proccess is reset and
            // nothing else changes.
            if (guider != null)
            {
                if (!guider.IsConnected)
                {
                    guider.Connect();
                }
                if (!guider.IsConnected)
                {
                    proccess = false;
                    return;
                }
            }
            else
            {
                // Without a guider object, only the "Sim" camera can be calibrated.
                if (guidercam.Description != "Sim")
                {
                    proccess = false;
                    return;
                }
            }
            if (guider != null)
            {
                guider.StartGuider();
                guider.SetGuideRates(RENLALIO.Telescope.Interfaces.eMoveRate.Slew);
            }
            // Trend adjustment, smoothing and trend drawing are turned off in the measure display
            // during calibration.
            ucGMeassures.AdjustARTrend = false;
            ucGMeassures.AdjustDCTrend = false;
            ucGMeassures.SmoothARCurve = false;
            ucGMeassures.DrawARTrend = false;

            ucGMeassures.DrawDCTrend = false;

            ucGuiderImgContainer.ShowGuidingMarks = true;
            // Preparar el guiado
            guider?.SetGuideRates(RENLALIO.Telescope.Interfaces.eMoveRate.Slew);
            // Status is set to Calibrate before InitGuide runs; the comparer is then started, and
            // the guider controller's calibration begins last.
            this.status = StatusEnum.Calibrate;
            InitGuide();
            imgcomparer.Start();
            guiderCntrl.InitCalibration();
        }
        private void trkDecAggresivity_MouseUp(object sender, MouseEventArgs e)
        {
            // The trackbar works in percent, so 75 is stored as 0.75; the value is saved only on
            // mouse release, and SaveOptions then stores it at once.
            options.GuideDCAggressivity = trkDecAggresivity.Value / 100.0;
            options.SaveOptions();
        }
        private void trkRAAggresivity_MouseUp(object sender, MouseEventArgs e)
        {
            options.GuideARAggressivity = trkRAAggresivity.Value / 100.0;
            options.SaveOptions();
        }

        public void SaveData()
        {
            // With no measure object nothing is saved and no dialog opens.
            if (this.mediciones == null)
            {
                return;
            }
            string strLine = "";
            string proceso = "";
            // proceso is the file-name prefix; any status not listed, Calibrate included, leaves
            // it empty, so the name starts with "_".
            switch (status)
            {
                case StatusEnum.MeasuringKing:
                case StatusEnum.KingMeasured:
                    proceso = "King";
                    break;
                case StatusEnum.MeasuringAltMissAlign:
                case StatusEnum.AltMissAlignMeasured:
                    proceso = "Altura";
                    break;
                case StatusEnum.MeasuringAzmtMissAlign:
                case StatusEnum.AzmtMissAlignMeasured:
                    proceso = "Azimut";
                    break;
                case StatusEnum.MeasuringPE:
                    proceso = "PE";
                    break;
                case StatusEnum.Guiding:
                case StatusEnum.NoGuiding:
                    proceso = "Guiding";
                    break;
            }
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Formato MisaLix|*.dat|Formato K3CCDTools|*.log";
            dialog.FilterIndex = 0;
            dialog.RestoreDirectory = true;
            // The date parts are not zero-padded, so month 1 day 12 and month 11 day 2 both give
            // "112" in the name.
            dialog.FileName = proceso + "_" + this.timeInit.Year.ToString() +
                this.timeInit.Month.ToString() + this.timeInit.Day.ToString() +
                this.timeInit.Hour.ToString() + this.timeInit.Minute.ToString() + this.timeInit.Second.ToString();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // CreateText replaces any existing file, and the writer is disposed in finally
                // even if writing throws.
                StreamWriter sw = File.CreateText(dialog.FileName);
                try
                {
                    int i = dialog.FilterIndex;
                    // FilterIndex is 1-based. 1 is the MisaLix .dat format and 2 is the K3CCDTools
                    // .log format. Any other value writes an empty file.
                    switch (i)
                    {
                        case 1:
                            // The King test stands apart from the chain below, so under King
                            // status the Guiding block is also written when the pulse and measure
                            // counts match.
                            if (status == StatusEnum.MeasuringKing || status == StatusEnum.KingMeasured)
                            {
                                sw.WriteLine("King");
                            }
                            if (status == StatusEnum.MeasuringAltMissAlign || status == StatusEnum.AltMissAlignMeasured)
                            {
                                sw.WriteLine("Altura");
                            }
                            else if (status == StatusEnum.MeasuringAzmtMissAlign || status == StatusEnum.AzmtMissAlignMeasured)
                            {
                                sw.WriteLine("Azimut");
                            }
                            else if (status == StatusEnum.MeasuringPE)
                            {
                                sw.WriteLine("PE");
                            }
                            else if (status == StatusEnum.Guiding || status == StatusEnum.Calibrate || status == StatusEnum.NoGuiding || guidepulses.Count == mediciones.Count)
                            {
                                // Entered for the Guiding, Calibrate and NoGuiding statuses, or
                                // for any status where the pulse count equals the measure count,
                                // both zero included.
                                sw.WriteLine("Guiding");
                                strLine = "Guider;" + options.GuideMode;
                                sw.WriteLine(strLine);
                                strLine = "Controller;";
                                // The PID controller writes P, I, D and aggressivity for each
                                // axis; the linear controller instead writes its read mode,
                                // frequency and pulse limits.
                                if (options.GuidePID)
                                {
                                    strLine += "PID";
                                    sw.WriteLine(strLine);
                                    sw.WriteLine("Axis;P;I;D;%");
                                    strLine = "AR;" + options.GuideARK.ToString("F") + ";" +
                                        options.GuideARQ.ToString("F") + ";" +
                                        options.GuideARD.ToString("F") + ";" +
                                        options.GuideARAggressivity.ToString("F");
                                    sw.WriteLine(strLine);
                                    strLine = " - Dec;" + options.GuideDCK.ToString("F") + ";" +
                                        options.GuideDCQ.ToString("F") + ";" +
                                        options.GuideDCD.ToString("F") + ";" +
                                        options.GuideDCAggressivity.ToString("F");
                                    sw.WriteLine(strLine);
                                }
                                else
                                {
                                    strLine += "Lineal";
                                    sw.WriteLine(strLine);
                                    strLine = "Read mode;";
                                    // Read mode 0 is the actual mode, 1 the mean mode, and any
                                    // other value the trend mode.
                                    switch (options.GuideReadOutMode)
                                    {
                                        case 0:
                                            strLine += "actual mode";
                                            break;
                                        case 1:
                                            strLine += "mean mode";
                                            break;
                                        default:
                                            strLine += "trend mode";
                                            break;
                                    }
                                    sw.WriteLine(strLine);
                                    sw.WriteLine("Guide Frequency;" + options.GuideFrequency.ToString("F0"));
                                    sw.WriteLine("Read lapse;" + options.GuideReadLapse.ToString("F0"));
                                    sw.WriteLine("Max. pulse RA;" + options.GuideMaxPulseRA.ToString("F0"));
                                    sw.WriteLine("Min. pulse RA;" + options.GuideMinPulseRA.ToString("F0"));
                                    sw.WriteLine("Max. pulse Dec;" + options.GuideMaxPulseDec.ToString("F0"));
                                    sw.WriteLine("Min. pulse Dec;" + options.GuideMinPulseDec.ToString("F0"));
                                }
                            }
                            // A latitude above 0 is written as N and anything else as S; a
                            // longitude above 0 is written as O and anything else as E.
                            strLine = "Observatory;" + RENLALIO.ValsaRio.Astro.Grades.ToString(options.observatoryLocation.ObsLatitude, true, true, false, false) + (options.observatoryLocation.ObsLatitude > 0 ? "N " : "S ") + ";" + RENLALIO.ValsaRio.Astro.Grades.ToString(options.observatoryLocation.ObsLongitude, true, true, false, false) + (options.observatoryLocation.ObsLongitude > 0 ? "O" : "E");
                            sw.WriteLine(strLine);
                            strLine = "Telescope;" + options.ScopeName + ";F" + options.ScopeFocalLenght.ToString() + ";D" + options.ScopeDiameter.ToString();
                            // The driver name is added only while the scope is connected.
                            if (scope.IsConnected)
                            {
                                strLine = strLine + ";" + this.options.ScopeDriver;
                            }
                            sw.WriteLine(strLine);
                            strLine = "Camera;" + guidercam.Description + ";XSize(microns);" + guidercam.PixelSizeX.ToString("F") + ";YSize(microns);" + guidercam.PixelSizeY.ToString("F");
                            sw.WriteLine(strLine);
                            double camangle = guidercam.Angle * degs;
                            sw.WriteLine("Camera angle;" + camangle.ToString("F"));
                            sw.WriteLine("Star RA;" + scope.Target.RightAscension.ToString());
                            sw.WriteLine("Star Dec;" + scope.Target.Declination.ToString());
                            // The marker line appears only when the image control's DC inversion
                            // is negative.
                            if (ucImageControl.InvertDC < 0)
                            {
                                sw.WriteLine("DC axis inverted");
                            }
                            // The comparer's mean FWHM is scaled by ArcSecPerPixelX, so 2.5 with
                            // 1.6 writes 4.00.
                            sw.WriteLine("FWHM;" + (imgcomparer.MeanFWHM() * ArcSecPerPixelX).ToString("F"));
                            sw.WriteLine("Hour angle;" + RENLALIO.ValsaRio.Astro.Hours.ToString(scope.Target.GetHourAngle()));
                            // If InitMeasures never ran, timeInit is still the default value and
                            // is set to now before it is written.
                            if (timeInit.CompareTo(default(DateTime)) == 0)
                            {
                                timeInit = System.DateTime.Now;
                            }
                            sw.WriteLine("Start time;" + timeInit.ToString());
                            // With no measures the duration is written as 0. The last dT
                            // is in seconds and divided by 60, so 930 gives "15.50".
                            sw.WriteLine("Duration (minutes);" + (mediciones.Count > 0 ? ((System.Collections.Generic.List<double>)mediciones.dT)[mediciones.Count - 1] / 60 : 0.0).ToString("F2"));
                            // The correction line is written only after an altitude or azimuth
                            // misalignment has been measured.
                            if (status == StatusEnum.AltMissAlignMeasured || status == StatusEnum.AzmtMissAlignMeasured)
                            {
                                sw.WriteLine("Correction;" + dAltAzmt.ToString("F"));
                            }
                            string line2 = "dT;dAR;dDC";
                            // Pulse columns are added only when the pulse and measure series have
                            // the same length, so pulses line up row for row.
                            if (guidepulses.Count == mediciones.Count)
                            {
                                line2 += ";pulseAR;pulseDC";
                            }
                            sw.WriteLine(line2);
                            for (int j = 0; j < mediciones.Count; j++)
                            {
                                // Each value is cast to float before being formatted with "F".
                                float T = (float)mediciones.T(j);
                                float X = (float)mediciones.X(j);
                                float Y = (float)mediciones.Y(j);
                                line2 = T.ToString("F") + ";" + X.ToString("F") + ";" + Y.ToString("F");
                                if (guidepulses.Count == mediciones.Count)
                                {
                                    line2 += ";" + guidepulses.X(j).ToString("F0") + ";" + guidepulses.Y(j).ToString("F0");
                                    // A row adds the two estimated PE values when
                                    // autoguiding.estimatedPE has entry j; otherwise it adds a
                                    // single 0.
                                    if (autoguiding.estimatedPE.Count > j)
                                    {
                                        line2 += ";" + autoguiding.estimatedPE.X(j).ToString("F0") + ";" + autoguiding.estimatedPE.Y(j).ToString("F0");
                                    }
                                    else
                                    {
                                        line2 += ";0";
                                    }
                                }
                                sw.WriteLine(line2);
                            }
                            break;
                        // K3CCDTools layout: quoted comma-separated frame number, time, RA and
                        // DEC, one row per measure.
                        case 2:
                            string quote = "\"";
                            string cab = quote + "Frame" + quote + "," +
                                quote + "Time" + quote + "," + quote + "RA" + quote + "," + quote + "DEC" + quote;
                            sw.WriteLine(cab);
                            for (int j = 0; j < mediciones.Count; j++)
                            {
                                // The time is written with default formatting, unlike the offsets.
                                string tiempo = (mediciones.T(j)).ToString();
                                // Both offsets are divided by ArcSecPerPixelX, so an X of 3.2 with
                                // 1.6 writes "2.00".
                                string x = (mediciones.X(j) / ArcSecPerPixelX).ToString("F");
                                string y = (mediciones.Y(j) / ArcSecPerPixelX).ToString("F");
                                string line = quote + j.ToString() + quote + "," + quote + tiempo + quote + "," + quote + x + quote + "," + quote + y + quote;
                                sw.WriteLine(line);
                            }
                            break;
                    }
                }
                finally
                {
                    sw?.Dispose();
                }
            }
        }
        /// <summary>
        /// Read from file, [dat] MisaLix records
        /// </summary>
        /// <param name="strFile"></param>
        /// <returns></returns>
        public bool OpenData(ref string strFile)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // Five filters are offered, and GuideMaster accepts any file.
            dialog.Filter = "Datos de MisaLix|*.dat|K3CCDTools log|*.log|GuideMaster|*.*|Guidedog|*.log|PHD|*.txt";
            dialog.FilterIndex = 0;
            dialog.RestoreDirectory = true;

            if (dialog.ShowDialog() == DialogResult.OK &&
                File.Exists(dialog.FileName))
            {
                // strFile is set to the chosen path before reading, so the caller gets it even
                // when the read fails.
                strFile = dialog.FileName;
                bool bresult = false;
                // FilterIndex is 1-based and selects the reader; the result is false when the
                // dialog is cancelled, the file does not exist or no reader matches.
                switch (dialog.FilterIndex)
                {
                    case 1:
                        bresult = ReadMisaLix(ref strFile);
                        break;
                    case 2:
                        bresult = ReadK3CCDTools(ref strFile);
                        break;
                    case 3:
                        bresult = ReadGuidemaster(ref strFile);
                        break;
                    case 4:
                        bresult = ReadGuideDog(ref strFile);
                        break;
                    case 5:
                        bresult = ReadPHD(ref strFile);
                        break;
                }
                return bresult;
            }
            return false;

        }

    }
}
