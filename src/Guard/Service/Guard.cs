/*
 * Keeps a child copy of its own executable running, started with the guarded argument, and
 * restarts it when it exits or stops responding. Starting kills any other process with the same
 * executable path, launches the child and arms a 500 ms timer. Each tick checks that the child
 * exists, has not exited and responds. On failure, RestartApp kills the child, drops the timer and
 * repeats the start sequence. Restarts triggered by the timer run on its thread-pool thread under
 * the _sync lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Threading;
using NLog;

namespace GarleVan.Guard.Service
{
    internal class Guard
    {
        public const string Argument = "guarded";

        internal class ProcessInfo
        {
            public Process Process { get; private set; }
            public string ExecPath { get; private set; }
            public string CommandLine { get; private set; }

            public ProcessInfo(Process p, string exePath, string commandline)
            {
                Process = p;
                ExecPath = exePath;
                CommandLine = commandline;
            }
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// This is the path of the assembly that defines Guard, so the guard starts and watches its
        /// own executable.
        /// </summary>
        private readonly string ChildApp = typeof(Guard).Assembly.Location;
        private Process _child;
        private Timer _checkTimer;

        private readonly object _sync = new object();

        /// <summary>
        /// Construction alone starts the child and the watchdog timer.
        /// </summary>
        public Guard()
        {
            RunApp();
        }

        private void RunApp()
        {
            Logger.Debug("RunApp");
            KillExisting();

            // The Exited event is raised only when EnableRaisingEvents is set, which is not done
            // here, so the timer's HasExited check is what actually detects an exit. The replaced
            // child's Process is disposed so that its handle is released.
            _child?.Dispose();
            // Argument becomes the whole command line of the child.
            _child = Process.Start(ChildApp, Argument);
            _child.Exited += OnExit;

            InitTimer();
        }

        private void OnExit(object sender, EventArgs e)
        {
            Logger.Debug("OnExit");
            RestartApp();
        }

        private void RestartApp()
        {
            Logger.Debug("RestartApp");

            try
            {
                if (_child != null && !_child.HasExited)
                {
                    _child.Kill();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "RestartApp");
            }
            // The old timer is disposed so it stops scheduling ticks, and RunApp then arms a fresh
            // one for the new child.
            DeInitTimer();
            RunApp();
        }

        private void KillExisting()
        {
            Logger.Debug("KillExisting");

            int current = Process.GetCurrentProcess().Id;
            // kill guarded app if exists
            foreach (var p in GetProcesses().Where(p => ChildApp.Equals(p.ExecPath, StringComparison.OrdinalIgnoreCase) && p.Process.Id != current))
            {
                try
                {
                    if (!p.Process.HasExited)
                    {
                        p.Process.Kill();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "KillExisting");
                }
                finally
                {
                    p.Process.Dispose();
                }
            }
        }

        private void InitTimer()
        {
            DeInitTimer();
            // The first check runs after 500 ms, then every 500 ms.
            _checkTimer = new Timer(_ => OnTimer(), null, TimeSpan.FromMilliseconds(500), TimeSpan.FromMilliseconds(500));
        }

        private void DeInitTimer()
        {
            if (_checkTimer != null)
            {
                _checkTimer.Dispose();
                _checkTimer = null;
            }
        }

        private void OnTimer()
        {
            // A tick that finds the previous one still running, for instance mid-restart, returns
            // at once instead of waiting.
            if (!Monitor.TryEnter(_sync))
            {
                return;
            }
            try
            {
                if (_child == null)
                {
                    RestartApp();
                    return;
                }
                if (_child.HasExited)
                {
                    RestartApp();
                    return;
                }
                // Responding reflects whether the main window answers messages; a child with no
                // window reports true. Process caches it, so Refresh makes each tick ask again.
                _child.Refresh();
                if (!_child.Responding)
                {
                    RestartApp();
                }
            }
            finally
            {
                Monitor.Exit(_sync);
            }
        }

        private static IEnumerable<ProcessInfo> GetProcesses()
        {
            using (var searcher = new ManagementObjectSearcher("SELECT ProcessId, ExecutablePath, CommandLine FROM Win32_Process"))
            {
                using (var pMos = searcher.Get())
                {
                    // Live Process objects are joined to WMI rows by ID, so a process present in
                    // only one snapshot is dropped.
                    return Process.GetProcesses()
                        .Join(pMos.Cast<ManagementObject>(),
                            p => p.Id,
                            mo => (int)(uint)mo["ProcessId"],
                            (p, mo) => new ProcessInfo(p, (string)mo["ExecutablePath"], (string)mo["CommandLine"]))
                        .ToArray();
                }
            }
        }
    }
}
