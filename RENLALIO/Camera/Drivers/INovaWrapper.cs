/*
 * Loads the camera SDK assembly at run time by its full name, creates one instance of its camera
 * class through reflection, and forwards each public method call to the method of the same name on
 * that instance. Only the constructor loads anything. It also copies three public constant limits
 * from the SDK type into public fields, and sets Loaded to record whether loading succeeded. Each
 * forwarding method goes through Invoke, which returns null without calling when Loaded is false
 * or when the lookup or call throws. RawData is the exception: it reads a field through Property.
 * Dispose drops the type and instance references and clears Loaded, so later calls return null.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace RENLALIO.Camera.Drivers
{
    /// <summary>
    /// Proxy to I-NovaSDK in order to use it without having hard compile dependency on the library.
    /// This is necessary because the library is only installed on computers with a I-nova camera
    /// </summary>
    public class INovaWrapper : IDisposable
    {
        /// <summary>
        /// Full display name handed to Assembly.Load, so only an assembly matching the name,
        /// version, culture and key token is accepted.
        /// </summary>
        private const string assemblyRef = "I-NovaSDK, Version=1.2.0.0, Culture=neutral, PublicKeyToken=5f571db83fcccd6e";
        private const string cameraRef = "INovaSDK.INovaCamera";

        /// <summary>
        /// SDK camera type; null after Dispose.
        /// </summary>
        private Type inova;
        /// <summary>
        /// The single SDK camera instance that every forwarded call and field read runs against.
        /// </summary>
        private object camera;
        /// <summary>
        /// Limits copied from the SDK's public constants in the constructor; each stays 0 when
        /// loading fails or the SDK declares no constant of that name.
        /// </summary>
        public int MAX_GAIN;
        public int MAX_BLACKLEVEL;
        public double MAX_EXPOSURE;

        /// <summary>
        /// True only after the assembly, the type and the instance were all obtained; Invoke and
        /// Property check it before touching the SDK.
        /// </summary>
        public bool Loaded { get; set; }

        public Array RawData
        {
            get
            {
                // Reads a public instance field named RawData rather than calling a method; null
                // when not loaded.
                return (Array)Property("RawData");
            }
        }

        public INovaWrapper()
        {
            try
            {
                Assembly nova = Assembly.Load(assemblyRef);
                inova = nova.GetType(cameraRef);
                // Requires a public parameterless constructor on the SDK type; any exception in
                // this block, including a missing assembly, lands in the catch and leaves Loaded
                // false.
                camera = Activator.CreateInstance(inova);              

                // FlattenHierarchy also returns public static fields declared on base classes of
                // the SDK type.
                FieldInfo[] fields = inova.GetFields(BindingFlags.Static | BindingFlags.FlattenHierarchy | BindingFlags.Public);
                foreach (FieldInfo fieldInfo in fields)
                {
                    // Literal and not init-only selects const fields; static readonly fields are
                    // skipped.
                    if (fieldInfo.IsLiteral && !fieldInfo.IsInitOnly)
                    {                        
                        switch(fieldInfo.Name)
                        {
                            case "MAX_GAIN":
                                // GetValue(null) because the field is static; the unboxing cast
                                // needs the constant to be exactly int here (double for
                                // MAX_EXPOSURE), otherwise the exception ends construction with
                                // Loaded false.
                                MAX_GAIN = (int)(fieldInfo.GetValue(null));
                            break;
                            case "MAX_BLACKLEVEL":
                                MAX_BLACKLEVEL = (int)(fieldInfo.GetValue(null));  
                            break;
                            case "MAX_EXPOSURE":
                                MAX_EXPOSURE = (double)(fieldInfo.GetValue(null));  
                            break;
                        }
                    }
                }

                Loaded = true;
            }
            catch
            {
                Loaded = false;
            }
        }

        ~INovaWrapper()
        {
            // The finalizer only clears references; no SDK method such as CloseCamera is called
            // from here.
            Dispose();
        }

        public void Dispose()
        {
            // Clearing Loaded makes every later forwarded call return null without touching the
            // SDK.
            inova = null;
            camera = null;
            Loaded = false;
        }

        

        public void CancelLongExpTime()
        {
            // A null argument array is how MethodInfo.Invoke calls a method that takes no
            // parameters.
            Invoke("CancelLongExpTime", null);
        }

        public void CloseCamera()
        {
            Invoke("CloseCamera", null);
        }

        public void CloseVideo()
        {
            Invoke("CloseVideo", null);
        }

        public INovaSDK.ENUM_DATA_WIDTH GetDataWide()
        {
            // Unboxes the SDK's return value back to its enum type.
            return (INovaSDK.ENUM_DATA_WIDTH) Invoke("GetDataWide", null);
        }

        public INovaSDK.ENUM_FRAME_SPEED GetFrameSpeed()
        {
            return (INovaSDK.ENUM_FRAME_SPEED) Invoke("GetFrameSpeed", null);
        }

        public int GetImageHeight()
        {
            return (int) Invoke("GetImageHeight", null);
        }

        public int GetImageWidth()
        {
            return (int) Invoke("GetImageWidth", null);
        }        

        public string GetName()
        {
            return (string) Invoke("GetName", null);
        }

        public double GetPixelSizeX()
        {
            return (double) Invoke("GetPixelSizeX", null);
        }

        public double GetPixelSizeY()
        {
            return (double) Invoke("GetPixelSizeY", null);
        }

        public bool GrabFrame()
        {
            return (bool) Invoke("GrabFrame", null);
        }

        public bool HasST4()
        {
            return (bool) Invoke("HasST4", null);
        }

        
        public bool HasColorSensor()
        {
            return (bool) Invoke("HasColorSensor", null);
        }

        public bool InitCamera(INovaSDK.ENUM_RESOLUTION resolution)
        {
            // Arguments are boxed into an object array in parameter order; the target method is
            // located by name only.
            return (bool) Invoke("InitCamera", new object[]{resolution});
        }

        public void InitST4()
        {
            Invoke("InitST4", null);
        }

        public int MaxCamera()
        {
            return (int) Invoke("MaxCamera", null);
        }

        public string OpenCamera(int id)
        {
            return (string) Invoke("OpenCamera", new object[]{id});
        }

        public void OpenVideo()
        {
            Invoke("OpenVideo", null);
        }

        public INovaSDK.ENUM_SENDOR_ID SensorID()
        {
            return (INovaSDK.ENUM_SENDOR_ID) Invoke("SensorID", null);
        }

        public void SetAnalogGain(int gain)
        {
            Invoke("SetAnalogGain", new object[]{gain});
        }

        public void SetBlackLevel(int blackLevel)
        {
            Invoke("SetBlackLevel", new object[]{blackLevel});
        }

        public void SetExpTime(double milliseconds)
        {
            Invoke("SetExpTime", new object[]{milliseconds});
        }

        public void SetFrameSpeed(INovaSDK.ENUM_FRAME_SPEED speed)
        {
            Invoke("SetFrameSpeed", new object[]{speed});
        }

        public void SendST4(INovaSDK.ENUM_DIRECTION direction)
        {
            Invoke("SendST4", new object[]{direction});
        }

        private object Invoke(string method, object[] args)
        {
            if (!Loaded)
                return null;
            try
            {
                // GetMethod with only a name finds a public method; if the SDK has several
                // overloads of that name it throws, and that is swallowed like any other failure.
                MethodInfo methodInfo = inova.GetMethod(method);
                // An exception thrown inside the SDK method arrives wrapped in
                // TargetInvocationException and is swallowed, so the caller receives null.
                return methodInfo.Invoke(camera, args);
            }
            catch
            { }
            return null;
        }

        private object Property(string property)
        {
            if (!Loaded)
                return null;
            // Unlike Invoke, an exception here is not caught and reaches the caller.
            return inova.InvokeMember(property, BindingFlags.GetField | BindingFlags.Public | BindingFlags.Instance, null, camera, null);
        }
    }
}
