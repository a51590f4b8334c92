/*
 * Holds the inputs for a PKP generation as a COM-creatable object registered under ProgId
 * DuelEET.PkpRequest. A client fills it and passes it to DuelEetService.GeneratePkp, which maps it
 * through DuelEetMapper.ToPkpRequest.
 */
using System;

namespace WelreNex.EET.ComServer
{
  /// <summary>
  /// ClassInterfaceType.None exposes the members only through IDuelEetPkpRequest, so that
  /// interface's DispIds define what COM clients see.
  /// </summary>
  [System.Runtime.InteropServices.Guid("EC243610-0DEB-4FC0-AF0D-D9E3B7B7530F")]
  [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
  [System.Runtime.InteropServices.ProgId("DuelEET.PkpRequest")]
  public sealed class DuelEetPkpRequest : IDuelEetPkpRequest
  {
    public string CertThumbprint { get; set; }
    public string DicPopl { get; set; }
    public int IdProvoz { get; set; }
    public string IdPokl { get; set; }
    public string PoradCis { get; set; }
    public DateTime DatTrzby { get; set; }
    public decimal CelkTrzba { get; set; }
  }
}
