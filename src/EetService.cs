using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace WelreNex.EET
{
  /// <summary>
  /// Computes the security codes PKP and BKP and registers sales at EET (data message version 3).
  /// </summary>
  public class EetService
  {
    private const string EetNamespace = "http://fs.mfcr.cz/eet/schema/v3";
    private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
    private const string WsseNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
    private const string TokenValueType = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-x509-token-profile-1.0#X509v3";
    private const int DefaultTimeout = 2000;

    /// <summary>
    /// Signs the sale's fields without sending anything.
    /// </summary>
    public EetServiceResponse GeneratePkp(EetServicePkpRequest request)
    {
      var certificate = LoadCertificate(request.Certificate);
      var pkp = ComputePkp(certificate, request.DicPopl, request.IdProvoz, request.IdPokl, request.PoradCis, request.DatTrzby, request.CelkTrzba);
      return new EetServiceResponse
      {
        Pkp = pkp,
        Bkp = ComputeBkp(pkp),
        CertThumbprint = certificate.Thumbprint
      };
    }

    /// <summary>
    /// Sends the sale, signed with WS-Security, and reads the answer. A missing answer within
    /// Timeout gives IsTimeoutTriggered; any other failure raises its exception.
    /// </summary>
    public EetServiceResponse Send(EetServiceSendRequest request)
    {
      var certificate = LoadCertificate(request.Certificate);
      var now = DateTime.Now;
      var response = new EetServiceResponse
      {
        IdMessage = Guid.NewGuid().ToString(),
        Pkp = request.Pkp,
        Bkp = request.Bkp,
        CertThumbprint = certificate.Thumbprint,
        SendDate = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond))
      };
      if (string.IsNullOrEmpty(request.Pkp))
      {
        response.Pkp = ComputePkp(certificate, request.DicPopl, request.IdProvoz, request.IdPokl, request.PoradCis, request.DatTrzby, request.CelkTrzba);
        response.Bkp = ComputeBkp(response.Pkp);
      }

      var envelope = BuildEnvelope(request, response, certificate);
      var timeout = request.Timeout > 0 ? request.Timeout : DefaultTimeout;
      var url = request.IsPlayground
        ? Setting("EET_PLAYGROUND_URL", "https://pg.eet.cz/eet/services/EETServiceSOAP/v3")
        : Setting("EET_PRODUCTION_URL", "https://prod.eet.cz/eet/services/EETServiceSOAP/v3");
      string answer;
      using (var client = new HttpClient { Timeout = TimeSpan.FromMilliseconds(timeout) })
      {
        var message = new HttpRequestMessage(HttpMethod.Post, url)
        {
          Content = new StringContent(envelope.OuterXml, Encoding.UTF8, "text/xml")
        };
        message.Headers.Add("SOAPAction", "\"http://fs.mfcr.cz/eet/OdeslaniTrzby\"");
        try
        {
          answer = client.SendAsync(message).GetAwaiter().GetResult()
            .EnsureSuccessStatusCode().Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }
        catch (TaskCanceledException)
        {
          response.IsTimeoutTriggered = true;
          response.DetailShort = "EET neodpověděla do " + timeout + " ms.";
          return response;
        }
      }

      ReadAnswer(answer, response);
      return response;
    }

    /// <summary>
    /// Fills the response from the Odpoved: the FIK and time of receipt, or the error and time of
    /// rejection, and a line of DetailShort for the error and each warning.
    /// </summary>
    private static void ReadAnswer(string answer, EetServiceResponse response)
    {
      var document = new XmlDocument();
      document.LoadXml(answer);
      var namespaces = new XmlNamespaceManager(document.NameTable);
      namespaces.AddNamespace("eet", EetNamespace);
      var header = (XmlElement)document.SelectSingleNode("//eet:Odpoved/eet:Hlavicka", namespaces);
      var confirmation = (XmlElement)document.SelectSingleNode("//eet:Odpoved/eet:Potvrzeni", namespaces);
      var error = (XmlElement)document.SelectSingleNode("//eet:Odpoved/eet:Chyba", namespaces);
      var detail = new StringBuilder();
      if (confirmation != null)
      {
        response.Fik = confirmation.GetAttribute("fik");
        response.ConfirmDate = XmlConvert.ToDateTime(header.GetAttribute("dat_prij"), XmlDateTimeSerializationMode.Local);
        response.IsConfirmDateSpecified = true;
      }

      if (error != null)
      {
        response.RejectDate = XmlConvert.ToDateTime(header.GetAttribute("dat_odmit"), XmlDateTimeSerializationMode.Local);
        response.IsRejectDateSpecified = true;
        detail.AppendLine(error.GetAttribute("kod") + ": " + error.InnerText);
      }

      foreach (XmlElement warning in document.SelectNodes("//eet:Odpoved/eet:Varovani", namespaces))
      {
        detail.AppendLine(warning.GetAttribute("kod_varov") + ": " + warning.InnerText);
      }

      response.DetailShort = detail.ToString();
      response.DetailFull = answer;
    }

    /// <summary>
    /// The SOAP envelope with the Trzba, its Body signed by the certificate's key.
    /// </summary>
    private static XmlDocument BuildEnvelope(EetServiceSendRequest request, EetServiceResponse codes, X509Certificate2 certificate)
    {
      XNamespace eet = EetNamespace;
      XNamespace soap = SoapNamespace;
      XNamespace wsse = WsseNamespace;
      XNamespace wsu = WsuSignedXml.WsuNamespace;
      var trzba = new XElement(eet + "Trzba",
        new XElement(eet + "Hlavicka",
          new XAttribute("uuid_zpravy", codes.IdMessage),
          new XAttribute("dat_odesl", FormatDate(codes.SendDate)),
          new XAttribute("prvni_zaslani", request.IsFirstSend ? "true" : "false"),
          new XAttribute("overeni", request.IsCheckMode ? "true" : "false")),
        new XElement(eet + "Data",
          new XAttribute("dic_popl", request.DicPopl ?? ""),
          string.IsNullOrEmpty(request.DicPoverujiciho) ? null : new XAttribute("dic_poverujiciho", request.DicPoverujiciho),
          new XAttribute("id_provoz", request.IdProvoz.ToString(CultureInfo.InvariantCulture)),
          new XAttribute("id_pokl", request.IdPokl ?? ""),
          new XAttribute("porad_cis", request.PoradCis ?? ""),
          new XAttribute("dat_trzby", FormatDate(request.DatTrzby)),
          new XAttribute("celk_trzba", FormatAmount(request.CelkTrzba)),
          Amount("zakl_nepodl_dph", request.ZaklNepodlDph),
          Amount("zakl_dan1", request.ZaklDan1),
          Amount("dan1", request.Dan1),
          Amount("zakl_dan2", request.ZaklDan2),
          Amount("dan2", request.Dan2),
          Amount("zakl_dan3", request.ZaklDan3),
          Amount("dan3", request.Dan3),
          Amount("cest_sluz", request.CestSluz),
          Amount("pouzit_zboz1", request.PouzitZboz1),
          Amount("pouzit_zboz2", request.PouzitZboz2),
          Amount("pouzit_zboz3", request.PouzitZboz3),
          Amount("urceno_cerp_zuct", request.UrcenoCerpZuct),
          Amount("cerp_zuct", request.CerpZuct),
          new XAttribute("rezim", request.Rezim.ToString(CultureInfo.InvariantCulture))),
        new XElement(eet + "KontrolniKody",
          new XElement(eet + "pkp", new XAttribute("digest", "SHA256"), new XAttribute("cipher", "RSA2048"), new XAttribute("encoding", "base64"), codes.Pkp),
          new XElement(eet + "bkp", new XAttribute("digest", "SHA1"), new XAttribute("encoding", "base16"), codes.Bkp)));
      var envelope = new XElement(soap + "Envelope",
        new XAttribute(XNamespace.Xmlns + "soap", soap),
        new XAttribute(XNamespace.Xmlns + "wsse", wsse),
        new XAttribute(XNamespace.Xmlns + "wsu", wsu),
        new XElement(soap + "Header",
          new XElement(wsse + "Security",
            new XAttribute(soap + "mustUnderstand", "1"),
            new XElement(wsse + "BinarySecurityToken",
              new XAttribute("EncodingType", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary"),
              new XAttribute("ValueType", TokenValueType),
              new XAttribute(wsu + "Id", "Certificate"),
              Convert.ToBase64String(certificate.RawData)))),
        new XElement(soap + "Body", new XAttribute(wsu + "Id", "Body"), trzba));

      var document = new XmlDocument { PreserveWhitespace = true };
      document.LoadXml(envelope.ToString(SaveOptions.DisableFormatting));
      using (var key = certificate.GetRSAPrivateKey())
      {
        var signedXml = new WsuSignedXml(document) { SigningKey = key };
        signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
        signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
        var reference = new Reference("#Body") { DigestMethod = SignedXml.XmlDsigSHA256Url };
        reference.AddTransform(new XmlDsigExcC14NTransform());
        signedXml.AddReference(reference);
        var tokenReference = document.CreateElement("wsse", "SecurityTokenReference", WsseNamespace);
        var tokenLink = (XmlElement)tokenReference.AppendChild(document.CreateElement("wsse", "Reference", WsseNamespace));
        tokenLink.SetAttribute("URI", "#Certificate");
        tokenLink.SetAttribute("ValueType", TokenValueType);
        signedXml.KeyInfo.AddClause(new KeyInfoNode(tokenReference));
        signedXml.ComputeSignature();
        document.GetElementsByTagName("Security", WsseNamespace)[0].AppendChild(document.ImportNode(signedXml.GetXml(), true));
        return document;
      }
    }

    /// <summary>
    /// RSA-SHA256 signature of the plain text dic_popl|id_provoz|id_pokl|porad_cis|dat_trzby|celk_trzba,
    /// in Base64.
    /// </summary>
    private static string ComputePkp(X509Certificate2 certificate, string dicPopl, int idProvoz, string idPokl, string poradCis, DateTime datTrzby, decimal celkTrzba)
    {
      var plainText = string.Join("|", dicPopl, idProvoz.ToString(CultureInfo.InvariantCulture), idPokl, poradCis, FormatDate(datTrzby), FormatAmount(celkTrzba));
      using (var key = certificate.GetRSAPrivateKey())
      {
        var signature = key.SignData(Encoding.UTF8.GetBytes(plainText), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        return Convert.ToBase64String(signature);
      }
    }

    /// <summary>
    /// SHA-1 of the PKP's signature bytes: 40 hex digits in five groups of eight.
    /// </summary>
    private static string ComputeBkp(string pkp)
    {
      using (var sha1 = SHA1.Create())
      {
        var hex = BitConverter.ToString(sha1.ComputeHash(Convert.FromBase64String(pkp))).Replace("-", "");
        return string.Join("-", hex.Substring(0, 8), hex.Substring(8, 8), hex.Substring(16, 8), hex.Substring(24, 8), hex.Substring(32, 8));
      }
    }

    /// <summary>
    /// Reads &lt;Thumbprint&gt;.pfx, without password, from the folder named by EET_CERTIFICATES,
    /// else from the folder Certificates beside this library.
    /// </summary>
    private static X509Certificate2 LoadCertificate(EetCertRequest request)
    {
      var folder = Setting("EET_CERTIFICATES", Path.Combine(Path.GetDirectoryName(typeof(EetService).Assembly.Location), "Certificates"));
      var path = Path.Combine(folder, request.Thumbprint + ".pfx");
      if (!File.Exists(path))
      {
        throw new FileNotFoundException("Certifikát s otiskem '" + request.Thumbprint + "' nebyl ve složce " + folder + " nalezen.", path);
      }

      return new X509Certificate2(path, "");
    }

    private static string Setting(string name, string defaultValue)
    {
      var value = Environment.GetEnvironmentVariable(name);
      return string.IsNullOrEmpty(value) ? defaultValue : value;
    }

    private static XAttribute Amount(string name, decimal value)
    {
      return value == 0 ? null : new XAttribute(name, FormatAmount(value));
    }

    private static string FormatAmount(decimal value)
    {
      return value.ToString("0.00", CultureInfo.InvariantCulture);
    }

    private static string FormatDate(DateTime value)
    {
      return value.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);
    }
  }
}
