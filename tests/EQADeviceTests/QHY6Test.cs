/*
 * Hardware test that connects to the first available camera, asserts the connection, then sends
 * forty guide moves with the default duration of 1000, cycling north, south, east and west, before
 * disconnecting.
 */
using MelriTo;
using NUnit.Framework;
using RENLALIO.Camera.Drivers;
using RENLALIO.Telescope.Interfaces;

namespace EQADeviceTests
{
    class QHY6Test
    {
        [Test]
        public void PulseTest()
        {
            var cam = new QHY6Cam();
            cam.Connect();

            Assert.True(cam.IsConnected);

            for(int i = 0; i < 10; i++)
            {
                cam.Move(ePulseDir.North);
                cam.Move(ePulseDir.South);
                cam.Move(ePulseDir.East);
                cam.Move(ePulseDir.West);
            }

            cam.Disconnect();
        }
    }
}
