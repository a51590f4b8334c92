// Part of the stand-in EET server: SignedXml that finds a referenced element by its wsu:Id.
using System.Security.Cryptography.Xml;
using System.Xml;

namespace Stubs
{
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
      return (XmlElement)document.SelectSingleNode("//*[@wsu:Id='" + idValue + "']", namespaces);
    }
  }
}
