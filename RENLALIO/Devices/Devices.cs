using System;
using System.Collections;
using RENLALIO.Camera;
using RENLALIO.Telescope;
using RENLALIO.Telescope.Interfaces;

namespace RENLALIO.Devices
{
    /// <summary>
    /// One entry of Devices.GuiderList: the id the options store and the text the lists show.
    /// </summary>
    public class guiderinfo
    {
        public string id;
        public string Description;

        public guiderinfo(string id, string description)
        {
            this.id = id;
            this.Description = description;
        }
    }

    /// <summary>
    /// Registry of the cameras, guide ports and mount the program uses. A camera opened both as
    /// image source and as guider is one Camera object, so its pulses move the star it shows.
    /// </summary>
    public class Devices : IDisposable
    {
        private ArrayList cameraList;
        private SortedList guiderList = new SortedList();
        private Hashtable cameras = new Hashtable();
        private Hashtable cameraUsers = new Hashtable();
        private Hashtable guiders = new Hashtable();
        private Scope scope;

        public Devices()
        {
            cameraList = new RENLALIO.Camera.Camera().GetDeviceList();
            // The window selects a guider by setting its list's text to the id, so each entry
            // shows its id.
            AddGuider("none");
            AddGuider("GPINT-PT");
            AddGuider("GPUSB");
            AddGuider("PierroST4USB");
            AddGuider("ASCOM");
            foreach (object[] cam in cameraList)
                if ((bool)cam[3])
                    AddGuider((string)cam[1]);
        }

        private void AddGuider(string id)
        {
            guiderList.Add(guiderList.Count, new guiderinfo(id, id));
        }

        /// <summary>
        /// The cameras found, as Camera.GetDeviceList gives them: {driver, description, index, can guide}.
        /// </summary>
        public ArrayList CameraList
        {
            get { return cameraList; }
        }

        public SortedList GuiderList
        {
            get { return guiderList; }
        }

        private RENLALIO.Camera.Camera OpenCamera(string id)
        {
            RENLALIO.Camera.Camera cam = (RENLALIO.Camera.Camera)cameras[id];
            if (cam == null)
            {
                foreach (object[] info in cameraList)
                {
                    if ((string)info[1] != id) continue;
                    cam = new RENLALIO.Camera.Camera();
                    cam.Connect(info);
                    cameras[id] = cam;
                    break;
                }
                if (cam == null) return null;
            }
            cameraUsers[id] = (cameraUsers[id] == null ? 0 : (int)cameraUsers[id]) + 1;
            return cam;
        }

        private void CloseCamera(string id)
        {
            if (cameraUsers[id] == null) return;
            int users = (int)cameraUsers[id] - 1;
            cameraUsers[id] = users;
            if (users > 0) return;
            ((RENLALIO.Camera.Camera)cameras[id]).Disconnect();
            cameras.Remove(id);
            cameraUsers.Remove(id);
        }

        public DevStatus GetCamera(string id, ref RENLALIO.Camera.Camera cam)
        {
            cam = OpenCamera(id);
            if (cam == null) return DevStatus.CameraNotFound;
            return cam.IsConnected ? DevStatus.Ok : DevStatus.CameraDoNotRespond;
        }

        public void FreeCamera(string id)
        {
            CloseCamera(id);
        }

        /// <summary>
        /// Opens the guider named by id. The parallel port guider takes its port from port, and
        /// gives back the port it uses when none is given.
        /// </summary>
        public DevStatus GetGuider(ref string id, ref string port, ref GuiderInterface guider)
        {
            guider = null;
            switch (id)
            {
                case "GPINT-PT":
                    ParallelST4 st4 = new ParallelST4();
                    if (string.IsNullOrEmpty(port)) port = "LP1";
                    else st4.SetPort(port);
                    guider = st4;
                    break;
                case "GPUSB":
                    guider = new GPUSB();
                    break;
                case "PierroST4USB":
                    guider = new PierroUSBGuider();
                    break;
                case "ASCOM":
                    if (scope == null || !scope.IsConnected) return DevStatus.ScopeNotFound;
                    guider = scope;
                    break;
                default:
                    guider = OpenCamera(id);
                    if (guider == null) return DevStatus.GuiderNotFound;
                    break;
            }
            if (!guider.IsConnected) guider.Connect();
            if (!guider.IsConnected)
            {
                FreeGuider(id, guider);
                guider = null;
                return DevStatus.GuiderDoNotRespond;
            }
            guiders[id] = guider;
            return DevStatus.Ok;
        }

        public void FreeGuider(string id)
        {
            FreeGuider(id, (GuiderInterface)guiders[id]);
            guiders.Remove(id);
        }

        private void FreeGuider(string id, GuiderInterface guider)
        {
            if (guider == null || guider == scope) return;
            if (guider is RENLALIO.Camera.Camera) CloseCamera(id);
            else guider.Disconnect();
        }

        /// <summary>
        /// Connects the mount named by driver (LX200, DA1, Gemini, StarBook, or ASCOM. followed by
        /// the ASCOM id) on port, and gives back the port the driver used.
        /// </summary>
        public DevStatus GetScope(ref string driver, ref string port, ref Scope newscope)
        {
            if (newscope == null) newscope = new Scope();
            if (driver.StartsWith("ASCOM."))
            {
                newscope.Driver = eDriverType.ascom;
                newscope.Description = driver;
            }
            else if (driver == "StarBook") newscope.Driver = eDriverType.StarBook;
            else if (driver == "LX200") newscope.Driver = eDriverType.lx200;
            else if (driver == "DA1") newscope.Driver = eDriverType.da1;
            else if (driver == "Gemini") newscope.Driver = eDriverType.Gemini;
            else return DevStatus.ScopeNotFound;
            newscope.Port = port ?? "";
            newscope.Connect();
            scope = newscope;
            if (!newscope.IsConnected) return DevStatus.ScopeDoNotRespond;
            port = newscope.Port;
            return DevStatus.Ok;
        }

        public void FreeScope(string driver)
        {
            if (scope != null) scope.Disconnect();
        }

        public void Dispose()
        {
            foreach (GuiderInterface g in guiders.Values)
                if (!(g is RENLALIO.Camera.Camera) && g != scope) g.Disconnect();
            guiders.Clear();
            foreach (RENLALIO.Camera.Camera c in cameras.Values) c.Disconnect();
            cameras.Clear();
            cameraUsers.Clear();
            if (scope != null) scope.Disconnect();
        }
    }
}
