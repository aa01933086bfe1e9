/*
 * Declares an event delegate that receives only the sender.
 */
namespace RENLALIO.Camera.Drivers
{
    public delegate void OnImageReady(object sender);
}
