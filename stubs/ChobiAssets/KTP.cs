// Stand-in for the ChobiAssets KTP library: the namespace alone, which two scripts name in a using
// directive and use nothing from.
namespace ChobiAssets.KTP
{
    internal static class Placeholder
    {
    }
}
