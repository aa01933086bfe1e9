/*
 * Binds Out32 and Inp32 from the native inpout32.dll to write a value to, and read a short from,
 * an I/O port address.
 */
using System.Runtime.InteropServices;

namespace RENLALIO.Telescope
{
    public static class parallelPort
    {
        [DllImport("inpout32.dll", EntryPoint = "Out32")]
        public static extern void pOutput(int adress, int value);

        [DllImport("inpout32.dll", EntryPoint = "Inp32")]
        public static extern short pInput(int adress);       
    }
}
