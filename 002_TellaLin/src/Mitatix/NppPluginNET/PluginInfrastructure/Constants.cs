/*
 * Holds the Windows WM_USER base and a message base 1000 above it.
 */
namespace Mitatix.NppPluginNET.PluginInfrastructure
{
    /// <summary>
    /// Define constants
    /// </summary>
    class Constants
    {
        public const int WM_USER = 0x400;
        public const int NPPMSG = (WM_USER + 1000);

    }
}
