/*
 * Maps one row of a semicolon-delimited CSV file onto readings, consumption, rates and fee amounts
 * split by VAT. Only VS, the meter status date and the numeric reading and consumption columns are
 * non-nullable; all the fee, rate and VAT columns may be empty.
 */
using CsvHelper.Configuration.Attributes;

namespace BRARERIX.Data.Models;

/// <summary>
/// CsvHelper splits columns on ";" and parses numbers with en-US rules, so decimals use a point.
/// </summary>
[Delimiter(";")]
[CultureInfo("en-US")]
public class TISOSV
{
    public string VS { get; set; }
    public double Amount { get; set; }
    /// <summary>
    /// Kept as raw text, so no date parsing or format check happens while the CSV is read.
    /// </summary>
    public string WaterMeterStatusDate { get; set; }
    public double WaterMeterPreviousStatus { get; set; }
    public double WaterMeterStatus { get; set; }
    public double Consumption { get; set; }
    public double? WaterRate { get; set; }
    public double? WaterFeeAmount { get; set; }
    public double? WaterFixedFeeAmount { get; set; }
    public double? SewerRate { get; set; }
    public double? SewerFeeAmount { get; set; }
    public double? SewerFixedFeeAmount { get; set; }
    public int? WaterOrSewer { get; set; }
    public double? WaterFeeAmountWithoutVAT { get; set; }
    public double? WaterFeeAmountVAT { get; set; }
    public double? SewerFeeAmountWithoutVAT { get; set; }
    public double? SewerFeeAmountVAT { get; set; }
    public double? WaterFixedAmountWithoutVAT { get; set; }
    public double? WaterFixedAmountVAT { get; set; }
    public double? SewerFixedAmountWithoutVAT { get; set; }
    public double? SewerFixedAmountVAT { get; set; }
    public double? AmountVAT { get; set; }
    public double? AmountWithoutVAT { get; set; }
    public Guid? Guid_Id { get; set; }
}
