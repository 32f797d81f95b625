using Microsoft.Extensions.Configuration;

namespace brivanix;

/// <summary>
/// The main form of the launcher application.
/// </summary>
public partial class FrmMain : Form
{
    private readonly Launcher launcher;
    private readonly IConfiguration _configuration;
    private readonly string _processName;
    private readonly string _exePath;
    private readonly string _urlToOpen;
    private readonly int _delay;

    /// <summary>
    /// Initializes a new instance of the <see cref="FrmMain"/> class.
    /// </summary>
    /// <param name="configuration">The application configuration.</param>
    public FrmMain(IConfiguration configuration)
    {
        _configuration = configuration;
        launcher = new Launcher();
        _exePath = configuration["ApplicationSettings:ExePath"] ?? "brarerix24.exe";
        // The process name is the file name without extension, e.g. "brarerix24.exe" gives
        // "brarerix24". Both the running check and the stop use this name.
        _processName = Path.GetFileNameWithoutExtension(_exePath);
        _urlToOpen = configuration["ApplicationSettings:Url"] ?? "http://localhost:5000";
        _delay = 5000;

        InitializeComponent();
    }

    private void button4_Click(object sender, EventArgs e)
    {
    }

    private void button1_Click(object sender, EventArgs e)
    {
    }

    private void btn_runserver_Click(object sender, EventArgs e)
    {
        // The run button starts the server only when the name check finds no running process, so a
        // second click does not start a second copy.
        if (!launcher.CheckIfProcessIsRunning(_processName))
        {
            // EN: Start the app
            launcher.StartApplication(_exePath);
        }
    }

    private void BtnClose_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void btn_openbrowser_Click(object sender, EventArgs e)
    {
        launcher.OpenBrowser(_urlToOpen);
    }

    private void ChbServerRunnning_CheckedChanged(object sender, EventArgs e)
    {
        CheckButtons();
    }

    /// <summary>
    /// When running, the browser and stop buttons are enabled and run is disabled; otherwise the
    /// reverse.
    /// </summary>
    private void CheckButtons()
    {
        if (chb_ServerIsRunnning.Checked)
        {
            btn_openbrowser.Enabled = true;
            btn_runserver.Enabled = false;
            btn_StopApplication.Enabled = true;
        }
        else
        {
            btn_openbrowser.Enabled = false;
            btn_runserver.Enabled = true;
            btn_StopApplication.Enabled = false;
        }
    }

    /// <summary>
    /// Status follows the URL probe, not the process-name check the run button uses, so the two can
    /// disagree.
    /// </summary>
    private async void timer_CheckServer_Tick(object sender, EventArgs e)
    {
        if (await launcher.CheckIfAppIsAvailable(_urlToOpen))
        {
            chb_ServerIsRunnning.Checked = true;
        }
        else
        {
            chb_ServerIsRunnning.Checked = false;
        }
    }

    private void FrmMain_Load(object sender, EventArgs e)
    {
        timer_CheckServer.Enabled = true;
        // The checkbox starts unchecked, so buttons show the stopped state until the first tick,
        // one full interval after load.
        CheckButtons();
    }

    private void btn_StopApplication_Click(object sender, EventArgs e)
    {
        launcher.StopApplication(_processName);
    }

    private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Runs on every close, including the one triggered by BtnClose.
        launcher.StopApplication(_processName);
    }
}
