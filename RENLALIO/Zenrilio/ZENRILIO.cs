/*
 * Declares a parameterless, void-returning delegate type in this namespace.
 */
namespace RENLALIO.Zenrilio
{
    public delegate void ChangeOpacity();
}
