/*
 * Saves a file the user uploads into an "upload" folder under the content root, then imports it as
 * water or sewer readings after the user confirms. OnInitializedAsync sets the folder path and the
 * list of batch types. LoadFile writes the file and sets filePath, so it has to run before
 * ImportWaterWithConfirm. The import hands the water service that path, two dates, the fixed codes
 * and the chosen batch type.
 */
using Havit.Blazor.Components.Web;
using Havit.Blazor.Components.Web.Bootstrap;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Hosting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using BRARERIX.Data;
using BRARERIX.Data.Models;
using BRARERIX.Data.Repositories;
using BRARERIX.Data.Services;

namespace BRARERIX.Web.Components.Pages;

[Route("/WaterImport")]
public partial class WaterImport
{
    [Inject]
    protected WaterRepository _waterRepository { get; set; }
    [Inject] 
    protected WaterService _waterService { get; set; }
    [Inject] 
    protected IWebHostEnvironment _env { get; set; }
    [Inject] 
    protected IHxMessageBoxService MessageBox { get; set; }

    HxInputFile hxInputFileComponent;
    FileUploadedEventArgs fileUploadedArgs;
    bool fileUploaded = false;
    string Sql;
    MessageBoxButtons showResult;
    string uploadPath;
    string filePath;

    private int kodktp_spotreba = 13;
    private int kodktp_pevna = 99;
    private int ideksezcph = 23;
    private bool jednotkajesdph = true;

    private DateTime datvzn;
    private DateTime datspl;
    private WaterOrSewer? typDavky;
    private List<(WaterOrSewer, string)> typyDavek;

    protected override async Task OnInitializedAsync()
    {
        uploadPath = Path.Combine(_env.ContentRootPath, "upload");
        // Each enum value is paired with its Czech display label.
        typyDavek = new List<(WaterOrSewer, string)> { (WaterOrSewer.Water, "Vodné"), (WaterOrSewer.Sewer, "Stočné") };
    }

    private async Task LoadFile(InputFileChangeEventArgs e)
    {
        if (!Directory.Exists(uploadPath))
        {
            Directory.CreateDirectory(uploadPath);
        }
        var file = e.File;
        // Path.GetFileName drops any directory part of the client-supplied name, so the file stays
        // inside uploadPath, and FileMode.Create overwrites an earlier upload with the same name.
        filePath = Path.Combine(uploadPath, Path.GetFileName(file.Name));

        try
        {
            // OpenReadStream throws for files over 512000 bytes, and the catch below then leaves
            // fileUploaded false.
            await using (var stream = file.OpenReadStream(512000))
            await using (var fs = new FileStream(filePath, FileMode.Create))
            {
                await stream.CopyToAsync(fs);
            }
        }
        catch (Exception ex)
        {
            // The failure is only written to the console, and the user sees no message.
            Console.WriteLine("Chyba při nahrávání souboru: " + ex.Message);
            fileUploaded = false;
            return;
        }
        fileUploaded = true;
    }

    private async Task ImportWaterWithConfirm()
    {
        bool result = await MessageBox.ConfirmAsync("Potvrdit", "Opravdu importovat nové odečty vodného?");
        // Declining the dialog or leaving typDavky unset skips the import without any feedback.
        if (result && typDavky.HasValue)
        {
            // filePath is set by the most recent LoadFile call, even when that call failed to save
            // the file.
            _waterService.ImportWater(filePath, datvzn, datspl, kodktp_spotreba, kodktp_pevna, typDavky.Value, ideksezcph, true);
        }
    }
}
