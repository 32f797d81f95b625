using BRARERIX.Data.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using BRARERIX.Data.Models;
using BRARERIX.Data.Extensions;
using CsvHelper;
using System.IO;
using System.Threading.Channels;

namespace BRARERIX.Data.Services
{
    public class WaterService
    {
        private readonly PrescriptionRepository _prescriptionRepository;
        private readonly WaterRepository _waterRepository;

        public WaterService(PrescriptionRepository prescriptionRepository, WaterRepository waterRepository)
        {
            _prescriptionRepository = prescriptionRepository;
            _waterRepository = waterRepository;
        }

        /// <summary>
        /// Smaže WaterDTO a všechny reference Předpisů jako SoftDelete
        /// </summary>
        /// <param name="dto"></param>
        /// <returns>Počet smazaných záznamů</returns>
        public int DeleteWaterWithPrescriptions(WaterDTO dto)
        {
            int smazanoCelkem = 0;

            smazanoCelkem += _waterRepository.SoftDelete(dto.idaapolvod);

            if (dto.idaapolfps.HasValue)
            {
                smazanoCelkem += _prescriptionRepository.SoftDelete(dto.idaapolfps.Value);
            }

            if (dto.idaapolfps_stocne.HasValue)
            {
                smazanoCelkem += _prescriptionRepository.SoftDelete(dto.idaapolfps_stocne.Value);
            }

            if (dto.idaapolfps_pronajem.HasValue)
            {
                smazanoCelkem += _prescriptionRepository.SoftDelete(dto.idaapolfps_pronajem.Value);
            }

            return smazanoCelkem;
        }

        public int DeleteAllWaterWithPrescriptions(IEnumerable<WaterDTO> items)
        {
            int smazanoCelkem = 0;

            foreach (var dto in items)
            {
                smazanoCelkem += DeleteWaterWithPrescriptions(dto);
            }

            return smazanoCelkem;
        }

        protected WaterDTO RecalcDPH(WaterDTO dto, bool jednotkaJesDPH, eksezcph cph)
        {
            dto.spotreba = dto.stav2 - dto.stav1;

            dto.pronajemBezDPH = dto.pronajem / cph.sazbacph;
            dto.pronajemDPH = dto.pronajem - dto.pronajemBezDPH;

            if (jednotkaJesDPH)
            {
                dto.vodne = dto.spotreba * dto.sazba;
                dto.vodneBezDPH = dto.vodne / cph.sazbacph;
                dto.vodneDPH = dto.vodne - dto.vodneBezDPH;

                dto.stocne = dto.spotreba * dto.sazbaStocne;
                dto.stocneBezDPH = dto.stocne / cph.sazbacph;
                dto.stocneDPH = dto.stocne - dto.stocneBezDPH;

                dto.celkem = dto.vodne + dto.stocne + dto.pronajem;
            }
            else
            {
                dto.vodneBezDPH = dto.spotreba * dto.sazba;
                dto.vodne = dto.vodneBezDPH * cph.sazbacph;
                dto.vodneDPH = dto.vodne - dto.vodneBezDPH;

                dto.stocneBezDPH = dto.spotreba * dto.sazbaStocne;
                dto.stocne = dto.stocneBezDPH * cph.sazbacph;
                dto.stocneDPH = dto.stocne - dto.stocneBezDPH;
            }

            dto.celkem = dto.vodne + dto.stocne + dto.pronajem;

            return dto;
        }

        public void ImportWater(string filePath, DateTime datvzn, DateTime datspl, int kodktp_spotreba,
            int kodktp_pevna, WaterOrSewer waterOrSewer, int ideksezcph, bool jednotkajesdph = true)

        {
            var obdobi = System.IO.Path.GetFileNameWithoutExtension(filePath);

            var csvConfig = CsvHelper.Configuration.CsvConfiguration.FromAttributes<TISOSV>();
            using (var reader = new StreamReader(filePath))
            using (var csv = new CsvReader(reader, csvConfig))
            {
                var records = csv.GetRecords<TISOSV>().ToList();
                ImportWater(records, datvzn, datspl, kodktp_spotreba, kodktp_pevna, waterOrSewer, ideksezcph, jednotkajesdph, obdobi);
            }
        }

        private PrescriptionDto InsertPrescription_WaterFee(PrescriptionDto prescriptionDto, TISOSV row,
                int idaasezktp)
        {
            prescriptionDto.idaasezktp = idaasezktp;
            prescriptionDto.c = (float)row.WaterFeeAmount.Value;
            prescriptionDto.cbdph = (float)row.WaterFeeAmountWithoutVAT.Value;
            prescriptionDto.cdph = (float)row.WaterFeeAmountVAT.Value;
            prescriptionDto.cmj = (float)row.WaterFeeAmount.Value;
            var idPreskripce = _prescriptionRepository.InsertDto(prescriptionDto);
            prescriptionDto.idaapolfps = idPreskripce;
            return prescriptionDto;
        }


