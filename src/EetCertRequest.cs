namespace WelreNex.EET
{
  /// <summary>
  /// Names the taxpayer's certificate that signs the PKP and the message.
  /// </summary>
  public class EetCertRequest
  {
    public CertificateKind Kind { get; set; }
    public string Thumbprint { get; set; }
  }
}
