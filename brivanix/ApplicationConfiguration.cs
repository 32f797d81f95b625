namespace brivanix
{
    /// <summary>
    /// Provides initialization methods for application configuration.
    /// </summary>
    internal static class ApplicationConfiguration
    {
        /// <summary>
        ///  Initializes application configuration for Windows Forms.
        /// </summary>
        public static void Initialize()
        {
            // To customize application configuration such as set high DPI settings or default font,
            // see https://aka.ms/applicationconfiguration.
            System.Windows.Forms.Application.EnableVisualStyles();
            // Both calls must run before the first window is created. SystemAware scales to the
            // primary monitor's DPI at startup.
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
#if NETCOREAPP3_0_OR_GREATER
            // .NET Framework 4.8 has no SetHighDpiMode.
            System.Windows.Forms.Application.SetHighDpiMode(System.Windows.Forms.HighDpiMode.SystemAware);
#endif
        }
    }
}
