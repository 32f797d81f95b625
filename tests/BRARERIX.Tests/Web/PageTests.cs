using BRARERIX.Data.Models;
using BRARERIX.Data.Repositories;
using BRARERIX.Data.Services;
using BRARERIX.Web.Components.Pages;
using Bunit;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using SqlKata.Execution;
using Xunit;

namespace BRARERIX.Tests.Web;

/// <summary>
/// Stránky se službami tak, jak je spojuje Program, na stand-inu SQL Serveru; uživatel vše potvrdí.
/// </summary>
public class PageTests : BunitContext
{
    /// <summary>
    /// Taken from the clock, so the seeded readings fall in the current year that the Water page
    /// lists.
    /// </summary>
    private readonly int year = DateTime.Now.Year;

    public PageTests()
    {
        Program.AddServices(Services, StandInDatabase.NewConfiguration());
        Services.AddSingleton<IWebHostEnvironment>(WebApplication.CreateBuilder(
            new WebApplicationOptions { ContentRootPath = Directory.CreateTempSubdirectory().FullName }).Environment);
        JSInterop.Setup<bool>("confirm", _ => true).SetResult(true);
        JSInterop.SetupVoid("alert", _ => true).SetVoidResult();
    }

    private QueryFactory Db => Services.GetRequiredService<QueryFactory>();

