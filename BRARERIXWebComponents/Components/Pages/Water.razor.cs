/*
 * Blazor page at /Water that lists water records in an HxGrid, filtered by name, VS and a
 * reading-date range. FilterData rebuilds the shared SqlKata query from the form model. The grid's
 * data provider pages through that query and counts it. Bulk delete reads the same query. Single
 * and bulk deletes ask for confirmation through the message box, call the water service, then
 * refresh the grid. OnInitializedAsync must build the query before the grid first asks for data.
 */
using Havit.Blazor.Components.Web;
using Havit.Blazor.Components.Web.Bootstrap;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.Data.SqlClient;
using SqlKata;
using SqlKata.Compilers;
using SqlKata.Execution;
using BRARERIX.Data;
using BRARERIX.Data.Repositories;
using BRARERIX.Data.Services;

namespace BRARERIX.Web.Components.Pages;

[Route("/Water")]
public partial class Water:ComponentBase
{
    /// <summary>
    /// Form model for the filter; a null field adds no condition to the query.
    /// </summary>
    public class FilterWaterModel
    {
        public string? Nazev { get; set; }
        public string? VS { get; set; }
        public DateTime? Od { get; set; }
        public DateTime? Do { get; set; }
    }

    [Inject] private NavigationManager NavigationManager { get; set; } = default!;

    private SqlServerCompiler compiler = new SqlServerCompiler();
    private string Sql { get; set; } = "";
    /// <summary>
    /// Shared by the grid provider, the total count and bulk delete; FilterData replaces it on
    /// every call.
    /// </summary>
    private Query _query { get; set; }
    private HxGrid<WaterDTO> gridComponent = default!;

    IEnumerable<WaterDTO> waterItems;
    [Inject] private QueryFactory db { get; set; }

    [Inject] protected IHxMessageBoxService MessageBox { get; set; }
    [Inject] protected WaterRepository _waterRepository { get; set; }
    [Inject] protected WaterService _waterService { get; set; }
    [Inject] protected QueryFactory _queryFactory { get; set; }

    IEnumerable<object> aapolvod;

    /// <summary>
    /// Rebuilds the query before refreshing so the grid reads the newly submitted filters.
    /// </summary>
    void Submit()
    {
        // код для обработки данных
        Sql = "submit";
        FilterData();
        gridComponent.RefreshDataAsync();
    }

    /// <summary>
    /// Null when no form post supplies it, in which case OnInitializedAsync fills in the defaults.
    /// </summary>
    [SupplyParameterFromForm] private FilterWaterModel FilterModel { get; set; } = default!;

    private async Task HandleDeleteClick(WaterDTO item)
    {
        bool result = await MessageBox.ConfirmAsync("Potvrdit", "Opravdu chcete odstranit vybraný záznam?");
        if (result)
        {
            _waterService.DeleteWaterWithPrescriptions(item);
            await gridComponent.RefreshDataAsync();
        }
    }

    private async Task HandleEditClick(WaterDTO item)
    {
        NavigationManager.NavigateTo($"/WaterDetail/{item.idaapolvod}");
    }

    private async Task DeleteFilteredClick()
    {
        bool result = await MessageBox.ConfirmAsync("Potvrdit",
            "Opravdu chcete odstranit všechny vybrané záznamy?");
        if (result)
        {
            // Called without paging arguments, so it targets every row matching the current
            // filters, not just the visible page.
            var list = (await _waterRepository.GetAllWaterItemsAsync(_query)).ToList();

            _waterService.DeleteAllWaterWithPrescriptions(list);
            await gridComponent.RefreshDataAsync();
            await MessageBox.ShowAsync("Info", "Odstraněno");
        }
    }

    /// <summary>
    /// Pages with request.StartIndex and request.Count, and counts a clone of the shared query so
    /// the total reflects the same filters.
    /// </summary>
    async Task<GridDataProviderResult<WaterDTO>> GetGridData(GridDataProviderRequest<WaterDTO> request)
    {
        IEnumerable<WaterDTO> data =
            await _waterRepository.GetAllWaterItemsAsync(_query, request.Count.Value, request.StartIndex,
                request.CancellationToken);

        return new GridDataProviderResult<WaterDTO>
        {
            Data = data,
            TotalCount = _queryFactory.Count<int>(_query.Clone())
        };
    }

    protected override async Task OnInitializedAsync()
    {
        // Defaults to the current calendar year: for any day in year Y, Od is 1 January Y and Do
        // is 31 December Y.
        if (FilterModel == null)
        {
            DateTime date = DateTime.Now;
            FilterModel = new FilterWaterModel
            {
                Od = new DateTime(date.Year, 1, 1),
                Do = new DateTime(date.Year, 12, 31),
            };
        }

        Sql = "Initialized";
        // Must finish before the grid requests data, since GetGridData reads _query.
        await FilterData();

        waterItems = _queryFactory.Get<WaterDTO>(_query);
    }

    private async Task FilterData()
    {
        // Starts from a fresh base query each time so conditions from earlier submits don't pile
        // up.
        _query = _waterRepository.GetAllItems();
        if (FilterModel.Nazev != null)
        {
            _query.WhereContains("s.nazev", FilterModel.Nazev);
        }

        if (FilterModel.VS != null)
        {
            _query.WhereContains("f.vs", FilterModel.VS);
        }

        if (FilterModel.Od != null)
        {
            // Od and Do act as inclusive lower and upper bounds on v.datumOdectu.
            _query.Where("v.datumOdectu", ">=", FilterModel.Od);
        }

        if (FilterModel.Do != null)
        {
            _query.Where("v.datumOdectu", "<=", FilterModel.Do);
        }

        // Keeps the compiled SQL text of the current filter in Sql.
        Sql = _waterRepository.GetSql(_query);
    }
}
