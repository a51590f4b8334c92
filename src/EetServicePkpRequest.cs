using System;

namespace WelreNex.EET
{
  /// <summary>
  /// The fields that the PKP plain text is built from.
  /// </summary>
  public class EetServicePkpRequest
  {
    public EetCertRequest Certificate { get; set; }
    public string DicPopl { get; set; }
    public int IdProvoz { get; set; }
    public string IdPokl { get; set; }
    public string PoradCis { get; set; }
    public DateTime DatTrzby { get; set; }
    public decimal CelkTrzba { get; set; }
  }
}
