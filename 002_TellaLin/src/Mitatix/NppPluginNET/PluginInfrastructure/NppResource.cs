/*
 * Sends a fixed message number to the Notepad++ window with both parameters set to zero.
 */
namespace Mitatix.NppPluginNET.PluginInfrastructure
{
    class NppResource
    {
        private const int Unused = 0;

        public void ClearIndicator() {
            Win32.SendMessage(PluginBase.nppData._nppHandle, 1039u, Unused, Unused);
        }
    }
}
