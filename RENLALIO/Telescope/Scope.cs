using System;
using System.Windows.Forms;
using RENLALIO.ValsaRio.Astro;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.Telescope.Drivers;

namespace RENLALIO.Telescope
{
    /// <summary>
    /// Front end that owns one telescope driver, chosen by Driver. It keeps the target and an
    /// optional pointing model, and refuses syncs and slews below the horizon.
    /// </summary>
    public class Scope : IDisposable, GuiderInterface
    {
        private RENLALIO.ValsaRio.Astro.TelescopePointingModel pointingModel;
        public RENLALIO.ValsaRio.Astro.TelescopePointingModel PointingModel 
        {
            get { return pointingModel; }
            set { pointingModel = value; }
        }

        private bool usePointingModel;
        public bool UsePointingModel
        {
            get { return usePointingModel; }
            set { usePointingModel = value; }
        }

        private RENLALIO.ValsaRio.Astro.EquatorialCoords target;
        /// <summary>
        /// Referencia a los objecto objetivo 
        /// </summary>
        public RENLALIO.ValsaRio.Astro.EquatorialCoords Target
        {
            get { return target; }
            set 
            { 
                target = value;
                // The pointing model follows the target's observatory. Assigning a null target
                // throws here.
                this.pointingModel.Observatory = target.Observatory;
            }
        }

        private RENLALIO.ValsaRio.Astro.ObservatoryLocation site;
        /// <summary>
        /// Datos del sitio de observacion
        /// </summary>
        public RENLALIO.ValsaRio.Astro.ObservatoryLocation Site
        {
            get { return site; }
            set { site = value; }
        }
        
        private RENLALIO.Telescope.Interfaces.eDriverType driver;
        /// <summary>
        /// Driver seleccionado
        /// </summary>
        public RENLALIO.Telescope.Interfaces.eDriverType Driver
        {
            get { return driver; }
            set { driver = value; }
        }

        private string port;
        /// <summary>
        /// Puerto de conexion con el telescopio
        /// </summary>
        public string Port
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// Descripcion del driver
        /// </summary>
        public string Description
        {
            get 
            {
                if (IsConnected)
                {
                    return scope.Description;

                }
                else return "";
            }
            // Setting stores the id used by the next ASCOM connect. Reading returns the connected
            // driver's own description, or an empty string when disconnected.
            set 
            {
                driverID = value;
            }
        }

        /// <summary>
        /// Obtiene true si el telescopio esta conectado
        /// </summary>
        public bool IsConnected
        {
            get
            {
                // No driver instance, or a driver that throws when queried, counts as
                // disconnected.
                bool connected = true;
                if (scope == null)
                {
                    connected = false;
                }
                if (connected)
                {
                    try
                    {
                        connected = scope.IsConnected;
                    }
                    catch
                    {
                        connected = false;
                    }
                }
                return connected;
            }
        }

        /// <summary>
        /// True if is guiding
        /// </summary>
        public bool IsGuiding
        {
            get { return IsConnected && scope.IsGuiding; }
        }

        /// <summary>
        /// Get the current pulso guiding in progress
        /// </summary>
        public ePulseDir CurrentPulse
        {
            get 
            {
                if (IsConnected) return scope.CurrentPulse;
                return ePulseDir.None;
            }
        }

        private string driverID;
        private RENLALIO.Telescope.Interfaces.TelescopeInterface scope;
        private ePulseDir pgDirection;
        private int pgDurationAR;
        private int pgDurationDC;
        private string logFile;

        /// <summary>
        /// Constructos
        /// </summary>
        public Scope()
        {
            target = new RENLALIO.ValsaRio.Astro.EquatorialCoords();
            pointingModel = new RENLALIO.ValsaRio.Astro.TelescopePointingModel();
            usePointingModel = false;
            port = "";
            // The log file is written next to the executable.
            logFile = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\scope.log";
        }

