/*
 * Holds one prescription record as plain properties, exposes its string flag jednotkajesdph as a
 * bool, and copies the total from a TISOSV row into c.
 */
using SqlKata;
using System;
using System.ComponentModel.DataAnnotations;
using BRARERIX.Data.Models;
using BRARERIX.Data.Extensions;

namespace BRARERIX.Data.Repositories
{
    public class PrescriptionDto
    {
        public int idaapolfps { get; set; }
        public int idaasezfps { get; set; }      // FK na aasezfps (plátce)
        public string vs { get; set; }
        public DateTime datvzn { get; set; }
        public DateTime datspl { get; set; }
        public int idaasezktp { get; set; }
        public int ideksezcph { get; set; }
        public int pj { get; set; }              // FK na mrsp
        public string mj { get; set; }
        public float cmj { get; set; }
        public string jednotkajesdph { get; set; }
        public float c { get; set; }            // celkem
        public float cbdph { get; set; }        // celkem bez dph
        public float cdph { get; set; }         // dph
        public float dph { get; set; }          // sazba dph
        public float sazbaCPH { get; set; }
        public float hodnotaCPH { get; set; }
        public int akt { get; set; }

        /// <summary>
        /// SqlKata's Ignore keeps this wrapper out of the columns it builds for insert and update,
        /// so only the string is stored; any value but "1", null included, reads as false, and
        /// setting true writes "1".
        /// </summary>
        [IgnoreAttribute]
        public bool jednotkajesdph_bool { get => jednotkajesdph == "1"; set => jednotkajesdph = value ? "1": "0"; }
    }

    public static class PrescriptionDtoExtensions
    {
        public static void FromOSV(this PrescriptionDto dto, TISOSV osv)
        {
            if (dto == null) throw new ArgumentNullException(nameof(dto));

            // Only c is overwritten; every other field keeps its current value, so fields filled
            // in earlier survive.
            dto.c = (float)osv.Amount;
        }
    }
}
