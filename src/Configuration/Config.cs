/*
 * Declares the settings tree that ConfigFile reads from and writes to config.json, with Config as
 * the root holding one section object per area. Every section property starts as a fresh instance
 * and most settings carry initial values, so a new Config, or one deserialized from JSON that
 * leaves keys out, still has them. Type-specific sections such as Test, ShtrihM and DualConnector
 * sit beside an enum-typed property of the same parent, and nothing here ties one to the other.
 */
using GarleVan.Terminal.Controls;
using System;
using System.IO;


namespace GarleVan.Configuration
{
    /// <summary>
    /// When deserializing, a section keeps its initial instance if its key is absent, but an
    /// explicit null in the JSON replaces it with null.
    /// </summary>
    public class Config
    {
        public LaunchConfig Launch { get; set; } = new LaunchConfig();
        public LockConfig Lock { get; set; } = new LockConfig();
        public BrowserConfig Browser { get; set; } = new BrowserConfig();
        public KeyboardConfig Keyboard { get; set; } = new KeyboardConfig();
        public FrConfig FrConfig { get; set; } = new FrConfig();
        public PosConfig PosConfig { get; set; } = new PosConfig();
        public CodeScannerConfig CodeScanner { get; set; } = new CodeScannerConfig();
        public TerminalConfig Terminal { get; set; } = new TerminalConfig();
        public ReportConfig Report { get; set; } = new ReportConfig();
    }

    public class FrConfig
    {
        /// <summary>
        /// When the key is absent from the JSON, FrType is the enum's zero value, and the same
        /// holds for PosType and CodeScannerType.
        /// </summary>
        public FrType FrType { get; set; }
        public FrShtrihMConfig ShtrihM { get; set; } = new FrShtrihMConfig();
        public FrTestConfig Test { get; set; } = new FrTestConfig();

        /// <summary>
        /// Смена смены
        /// </summary>
        public bool ShiftChange { get; set; } = true;

        /// <summary>
        /// Время смены смены
        /// </summary>
        public TimeSpan ShiftChangeTime { get; set; } = new TimeSpan(23, 55, 00);
    }

    public class FrShtrihMConfig
    {
        /// <summary>
        /// ComNumber is unsigned, so a negative number in config.json makes deserialization throw
        /// rather than load.
        /// </summary>
        public uint ComNumber { get; set; } = 1;
        public int BoundRate { get; set; } = 6;
        public int Password { get; set; } = 1;
        public int AdminPassword { get; set; } = 30;
    }

    /// <summary>
    /// With no overrides the test section has the device available and every error and open-state
    /// flag off.
    /// </summary>
    public class FrTestConfig
    {
        public bool IsAvailable { get; set; } = true;
        public bool ErrorOnSale { get; set; }
        public bool ErrorOnReturn { get; set; }
        public bool HasOpenShift { get; set; }
        public bool HasOpenShiftOver24Hours { get; set; }
        public bool HasOpenDocument { get; set; }
    }

    public class PosConfig
    {
        public PosType PosType { get; set; }
        public PosTestConfig Test { get; set; } = new PosTestConfig();
        public PosDualConnectorConfig DualConnector { get; set; } = new PosDualConnectorConfig();

        /// <summary>
        /// Смена смены
        /// </summary>
        public bool ShiftChange { get; set; } = true;

        /// <summary>
        /// Время смены смены
        /// </summary>
        public TimeSpan ShiftChangeTime { get; set; } = new TimeSpan(23, 55, 00);
    }

    public class PosTestConfig
    {
        public bool IsAvailable { get; set; } = true;
        public bool ErrorOnSale { get; set; }
        public bool ErrorOnReturn { get; set; }

        /// <summary>
        /// PosTestConfig has this shift-change error switch, while FrTestConfig has none.
        /// </summary>
        public bool ErrorOnShiftChange { get; set; }
    }

