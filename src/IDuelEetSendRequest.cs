/*
 * Defines the IDispatch contract for the send inputs, implemented by DuelEetSendRequest and read
 * property by property in DuelEetMapper.ToSendRequest. All 29 properties are read-write, so a
 * script client can fill a new object and hand it to IDuelEetService.Send.
 */
using System;

namespace WelreNex.EET.ComServer
{
  /// <summary>
  /// Each member is reached by its fixed DispId, numbered 1 to 29 in declaration order. Renumbering
  /// or reusing an ID would send existing clients to a different property.
  /// </summary>
  [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
  [System.Runtime.InteropServices.Guid("C6274F9C-86B3-49A8-A023-02A33376CCA8")]
  public interface IDuelEetSendRequest
  {
    [System.Runtime.InteropServices.DispId(1)]
    string CertThumbprint { get; set; }
    /// <summary>
    /// IsFirstSend, IsCheckMode and IsPlayground are forwarded unchanged to EetServiceSendRequest;
    /// this layer enforces no rule between them.
    /// </summary>
    [System.Runtime.InteropServices.DispId(2)]
    bool IsFirstSend { get; set; }
    [System.Runtime.InteropServices.DispId(3)]
    bool IsCheckMode { get; set; }
    [System.Runtime.InteropServices.DispId(4)]
    bool IsPlayground { get; set; }
    [System.Runtime.InteropServices.DispId(5)]
    string DicPopl { get; set; }
    [System.Runtime.InteropServices.DispId(6)]
    string DicPoverujiciho { get; set; }
    [System.Runtime.InteropServices.DispId(7)]
    int IdProvoz { get; set; }
    [System.Runtime.InteropServices.DispId(8)]
    string IdPokl { get; set; }
    [System.Runtime.InteropServices.DispId(9)]
    string PoradCis { get; set; }
    /// <summary>
    /// The only value the mapper converts, via ToDateTimeWithLocalKind; all others are copied as
    /// is.
    /// </summary>
    [System.Runtime.InteropServices.DispId(10)]
    DateTime DatTrzby { get; set; }
    [System.Runtime.InteropServices.DispId(11)]
    decimal CelkTrzba { get; set; }
    [System.Runtime.InteropServices.DispId(12)]
    decimal ZaklNepodlDph { get; set; }
    [System.Runtime.InteropServices.DispId(13)]
    decimal ZaklDan1 { get; set; }
    [System.Runtime.InteropServices.DispId(14)]
    decimal Dan1 { get; set; }
    [System.Runtime.InteropServices.DispId(15)]
    decimal ZaklDan2 { get; set; }
    [System.Runtime.InteropServices.DispId(16)]
    decimal Dan2 { get; set; }
    [System.Runtime.InteropServices.DispId(17)]
    decimal ZaklDan3 { get; set; }
    [System.Runtime.InteropServices.DispId(18)]
    decimal Dan3 { get; set; }
    [System.Runtime.InteropServices.DispId(19)]
    decimal CestSluz { get; set; }
    [System.Runtime.InteropServices.DispId(20)]
    decimal PouzitZboz1 { get; set; }
    [System.Runtime.InteropServices.DispId(21)]
    decimal PouzitZboz2 { get; set; }
    [System.Runtime.InteropServices.DispId(22)]
    decimal PouzitZboz3 { get; set; }
    [System.Runtime.InteropServices.DispId(23)]
    decimal UrcenoCerpZuct { get; set; }
    [System.Runtime.InteropServices.DispId(24)]
    decimal CerpZuct { get; set; }
    [System.Runtime.InteropServices.DispId(25)]
    int Rezim { get; set; }
    /// <summary>
    /// Passed straight to EetServiceSendRequest.Timeout; no range or unit is checked here.
    /// </summary>
    [System.Runtime.InteropServices.DispId(26)]
    int Timeout { get; set; }
    /// <summary>
    /// Pkp and Bkp are inputs here. IDuelEetResponse carries its own Pkp and Bkp, taken from the
    /// service result.
    /// </summary>
    [System.Runtime.InteropServices.DispId(27)]
    string Pkp { get; set; }
    [System.Runtime.InteropServices.DispId(28)]
    string Bkp { get; set; }
    /// <summary>
    /// Forwarded like the rest; DuelEetService itself does not read this flag.
    /// </summary>
    [System.Runtime.InteropServices.DispId(29)]
    bool IsSilentMode { get; set; }
  }
}
