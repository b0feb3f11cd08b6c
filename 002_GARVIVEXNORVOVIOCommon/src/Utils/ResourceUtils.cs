/*
 * Looks up the application's localized strings (the string dictionaries merged into the WPF
 * application's resources). Without a running WPF application, or for an unknown key, the key
 * itself is returned.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace GARVIVEX.Common
{
    public static class ResourceUtils
    {
        public static string GetResourceString(string key)
        {
            try
            {
                return FindInApplication(key) ?? key;
            }
            catch (FileNotFoundException)
            {
                // no WPF on this runtime
                return key;
            }
            catch (TypeLoadException)
            {
                return key;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FindInApplication(string key)
        {
            var app = System.Windows.Application.Current;
            return app == null ? null : app.TryFindResource(key) as string;
        }
    }
}
