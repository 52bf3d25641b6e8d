// Stand-in for the BestHTTP library: the game imports its namespace BestHTTP but calls none of its members.
namespace BestHTTP
{
	// A namespace is only visible to another assembly when it holds a type.
	internal static class NamespaceMarker { }
}
