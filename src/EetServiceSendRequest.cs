using System;

namespace WelreNex.EET
{
  /// <summary>
  /// One sale to register at EET. Amounts of 0 and an empty DicPoverujiciho are left out of the
  /// message; Timeout is in milliseconds, 0 or less meaning 2000.
  /// </summary>
  public class EetServiceSendRequest
  {
    public EetCertRequest Certificate { get; set; }
    public bool IsFirstSend { get; set; }
    public bool IsCheckMode { get; set; }
    public bool IsPlayground { get; set; }
    public string DicPopl { get; set; }
    public string DicPoverujiciho { get; set; }
    public int IdProvoz { get; set; }
    public string IdPokl { get; set; }
    public string PoradCis { get; set; }
    public DateTime DatTrzby { get; set; }
    public decimal CelkTrzba { get; set; }
    public decimal ZaklNepodlDph { get; set; }
    public decimal ZaklDan1 { get; set; }
    public decimal Dan1 { get; set; }
    public decimal ZaklDan2 { get; set; }
    public decimal Dan2 { get; set; }
    public decimal ZaklDan3 { get; set; }
    public decimal Dan3 { get; set; }
    public decimal CestSluz { get; set; }
    public decimal PouzitZboz1 { get; set; }
    public decimal PouzitZboz2 { get; set; }
    public decimal PouzitZboz3 { get; set; }
    public decimal UrcenoCerpZuct { get; set; }
    public decimal CerpZuct { get; set; }
    public int Rezim { get; set; }
    public int Timeout { get; set; }
    public string Pkp { get; set; }
    public string Bkp { get; set; }
    public bool IsSilentMode { get; set; }
  }
}
