using BRARERIX.Data.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace BRARERIX.Tests;

/// <summary>
/// Nová databáze stand-inu SQL Serveru v dočasném souboru a nastavení, kterým ji aplikace vybere.
/// </summary>
public static class StandInDatabase
{
    public static IConfiguration NewConfiguration() => new ConfigurationBuilder()
        .AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["SqlServerStandIn"] = "true",
            ["ConnectionStrings:SqlServerStandIn"] = $"Data Source={Path.Combine(Path.GetTempPath(), $"brarerix-{Guid.NewGuid():N}.db")}"
        })
        .Build();

    /// <summary>Služby tak, jak je registruje Program.</summary>
    public static IServiceProvider NewServices(IConfiguration configuration)
    {
        var services = new ServiceCollection().AddLogging();
        Program.AddServices(services, configuration);
        return services.BuildServiceProvider();
    }

    /// <summary>Řádek OSV vodného pro plátce s daným VS (Vodné 1000 + pevná složka 220).</summary>
    public static TISOSV WaterRow(string vs, DateTime date) => new TISOSV
    {
        VS = vs, WaterOrSewer = 91, WaterMeterStatusDate = date.ToString("dd.MM.yyyy"),
        WaterMeterPreviousStatus = 100, WaterMeterStatus = 110, Consumption = 10, WaterRate = 100,
        Amount = 1220, WaterFeeAmount = 1000, WaterFeeAmountWithoutVAT = 892.86, WaterFeeAmountVAT = 107.14,
        WaterFixedFeeAmount = 220, WaterFixedAmountWithoutVAT = 196.43, WaterFixedAmountVAT = 23.57, SewerFeeAmount = 0,
        Guid_Id = Guid.NewGuid()
    };
}
