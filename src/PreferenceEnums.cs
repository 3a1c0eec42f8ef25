// Namespace named by the `using PreferenceEnums;` lines; none of the game's types needs to live in it.
namespace PreferenceEnums
{
}
