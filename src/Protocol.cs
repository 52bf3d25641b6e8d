// The game's protocol namespace. UIMgrVIP.cs imports it; no type of the first commit is declared in it.
namespace Protocol
{
}