    public class PosDualConnectorConfig
    {
        /// <summary>
        /// TerminalId is null unless config.json supplies it. CurrencyCode is a string, so it
        /// round-trips exactly as written.
        /// </summary>
        public string TerminalId { get; set; }
        public string CurrencyCode { get; set; } = "643";
    }


    public class CodeScannerConfig
    {
        public CodeScannerType CodeScannerType { get; set; }
        public CodeScannerTestConfig Test { get; set; } = new CodeScannerTestConfig();
        public CodeScannerNewlandUsbHidPosConfig NewlandUsbHidPosConfig { get; set; } = new CodeScannerNewlandUsbHidPosConfig();
        public CodeScannerMindeoUsbCdcConfig MindeoUsbCdcConfig { get; set; } = new CodeScannerMindeoUsbCdcConfig();
    }

    public class CodeScannerTestConfig
    {
        public bool IsAvailable { get; set; } = true;
        public bool ErrorOnScan { get; set; }
        public string ScanResult { get; set; } = "TEST";
    }

    public class CodeScannerNewlandUsbHidPosConfig
    {
    }

    public class CodeScannerMindeoUsbCdcConfig
    {
    }

    public class KeyboardConfig
    {
        public bool Enabled { get; set; } = true;
        /// <summary>
        /// Percentages are plain ints with no range check, so values outside 0 to 100 load
        /// unchanged.
        /// </summary>
        public int WidthPercent { get; set; } = 100;
        public int HeightPercent { get; set; } = 35;
        public bool CapsLock { get; set; }
        public KeyboardLayout DefaultLayout { get; set; }
        /// <summary>
        /// Colors are unsigned 32-bit values and are written to JSON as decimal numbers, not hex.
        /// </summary>
        public uint BackgroundColor { get; set; } = 0xFF1F3A6E;
        public uint ButtonBackgroundColor { get; set; } = 0xFFFFFFFF;
        public uint ButtonPressedBackgroundColor { get; set; } = 0xFFEFEFEF;
        public uint ButtonTextColor { get; set; } = 0xFF1F3A6E;
        public uint ButtonPressedTextColor { get; set; } = 0xFF1F3A6E;
    }

    public class LockConfig
    {
        /// <summary>
        /// The path is built from the directory of the assembly holding these classes when each
        /// object is constructed, so it follows the install location.
        /// </summary>
        public string ImagePath { get; set; } = Path.Combine(Path.GetDirectoryName(typeof(BrowserConfig).Assembly.Location), "Content", "lock.png");
        /// <summary>
        /// TimeSpan values appear in JSON as strings, and this one is written as "00:00:30".
        /// </summary>
        public TimeSpan IdleTimeout { get; set; } = TimeSpan.FromSeconds(30);
    }

    public class LaunchConfig
    {
        public bool Topmost { get; set; } = true;
        public bool AutoRun { get; set; } = true;
        public bool Guarded { get; set; }
    }

    public class BrowserConfig
    {
        public string Url { get; set; } = (new Uri(Path.Combine(Path.GetDirectoryName(typeof(BrowserConfig).Assembly.Location), "Content", "test_page.html"))).ToString();
        public string ErrorImagePath { get; set; } = Path.Combine(Path.GetDirectoryName(typeof(BrowserConfig).Assembly.Location), "Content", "error.png");
        public bool AllowDevTools { get; set; } = true;
        public bool DisableWebSecurity { get; set; }
        public string UserAgent { get; set; }
    }

    public class TerminalConfig
    {
        public string TerminalId { get; set; }
        public string AuthToken { get; set; }
    }

    public class ReportConfig
    {
        public string Url { get; set; } = "http://192.168.21.11:3050";
        public TimeSpan ReportPeriod { get; set; } = TimeSpan.FromMinutes(10);
        public TimeSpan AlivePeriod { get; set; } = TimeSpan.FromMinutes(1);
        public string LogServer { get; set; } = "https://logs.example/log";
    }
}
