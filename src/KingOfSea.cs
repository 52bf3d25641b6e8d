// The game's own namespace. UIMgrFavorite.cs (and UIMgrFarm.cs) import it; no type is declared in it.
namespace KingOfSea
{
}
