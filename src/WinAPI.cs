/*
 * UxTheme imports that report whether the application uses visual styles and the current theme's
 * file, color and size names.
 */
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ZALNENOR.Controls
{
    public class WinAPI
    {
        /// <summary>
        /// Each buffer size is given in characters, and the int result is the HRESULT.
        /// </summary>
        [DllImport("UxTheme.dll",CharSet = CharSet.Unicode)]
        public static extern int GetCurrentThemeName(StringBuilder pszThemeFileName, int dwMaxNameChars, StringBuilder pszColorBuff, int cchMaxColorChars, StringBuilder pszSizeBuff, int cchMaxSizeChars);
        [DllImport("UxTheme.dll")]
        public static extern bool IsAppThemed();
    }
}
