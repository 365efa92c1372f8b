// Stand-in for a third-party plug-in whose namespace a script names in a `using` but of which it uses nothing: the
// "AC.AI" package (src/Engine/AI/CombatAI.cs). A namespace exists for `using` only where it holds a type, hence one
// internal placeholder.

namespace AC.AI
{
    internal static class Placeholder
    {
    }
}