        private PrescriptionDto InsertPrescription_WaterFixedFee(PrescriptionDto prescriptionDto, TISOSV row,
            int idaasezktp)
        {
            prescriptionDto.idaasezktp = idaasezktp;
            prescriptionDto.c = (float)row.WaterFixedFeeAmount.Value;
            prescriptionDto.cbdph = (float)row.WaterFixedAmountWithoutVAT.Value;
            prescriptionDto.cdph = (float)row.WaterFixedAmountVAT.Value;
            prescriptionDto.cmj = (float)row.WaterFixedFeeAmount.Value;
            var idPreskripce = _prescriptionRepository.InsertDto(prescriptionDto);
            prescriptionDto.idaapolfps = idPreskripce;
            return prescriptionDto;
        }

        private PrescriptionDto InsertPrescription_SewerFee(PrescriptionDto prescriptionDto, TISOSV row,
            int idaasezktp)
        {
            prescriptionDto.idaasezktp = idaasezktp;
            prescriptionDto.c = (float)row.SewerFeeAmount.Value;
            prescriptionDto.cbdph = (float)row.SewerFeeAmountWithoutVAT.Value;
            prescriptionDto.cdph = (float)row.SewerFeeAmountVAT.Value;
            prescriptionDto.cmj = (float)row.SewerFeeAmount.Value;
            var idPreskripce = _prescriptionRepository.InsertDto(prescriptionDto);
            prescriptionDto.idaapolfps = idPreskripce;
            return prescriptionDto;
        }

        private PrescriptionDto InsertPrescription_SewerFixedFee(PrescriptionDto prescriptionDto, TISOSV row,
            int idaasezktp)
        {
            prescriptionDto.idaasezktp = idaasezktp;
            prescriptionDto.c = (float)row.SewerFixedFeeAmount.Value;
            prescriptionDto.cbdph = (float)row.SewerFixedAmountWithoutVAT.Value;
            prescriptionDto.cdph = (float)row.SewerFixedAmountVAT.Value;
            prescriptionDto.cmj = (float)row.SewerFixedFeeAmount.Value;
            var idPreskripce = _prescriptionRepository.InsertDto(prescriptionDto);
            prescriptionDto.idaapolfps = idPreskripce;
            return prescriptionDto;
        }

