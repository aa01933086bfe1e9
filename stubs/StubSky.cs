// Stand-in helper linked into the managed camera stand-ins (ASCOM, INovaSDK, SDK2, Meade, DShowNET):
// they see the one simulated star of the native stand-ins (stubs/native, libstubsky.so), so a pulse
// from any camera, mount or guide port moves the star every camera renders.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static class StubSky
{
    [DllImport("stubsky")] private static extern void sky_guide(IntPtr lib, int axis, int dir, int ms);
    [DllImport("stubsky")] private static extern void sky_render(ushort[] buf, int bytes, int sw, int sh, int x, int y, int w, int h);

    // libstubsky keeps the library name pointer for its log, so each name lives for the process.
    private static readonly Dictionary<string, IntPtr> names = new Dictionary<string, IntPtr>();

    private static IntPtr Name(string lib)
    {
        lock (names)
        {
            IntPtr p;
            if (!names.TryGetValue(lib, out p)) names[lib] = p = Marshal.StringToHGlobalAnsi(lib);
            return p;
        }
    }

    /// <summary>Guide motion: dir 'N', 'S', 'E' or 'W'; ms &lt; 0 runs until the next call on that axis.</summary>
    public static void Guide(string lib, char dir, int ms)
    {
        sky_guide(Name(lib), dir == 'N' || dir == 'S' ? 1 : 0, dir == 'W' || dir == 'S' ? 1 : -1, ms);
    }

    /// <summary>Stops the RA (axis 0) or Dec (axis 1) motion.</summary>
    public static void Stop(string lib, int axis)
    {
        sky_guide(Name(lib), axis, 0, 0);
    }

    /// <summary>A w x h frame of 16-bit pixels, row by row from the top.</summary>
    public static ushort[] Frame(int w, int h)
    {
        ushort[] buf = new ushort[w * h];
        sky_render(buf, 2, w, h, 0, 0, w, h);
        return buf;
    }
}
