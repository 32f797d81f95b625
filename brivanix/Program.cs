using Microsoft.Extensions.Configuration;

namespace brivanix;

internal static class Program
{
    /// <summary>
    ///  The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
        // ApplicationSettings:ExePath and ApplicationSettings:Url come from appsettings.json beside the exe.
        IConfiguration configuration = new ConfigurationBuilder()
            .SetBasePath(AppDomain.CurrentDomain.BaseDirectory)
            .AddJsonFile("appsettings.json")
            .Build();

        ApplicationConfiguration.Initialize();
        Application.Run(new FrmMain(configuration));
    }
}
