// The game's protocol namespace. UIMgrVIP.cs imports it; no type is declared in it.
namespace Protocol
{
}
