using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using brivanix;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace BRARERIX.Tests.Brivanix;

/// <summary>
/// FrmMain s Launcherem tak, jak je spojuje program, pod Mono a Xvfb. ExePath míří na sestavenou
/// webovou aplikaci brarerix24, spuštěnou na stand-inu SQL Serveru; xdg-open je zde zapisovač URL.
/// </summary>
public class FrmMainTests
{
    private const string Url = "http://localhost:5098";
    /// <summary>
    /// A new GUID for each run keeps the database and the browser log apart from those of any
    /// earlier run.
    /// </summary>
    private static readonly string TempDir = Path.Combine(Path.GetTempPath(), "brivanix-" + Guid.NewGuid().ToString("N"));
    private static readonly string BrowserLog = Path.Combine(TempDir, "browser.log");

    static FrmMainTests()
    {
        Directory.CreateDirectory(TempDir);
        var xdgOpen = Path.Combine(TempDir, "xdg-open");
        // The script writes its first argument to BrowserLog. On non-Windows systems
        // Launcher.OpenBrowser calls xdg-open, and because TempDir goes first on PATH, this script
        // is the one that runs.
        File.WriteAllText(xdgOpen, "#!/bin/sh\necho \"$1\" > " + BrowserLog + "\n");
        Process.Start("chmod", "+x " + xdgOpen).WaitForExit();
        // Webová aplikace zdědí prostředí: adresu, stand-in a jeho databázi.
        Environment.SetEnvironmentVariable("PATH", TempDir + ":" + Environment.GetEnvironmentVariable("PATH"));
        // Urls sets the address the web app listens on.
        Environment.SetEnvironmentVariable("Urls", Url);
        Environment.SetEnvironmentVariable("SqlServerStandIn", "true");
        // In configuration taken from environment variables, a double underscore stands for the
        // colon in a key, so this sets ConnectionStrings:SqlServerStandIn.
        Environment.SetEnvironmentVariable("ConnectionStrings__SqlServerStandIn", "Data Source=" + Path.Combine(TempDir, "brarerix.db"));
    }

    /// <summary>
    /// Checks only that a process with this name exists, not that it answers HTTP.
    /// </summary>
    private static bool ServerRuns => Process.GetProcessesByName("brarerix24").Length > 0;

    /// <summary>
    /// WinForms controls need an STA thread. A failure is captured together with its stack trace
    /// and rethrown on the test thread after Join. The finally block kills every brarerix24 process
    /// even when a test fails.
    /// </summary>
    private static void WithForm(Action<FrmMain> test)
    {
        ExceptionDispatchInfo failure = null;
        var thread = new Thread(() =>
        {
            // Without Application.Run there is no message loop. This context lets await
            // continuations in the form's handlers come back to this thread, where WaitFor pumps
            // them with DoEvents.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // Maps the test output folder to the web app's, for example
            // …/tests/BRARERIX.Tests/bin/Debug/net48/ becomes
            // …/BRARERIXWebComponents/bin/Debug/net10.0/.
            var webDir = AppDomain.CurrentDomain.BaseDirectory.Replace(Path.Combine("tests", "BRARERIX.Tests"), "BRARERIXWebComponents").Replace("net48", "net10.0");
            // These in-memory settings take the place of the appsettings.json that Program.Main
            // would read.
            var form = new FrmMain(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["ApplicationSettings:ExePath"] = Path.Combine(webDir, "brarerix24"),
                ["ApplicationSettings:Url"] = Url
            }).Build());
            try
            {
                form.Show();
                test(form);
            }
            catch (Exception ex)
            {
                failure = ExceptionDispatchInfo.Capture(ex);
            }
            finally
            {
                new brivanix.Launcher().StopApplication("brarerix24");
                form.Dispose();
            }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        failure?.Throw();
    }

    private static void WaitFor(Func<bool> condition, string what)
    {
        // Polls every 50 ms and fails after 40 seconds. DoEvents lets timer ticks and pending
        // continuations on the form's thread run in between.
        var watch = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(40), "Nedočkal jsem se: " + what);
            Application.DoEvents();
            Thread.Sleep(50);
        }
    }

    /// <summary>
    /// Searches nested controls too and takes the first match. A missing name throws
    /// IndexOutOfRangeException.
    /// </summary>
    private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

    /// <summary>
    /// The run button must be enabled exactly when the server is stopped, and the open and stop
    /// buttons exactly when it runs.
    /// </summary>
    private static void AssertButtons(Form form, bool serverRuns)
    {
        Assert.Equal(!serverRuns, Find<Button>(form, "btn_runserver").Enabled);
        Assert.Equal(serverRuns, Find<Button>(form, "btn_openbrowser").Enabled);
        Assert.Equal(serverRuns, Find<Button>(form, "btn_StopApplication").Enabled);
    }

    [Fact]
    public void L1_L2_L3_L4_Spustit_Tick_Otevrit_Zastavit()
    {
        WithForm(form =>
        {
            var box = Find<CheckBox>(form, "chb_ServerIsRunnning");
            AssertButtons(form, serverRuns: false);

            // Two clicks in a row must still leave exactly one brarerix24 process.
            Find<Button>(form, "btn_runserver").PerformClick();
            Find<Button>(form, "btn_runserver").PerformClick();
            Assert.Single(Process.GetProcessesByName("brarerix24"));

            WaitFor(() => box.Checked, "zaškrtnutí po odpovědi serveru");
            AssertButtons(form, serverRuns: true);

            Find<Button>(form, "btn_openbrowser").PerformClick();
            WaitFor(() => File.Exists(BrowserLog), "otevření prohlížeče");
            Assert.Equal(Url, File.ReadAllText(BrowserLog).Trim());

            Find<Button>(form, "btn_StopApplication").PerformClick();
            WaitFor(() => !ServerRuns, "zastavení serveru");
            WaitFor(() => !box.Checked, "odškrtnutí");
            AssertButtons(form, serverRuns: false);
        });
    }

    [Fact]
    public void L5_Ukoncit_ClosesTheFormAndStopsTheServer()
    {
        WithForm(form =>
        {
            Find<Button>(form, "btn_runserver").PerformClick();
            WaitFor(() => ServerRuns, "spuštění serveru");

            // Closing must dispose the form at once; the server process may take a while to
            // disappear.
            Find<Button>(form, "BtnClose").PerformClick();

            Assert.True(form.IsDisposed);
            WaitFor(() => !ServerRuns, "zastavení serveru");
        });
    }
}
