namespace Mitatix.NppPluginNET.PluginInfrastructure
{
    public class KeyModifier
    {
        private readonly int value;
        public KeyModifier(
            SciMsg SCK_KeyCode, // See the Key Codes section below. 
            SciMsg SCMOD_modifier)  // See the Shift State section below.
        {
            // Packs the key code in the low 16 bits and the modifier in the high 16 bits.
            value = (int)SCK_KeyCode | ((int)SCMOD_modifier << 16);
        }



        public int Value {
            get { return value; }
        }
    }
}
