using System;

namespace WelreNex.EET
{
  /// <summary>
  /// The outcome of GeneratePkp or Send.
  /// </summary>
  public class EetServiceResponse
  {
    public string IdMessage { get; set; }
    public string Pkp { get; set; }
    public string Bkp { get; set; }
    public string Fik { get; set; }
    public string DetailShort { get; set; }
    public string DetailFull { get; set; }
    public DateTime ConfirmDate { get; set; }
    public bool IsConfirmDateSpecified { get; set; }
    public DateTime RejectDate { get; set; }
    public bool IsRejectDateSpecified { get; set; }
    public bool IsTimeoutTriggered { get; set; }
    public string CertThumbprint { get; set; }
    public DateTime SendDate { get; set; }
  }
}
