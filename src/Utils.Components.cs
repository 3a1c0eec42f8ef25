// Namespace named by the `using Utils.Components;` lines; none of the game's types needs to live in it.
namespace Utils.Components
{
}
