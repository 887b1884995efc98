namespace GarleVan.Configuration
{
    /// <summary>
    /// Fiscal register driver; Test is first, so a fresh config uses the test register.
    /// </summary>
    public enum FrType
    {
        Test,
        ShtrihM
    }

    /// <summary>
    /// Card terminal driver; Test is first, so a fresh config uses the test terminal.
    /// </summary>
    public enum PosType
    {
        Test,
        DualConnector
    }

    /// <summary>
    /// Barcode scanner driver; Test is first, so a fresh config uses the test scanner.
    /// </summary>
    public enum CodeScannerType
    {
        Test,
        NewlandUsbHidPos,
        MindeoUsbCdc
    }
}
