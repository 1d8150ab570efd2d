// Stand-in for HOTween (Holoville.HOTween): one file imports the namespace without using a member of it;
// this empty class gives the namespace a place.
namespace Holoville.HOTween
{
    internal static class Namespace
    {
    }
}
