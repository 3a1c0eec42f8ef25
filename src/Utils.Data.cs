// Namespace named by the `using Utils.Data;` lines; none of the game's types needs to live in it.
namespace Utils.Data
{
}
