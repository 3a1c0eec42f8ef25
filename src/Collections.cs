// Namespace named by the `using Collections;` lines; none of the game's types needs to live in it.
namespace Collections
{
}
