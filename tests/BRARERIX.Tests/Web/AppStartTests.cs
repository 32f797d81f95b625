using System.Diagnostics;
using BRARERIX.Data.Models;
using BRARERIX.Data.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace BRARERIX.Tests.Web;

public class AppStartTests
{
    /// <summary>
    /// Sestavená aplikace brarerix24 spuštěná ve své složce na stand-inu SQL Serveru: každá stránka menu
    /// i detail odečtu se otevře s menu a skript interaktivního vykreslování je k mání.
    /// </summary>
    [Fact]
    public async Task W6_TheStartedAppServesEveryPageWithTheMenu()
    {
        var configuration = StandInDatabase.NewConfiguration();
        StandInDatabase.NewServices(configuration).GetRequiredService<WaterService>().ImportWater(
            [StandInDatabase.WaterRow("1001", DateTime.Today)], DateTime.Today, DateTime.Today, 13, 99, WaterOrSewer.Water, 23);

        // Only the project folder is swapped, so the test and the web app must build into the same
        // configuration and framework subfolders.
        var webDir = AppContext.BaseDirectory.Replace(Path.Combine("tests", "BRARERIX.Tests"), "BRARERIXWebComponents");
        using var app = Process.Start(new ProcessStartInfo(Path.Combine(webDir, "brarerix24"),
            ["--urls", "http://127.0.0.1:5097", "--SqlServerStandIn", "true",
             "--ConnectionStrings:SqlServerStandIn", configuration.GetConnectionString("SqlServerStandIn")!])
            { WorkingDirectory = webDir })!;
        try
        {
            using var http = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:5097") };
            // Up to 100 tries 200 ms apart, about 20 seconds. If the app never answers, the loop
            // ends quietly and the page requests below fail instead.
            for (var tries = 0; !await Answers(http) && tries < 100; tries++)
                await Task.Delay(200);

            foreach (var (path, heading) in new[] { ("/", "Plocha"), ("/water", "Odečty vodoměrů"),
                         ("/waterimport", "Import odečtů z webové aplikace"), ("/WaterDetail/1", "Úprava odečtu vodoměru") })
            {
                var html = await http.GetStringAsync(path);
                Assert.Contains(heading, html);
                Assert.Contains("<a href=\"water\" class=\"nav-link", html);
                Assert.Contains("<a href=\"waterimport\" class=\"nav-link", html);
            }
            Assert.True((await http.GetAsync("/_framework/blazor.web.js")).IsSuccessStatusCode);
        }
        finally
        {
            app.Kill();
        }
    }

    private static async Task<bool> Answers(HttpClient http)
    {
        // A refused connection throws HttpRequestException and counts as not answering, and so
        // does a status that is not a success.
        try { return (await http.GetAsync("/")).IsSuccessStatusCode; }
        catch (HttpRequestException) { return false; }
    }
}
