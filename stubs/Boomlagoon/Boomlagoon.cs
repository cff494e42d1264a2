// Replacement for the Boomlagoon JSON library: the code in src/ only imports its namespaces
// (`using Boomlagoon;` and `using Boomlagoon.JSON;` in UIMailItem.cs) and uses none of its types.
// A namespace exists only with a type in it, so this one empty type gives both namespaces
// (Boomlagoon.JSON and its parent Boomlagoon); it does nothing.
namespace Boomlagoon.JSON
{
    public static class NamespaceMarker
    {
    }
}
