using System.Diagnostics;
using System.Net.Http;

namespace brivanix;

/// <summary>
/// Starts, checks, opens and stops the BRARERIX web application.
/// </summary>
public class Launcher
{
    private static readonly HttpClient httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };

    public bool CheckIfProcessIsRunning(string processName)
    {
        return Process.GetProcessesByName(processName).Length > 0;
    }

    public void StartApplication(string exePath)
    {
        // The web app is started in its own folder, so it finds its settings and files.
        var fullPath = Path.GetFullPath(exePath);
        Process.Start(new ProcessStartInfo(fullPath)
        {
            WorkingDirectory = Path.GetDirectoryName(fullPath),
            UseShellExecute = false
        });
    }

    /// <summary>
    /// True when the URL answers at all, whatever its status code.
    /// </summary>
    public async Task<bool> CheckIfAppIsAvailable(string url)
    {
        try
        {
            using (await httpClient.GetAsync(url))
            {
                return true;
            }
        }
        catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException)
        {
            return false;
        }
    }

    public void OpenBrowser(string url)
    {
        // Windows hands the URL to the default browser through the shell; elsewhere xdg-open does
        // (Mono's shell execute can't open a URL).
        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        else
            Process.Start("xdg-open", url);
    }

    public void StopApplication(string processName)
    {
        foreach (var process in Process.GetProcessesByName(processName))
        {
            process.Kill();
        }
    }
}
