/*
 * Holds the inputs for an EET send as a COM-creatable object registered as DuelEET.SendRequest.
 * The client sets its properties and passes it to DuelEetService.Send, where
 * DuelEetMapper.ToSendRequest copies each one into an EetServiceSendRequest.
 */
using System;

namespace WelreNex.EET.ComServer
{
  /// <summary>
  /// With ClassInterfaceType.None, clients reach these properties only through IDuelEetSendRequest
  /// and its DispIds.
  /// </summary>
  [System.Runtime.InteropServices.Guid("A7A16461-755F-4E3F-8CF2-6061338B190B")]
  [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
  [System.Runtime.InteropServices.ProgId("DuelEET.SendRequest")]
  public sealed class DuelEetSendRequest : IDuelEetSendRequest
  {
    /// <summary>
    /// Becomes the thumbprint of a FileSystem certificate request. The response's CertThumbprint
    /// comes from the service result, not from here.
    /// </summary>
    public string CertThumbprint { get; set; }
    public bool IsFirstSend { get; set; }
    public bool IsCheckMode { get; set; }
    public bool IsPlayground { get; set; }
    public string DicPopl { get; set; }
    public string DicPoverujiciho { get; set; }
    public int IdProvoz { get; set; }
    public string IdPokl { get; set; }
    public string PoradCis { get; set; }
    /// <summary>
    /// Converted with ToDateTimeWithLocalKind during mapping rather than copied as is.
    /// </summary>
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