        /// <summary>
        /// Disposes objects
        /// </summary>
        public void Dispose()
        {
            Disconnect();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes objects
        /// </summary>
        ~Scope()
        {
            // The finalizer runs only if Dispose was never called, because Dispose suppresses it.
            Dispose();
        }

        #region Atributos
        /// <summary>
        /// Conecta con el telescopio
        /// </summary>
        public void Connect()
        {
            // Any previous driver is closed before a new instance is created.
            Disconnect();
            switch (driver)
            {
                case RENLALIO.Telescope.Interfaces.eDriverType.StarBook:
                    scope = new RENLALIO.Telescope.Drivers.StarBookDrv();
                    scope.Connect();
                    if (scope.IsConnected)
                    {
                        // The driver's description is kept as the id for later reconnects.
                        this.driverID = scope.Description;
                    }
                    break;
                case RENLALIO.Telescope.Interfaces.eDriverType.ascom:
                    scope = new ASCOMDrv();
                    string odriver = driverID ?? "";
                    // The driver receives the id without the ASCOM. prefix: ASCOM.X.Telescope
                    // becomes X.Telescope. Requiring a length above 5 keeps Substring(0, 6) in
                    // range.
                    if (odriver.Length > 5 && odriver.Substring(0, 6) == "ASCOM.")
                    {
                        odriver = odriver.Substring(6);
                    }
                    try
                    {
                        // An empty id, or the bare prefix alone, falls back to the driver's
                        // parameterless Connect.
                        if (!string.IsNullOrEmpty(driverID) && driverID != "ASCOM.")
                        {
                            scope.Connect(odriver);
                        }
                        else
                        {
                            scope.Connect();
                        }
                        if (scope.IsConnected)
                        {
                            this.driverID = scope.Description;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception drops the instance, so the connection check below fails.
                        scope = null;
                        MessageBox.Show("ASCOM 2008 platform is needed. Please visit http://ascom-standards.org/", "Requisite: ASCOM 2008", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Log.log(logFile, ex.Message);
                    }
                    break;
                case eDriverType.da1:
                    scope = new DA1();
                    // An empty port lets the driver pick one. The port actually used is copied
                    // back for the next Connect.
                    if (port != "")
                    {
                        scope.Connect(port);
                    }
                    else
                    {
                        scope.Connect();
                    }
                    if (scope.IsConnected) port = ((DA1)scope).Port;
                    break;
                case eDriverType.lx200:
                    scope = new LX200();
                    if (port != "")
                    {
                        scope.Connect(port);
                    }
                    else
                    {
                        scope.Connect();
                    }
                    if (scope.IsConnected) port = ((LX200)scope).Port;
                    break;
                case eDriverType.Gemini:
                    // Gemini receives the site before it connects.
                    scope = new Gemini();
                    ((Gemini)scope).Site = this.site;
                    if (port != "")
                    {
                        scope.Connect(port);
                    }
                    else
                    {
                        scope.Connect();
                    }
                    if (scope.IsConnected) port = ((Gemini)scope).Port;
                    break;
            }
            // Every driver path ends here. Only a connected driver receives the target.
            if (!this.IsConnected)
            {
                Disconnect();
                return;
            }

            //Envio los objetos objetivo
            scope.Target = this.target;
        }

        /// <summary>
        /// Desconecta del telescopio
        /// </summary>
        public void Disconnect()
        {
            if (scope != null)
            {
                try
                {
                    scope.Disconnect();
                }
                catch
                {
                }
                scope = null;
            }
        }

        /// <summary>
        /// Dialogo de configuracion del driver
        /// </summary>
        /// <returns>Resultado de la seleccion del usuario del driver</returns>
        public DialogResult Configure()
        {
            DialogResult ret = DialogResult.Cancel;

            // Configuration needs a connected driver; otherwise the result is Cancel.
            if (IsConnected)
            {
                ret = scope.Configure();
                if (ret == DialogResult.OK)
                {
                    // After OK, the id or port is read again so the next Connect reuses the new
                    // choice.
                    switch (driver)
                    {
                        case RENLALIO.Telescope.Interfaces.eDriverType.ascom:
                        case RENLALIO.Telescope.Interfaces.eDriverType.StarBook:
                            if (scope.IsConnected)
                            {
                                this.driverID = scope.Description;
                            }
                            break;
                        case RENLALIO.Telescope.Interfaces.eDriverType.da1:
                            if (scope.IsConnected) port = ((DA1)scope).Port;
                            break;
                        case RENLALIO.Telescope.Interfaces.eDriverType.lx200:
                            if (scope.IsConnected) port = ((LX200)scope).Port;
                            break;
                        case RENLALIO.Telescope.Interfaces.eDriverType.Gemini:
                            if (scope.IsConnected) port = ((Gemini)scope).Port;
                            break;
                        default:
                            break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Solicita que el telescopio comience a guiar por camara ST4
        /// </summary>
        public void StartGuider()
        {
        }

        /// <summary>
        /// Solicita que el telescopio detenga la guia por camara ST4
        /// </summary>
        public void StopGuider()
        {
        }

        /// <summary>
        /// Solicita que el telescopio rectifique en la  direccion solicitada un tiempo determinado (en milisegundos)
        /// </summary>
        /// <param name="Direction">Direccion de la rectificacion</param>
        /// <param name="duration">Duracion de la rectificacion en milisegundos</param>
        public void PulseGuide(ePulseDir direction, int duration)
        {
            if (IsConnected)
            {
                scope.PulseGuide(direction, duration);
            }
        }

        /// <summary>
        /// Solicita que el telescopio rectifique en la  direccion solicitada un tiempo determinado (en milisegundos)
        /// </summary>
        /// <param name="direction">Direccion de la rectificacion</param>
        /// <param name="durationAR">Duracion de la rectificacion en AR</param>
        /// <param name="durationDC">Duracion de la rectificacion en DC</param>
        public void PulseGuide(ePulseDir direction, int durationAR, int durationDC)
        {
            if (IsConnected)
            {
                scope.PulseGuide(direction, durationAR, durationDC);
            }
        }

        /// <summary>
        /// Rectifica la posicion en la direccion solicitada (Direction)
        /// </summary>
        /// <param name="direction">Direccion</param>
        public void Move(ePulseDir direction)
        {
            if (IsConnected)
            {
                scope.Move(direction);
            }
        }

        /// <summary>
        /// Detiene el rectificado en todas las direcciones
        /// </summary>
        public void ReleaseMove()
        {
            if (IsConnected)
            {
                scope.ReleaseMove();
            }
        }

        /// <summary>
        /// Establece la velocidad de correcciones
        /// </summary>
        /// <param name="rate">Velocidad de la telescopio (sobre sideral)</param>
        public void SetGuideRates(RENLALIO.Telescope.Interfaces.eMoveRate rate)
        {
            if (IsConnected) scope.SetGuideRates(rate);
        }

        /// <summary>
        /// Sincroniza el telescopio
        /// </summary>
        /// <param name="RA">Ascensión Recta</param>
        /// <param name="DC">Declinación</param>
        /// <returns>true si la sincronización es exitosa</returns>
        public bool Sync(double RA, double DC)
        {
            bool ret = false;
            if (IsConnected)
            {
                ValsaRio.Astro.EquatorialCoords ec = new RENLALIO.ValsaRio.Astro.EquatorialCoords(RA, DC);
                double ang = 0.0, alt = 0.0;
                ec.Observatory = target.Observatory;
                // Altitude at the target's observatory decides the sync. At zero or below, the
                // sync is refused, logged and returns false.
                ec.GetHorizontalCoord(ref ang, ref alt);
                if (alt > 0)
                {
                    target.RightAscension = RA;
                    target.Declination = DC;

                    // With the model on, the mount itself is not synced. Its reported position and
                    // the requested target are given to the model as one sample. True is still
                    // returned if the position query fails and no sample is added.
                    if (usePointingModel)
                    {
                        double starRA = 0.0, starDec = 0.0, starAlt = 0.0, starAz = 0.0, starST = 0.0;
                        DateTime starUT = new DateTime();
                        if (scope.GetScopeInfo(ref starRA, ref starDec, ref starUT, ref starST, ref starAlt, ref starAz))
                        {
                            RENLALIO.ValsaRio.Astro.EquatorialCoords sep = new RENLALIO.ValsaRio.Astro.EquatorialCoords(starRA, starDec);
                            this.pointingModel.Sync(sep, target, DateTime.Now);
                        }
                    }
                    else scope.Sync(RA, DC);
                    ret = true;
                }
                else
                {
                    string s = "Couldn't Sync, Object below horizon:";
                    s += "\r\n\tLat " + ValsaRio.Astro.Grades.ToString(target.Observatory.ObsLatitude);
                    s += "\r\n\tLon " + ValsaRio.Astro.Grades.ToString(target.Observatory.ObsLongitude);
                    s += "\r\n\tR.A. " + ValsaRio.Astro.Hours.ToString(RA);
                    s += "\r\n\tDec " + ValsaRio.Astro.Grades.ToString(DC);
                    Log.log(logFile, s);
                }
            }
            return ret;
        }

        /// <summary>
        /// Sincroniza el telescopio
        /// </summary>
        /// <returns>true si la sincronización es exitosa</returns>
        public bool Sync()
        {
            return Sync(target.RightAscension, target.Declination);
        }

        /// <summary>
        /// Desplaza el telescopio a las coordenadas indicadas por el objeto objetivo actual
        /// </summary>
        /// <returns>true si el telescopio se desplazó exitosamente</returns>
        public bool  GoTo()
        {
            return GoTo(target.RightAscension, target.Declination);
        }

        /// <summary>
        /// Desplaza el telescopio a las coordenadas indicadas
        /// </summary>
        /// <param name="RA">Ascensión Recta</param>
        /// <param name="DC">Declinación</param>
        /// <returns>true si el telescopio se desplazó exitosamente</returns>
        public bool  GoTo(double RA, double DC)
        {
            bool ret = false;
            // The requested coordinates are kept for Target, because RA and DC may be replaced by
            // corrected values below.
            double old_ra = RA, old_dec = DC;
            if (IsConnected)
            {
                
                
                ValsaRio.Astro.EquatorialCoords ec;
                if (usePointingModel)
                {
                    ec = new RENLALIO.ValsaRio.Astro.EquatorialCoords(RA, DC);
                    ec.Observatory = target.Observatory;
                    pointingModel.CorrectCoordinates(ec, DateTime.Now);
                    RA = ec.RightAscension;
                    DC = ec.Declination;
                }

                // The horizon test uses the coordinates actually sent to the mount, which are the
                // corrected ones when the model is on.
                ec = new ValsaRio.Astro.EquatorialCoords(RA, DC);
                ec.Observatory = target.Observatory;
                double ang = 0.0, alt = 0.0;
                ec.GetHorizontalCoord(ref ang, ref alt);
                if (alt > 0)
                {
                    // True means the altitude test passed and the slew was sent. The driver's GoTo
                    // result is not examined.
                    scope.GoTo(RA, DC);
                    // Target keeps the requested position, not the corrected one, so Sync() and
                    // GoTo() without arguments start from uncorrected coordinates. It is set after
                    // the driver's GoTo, which writes the coordinates it was sent into the same
                    // target.
                    target.RightAscension = old_ra;
                    target.Declination = old_dec;
                    ret = true;
                }
                else
                {
                    string s = "Couldn't slew, Object below horizon:";
                    s += "\r\n\tLat " + ValsaRio.Astro.Grades.ToString(target.Observatory.ObsLatitude);
                    s += "\r\n\tLon " + ValsaRio.Astro.Grades.ToString(target.Observatory.ObsLongitude);
                    // When the model is on, the logged RA and Dec are the corrected values.
                    s += "\r\n\tR.A. " + ValsaRio.Astro.Hours.ToString(RA);
                    s += "\r\n\tDec " + ValsaRio.Astro.Grades.ToString(DC);
                    Log.log(logFile, s);
                }
            }
            return ret;
        }

        /// <summary>
        /// Aborta el desplazamiento del telescopio
        /// </summary>
        public void AbortSlew()
        {
            if (IsConnected) scope.AbortSlew();
        }

        /// <summary>
        /// Posición del telescopio
        /// </summary>
        /// <param name="AR">Ascensión Recta</param>
        /// <param name="Dec">Declinación</param>
        /// <param name="UT">Tiempo Universal</param>
        /// <param name="ST">Tiempo Sidéreo</param>
        /// <param name="Altitude">Altura</param>
        /// <param name="Azimut">Acimut</param>
        /// <returns>true si la consulta fué exitosa</returns>
        public bool GetScopeInfo(ref double AR, ref double Dec, ref DateTime UT
            , ref double ST, ref double Altitude, ref double Azimut)
        {
            // Returns false without touching the ref arguments when disconnected.
            if (!IsConnected) return false;
            return scope.GetScopeInfo(ref AR, ref Dec, ref UT, ref ST, ref Altitude, ref Azimut);
        }
        #endregion
    }
}
