// The game's own namespace. UIMgrFavorite.cs (and UIMgrFarm.cs) import it; no type of the first commit is declared in it.
namespace KingOfSea
{
}
