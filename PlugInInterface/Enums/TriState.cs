/*
 * NotSet is 2, not 0, so default(TriState) is False. A field that must start as NotSet has to
 * assign it, as PlugInEntry.Reachable does.
 */
#nullable enable
namespace PlugInInterface.Enums
{
    public enum TriState
    {
        False = 0,
        True = 1,
        NotSet = 2,
        Intermediate = 3
    }
}
