/*
 * Two categories, water and sewer, each with an explicit numeric value.
 */
namespace BRARERIX.Data.Models;

public enum WaterOrSewer
{
    Water = 91,
    Sewer = 92
}
