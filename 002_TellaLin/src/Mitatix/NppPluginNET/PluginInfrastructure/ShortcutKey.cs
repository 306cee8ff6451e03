/*
 * Packs a menu shortcut into four bytes. Each modifier flag becomes 0 or 1, and the key is
 * converted to a byte, which throws when the Keys value exceeds 255.
 */
using System;
using System.Windows.Forms;

namespace Mitatix.NppPluginNET.PluginInfrastructure
{
    public struct ShortcutKey
    {
        public byte _isCtrl;
        public byte _isAlt;
        public byte _isShift;
        public byte _key;
        public ShortcutKey(bool isCtrl, bool isAlt, bool isShift, Keys key) {
            _isCtrl = Convert.ToByte(isCtrl);
            _isAlt = Convert.ToByte(isAlt);
            _isShift = Convert.ToByte(isShift);
            _key = Convert.ToByte(key);
        }
    }
}
