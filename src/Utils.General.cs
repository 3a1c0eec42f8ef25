// Namespace named by the `using Utils.General;` lines; none of the game's types needs to live in it.
namespace Utils.General
{
}
