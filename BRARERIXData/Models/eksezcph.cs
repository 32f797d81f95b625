/*
 * Plain property holder: an int key, two text fields, three float values, an int field, two
 * optional dates and two optional ints.
 */
namespace BRARERIX.Data.Models;

public class eksezcph
{
    public int ideksezcph { get; set; }
    public string zkratkacph { get; set; }
    public string popiscph { get; set; }
    public float sazbacph { get; set; }
    public float radekcph { get; set; }
    public float hodnotacph { get; set; }
    public int akt { get; set; }
    public DateTime? datumvytvoreni { get; set; }
    public DateTime? datumzmeny { get; set; }
    public int? autorvytvoreni { get; set; }
    public int? autorzmeny { get; set; }
}
