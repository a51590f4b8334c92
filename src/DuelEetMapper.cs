/*
 * Translates between the COM-facing request and response types and the EetService request and
 * response types, copying properties field by field. DuelEetService calls ToSendRequest or
 * ToPkpRequest before invoking EetService, then calls ToResponse on the result. Both request
 * mappers build a fresh EetCertRequest from the caller's thumbprint.
 */
using WelreNex.EET;

namespace WelreNex.EET.ComServer
{
  internal static class DuelEetMapper
  {
    /// <summary>
    /// Copies every IDuelEetSendRequest property onto a new EetServiceSendRequest. A null request
    /// would fail on the first property read, so DuelEetService checks for null before calling.
    /// DatTrzby is the one value converted rather than copied: it passes through
    /// ToDateTimeWithLocalKind.
    /// </summary>
    public static EetServiceSendRequest ToSendRequest(IDuelEetSendRequest request)
    {
      // The certificate kind is always CertificateKind.FileSystem, and only the thumbprint comes
      // from the caller, so a COM client cannot pick another kind.
      var certificate = new EetCertRequest()
      {
        Kind = CertificateKind.FileSystem,
        Thumbprint = request.CertThumbprint
      };

      return new EetServiceSendRequest()
      {
        Certificate = certificate,
        IsFirstSend = request.IsFirstSend,
        IsCheckMode = request.IsCheckMode,
        IsPlayground = request.IsPlayground,

        CestSluz = request.CestSluz,
        DatTrzby = request.DatTrzby.ToDateTimeWithLocalKind(),
        ZaklDan1 = request.ZaklDan1,
        ZaklDan2 = request.ZaklDan2,
        ZaklDan3 = request.ZaklDan3,
        Dan1 = request.Dan1,
        Dan2 = request.Dan2,
        Dan3 = request.Dan3,
        UrcenoCerpZuct = request.UrcenoCerpZuct,
        IdProvoz = request.IdProvoz,
        Rezim = request.Rezim,
        ZaklNepodlDph = request.ZaklNepodlDph,
        DicPoverujiciho = request.DicPoverujiciho,
        CerpZuct = request.CerpZuct,
        DicPopl = request.DicPopl,
        CelkTrzba = request.CelkTrzba,
        IdPokl = request.IdPokl,
        PouzitZboz1 = request.PouzitZboz1,
        PouzitZboz2 = request.PouzitZboz2,
        PouzitZboz3 = request.PouzitZboz3,
        PoradCis = request.PoradCis,
        Timeout = request.Timeout,
        Pkp = request.Pkp,
        Bkp = request.Bkp,
        IsSilentMode = request.IsSilentMode
      };
    }

    /// <summary>
    /// Follows the same pattern for PKP generation with seven fields. Unlike ToSendRequest,
    /// DatTrzby is copied unchanged, without ToDateTimeWithLocalKind.
    /// </summary>
    public static EetServicePkpRequest ToPkpRequest(IDuelEetPkpRequest request)
    {
      var certificate = new EetCertRequest()
      {
        Kind = CertificateKind.FileSystem,
        Thumbprint = request.CertThumbprint
      };

      return new EetServicePkpRequest()
      {
        Certificate = certificate,
        DicPopl = request.DicPopl,
        IdProvoz = request.IdProvoz,
        IdPokl = request.IdPokl,
        PoradCis = request.PoradCis,
        DatTrzby = request.DatTrzby,
        CelkTrzba = request.CelkTrzba
      };
    }

    /// <summary>
    /// Copies all thirteen result properties one to one, including the IsConfirmDateSpecified and
    /// IsRejectDateSpecified flags. A client must check those flags before trusting ConfirmDate or
    /// RejectDate.
    /// </summary>
    public static IDuelEetResponse ToResponse(EetServiceResponse serviceResponse)
    {
      return new DuelEetResponse()
      {
        IdMessage = serviceResponse.IdMessage,
        Fik = serviceResponse.Fik,
        Bkp = serviceResponse.Bkp,
        Pkp = serviceResponse.Pkp,
        DetailFull = serviceResponse.DetailFull,
        DetailShort = serviceResponse.DetailShort,
        ConfirmDate = serviceResponse.ConfirmDate,
        IsConfirmDateSpecified = serviceResponse.IsConfirmDateSpecified,
        RejectDate = serviceResponse.RejectDate,
        IsRejectDateSpecified = serviceResponse.IsRejectDateSpecified,
        IsTimeoutTriggered = serviceResponse.IsTimeoutTriggered,
        CertThumbprint = serviceResponse.CertThumbprint,
        SendDate = serviceResponse.SendDate
      };
    }
  }
}