        /// <summary>
        /// ImportWater processes TISOSV data from OSV files and stores it in the water and prescription tables.
        /// It performs the following steps:
        /// 1. Retrieves KTP IDs for consumption and fixed rate codes.
        /// 2. Obtains CPH information.
        /// 3. Iterates over records from OSV file.
        /// 4. Looks up the customer (payer) using VS number; rows without a payer are skipped.
        /// 5. Creates a WaterDTO with basic information like guid_aapolvod, VS, readings, and period.
        /// 6. Depending on the OSV type (water or sewer), sets appropriate fields:
        ///    - For water: 
        ///        - sets sazba from WaterRate
        ///        - sets pronajem from WaterFixedFeeAmount
        ///        - sets DPH fields for fixed fees
        ///        - If WaterFeeAmount exists, inserts water fee prescription and updates idaapolfps.
        ///        - If WaterFixedFeeAmount exists, inserts water fixed fee prescription and updates idaapolfps_pronajem.
        ///    - For sewer:
        ///        - sets sazbaStocne from SewerRate
        ///        - sets pronajem from SewerFixedFeeAmount
        ///        - sets DPH fields for fixed fees
        ///        - If SewerFeeAmount exists, inserts sewer fee prescription and updates idaapolfps_stocne.
        ///        - If SewerFixedFeeAmount exists, inserts sewer fixed fee prescription and updates idaapolfps_pronajem.
        /// 7. Inserts the WaterDTO into the database.
        /// </summary>
        /// <param name="rows">Records from CSV</param>
        /// <param name="datvzn">Datum vzníku</param>
        /// <param name="datspl">Datum splatnosti</param>
        /// <param name="kodktp_spotreba">Kód KTP pro spotřebu</param>
        /// <param name="kodktp_pevna">Kód KTP pro pevnou složku</param>
        public void ImportWater(IEnumerable<TISOSV> rows, DateTime datvzn, DateTime datspl,
            int kodktp_spotreba, int kodktp_pevna, WaterOrSewer waterOrSewer, int ideksezcph, 
            bool jednotkajesdph = true, string obdobi = "")
        {
            // === 1) Zjistíme ID KTP pro spotřebu a pro pevnou složku (fixed fee)
            int idaasezktp_spotreba = _prescriptionRepository.GetKtpIdByKtpCode(kodktp_spotreba);
            int idaasezktp_fixed = _prescriptionRepository.GetKtpIdByKtpCode(kodktp_pevna);

            // === 2) Zjistíme záznam z eksezcph, se kterým budeme pracovat pro výpočet DPH
            var cph = _prescriptionRepository.GetCPHById(ideksezcph);

            foreach (var row in rows)
            {
                // Najdi idaasezfps (plátce) podle row.VS
                var payerId = _prescriptionRepository.GetPayerByVS(row.VS);
                if (payerId == null)
                    continue;

                // Vytvoření společné šablony
                var prescriptionDto = new PrescriptionDto
                {
                    idaasezfps = payerId.Value,
                    ideksezcph = ideksezcph,
                    datvzn = datvzn,
                    datspl = datspl,
                    dph = cph.hodnotacph,
                    vs = row.VS,
                    pj = 1, // FK na MRSP
                    sazbaCPH = cph.sazbacph,
                    hodnotaCPH = cph.hodnotacph,
                    jednotkajesdph_bool = jednotkajesdph,
                    mj = "o", // o = kusu

                    akt = 10
                };

                // Vytvoř WaterDTO (hlavní řádek vodného/stočného) - sem se převedou základní věci.
                var waterDto = new WaterDTO
                {
                    vs = row.VS,                   // Variabilní symbol
                    stav1 = (float)row.WaterMeterPreviousStatus,
                    stav2 = (float)row.WaterMeterStatus,
                    idaasezfps = payerId.Value,    // FK na plátce
                    datumOdectu = row.WaterMeterStatusDate.ToDate("dd.MM.yyyy"),
            
                    akt = 10,

                    ideksezcph = ideksezcph,       // FK na CPH
                    datvzn = datvzn,
                    datspl = datspl,

                    spotreba = row.Consumption,

                    celkem = (float)row.Amount,
                    celkemDPH = row.AmountVAT,
                    celkemBezDPH = row.AmountWithoutVAT,

                    // Vodné
                    vodne = (float?)row.WaterFeeAmount,
                    vodneDPH = row.WaterFeeAmountVAT,
                    vodneBezDPH = row.WaterFeeAmountWithoutVAT,

                    // Stočné
                    stocne = (float?)row.SewerFeeAmount,
                    stocneDPH = row.SewerFeeAmountVAT,
                    stocneBezDPH = row.SewerFeeAmountWithoutVAT,

                    obdobi = obdobi
                };
                waterDto.guid_aapolvod = row.Guid_Id.GetValueOrDefault();

                // Podle WaterOrSewer (91, 92) vyplním Vodné/Stočné a nastavím i sazbu
                switch (row.WaterOrSewer)
                {
                    case (int)WaterOrSewer.Water: // Vodné
                        waterDto.sazba = row.WaterRate;

                        // Pevná složka na vodné je pronajem
                        waterDto.pronajem = (float?)row.WaterFixedFeeAmount;
                        waterDto.pronajemDPH = row.WaterFixedAmountVAT;
                        waterDto.pronajemBezDPH = row.WaterFixedAmountWithoutVAT;

                        // Předpis na vodné, pokud je >0
                        if (row.WaterFeeAmount > 0)
                        {
                            var wfp = InsertPrescription_WaterFee(prescriptionDto, row, idaasezktp_spotreba);
                            waterDto.idaapolfps = wfp.idaapolfps;
                        }
                        else
                        {
                            waterDto.idaapolfps = null;
                        }

                        // Samostatný předpis pro pevnou složku = WaterFixedFee
                        if (row.WaterFixedFeeAmount > 0)
                        {
                            var wfFp = InsertPrescription_WaterFixedFee(prescriptionDto, row, idaasezktp_fixed);
                            waterDto.idaapolfps_pronajem = wfFp.idaapolfps;
                        }
                        else
                        {
                            waterDto.idaapolfps_pronajem = null;
                        }

                        break;

                    case (int)WaterOrSewer.Sewer: // Stočné
                        waterDto.sazbaStocne = row.SewerRate;

                        // Pevná složka u stokového => "pronájem" (dle zadání)
                        waterDto.pronajem = (float?)row.SewerFixedFeeAmount;
                        waterDto.pronajemDPH = row.SewerFixedAmountVAT;
                        waterDto.pronajemBezDPH = row.SewerFixedAmountWithoutVAT;

                        // Předpis na samotnou stočnou složku
                        if (row.SewerFeeAmount > 0)
                        {
                            var sewerPresc = InsertPrescription_SewerFee(prescriptionDto, row, idaasezktp_spotreba);
                            waterDto.idaapolfps_stocne = sewerPresc.idaapolfps;
                        }
                        else
                        {
                            waterDto.idaapolfps_stocne = null;
                        }

                        // Předpis na pevnou složku (SewerFixedFee) pokud je >0
                        if (row.SewerFixedFeeAmount > 0)
                        {
                            var sewerFixPresc = InsertPrescription_SewerFixedFee(prescriptionDto, row, idaasezktp_fixed);
                            waterDto.idaapolfps_pronajem = sewerFixPresc.idaapolfps;
                        }
                        else
                        {
                            waterDto.idaapolfps_pronajem = null;
                        }

                        break;
                }

                // Nakonec vložíme celý "waterDto" do tabulky waterDTO
                _waterRepository.InsertDto(waterDto);
            }
        }
    }
}
