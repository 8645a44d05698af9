// The game's text languages (columns of the localization tables).
namespace IxdeZo
{
    public enum Language
    {
        Chinese,
        English,
    }
}
