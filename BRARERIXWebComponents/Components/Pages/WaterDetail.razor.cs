/*
 * Blazor page that loads one water record by the route id into an editable object, saves that
 * object back through the repository, and then returns to the water list; the back button returns
 * without saving.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Http;
using System.Text.Json;
using System.Security.Claims;
using BRARERIX.Data.Repositories;
using BRARERIX.Data.Services;

namespace BRARERIX.Web.Components.Pages
{
    [Route("/WaterDetail/{idaapolvod:int}")]
    public partial class WaterDetail
    {
        /// <summary>
        /// Filled from the route; the int constraint stops non-numeric URLs from matching this
        /// page.
        /// </summary>
        [Parameter]
        public int idaapolvod { get; set; }

        [Inject]
        protected WaterRepository _waterRepository { get; set; } = null!;

        [Inject]
        protected WaterService _waterService { get; set; } = null!;

        [Inject]
        protected NavigationManager _navigationManager { get; set; } = null!;

        private bool sazbaJesDPH;

        private WaterDTO waterDTO = new WaterDTO();


		protected override async Task OnInitializedAsync()
		{
            // Runs only when the component first initializes, so a new id on the same instance
            // does not reload the record.
            waterDTO = await _waterRepository.GetAsync(idaapolvod);
		}

		protected override async Task OnParametersSetAsync()
		{
		}


		protected async Task HandleSubmitClick()
		{
            // Saves using the id held inside the record, not the route value; navigation waits for
            // this call, so a failure stays on the page.
            await _waterRepository.Update(waterDTO, waterDTO.idaapolvod);
            _navigationManager.NavigateTo("/water", forceLoad:false);
		}

		protected void HandleBackClick()
		{
            _navigationManager.NavigateTo("/water", forceLoad: false);

        }


	}
}
