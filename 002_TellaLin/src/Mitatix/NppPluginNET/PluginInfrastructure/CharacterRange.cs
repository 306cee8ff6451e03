/*
 * Pairs a start and an end character position, both set by the constructor.
 */
namespace Mitatix.NppPluginNET.PluginInfrastructure
{
    public struct CharacterRange
    {
        public int cpMin;
        public int cpMax;

        public CharacterRange(int cpmin, int cpmax) {
            cpMin = cpmin;
            cpMax = cpmax;
        }
    }
}
