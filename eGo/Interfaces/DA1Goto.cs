namespace eGo.Interfaces
{
    /// <summary>
    /// GoTo engine of a DA1 controller.
    /// </summary>
    public interface DA1Goto
    {
    }
}
