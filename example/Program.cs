using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using WelreNex.EET.ComServer;

namespace Example
{
  /// <summary>
  /// Plays the COM host's part: creates the classes by ProgId as CreateObject would, sets the
  /// request's properties by name from Name=Value arguments and prints the response.
  /// Usage: Example Send|GeneratePkp Name=Value ...
  /// </summary>
  public static class Program
  {
    public static void Main(string[] args)
    {
      var service = (IDuelEetService)Create("DuelEET.EETService");
      var isSend = args[0] == "Send";
      var request = Create(isSend ? "DuelEET.SendRequest" : "DuelEET.PkpRequest");
      foreach (var pair in args.Skip(1).Select(argument => argument.Split('=', 2)))
      {
        var property = request.GetType().GetProperty(pair[0]);
        property.SetValue(request, Convert.ChangeType(pair[1], property.PropertyType, CultureInfo.InvariantCulture));
      }

      var response = isSend ? service.Send((IDuelEetSendRequest)request) : service.GeneratePkp((IDuelEetPkpRequest)request);
      foreach (var property in typeof(IDuelEetResponse).GetProperties())
      {
        Console.WriteLine(property.Name + ": " + property.GetValue(response));
      }
    }

    private static object Create(string progId)
    {
      var type = typeof(DuelEetService).Assembly.GetTypes().Single(t => t.GetCustomAttribute<ProgIdAttribute>()?.Value == progId);
      return Activator.CreateInstance(type);
    }
  }
}
