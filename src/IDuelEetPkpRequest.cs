/*
 * Defines the IDispatch contract through which COM clients set the PKP generation inputs.
 * DuelEetPkpRequest implements it and DuelEetMapper.ToPkpRequest reads it.
 */
using System;

namespace WelreNex.EET.ComServer
{
  /// <summary>
  /// InterfaceIsIDispatch makes the interface late-bound, so clients resolve members to the DispIds
  /// below. Changing a DispId or the Guid breaks clients that are already built.
  /// </summary>
  [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
  [System.Runtime.InteropServices.Guid("DC831832-C602-4412-9838-3426E12893A7")]
  public interface IDuelEetPkpRequest
  {
    /// <summary>
    /// Only this thumbprint reaches the certificate request; the mapper fixes the kind.
    /// </summary>
    [System.Runtime.InteropServices.DispId(1)]
    string CertThumbprint { get; set; }
    [System.Runtime.InteropServices.DispId(2)]
    string DicPopl { get; set; }
    [System.Runtime.InteropServices.DispId(3)]
    int IdProvoz { get; set; }
    [System.Runtime.InteropServices.DispId(4)]
    string IdPokl { get; set; }
    [System.Runtime.InteropServices.DispId(5)]
    string PoradCis { get; set; }
    [System.Runtime.InteropServices.DispId(6)]
    DateTime DatTrzby { get; set; }
    [System.Runtime.InteropServices.DispId(7)]
    decimal CelkTrzba { get; set; }
  }
}
