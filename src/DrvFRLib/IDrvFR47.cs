using System.Runtime.InteropServices;

namespace DrvFRLib
{
    /// <summary>
    /// Base interface of IDrvFR48, embedded like it; none of its own members is called, so none
    /// is declared.
    /// </summary>
    [ComImport]
    [Guid("8CE47F77-DCED-4E12-B3B7-FE6A7DC918EE")]
    [TypeIdentifier]
    public interface IDrvFR47
    {
    }
}