    /// <summary>Dva letošní odečty (1001 Jan Novák, 1002 Marie Dvořáková) a jeden loňský (1003).</summary>
    private IRenderedComponent<Water> RenderWaterWithReadings()
    {
        Services.GetRequiredService<WaterService>().ImportWater(
            [StandInDatabase.WaterRow("1001", new DateTime(year, 3, 15)), StandInDatabase.WaterRow("1002", new DateTime(year, 3, 16)),
             StandInDatabase.WaterRow("1003", new DateTime(year - 1, 12, 1))],
            new DateTime(year, 3, 31), new DateTime(year, 4, 15), 13, 99, WaterOrSewer.Water, 23);
        var cut = Render<Water>();
        // The page loads its rows asynchronously, so the test waits until exactly the two
        // current-year rows appear.
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("tbody tr").Count));
        return cut;
    }

    /// <summary>
    /// Single throws if no button, or more than one, has this trimmed text.
    /// </summary>
    private static void Click(IRenderedComponent<IComponent> cut, string text) =>
        cut.FindAll("button").Single(button => button.TextContent.Trim() == text).Click();

    [Fact]
    public void W1_Water_ListsThisYearsReadings_AndFiltersByName()
    {
        var cut = RenderWaterWithReadings();
        // The first row is 1002, dated 16 March, ahead of 1001 from 15 March. The third of the
        // first nine cells is skipped. The rest come from WaterRow: previous status 100, status
        // 110, fee 1000, sewer fee 0, fixed fee 220 and amount 1220.
        Assert.Equal(["Marie Dvořáková", "1002", "100", "110", "1000", "0", "220", "1220"],
            cut.FindAll("tbody tr")[0].QuerySelectorAll("td").Take(9).Select(td => td.TextContent).Where((_, i) => i != 2));

        // Lower-case "novák" must still match "Jan Novák".
        cut.FindAll("input")[0].Change("novák");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Equal("Jan Novák", cut.Find("tbody tr td").TextContent));
        Assert.Single(cut.FindAll("tbody tr"));
    }

    [Fact]
    public void W2_OdstranitInTheContextMenu_SoftDeletesTheReadingWithItsPrescriptions()
    {
        var cut = RenderWaterWithReadings();

        // Opens the menu of the first row, which is the 1002 reading, and picks its second item.
        cut.Find("tbody tr .dropdown button").Click();
        cut.FindAll(".dropdown-item")[1].Click(); // Odstranit

        cut.WaitForAssertion(() => Assert.Equal("Jan Novák", cut.Find("tbody tr td").TextContent));
        Assert.Single(cut.FindAll("tbody tr"));
        // The reading is soft-deleted with akt 80, and so are both of its prescriptions, the 1000
        // fee and the 220 fixed fee.
        Assert.Equal(80, Db.Query("aapolvod").Where("idaasezfps", 2).Select("akt").First<int>());
        Assert.Equal(2, Db.Query("aapolfps").Where("akt", 80).Where("vs", "1002").Count<int>());
    }

    [Fact]
    public void W3_Odstranit_DeletesTheListedReadings_AndSaysOdstraneno()
    {
        var cut = RenderWaterWithReadings();

        cut.Find("button.btn-danger").Click();

        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll("tbody tr")));
        Assert.Contains("Odstraněno", (string)JSInterop.VerifyInvoke("alert").Arguments[0]!);
        // Two listed readings with two prescriptions each give 4 rows with akt 80.
        Assert.Equal(4, Db.Query("aapolfps").Where("akt", 80).Count<int>());
        Assert.Equal("1003", Db.Query("aapolfps").Where("akt", 10).Select("vs").First<string>()); // loňský odečet v seznamu nebyl
    }

    [Fact]
    public void W4_WaterDetail_ShowsTheReading_ZpetLeavesIt_UlozitSavesIt()
    {
        RenderWaterWithReadings();
        var navigation = Services.GetRequiredService<NavigationManager>();
        var cut = Render<WaterDetail>(parameters => parameters.Add(page => page.idaapolvod, 1));
        string? Vodomer() => Db.Query("aapolvod").Where("idaapolvod", 1).Select("vodomer").FirstOrDefault<string?>();

        var inputs = cut.FindAll("input");
        // "100.0" is what the stub's HxInputNumber gives for 100 with Decimals 1, formatted as
        // "F1" in the invariant culture.
        Assert.Equal([$"{year}-03-15", "100.0", "", "", "110.0"], inputs.Take(5).Select(input => input.GetAttribute("value") ?? ""));

        cut.FindAll("input")[2].Change("V-42");
        Click(cut, "Zpět");
        // Zpět navigates away without saving, so vodomer stays null in the database.
        Assert.EndsWith("/water", navigation.Uri);
        Assert.Null(Vodomer());

        navigation.NavigateTo("/WaterDetail/1");
        // The same rendered page still holds the V-42 entered earlier, so Uložit saves that value
        // and then returns to /water.
        Click(cut, "Uložit");
        cut.WaitForAssertion(() => Assert.EndsWith("/water", navigation.Uri));
        Assert.Equal("V-42", Vodomer());
    }

    [Fact]
    public void W5_WaterImport_ImportsTheUploadedCsvAfterTypDavky_SkippingUnknownVS()
    {
        var cut = Render<WaterImport>();
        cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(new byte[512001], "velky.csv"));
        Assert.Empty(cut.FindAll("button")); // nad limit: soubor se nenahrál, import se nenabídne

        // The period is taken from the file name without its extension. The apostrophe checks that
        // the name is stored unchanged.
        cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "osv.csv")), "voda '26.csv"));

        Click(cut, "Import");
        // Until a batch type is chosen, Import writes nothing.
        Assert.Equal(0, Db.Query("aapolvod").Count<int>());

        cut.Find("select").Change("0"); // Vodné
        Click(cut, "Import");

        cut.WaitForAssertion(() => Assert.Equal(2, Db.Query("aapolvod").Count<int>())); // VS 9999 nemá plátce
        var reading = Db.Query("aapolvod").Where("idaasezfps", 1).First<WaterDTO>();
        Assert.Equal((110, 892.86, 220, "voda '26"), (reading.stav2, reading.vodneBezDPH, reading.pronajem, reading.obdobi));
        Assert.Equal(3, Db.Query("aapolfps").Count<int>()); // 1002 je bez pevné složky a stočného
    }
}
