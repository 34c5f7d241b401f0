/*
 * Lists display resolutions as "width×height" strings. GetScreenModes asks EnumDisplaySettings for
 * mode numbers 0, 1, 2 and so on until the call fails, and formats each returned DEVMODE. Distinct
 * then builds the result: first a recommended size worked out from the primary screen, then the
 * listed modes from the end backwards, with adjacent repeats dropped.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AlleTo.dal
{
    internal class ScreeModes
    {
        /// <summary>
        /// The int 0 is passed as a null device name, which asks for the current display device.
        /// Mode numbers from 0 upward fill the struct with one mode each, and the call returns
        /// false past the last mode.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool EnumDisplaySettings(
            int lpszDeviceName, // display device
            int iModeNum, // graphics mode
            ref DEVMODE lpDevMode); // graphics mode settings

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int ChangeDisplaySettings(
            [In] ref DEVMODE lpDevMode, // graphics mode
            int dwFlags);

        /// <summary>
        /// Sequential layout keeps the field order of the native DEVMODE. With the Auto charset,
        /// the fixed-length name strings are marshalled to match the function variant that is
        /// called.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct DEVMODE
        {
            public const int DM_BITSPERPEL = 0x00040000; // dmBitsPerPels
            public const int DM_PELSWIDTH = 0x00080000; // dmPelsWidth
            public const int DM_PELSHEIGHT = 0x00100000; // dmPelsHeight
            public const int DM_DISPLAYFREQUENCY = 0x00400000; // dmDisplayFrequency

            private const int CCHDEVICENAME = 32;
            private const int CCHFORMNAME = 32;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHDEVICENAME)]
            public string dmDeviceName;

            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public int dmPositionX;
            public int dmPositionY;
            public DMDO dmDisplayOrientation;
            public int dmDisplayFixedOutput;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHFORMNAME)]
            public string dmFormName;

            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;
            public int dmPanningWidth;
            public int dmPanningHeight;

            public override string ToString()
            {
                // The width is right-aligned in 4 characters and the height left-aligned in 4. So
                // 800×600 gives " 800×600 " and 1920×1080 gives "1920×1080".
                return $"{dmPelsWidth,4}×{dmPelsHeight,-4}";
            }
        }

        private enum DMDO
        {
            DEFAULT = 0,
            D90 = 1,
            D180 = 2,
            D270 = 3
        }

        public List<string> GetScreenModes()
        {
            var modes = new List<string>();
            var devMode = new DEVMODE();
            // dmSize must hold the struct size before the first call; the same struct is reused
            // for every mode.
            devMode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));

            var iModeNum = 0;
            while (EnumDisplaySettings(0, iModeNum, ref devMode))
            {
                modes.Add(devMode.ToString());
                iModeNum++;
            }
            return Distinct(modes);
        }

        /// <summary>
        /// 去重处理
        /// </summary>
        /// <param name="strList"></param>
        /// <returns></returns>
        private List<string> Distinct(List<string> strList)
        {
            // The recommended size is 70% of the primary screen when it is at least 1440 wide,
            // otherwise 80%. A 1920×1080 screen gives 1344×756; a 1366×768 screen gives 1093×614
            // after rounding.
            var sw = Screen.PrimaryScreen.Bounds.Width;
            var sh = Screen.PrimaryScreen.Bounds.Height;
            int w = 0, h = 0;
            if (sw >= 1440)
            {
                w = System.Convert.ToInt32(sw * 0.7);
                h = System.Convert.ToInt32(sh * 0.7);
            }
            else
            {
                w = System.Convert.ToInt32(sw * 0.8);
                h = System.Convert.ToInt32(sh * 0.8);
            }

            var str = w+"×"+h+"(推荐)";
            var retData = new List<string>();
            retData.Add(str);
            // Walks from the last index down to 5 and adds an entry only when it differs from the
            // one before it, so each run of equal strings adds one item. Entries at indexes 0 to 4
            // are never added, and the result lists modes in reverse enumeration order.
            for (var i = strList.Count - 1; i > 4; i--)
            {
                if (strList[i] != strList[i - 1])
                {
                    retData.Add(strList[i]);
                }
            }
            return retData;
        }
    }
}
