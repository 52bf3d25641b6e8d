// Stand-in for the JsonFx JSON library: the game imports its namespace JsonFx.Json but calls none of its members.
namespace JsonFx.Json
{
	// A namespace is only visible to another assembly when it holds a type.
	internal static class NamespaceMarker { }
}
