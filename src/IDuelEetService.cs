/*
 * Declares the dispatch interface implemented by DuelEetService, giving COM clients the send and
 * PKP operations.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace WelreNex.EET.ComServer
{

  [Guid("FEC196D9-BD27-4FFC-873A-3C010A4D6C99")]
  [InterfaceType( ComInterfaceType.InterfaceIsIDispatch )]
  public interface IDuelEetService
  {
    /// <summary>
    /// Both methods return an IDuelEetResponse even on failure, with the error text in DetailShort
    /// and DetailFull.
    /// </summary>
    [DispId(1)]
    IDuelEetResponse Send(IDuelEetSendRequest request);

    [DispId(2)]
    IDuelEetResponse GeneratePkp(IDuelEetPkpRequest request);
  }
}
