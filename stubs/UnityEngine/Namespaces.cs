// Stand-in for the game engine (not the engine itself): the namespaces the scripts name in using
// lines, with the one member they call (Text.text). A namespace is seen from another assembly only
// through a type in it, so each empty one holds an internal marker.
namespace UnityEngine.UI
{
	public class Text : UnityEngine.Component
	{
		public string text { get; set; }
	}
}

namespace UnityEngine.Audio
{
	internal static class Marker { }
}

namespace UnityEngine.Assertions
{
	internal static class Marker { }
}

// A tweening add-on that NuGet does not serve; the scripts call none of it.
namespace DG.Tweening
{
	internal static class Marker { }
}
