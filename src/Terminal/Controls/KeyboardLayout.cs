namespace GarleVan.Terminal.Controls
{
    /// <summary>
    /// Key sets of the on-screen keyboard; Special holds the symbols.
    /// </summary>
    public enum KeyboardLayout
    {
        Rus,
        Eng,
        Special
    }
}
