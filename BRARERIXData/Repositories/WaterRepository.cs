/*
 * Reads and soft-deletes rows of the aapolvod table through SqlKata. WaterDTO carries a row's
 * columns. GetAllItems builds a joined, filtered and ordered query without running it.
 * GetAllWaterItemsAsync copies such a query, applies paging and executes it, mapping rows onto
 * WaterDTO. DeleteAll soft-deletes items one by one through the base repository.
 */
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;
using SqlKata.Execution;
using SqlKata.ModelHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BRARERIX.Data.Repositories;

[Table("TestTable")]
public class WaterDTO
{
    /// <summary>
    /// Ignored by SqlKata on insert and update; nazev and vs are filled only by the joins in
    /// GetAllItems.
    /// </summary>
    [SqlKata.Ignore]
    public int idaapolvod { get; set; }
    public int? idaapolfps { get; set; }
    public int idaasezfps { get; set; }
    public DateTime? datumOdectu { get; set; }
    [DisplayName("Předchozí stav")]
    public double? stav1 { get; set; }
    public double? stav2 { get; set; }
    [SqlKata.Ignore]
    public string nazev { get; set; }
    [SqlKata.Ignore]
    public string vs { get; set; }
    public int akt { get; set; }
    public double? spotreba { get; set; }
    public int ideksezcph { get; set; }
    public double? celkem { get; set; }
    public double? celkemBezDPH { get; set; }
    public double? celkemDPH { get; set; }
    public double? sazba { get; set; }
    public double? vodne { get; set; }
    public double? vodneDPH { get; set; }
    public double? vodneBezDPH { get; set; }
    public double? sazbaStocne { get; set; }
    public double? stocne { get; set; }
    public double? stocneBezDPH { get; set; }
    public double? stocneDPH { get; set; }
    public double? pronajem { get; set; }
    public double? pronajemBezDPH { get; set; }
    public double? pronajemDPH { get; set; }
    public int? idaapolfps_stocne { get; set; }
    public int? idaapolfps_pronajem { get; set; }
    public DateTime? datvzn { get; set; }
    public DateTime? datspl { get; set; }
    public string? vodomer { get; set; }
    public string? obdobi { get; set; }
    public Guid guid_aapolvod { get; set; }
}

public class WaterRepository : BaseRepository<WaterDTO>
{
    /// <summary>
    /// The base repository is bound to the aapolvod table name.
    /// </summary>
    public WaterRepository(QueryFactory queryFactory, IDbConnection dbConnection, SqlServerCompiler compiler, ILogger<WaterRepository> logger)
        : base(queryFactory, dbConnection, compiler, logger, "aapolvod", true) { }

    public Query GetAllItems(int? count = null, int? offset = null)
    {
        var query = _queryFactory.Query("aapolvod as v")
                .Join("aasezfps as f", "v.idaasezfps", "f.idaasezfps", "=", "inner join")
                .Join("aasezsub as s", "f.idaasezsub", "s.idaasezsub", "=", "inner join")
                .Select("v.idaasezfps", "v.idaapolvod", "v.idaapolfps", "v.idaapolfps_stocne", "v.idaapolfps_pronajem", "v.datumOdectu", "v.stav1", "v.stav2", "s.nazev", "f.vs")
                .SelectRaw("ISNULL(v.vodne, 0) as vodne, ISNULL(v.stocne, 0) as stocne, ISNULL(v.pronajem, 0) as pronajem, ISNULL(celkem, 0) as celkem")
                .Where("v.akt", 10)
                .OrderByDesc("v.datumOdectu");

        // SQL Server paging needs an ORDER BY, which the query above provides; count 20 with
        // offset 40 returns rows 41 to 60.
        if (count != null)
            query = query.Limit(count.Value);

        if (offset != null)
            query = query.Skip(offset.Value);

        return query;
    }

    public async Task<IEnumerable<WaterDTO>> GetAllWaterItemsAsync(Query query, int? count = null, int? offset = null, CancellationToken cancellationToken = default)
    {
        // Skip and Limit change a SqlKata query in place, so cloning keeps the caller's query
        // reusable; values set here replace any paging already on it.
        query = query.Clone();
        if (offset != null)
            query.Skip(offset.Value);

        if (count != null)
            query.Limit(count.Value);
          
        return _queryFactory.Get<WaterDTO>(query);
    }

    /// <summary>
    /// Each item must expose an idaapolvod member convertible to int, or the dynamic access throws
    /// at run time; the result adds up what SoftDelete returns for each id.
    /// </summary>
    public int DeleteAll(IEnumerable<dynamic> items)
    {
        int i = 0;
        foreach (var item in items)
        {
            int id = item.idaapolvod;
            i += SoftDelete(id);
        }

        return i;
    }
}
