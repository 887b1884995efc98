/*
 * View model behind the log-report dialog, with two commands. Save zips the current NLog
 * file-target logs, a system-info text and the comment into a file the user chooses. Push zips the
 * logs and system info into a temporary file and posts that file, with the comment as a separate
 * form field, to the configured log server. Each command sets InProgress while it runs, which
 * disables both commands until the work ends. Log files are found by rendering each file target's
 * name layout at the current time, and failures are logged and shown in a message box instead of
 * being propagated.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using GarleVan.Utils;
using Microsoft.Win32;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace GarleVan.Settings.ViewModels;

internal class PushLogsVm : ObservableObject
{
    // ---- NLog ----
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    private string? _comment;

    /// <summary>
    /// One static client is shared by every instance, and the 30-second timeout covers the whole
    /// POST, upload included; when it expires the request fails with an exception that PushLogs
    /// catches and reports.
    /// </summary>
    private static readonly HttpClient _httpClient = new HttpClient
    {
        Timeout = TimeSpan.FromSeconds(30)
    };

    private bool _inProgress = false;
    public string? Comment { get => _comment; set => SetProperty(ref _comment, value); }

    public bool InProgress
    {
        get => _inProgress;
        // Both commands are re-queried on every set, because their CanExecute reads InProgress;
        // without this, bound buttons would keep their old enabled state.
        set
        {
            SetProperty(ref _inProgress, value);
            PushLogsCommand.NotifyCanExecuteChanged();
            SaveLogsCommand.NotifyCanExecuteChanged();
        }
    }

    public RelayCommand<Window> PushLogsCommand { get; }

    public RelayCommand<Window> SaveLogsCommand { get; }

    public PushLogsVm()
    {
        // Both commands share the same guard, so while either one runs, neither can be started
        // again.
        PushLogsCommand = new RelayCommand<Window>(PushLogs, w => !InProgress);
        SaveLogsCommand = new RelayCommand<Window>(SaveLogs, w => !InProgress);
    }

    /// <summary>
    /// Because this is async void, any exception would escape to the dispatcher, so everything is
    /// caught here and finally always clears InProgress. Cancelling the save dialog writes nothing
    /// but still toggles InProgress.
    /// </summary>
    private async void SaveLogs(Window? window)
    {
        InProgress = true;
        try
        {
            var saveFileDialog = new SaveFileDialog
            {
                FileName = "logs.zip"
            };

            if (saveFileDialog.ShowDialog() == true)
            {
                var logFiles = GetCurrentLogFiles();
                // The comment text is the executing assembly's version, the local time and the
                // user's comment, each on its own CRLF-separated line.
                await SaveLogsAsync(
                    path: saveFileDialog.FileName,
                    comment:
                        $"Windows {Assembly.GetExecutingAssembly().GetName().Version}\r\n" +
                        $"{DateTime.Now}\r\n" +
                        $"{Comment}",
                    logFiles);
            }
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "PushLogs");
            MessageBox.Show(window, $"Ошибка отправки\r\n{ex}", "Отправка логов");
        }
        finally
        {
            InProgress = false;
        }
    }

    /// <summary>
    /// The window closes only after a successful send; on failure it stays open with the comment
    /// intact, so the user can retry.
    /// </summary>
    private async void PushLogs(Window? window)
    {
        InProgress = true;
        try
        {
            // When no log file is found, SendLogsAsync throws InvalidOperationException, and the
            // catch below shows it as a send error.
            var logFiles = GetCurrentLogFiles();
            await SendLogsAsync(
                serverUrl: App.Config.Report.LogServer,
                comment:
                    $"Windows {Assembly.GetExecutingAssembly().GetName().Version}\r\n" +
                    $"{DateTime.Now}\r\n" +
                    $"{Comment}",
                logFiles);

            MessageBox.Show(window, "Отправлено", "Отправка логов");
            window?.Close();
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "PushLogs");
            MessageBox.Show(window, $"Ошибка отправки\r\n{ex}", "Отправка логов");
        }
        finally
        {
            InProgress = false;
        }
    }

    /// <summary>
    /// Returns an empty list when NLog has no configuration or no file targets. Files that do not
    /// exist right now are left out.
    /// </summary>
    private static List<FileInfo> GetCurrentLogFiles()
    {
        var result = new List<FileInfo>();

        var config = LogManager.Configuration;
        if (config == null) return result;

        // Все file-target в сконфигурированном LoggingConfiguration
        var targets = config.AllTargets.OfType<NLog.Targets.FileTarget>().ToList();
        if (!targets.Any()) return result;

        // Событие-заглушка, чтобы корректно отрендерить layout с ${date} и пр.
        var info = LogEventInfo.CreateNullEvent();
        info.TimeStamp = DateTime.Now;

        foreach (var t in targets)
        {
            var fileName = t.FileName.Render(info); // может быть относительным ("logs/main.log")
            if (string.IsNullOrWhiteSpace(fileName)) continue;

            // Relative names resolve against the process's current directory; a target rendering
            // "logs/main.log" gives the path of the logs folder under that directory.
            var full = Path.GetFullPath(fileName);
            if (File.Exists(full))
            {
                result.Add(new FileInfo(full));
            }
        }

        return result;
    }

    /// <summary>
    /// Throws before creating anything if the collection is null or empty. The zip is built in a
    /// temporary file, then posted, and in every case the temporary file is then deleted.
    /// </summary>
    public static async Task SendLogsAsync(
        string serverUrl,
        string comment,
        IReadOnlyCollection<FileInfo> logFiles)
    {
        if (logFiles == null || logFiles.Count == 0)
            throw new InvalidOperationException("Нет лог-файлов для отправки.");

        // The Guid in "N" format is 32 hex digits without hyphens, so concurrent sends never share
        // a temporary file name.
        var tempZipPath = Path.Combine(
            Path.GetTempPath(),
            $"logs_{Guid.NewGuid():N}.zip");

        try
        {
            // 1) Собираем ZIP во временный файл
            using (var fs = File.Create(tempZipPath))
            using (var archive = new ZipArchive(fs, ZipArchiveMode.Create))
            {
                foreach (var file in logFiles)
                {
                    // A file deleted since it was listed is skipped instead of failing the
                    // archive.
                    if (!file.Exists)
                        continue;

                    // Entries are named by file name only, so files from different folders land
                    // flat in the archive root.
                    var entry = archive.CreateEntry(file.Name, CompressionLevel.Optimal);

                    using (var entryStream = entry.Open())
                    using (var fileStream = file.OpenRead())
                    {
                        await fileStream.CopyToAsync(entryStream);
                    }
                }

                // 2) Добавляем system-info.txt
                var sysInfoEntry = archive.CreateEntry("system-info.txt", CompressionLevel.Fastest);
                using (var entryStream = sysInfoEntry.Open())
                using (var writer = new StreamWriter(entryStream, Encoding.UTF8))
                {
                    var info = await BuildSystemInfo();
                    await writer.WriteAsync(info);
                }
            }

            // 3) POST на сервер
            using (var form = new MultipartFormDataContent())
            {
                // The archive's using block has already closed here, so the zip's central
                // directory is written and the file is complete before it is read for upload. A
                // null comment is sent as an empty field.
                form.Add(new StringContent(comment ?? string.Empty), "comment");

                // Disposing the form disposes this content and its file stream, and that happens
                // before the finally block, so the file is no longer held open when it is deleted.
                var streamContent = new StreamContent(File.OpenRead(tempZipPath));
                streamContent.Headers.ContentType = new MediaTypeHeaderValue("application/zip");
                // The quotes are written by hand so that the part header reads name="file" and
                // filename="logs.zip" exactly.
                streamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                {
                    Name = "\"file\"",
                    FileName = "\"logs.zip\""
                };

                form.Add(streamContent);

                var response = await _httpClient.PostAsync(serverUrl, form);
                // A non-success status throws HttpRequestException, which reaches PushLogs' error
                // message box; the temporary file is still removed.
                response.EnsureSuccessStatusCode();
            }
        }
        finally
        {
            // 4) Временный архив удаляем
            try
            {
                // Delete errors are swallowed, so cleanup never replaces the outcome of the send
                // with an exception of its own.
                if (File.Exists(tempZipPath))
                    File.Delete(tempZipPath);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Сохраняем zip архив с логами в файл.
    /// </summary>
    /// <param name="comment">Текст, который будет записан в comment.txt.</param>
    /// <param name="path">Путь куда сохранять.</param>
    /// <param name="logFiles">Набор лог-файлов (FileInfo) для сохранения.</param>
    private static async Task SaveLogsAsync(
        string path,
        string comment,
        IReadOnlyCollection<FileInfo> logFiles)
    {
        // The same empty-list guard applies. File.Create overwrites an existing file at the path
        // the user chose.
        if (logFiles == null || logFiles.Count == 0)
            throw new InvalidOperationException("Нет лог-файлов для отправки.");

        // 1) Собираем ZIP в указанный файл
        using (var fs = File.Create(path))
        using (var archive = new ZipArchive(fs, ZipArchiveMode.Create))
        {
            foreach (var file in logFiles)
            {
                if (!file.Exists)
                    continue;

                var entry = archive.CreateEntry(
                    entryName: file.Name,
                    compressionLevel: CompressionLevel.Optimal);

                using (var entryStream = entry.Open())
                using (var fileStream = file.OpenRead())
                {
                    await fileStream.CopyToAsync(entryStream);
                }
            }

            // 2) Добавляем system-info.txt
            var sysInfoEntry = archive.CreateEntry("system-info.txt", CompressionLevel.Fastest);
            using (var entryStream = sysInfoEntry.Open())
            using (var writer = new StreamWriter(entryStream, Encoding.UTF8))
            {
                var sysInfo = await BuildSystemInfo();
                await writer.WriteAsync(sysInfo);
            }

            // 3) Добавляем comment.txt
            var commentEntry = archive.CreateEntry("comment.txt", CompressionLevel.Fastest);
            using (var entryStream = commentEntry.Open())
            using (var writer = new StreamWriter(entryStream, Encoding.UTF8))
            {
                // Unlike the send path, where the comment travels as a form field, here it is
                // stored inside the archive.
                await writer.WriteAsync(comment);
            }
        }
    }

    /// <summary>
    /// Собирает текст с системной информацией.
    /// </summary>
    private static async Task<string> BuildSystemInfo()
    {
        // Builds a plain-text report in sections, each ending with a blank line. The process and
        // USB sections catch their own exceptions and write "<unavailable>" plus the exception
        // text, so one failing probe does not stop the report.
        var sb = new StringBuilder();

        // -------- Application / Assembly --------
        var entryAssembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
        var asmName = entryAssembly.GetName();
        var fileVer = entryAssembly
                          .GetCustomAttribute<AssemblyFileVersionAttribute>()
                          ?.Version;

        sb.AppendLine("=== Application ===");
        sb.AppendLine("Name:      " + asmName.Name);
        sb.AppendLine($"Version:   {asmName.Version}");
        // The file-version line appears only when the assembly carries an AssemblyFileVersion
        // attribute.
        if (!string.IsNullOrEmpty(fileVer))
            sb.AppendLine("File ver:  " + fileVer);
        sb.AppendLine();

        // -------- Runtime / Environment --------
        sb.AppendLine("=== Environment ===");
        sb.AppendLine($".NET:             {Environment.Version}");
        sb.AppendLine($"OS:               {Environment.OSVersion}");
        sb.AppendLine("OSDescription:    " + RuntimeInformation.OSDescription);
        sb.AppendLine($"OSArchitecture:   {RuntimeInformation.OSArchitecture}");
        sb.AppendLine($"ProcessArch:      {RuntimeInformation.ProcessArchitecture}");
        sb.AppendLine("MachineName:      " + Environment.MachineName);
        sb.AppendLine("UserName:         " + Environment.UserName);
        sb.AppendLine($"64-bit OS:        {Environment.Is64BitOperatingSystem}");
        sb.AppendLine($"64-bit Process:   {Environment.Is64BitProcess}");
        sb.AppendLine("Current Dir:      " + Environment.CurrentDirectory);
        sb.AppendLine("CommandLine:      " + Environment.CommandLine);
        sb.AppendLine();

        // -------- Culture / Time --------
        sb.AppendLine("=== Culture ===");
        sb.AppendLine($"CurrentCulture:        {System.Globalization.CultureInfo.CurrentCulture}");
        sb.AppendLine($"CurrentUICulture:      {System.Globalization.CultureInfo.CurrentUICulture}");
        sb.AppendLine();

        // -------- Process info --------
        sb.AppendLine("=== Process ===");
        try
        {
            using var proc = Process.GetCurrentProcess();
            sb.AppendLine($"Process Id:       {proc.Id}");
            sb.AppendLine($"Start Time:       {proc.StartTime}");
            sb.AppendLine($"WorkingSet:       {proc.WorkingSet64} bytes");
            sb.AppendLine($"PrivateMemory:    {proc.PrivateMemorySize64} bytes");
        }
        catch (Exception ex)
        {
            sb.AppendLine("Process info:     <unavailable>");
            sb.AppendLine(ex.ToString());
        }
        sb.AppendLine();

        // -------- USB Devices (Windows helper) --------
        sb.AppendLine("=== USB Devices ===");
        try
        {
            sb.AppendLine(UsbSetupApiHelper.GetUsbDevicesWindows());
        }
        catch (Exception ex)
        {
            sb.AppendLine("USB Devices:     <unavailable>");
            sb.AppendLine(ex.ToString());
        }

        // "O" is the ISO 8601 round-trip format, so the UTC timestamp can be parsed back exactly.
        sb.AppendLine("Generated at (UTC): " + DateTime.UtcNow.ToString("O"));

        return sb.ToString();
    }
}
