using System.Data;
using BRARERIX.Data.Repositories;
using BRARERIX.Data.Services;
using BRARERIX.Web.Components;
using Havit.Blazor.Components.Web.Bootstrap;
using Microsoft.Data.SqlClient;
using SqlKata.Compilers;
using SqlKata.Execution;
using SqlServerStandIn;

var builder = WebApplication.CreateBuilder(args);
// Statické soubory Blazoru i při spuštění z výstupu sestavení (spouštěč startuje přímo brarerix24).
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
Program.AddServices(builder.Services, builder.Configuration);

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.Run();

public partial class Program
{
    /// <summary>
    /// Služby stránek: okna zpráv, jedno spojení na scope (SQL Server, nebo jeho
    /// stand-in podle nastavení SqlServerStandIn), QueryFactory na témže spojení, repozitáře a služby.
    /// </summary>
    public static void AddServices(IServiceCollection services, IConfiguration configuration)
    {
        services.AddScoped<IHxMessageBoxService, HxMessageBoxService>();
        services.AddScoped<IDbConnection>(_ => configuration.GetValue<bool>("SqlServerStandIn")
            ? new SqlServerStandInConnection(configuration.GetConnectionString("SqlServerStandIn")!)
            : new SqlConnection(configuration.GetConnectionString("BRARERIX")));
        services.AddSingleton<SqlServerCompiler>();
        services.AddScoped(sp => new QueryFactory(sp.GetRequiredService<IDbConnection>(), sp.GetRequiredService<SqlServerCompiler>()));
        services.AddScoped<WaterRepository>();
        services.AddScoped<PrescriptionRepository>();
        services.AddScoped<WaterService>();
    }
}
