// Stand-in for the Unity engine (UnityEngine): two files import UnityEngine.UI and
// UnityEngine.SceneManagement without using a member of them; these empty classes give the
// namespaces a place.
namespace UnityEngine.UI
{
    internal static class Namespace
    {
    }
}

namespace UnityEngine.SceneManagement
{
    internal static class Namespace
    {
    }
}
