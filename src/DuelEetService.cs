/*
 * Exposes the EET operations to COM clients. Each call checks the request object, maps it with
 * DuelEetMapper, runs a new EetService instance and maps the result back. Any exception, including
 * the null-argument one thrown here, is caught and turned into a response whose DetailShort and
 * DetailFull describe it, so errors reach the client as data rather than as COM failures.
 */
using System;
using System.Text;

namespace WelreNex.EET.ComServer
{
  /// <summary>
  /// Registered as DuelEET.EETService with ClassInterfaceType.None, so clients call it through
  /// IDuelEetService.
  /// </summary>
  [System.Runtime.InteropServices.Guid("508A07B8-4B0F-4D56-874A-A31492DE35AF")]
  [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
  [System.Runtime.InteropServices.ProgId("DuelEET.EETService")]
  public sealed class DuelEetService : IDuelEetService
  {
    /// <summary>
    /// Returns a response in every case. On failure the other properties keep their defaults: for
    /// example, Fik is null and both Is...Specified flags are false.
    /// </summary>
    public IDuelEetResponse Send(IDuelEetSendRequest request)
    {
      try
      {
        // Thrown inside the try so a missing argument is reported through DetailShort like any
        // other error, instead of surfacing as a NullReferenceException from the mapper.
        if (request == null)
        {
          throw new Exception("Parametr pro odeslání EET musí být zadán a nesmí být null.");
        }

        var sendRequest = DuelEetMapper.ToSendRequest(request);

        // Creates a new EetService for each call; no instance is reused between sends.
        var service = new EetService();
        var serviceResponse = service.Send(sendRequest);

        return DuelEetMapper.ToResponse(serviceResponse);
      }
      catch (Exception ex)
      {
        return new DuelEetResponse
        {
          DetailShort = BuildShortMessage(ex),
          DetailFull = BuildFullMessage(ex)
        };
      }
    }

    /// <summary>
    /// Mirrors Send, but uses ToPkpRequest and EetService.GeneratePkp. Its error text uses the same
    /// header as Send.
    /// </summary>
    public IDuelEetResponse GeneratePkp(IDuelEetPkpRequest request)
    {
      try
      {
        if (request == null)
        {
          throw new Exception("Parametr pro generování PKP musí být zadán a nesmí být null.");
        }

        var pkpRequest = DuelEetMapper.ToPkpRequest(request);

        var service = new EetService();
        var serviceResponse = service.GeneratePkp(pkpRequest);

        return DuelEetMapper.ToResponse(serviceResponse);
      }
      catch (Exception ex)
      {
        return new DuelEetResponse
        {
          DetailShort = BuildShortMessage(ex),
          DetailFull = BuildFullMessage(ex)
        };
      }
    }

    private static string BuildShortMessage(Exception exception)
    {
      // Produces the header line, then the exception message (empty when Message is null), then a
      // blank line.
      return new StringBuilder()
        .AppendLine("Při odesílání na EET došlo k následující výjimce: ")
        .AppendLine(exception.Message ?? "")
        .AppendLine()
        .ToString();
    }

    private static string BuildFullMessage(Exception exception)
    {
      // Adds the stack trace, source, HResult, help link, target site and inner exception.
      // Concatenating a null member leaves just its label, e.g. "Zdroj: " when Source is null. The
      // inner exception is written on a new line through string concatenation.
      return new StringBuilder()
        .AppendLine("Při odesílání na EET došlo k následující výjimce:")
        .AppendLine(exception.Message ?? "")
        .AppendLine("Zásobník: " + exception.StackTrace)
        .AppendLine("Zdroj: " + exception.Source)
        .AppendLine("HRESULT: " + exception.HResult)
        .AppendLine("Link na podporu: " + exception.HelpLink)
        .AppendLine("TargetSite: " + exception.TargetSite)
        .AppendLine("Vnitřní chyba:" + Environment.NewLine + exception.InnerException)
        .AppendLine()
        .ToString();
    }
  }
}
