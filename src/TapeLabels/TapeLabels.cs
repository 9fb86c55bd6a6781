/*
 * Program is the Windows Forms entry point and the home of static application details. Most of
 * those details are read from the running executable's path and version resource, and the paths
 * are built from that same location. Main sets up rendering, creates Form1, keeps it in a static
 * field and runs the message loop on it. The class also holds public static key strings and
 * license state that any code can read or change.
 */
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace TapeLabels
{
    /// <summary>
    /// Represent the display options of a TapeLabel.
    /// </summary>
    public class ListViewLabel
    {
        /// <summary>Set the Colorscheme.</summary>
        public Settings Colorscheme;

        /// <summary>Set the Alignment.</summary>
        public string Alignment;

        /// <summary>Set the AntiAliasing.</summary>
        public bool Antialiasing;

        /// <summary>Set the Border.</summary>
        public bool Border;

        /// <summary>Set the Checksum.</summary>
        public bool Checksum;
    }

    static class Program
    {
        /// <summary>
        /// Set in Main just before the message loop starts, so it is null until then.
        /// </summary>
        public static Form1 form1;

        public static string RawVersion
        {
            get
            {
                // Reads the ProductVersion text from the executable's version resource, exactly as
                // stored there.
                return FileVersionInfo.GetVersionInfo(ExeFileName).ProductVersion;
            }
        }

        /// <summary>
        /// Provides Application version information.
        /// </summary>
        public static string Version
        {
            get
            {
                // Adds a "Version " prefix to RawVersion for display.
                return "Version " + RawVersion;
            }
        }

        /// <summary>
        /// Provides Application product name.
        /// </summary>
        public static string Name
        {
            get
            {
                return Application.ProductName;
            }
        }

        public static string UpdateName
        {
            get
            {
                // Keeps only ASCII letters, so a product name "Tape Labels 2" becomes
                // "TapeLabels".
                return Regex.Replace(Application.ProductName, "[^A-Za-z]", string.Empty);
            }
        }

        public static string Copyright
        {
            get
            {
                // Taken from the same version resource as RawVersion.
                return FileVersionInfo.GetVersionInfo(ExeFileName).LegalCopyright;
            }
        }

        public static string Website
        {
            get
            {
                // Returns the public website field, so assigning that field changes this value.
                return website;
            }
        }

      
        public static string ExeFileName
        {
            get
            {
                // Full path of the assembly that contains this code; ExePathName and
                // LicenseFileName both build on it.
                return Assembly.GetExecutingAssembly().Location;
            }
        }

        public static string ExePathName
        {
            get
            {
                // Trimming before appending leaves exactly one trailing backslash, so "C:\"
                // becomes "C:" and then "C:\" again rather than "C:\\".
                return Path.GetDirectoryName(ExeFileName).TrimEnd('\\') + @"\";
            }
        }

      
        public static string LicenseFileName
        {
            get
            {
                // Swaps the extension text for ".lic", so "C:\Apps\TapeLabels.exe" gives
                // "C:\Apps\TapeLabels.lic".
                return ExeFileName.Replace(Path.GetExtension(ExeFileName), ".lic");
            }
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for COM-based features such as the
        /// clipboard and drag and drop.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, or Windows Forms throws
            // InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);
            form1 = new Form1();
            // Blocks until form1 closes, which ends the application.
            Application.Run(form1);
        }


        /// <summary>
        /// Base64 text kept as a plain public static string.
        /// </summary>
        public static string pk = "PERTQUtleVZhbHVlPjxQPjFFTytmTnFGZzd3VnJma1B1M3ZZaVoxMmdmTHBFNDEraG1zMW82cFRRdnJYZ0xoSDZxQU9zeDR0ZWY4RnJZQTdEbjJNTkx5NGlVa1VuSzc0Vkk4ZWNLNlYvc24ydEppbzdDZVJXd3lQQ1htNmhUVkdnTUMrT2pINGNVK0lBUElIdmppVUNUbzZ4WmNLZ2tPU2x2R1VmOU5zc1Z3Q2FWSUwyb1UvRVE3NlJVYz08L1A+PFE+aHdEeWc4dVJGaGVMUjB4QW9meVBqK3FzNm1NPTwvUT48Rz52b3AyanF4QWQvb0pLMndqbzMwaFVHUDhxcGFxZTZJQUdNd0lDdFVVY0hOMlY3TEQ2S2ZkbXZWcXVOUEhDZSs1d2pscTNmcU5xQlhQTmZMeVZiMFVab0MxTFl2VTc0eWwrSG1YMFJlcWFnN2c3TStzc0hKQTd6aExNZUUrdkpaSVpyQjBUb1p3VFdBVXRHdzN3ejlkaVkvTjBsQ2ZmY3pQeGpUbC9MdnJtUjg9PC9HPjxZPmpRaC85b21rcCtYVXFXeDFXaTY5dC9DY3FFaHhSbUpveE9LK1kyTE5HYVpLZkwzRkFMeFZZd3R2dTg0bXlBazhhcUN4bFJsVkxCL3ZRT3BMK2FmU1RaYnFCcUE1UGw4VzgzbHU5R0NCRTljSFNsdWpMdnBvQWFmNThIaUc0MGZUKzY4d1hSUVAwcmlzYitBUEJMQ294Vm4wQm9Qbm8xV2hiNEF1TG1nTVM0UT08L1k+PEo+QUFBQUFaS0JibFhkdURDcVFpSEhNQnNheHZWVjQxeWRFOUdXMHhFUExyNndXWU1UQmhXR0FpRjlFdFJQTXZQc1dDYzFKVXFUM1EzU3ZpbjRCTnl2cnE5TGlESWZyWUFyZFNhWlRvN2xnWWR1SUdNM2VsNnkzRkh0cjZRaGtuSTJHRXIyaWxHbkdqK1BXR0d0UzRSMWdnPT08L0o+PFNlZWQ+dXcxYUlDT2dFUVErdGptdVBadzdGbnc2cE9zPTwvU2VlZD48UGdlbkNvdW50ZXI+QVJjPTwvUGdlbkNvdW50ZXI+PC9EU0FLZXlWYWx1ZT4=";
        public static string sigpk = "MIICCgKCAgEAxMugV9IR4r6LnzPVG/xdDGvZcL2IbJ2R3JztKpd2RIi+xZvufkNDE3O3YBEXZMBoh04cz5Fwg06LBkg2kORb1IiFsXZud0/J2wZmDMHYLTL4ZsRpeDyUDZyd7CWhd4CU01t6989p4AxcLHW3Q/M3jvy0KR0+wVPHX7S5Lba2Ec9qjp993bZtHC1dzQ3gPRHDqNF/qBF5r4I8fkjmEv7+9rJvOFkrrrYnTJxls7YH9c8WGmM3kpxt1x7lnf1Tn6I5NgZefSQy3TXOeKjsD5fWs+EKrMc+ER8eojG/pNzyy7eiD6KJqE+UcR4/RMDFED98q/aES6Iejnzm3W+sysueG18uUbeAzqius0nztrYdIuzXez27dsM8mbPJjVhAe96EXM6gBVloKnJFW/hcPmcsfttYtqAH3zWnRZ1AuDKc/AA50ZtXgxr8x7v2T5pfBamBenVO4heO0d6PyqBUx562a4/4szmM7o/zuifqmtKWyI0Yag0BdCob8BLgjj5p648IhNLCcYVF9o3DnrNxZDAD2NkoWbjuIHig0AQeOiM/QMTdJsCWuiiMrOAjVkrynA4QUV7IsWGZb1OA3JGxp+tQisVdmeVWs+metCmMjfXgqehCueMYalQK9CgawsiOjaH+p8x8dHd951sYZkpXwb9NXWi2L5cw969AvucYzwAc+uMCAwEAAQ==";
        public static string website = "https://www.labelmaker.example";
        /// <summary>
        /// These three start out empty and false, and they stay that way until some code assigns
        /// them.
        /// </summary>
        public static string licensestring = string.Empty;
        public static string licenseduser = string.Empty;
        public static bool licensed = false;
    }
}
