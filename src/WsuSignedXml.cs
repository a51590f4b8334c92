using System.Security.Cryptography.Xml;
using System.Xml;

namespace WelreNex.EET
{
  /// <summary>
  /// SignedXml that also finds the element a reference points at by its wsu:Id.
  /// </summary>
  internal class WsuSignedXml : SignedXml
  {
    public const string WsuNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";

    public WsuSignedXml(XmlDocument document) : base(document)
    {
    }

    public override XmlElement GetIdElement(XmlDocument document, string idValue)
    {
      var namespaces = new XmlNamespaceManager(document.NameTable);
      namespaces.AddNamespace("wsu", WsuNamespace);
      return base.GetIdElement(document, idValue)
        ?? (XmlElement)document.SelectSingleNode("//*[@wsu:Id='" + idValue + "']", namespaces);
    }
  }
}
