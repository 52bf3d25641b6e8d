// Stand-in for the GUI Animator asset: the game imports its namespace GUIAnimatorNS but calls none of its members.
namespace GUIAnimatorNS
{
	// A namespace is only visible to another assembly when it holds a type.
	internal static class NamespaceMarker { }
}
