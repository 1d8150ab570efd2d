// Stand-in for Vectrosity: one file imports the namespace without using a member of it; this empty
// class gives the namespace a place.
namespace Vectrosity
{
    internal static class Namespace
    {
    }
}
