// Stand-in for Melsatra.ApplicationSkin (the maker's framework): the build skins. The game names none
// (GameManager iterates the values and indexes its settings array with them), so there is one.
namespace Melsatra
{
    public enum ApplicationSkin
    {
        Default = 0
    }
}
