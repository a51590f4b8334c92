namespace WelreNex.EET
{
  /// <summary>
  /// Where the certificate of an EetCertRequest is looked up.
  /// </summary>
  public enum CertificateKind
  {
    /// <summary>
    /// The file &lt;Thumbprint&gt;.pfx, without password, in the certificates folder.
    /// </summary>
    FileSystem
  }
}
