// Namespace named by the `using EvreriaXnaUnity;` lines; none of the game's types needs to live in it.
namespace EvreriaXnaUnity
{
}
