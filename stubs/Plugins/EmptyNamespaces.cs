// Stand-in for two third-party plug-ins whose namespaces the scripts name in a `using` but of which they use nothing:
// the "Serialization" library (19 rv_*_events files) and the "AC.AI" package (src/Engine/AI/CombatAI.cs).
// A namespace exists for `using` only where it holds a type, hence one internal placeholder in each.

namespace Serialization
{
    internal static class Placeholder
    {
    }
}

namespace AC.AI
{
    internal static class Placeholder
    {
    }
}
