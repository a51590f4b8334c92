using System;
using System.Linq;
using System.Globalization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using WelreNex.EET.ComServer;
using Xunit;

namespace Tests
{
  public class GeneratePkpTests
  {
    public const string Thumbprint = "C365FD89A2E5295C4CA0C3EFA9AFC343DC046968";

    [Fact]
    public void GeneratePkpSignsThePlainTextAndGivesItsBkpWhateverTheCulture()
    {
      CultureInfo.CurrentCulture = new CultureInfo("cs-CZ");
      var date = new DateTime(2026, 12, 15, 10, 30, 5);
      var request = new DuelEetPkpRequest
      {
        CertThumbprint = Thumbprint, DicPopl = "CZ00000019", IdProvoz = 273, IdPokl = "/5546/RO24",
        PoradCis = "0/6460/ZQ42", DatTrzby = date, CelkTrzba = 34113.5m
      };

      var response = new DuelEetService().GeneratePkp(request);

      var plainText = "CZ00000019|273|/5546/RO24|0/6460/ZQ42|2026-12-15T10:30:05" + new DateTimeOffset(date).ToString("zzz") + "|34113.50";
      var certificate = X509CertificateLoader.LoadPkcs12FromFile("Certificates/" + Thumbprint + ".pfx", "");
      var pkp = Convert.FromBase64String(response.Pkp);
      Assert.True(certificate.GetRSAPublicKey().VerifyData(Encoding.UTF8.GetBytes(plainText), pkp, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
      Assert.Equal(string.Join("-", Convert.ToHexString(SHA1.HashData(pkp)).Chunk(8).Select(c => new string(c))), response.Bkp);
      Assert.Equal(Thumbprint, response.CertThumbprint);
    }

    [Fact]
    public void FailuresGiveOnlyTheDetailTexts()
    {
      var service = new DuelEetService();
      var unknown = service.GeneratePkp(new DuelEetPkpRequest { CertThumbprint = "0123ABCD", DicPopl = "CZ00000019" });
      var responses = new[] { unknown, service.GeneratePkp(null), service.Send(null) };

      Assert.Contains("0123ABCD", unknown.DetailShort);
      Assert.All(responses, response =>
      {
        Assert.NotEmpty(response.DetailShort);
        Assert.NotEmpty(response.DetailFull);
        Assert.Null(response.Pkp);
        Assert.Null(response.CertThumbprint);
      });
    }
  }
}
