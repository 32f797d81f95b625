using BRARERIX.Data.Extensions;
using BRARERIX.Data.Models;
using BRARERIX.Data.Repositories;
using BRARERIX.Data.Services;
using Microsoft.Extensions.DependencyInjection;
using SqlKata.Execution;
using Xunit;

namespace BRARERIX.Tests.Data;

public class WaterServiceTests
{
    private readonly IServiceProvider services = StandInDatabase.NewServices(StandInDatabase.NewConfiguration());
    private WaterService Service => services.GetRequiredService<WaterService>();
    private QueryFactory Db => services.GetRequiredService<QueryFactory>();

    /// <summary>
    /// Fixes both dates, KTP code 13 and the two other numeric arguments, so each test only chooses
    /// the rows and whether they are water or sewer.
    /// </summary>
    private void Import(WaterOrSewer waterOrSewer, params TISOSV[] rows) =>
        Service.ImportWater(rows, new DateTime(2026, 3, 31), new DateTime(2026, 4, 15), 13, 99, waterOrSewer, 23);

    [Fact]
    public void ImportWater_SewerRow_FillsSewerFieldsAndInsertsOnlyPositivePrescriptions()
    {
        // WaterRow builds a water row, and these lines turn it into a sewer row. Of its amounts,
        // only the 500 sewer fee is positive, so exactly one prescription is expected. The 220
        // water fixed fee that WaterRow still carries must not count here: pronajem is expected to
        // be 0 and idaapolfps_pronajem null.
        var row = StandInDatabase.WaterRow("1003", new DateTime(2026, 3, 15));
        row.WaterOrSewer = 92;
        row.WaterFeeAmount = null;
        row.SewerRate = 50;
        row.SewerFeeAmount = 500;
        row.SewerFeeAmountWithoutVAT = 446.43;
        row.SewerFeeAmountVAT = 53.57;
        row.SewerFixedFeeAmount = 0;

        Import(WaterOrSewer.Sewer, row);

        var water = Db.Query("aapolvod").Get<WaterDTO>().Single();
        Assert.Equal(50, water.sazbaStocne);
        Assert.Null(water.sazba);
        Assert.Null(water.vodne);
        Assert.Equal(0, water.pronajem);
        Assert.Null(water.idaapolfps);
        Assert.Null(water.idaapolfps_pronajem);
        Assert.Equal(new DateTime(2026, 3, 15), water.datumOdectu);
        Assert.Equal(row.Guid_Id, water.guid_aapolvod);

        var prescription = Db.Query("aapolfps").Get<PrescriptionDto>().Single();
        Assert.Equal(water.idaapolfps_stocne, prescription.idaapolfps);
        Assert.Equal(500, prescription.c);
        Assert.Equal(1, prescription.idaasezktp); // KTP kód 13
        Assert.Equal("1", prescription.jednotkajesdph);
    }

    [Fact]
    public void ImportWater_UnknownKtpCode_ThrowsAndImportsNothing()
    {
        // Code 55 has no KTP row, so the import must throw a plain Exception with this message
        // before it writes any reading; the count of 0 checks that nothing was written.
        var ex = Assert.Throws<Exception>(() =>
            Service.ImportWater([StandInDatabase.WaterRow("1001", DateTime.Today)], DateTime.Today, DateTime.Today, 55, 99, WaterOrSewer.Water, 23));

        Assert.Equal("Kód KTP 55 neexistuje v DB", ex.Message);
        Assert.Equal(0, Db.Query("aapolvod").Count<int>());
    }

    [Fact]
    public void InsertDto_WithoutIdentity_GivesMaxPlusOneFromAnEmptyTable()
    {
        var repository = services.GetRequiredService<PrescriptionRepository>();
        PrescriptionDto Prescription() => new() { idaasezfps = 1, idaasezktp = 1, ideksezcph = 23, datvzn = DateTime.Today, datspl = DateTime.Today };

        // With no identity column, the id is the table's maximum plus one. An empty table
        // therefore gives 1, and the next insert gives 2.
        Assert.Equal(1, repository.InsertDto(Prescription()));
        Assert.Equal(2, repository.InsertDto(Prescription()));
    }

    [Fact]
    public void DeleteAll_SoftDeletesEachItem()
    {
        Import(WaterOrSewer.Water, StandInDatabase.WaterRow("1001", DateTime.Today), StandInDatabase.WaterRow("1002", DateTime.Today));
        var repository = services.GetRequiredService<WaterRepository>();

        // DeleteAll returns how many items it handled. The rows stay in the table with akt set to
        // 80 and are not removed, which the count on akt checks.
        Assert.Equal(2, repository.DeleteAll(repository.GetAllItems().Get<WaterDTO>()));

        Assert.Equal(2, Db.Query("aapolvod").Where("akt", 80).Count<int>());
    }

    [Fact]
    public void FromOSV_TakesTheAmount_AndRefusesNoDto()
    {
        var dto = new PrescriptionDto();
        // c is a float, so the assertion compares with 1220.5f; 1220.5 is exact in both float and
        // double.
        dto.FromOSV(new TISOSV { Amount = 1220.5 });

        Assert.Equal(1220.5f, dto.c);
        Assert.Throws<ArgumentNullException>(() => ((PrescriptionDto)null!).FromOSV(new TISOSV()));
    }

    [Fact]
    public void ToDate_ParsesTheGivenFormat_ElseNull()
    {
        // A string that does not match the given format gives null rather than an exception.
        Assert.Equal(new DateTime(2026, 3, 15), "15.03.2026".ToDate("dd.MM.yyyy"));
        Assert.Null("2026-03-15".ToDate("dd.MM.yyyy"));
    }
}
