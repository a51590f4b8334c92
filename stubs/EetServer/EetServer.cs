// Stand-in for the EET server (the tax administration's servers no longer run). It does the
// server's work for the OdeslaniTrzby operation of schema version 3: checks the SOAP signature,
// the BKP, the structure of dic_popl and the PKP, and answers with a new FIK, or with Chyba.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace Stubs
{
  public static class EetServer
  {
    private const string EetNamespace = "http://fs.mfcr.cz/eet/schema/v3";
    private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

    public static void Main(string[] args)
    {
      var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8090/";
      Start(prefix);
      Console.WriteLine("Zástupný server EET běží na " + prefix);
      Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>
    /// Listens on the prefix, any path, until the returned listener is stopped.
    /// </summary>
    public static HttpListener Start(string prefix)
    {
      var listener = new HttpListener();
      listener.Prefixes.Add(prefix);
      listener.Start();
      Task.Run(() =>
      {
        while (listener.IsListening)
        {
          var context = listener.GetContext();
          Task.Run(() => Handle(context));
        }
      });
      return listener;
    }

    private static void Handle(HttpListenerContext context)
    {
      using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
      {
        var answer = Encoding.UTF8.GetBytes(Answer(reader.ReadToEnd()));
        context.Response.ContentType = "text/xml; charset=utf-8";
        context.Response.OutputStream.Write(answer, 0, answer.Length);
        context.Response.Close();
      }
    }

    private static string Answer(string message)
    {
      XNamespace eet = EetNamespace;
      XNamespace soap = SoapNamespace;
      var header = new XElement(eet + "Hlavicka");
      var odpoved = new XElement(eet + "Odpoved", header);
      var now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);
      int? error = null;
      string text = null;
      try
      {
        var document = new XmlDocument { PreserveWhitespace = true };
        document.LoadXml(message);
        var namespaces = new XmlNamespaceManager(document.NameTable);
        namespaces.AddNamespace("eet", EetNamespace);
        namespaces.AddNamespace("soap", SoapNamespace);
        namespaces.AddNamespace("wsse", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd");
        namespaces.AddNamespace("ds", "http://www.w3.org/2000/09/xmldsig#");
        var hlavicka = (XmlElement)document.SelectSingleNode("//eet:Trzba/eet:Hlavicka", namespaces);
        var data = (XmlElement)document.SelectSingleNode("//eet:Trzba/eet:Data", namespaces);
        var pkp = document.SelectSingleNode("//eet:Trzba/eet:KontrolniKody/eet:pkp", namespaces).InnerText;
        var bkp = document.SelectSingleNode("//eet:Trzba/eet:KontrolniKody/eet:bkp", namespaces).InnerText;
        header.Add(new XAttribute("uuid_zpravy", hlavicka.GetAttribute("uuid_zpravy")), new XAttribute("bkp", bkp));

        var token = document.SelectSingleNode("//wsse:Security/wsse:BinarySecurityToken", namespaces).InnerText;
        var key = X509CertificateLoader.LoadCertificate(Convert.FromBase64String(token)).GetRSAPublicKey();
        var signedXml = new WsuSignedXml(document);
        signedXml.LoadXml((XmlElement)document.SelectSingleNode("//wsse:Security/ds:Signature", namespaces));
        var body = (XmlElement)document.SelectSingleNode("/soap:Envelope/soap:Body", namespaces);
        var pkpBytes = Convert.FromBase64String(pkp);
        var plainText = string.Join("|", new[] { "dic_popl", "id_provoz", "id_pokl", "porad_cis", "dat_trzby", "celk_trzba" }.Select(data.GetAttribute));
        if (!signedXml.CheckSignature(key) || ((Reference)signedXml.SignedInfo.References[0]).Uri != "#" + body.GetAttribute("Id", WsuSignedXml.WsuNamespace))
        {
          error = 4;
          text = "Neplatný podpis SOAP zprávy";
        }
        else if (bkp != Bkp(pkpBytes))
        {
          error = 5;
          text = "Neplatný bezpečnostní kód poplatníka (BKP)";
        }
        else if (!Regex.IsMatch(data.GetAttribute("dic_popl"), "^CZ[0-9]{8,10}$"))
        {
          error = 6;
          text = "Neplatná struktura DIČ poplatníka";
        }
        else if (hlavicka.GetAttribute("overeni") == "true")
        {
          error = 0;
          text = "Datová zpráva v ověřovacím módu byla zpracována";
        }

        if (!key.VerifyData(Encoding.UTF8.GetBytes(plainText), pkpBytes, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
        {
          odpoved.Add(new XElement(eet + "Varovani", new XAttribute("kod_varov", 3), "Chybný podpisový kód poplatníka (PKP)"));
        }
      }
      catch (Exception e)
      {
        error = 3;
        text = "Zpráva neodpovídá schématu: " + e.Message;
      }

      if (error.HasValue)
      {
        header.Add(new XAttribute("dat_odmit", now));
        header.AddAfterSelf(new XElement(eet + "Chyba", new XAttribute("kod", error), new XAttribute("test", "true"), text));
      }
      else
      {
        header.Add(new XAttribute("dat_prij", now));
        var fik = Guid.NewGuid() + "-" + Guid.NewGuid().ToString("N").Substring(0, 2);
        header.AddAfterSelf(new XElement(eet + "Potvrzeni", new XAttribute("fik", fik), new XAttribute("test", "true")));
      }

      var envelope = new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap), new XElement(soap + "Body", odpoved));
      return envelope.ToString(SaveOptions.DisableFormatting);
    }

    private static string Bkp(byte[] pkp)
    {
      using (var sha1 = SHA1.Create())
      {
        var hex = Convert.ToHexString(sha1.ComputeHash(pkp));
        return string.Join("-", Enumerable.Range(0, 5).Select(i => hex.Substring(i * 8, 8)));
      }
    }
  }
}
