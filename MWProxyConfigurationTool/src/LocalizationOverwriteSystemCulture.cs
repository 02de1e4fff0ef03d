/*
 * Reads a culture name from the first line of a text file at the system drive root and, when it
 * parses, makes it the calling thread's current and UI culture. OverwriteSystemCulture sets the
 * static file path before calling the helpers, which read it, so the helpers depend on that order.
 * Exceptions are printed to the console.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace LANRITOR.Common.OMInstall
{
    public class LocalizationOverwriteSystemCulture
    {
        private static string OverwriteFilePath { get; set; }
        public static void OverwriteSystemCulture()
        {
            try
            {
                string driveWin = Environment.GetEnvironmentVariable("SystemDrive");
                // With SystemDrive "C:", this gives C:\MWOverwriteSystemCulture.txt.
                string overwriteFile = driveWin + "\\MWOverwriteSystemCulture.txt";
                OverwriteFilePath = overwriteFile;
                // check if the OverwriteFile exists and has a valid culture code
                CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
                string cultureNameFromFile = GetCultureNameFromTestingFile();
                if (!string.IsNullOrEmpty(cultureNameFromFile) && IsValidCultureName(cultureNameFromFile))
                {
                    cultureInfo = new CultureInfo(cultureNameFromFile);
                    Thread.CurrentThread.CurrentCulture = cultureInfo;
                    Thread.CurrentThread.CurrentUICulture = cultureInfo;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("OverwriteSystemCulture() Exception: " + e);
                return;
            }
        }


        internal static string GetCultureNameFromTestingFile()
        {
            string result = "";
            // A missing file returns an empty string, so the caller keeps the current culture.
            if (File.Exists(OverwriteFilePath))
            {
                using (StreamReader sr = new StreamReader(OverwriteFilePath))
                {
                    string line = sr.ReadLine();
                    // Only the first line counts; an empty file makes ReadLine return null, so
                    // Trim throws and the caller's catch reports it.
                    result = line.Trim();
                }
            }
            return result;
        }

        internal static bool IsValidCultureName(string name)
        {
            try
            {
                // A name is valid exactly when this constructor does not throw.
                CultureInfo cultureInfo = new CultureInfo(name);
                return cultureInfo != null;
            }
            catch (Exception)
            {
                Console.WriteLine("Invalid culture name defined in " + OverwriteFilePath);
                return false;
            }
        }
    }
}
