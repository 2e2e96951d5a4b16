using System.Windows.Forms;

namespace DomainCatchPro
{
    /// <summary>
    /// Application start-up settings, as the Windows Forms generator writes them on newer .NET.
    /// </summary>
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
