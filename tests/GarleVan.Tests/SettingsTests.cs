/*
 * Checks what the settings window relies on outside WPF. ConfigFile saves and loads config.json
 * beside the configuration assembly, LaunchConfigVm adds and removes the current user's Run
 * registry value, and the device and time view models write into App.Config. Tests that create the
 * file delete it afterwards, and tests that change App.Config put fresh sections back, because
 * other tests expect no file and default settings.
 */
using System;
using System.IO;
using GarleVan.Configuration;
using GarleVan.Settings.ViewModels;
using GarleVan.Utils;
using Microsoft.Win32;
using Xunit;

namespace GarleVan.Tests
{
    /// <summary>
    /// What the settings window stands on: the config file, the autorun entry and the view models
    /// that need no WPF type.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// The path ConfigFile uses, next to the assembly holding Config. Tests delete it so that a
        /// leftover file cannot change what LoadOrDefault returns in later tests.
        /// </summary>
        private static readonly string ConfigPath = Path.Combine(Path.GetDirectoryName(typeof(Config).Assembly.Location), "config.json");

        [Fact]
        public void TheConfigFileReadsBackWhatWasSaved()
        {
            try
            {
                var config = new Config();
                config.PosConfig.PosType = PosType.DualConnector;
                config.PosConfig.DualConnector.TerminalId = "00112233";
                config.Lock.IdleTimeout = TimeSpan.FromMinutes(3);
                ConfigFile.Save(config);

                var loaded = ConfigFile.LoadOrDefault();

                Assert.Equal(PosType.DualConnector, loaded.PosConfig.PosType);
                Assert.Equal("00112233", loaded.PosConfig.DualConnector.TerminalId);
                Assert.Equal(TimeSpan.FromMinutes(3), loaded.Lock.IdleTimeout);
            }
            finally
            {
                File.Delete(ConfigPath);
            }
        }

        [Fact]
        public void NoFileOrANullFileGivesTheDefaults()
        {
            // Relies on no config file being present here, which the finally blocks of both file
            // tests ensure.
            Assert.Equal(PosType.Test, ConfigFile.LoadOrDefault().PosConfig.PosType);
            try
            {
                // A file holding the JSON literal null must still give a filled Config, with a
                // non-null Browser section and the 30-second idle timeout default.
                File.WriteAllText(ConfigPath, "null");
                var loaded = ConfigFile.LoadOrDefault();
                Assert.NotNull(loaded.Browser);
                Assert.Equal(TimeSpan.FromSeconds(30), loaded.Lock.IdleTimeout);
            }
            finally
            {
                File.Delete(ConfigPath);
            }
        }

        [Fact]
        public void AutoRunAddsAndRemovesTheRunValue()
        {
            const string run = @"Software\Microsoft\Windows\CurrentVersion\Run";

            var launch = new LaunchConfigVm { AutoRun = true };
            using (var key = Registry.CurrentUser.OpenSubKey(run))
            {
                // Setting AutoRun to true writes a "GarleVan" value under the current user's Run
                // key. The value holds the quoted path of the assembly that contains AutoRun, and
                // setting AutoRun to false removes it.
                Assert.Equal($"\"{typeof(AutoRun).Assembly.Location}\"", key.GetValue("GarleVan"));
            }

            launch.AutoRun = false;
            using (var key = Registry.CurrentUser.OpenSubKey(run))
            {
                Assert.Null(key.GetValue("GarleVan"));
            }
        }

        [Fact]
        public void TheDeviceViewModelFollowsTheChosenType()
        {
            var pos = new PosConfigVm { PosType = PosType.DualConnector };
            // Each device view model exposes the settings object for the chosen type, and it is
            // the same instance, not a copy.
            Assert.Same(pos.DualConnector, pos.PosConfig);
            pos.PosType = PosType.Test;
            Assert.Same(pos.Test, pos.PosConfig);

            var fr = new FrConfigVm { FrType = FrType.ShtrihM };
            Assert.Same(fr.ShtrihM, fr.FrConfig);

            var scanner = new CodeScannerConfigVm { CodeScannerType = CodeScannerType.MindeoUsbCdc };
            Assert.Same(scanner.MindeoUsbCdc, scanner.CodeScanner);

            // A value outside the enum makes the matching property throw ApplicationException.
            pos.PosType = (PosType)99;
            fr.FrType = (FrType)99;
            scanner.CodeScannerType = (CodeScannerType)99;
            Assert.Throws<ApplicationException>(() => pos.PosConfig);
            Assert.Throws<ApplicationException>(() => fr.FrConfig);
            Assert.Throws<ApplicationException>(() => scanner.CodeScanner);
            // The view models write into App.Config, so fresh sections are put back for later
            // tests.
            App.Config.PosConfig = new PosConfig();
            App.Config.FrConfig = new FrConfig();
            App.Config.CodeScanner = new CodeScannerConfig();
        }

        [Fact]
        public void TimeOfDaySettersKeepOnlyTheTime()
        {
            // Only the time of day, 06:50:20, is kept and the picked date is dropped, so each
            // setter stores the same TimeSpan.
            var picked = new DateTime(2001, 2, 3, 6, 50, 20);

            new LockConfigVm().IdleTimeout = picked;
            new PosConfigVm().ShiftChangeTime = picked;
            new FrConfigVm().ShiftChangeTime = picked;
            new ReportConfigVm().ReportPeriod = picked;

            var time = new TimeSpan(6, 50, 20);
            Assert.Equal(time, App.Config.Lock.IdleTimeout);
            Assert.Equal(time, App.Config.PosConfig.ShiftChangeTime);
            Assert.Equal(time, App.Config.FrConfig.ShiftChangeTime);
            Assert.Equal(time, App.Config.Report.ReportPeriod);
            // Replaces the lock section so that an idle timeout of 06:50:20 does not carry into
            // later tests.
            App.Config.Lock = new LockConfig();
        }
    }
}
