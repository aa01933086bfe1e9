namespace RENLALIO.Devices
{
    /// <summary>
    /// Codes come in groups of three per device kind: camera 1-3, scope 4-6, guider 7-9.
    /// </summary>
    public enum DevStatus
    {
        Ok = 0,                     //No problem
        CameraIsInUse = 1,          //Camera not availabe, is in use
        CameraNotFound = 2,         //Camera not found
        CameraDoNotRespond = 3,     //CameraDriver don't response
        ScopeIsInUse = 4,           //Scope not availabe, is in use
        ScopeNotFound = 5,          //Scope not found
        ScopeDoNotRespond = 6,      //Scope don't response
        GuiderIsInUse = 7,          //Guider not availabe, is in use
        GuiderNotFound = 8,         //Guider not found
        GuiderDoNotRespond = 9      //Guider don't response
    }
    public enum devtype
    {
        camera = 0,
        scope = 1,
        guider = 2
    }
}
