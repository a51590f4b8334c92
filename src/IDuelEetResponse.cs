using System;
using System.Runtime.InteropServices;

namespace WelreNex.EET.ComServer
{
  /// <summary>
  /// Represents the response of operation.
  /// </summary>
  [Guid("9A9563AA-8EE9-4F85-AEA4-31B2B2CC37FD")]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  public interface IDuelEetResponse
  {
    /// <summary>
    /// A unique ID for the message.
    /// </summary>
    [DispId(1)]
    string IdMessage { get; }

    /// <summary>
    /// The requested PKP code.
    /// </summary>
    [DispId(2)]
    string Pkp { get; }

    /// <summary>
    /// Calculated hash of Certificate's signature (BKP code).
    /// </summary>
    [DispId(3)]
    string Bkp { get; }

    /// <summary>
    /// Receipt identification code.
    /// </summary>
    [DispId(4)]
    string Fik { get; }

    /// <summary>
    /// Short message text.
    /// </summary>
    [DispId(5)]
    string DetailShort { get; }

    /// <summary>
    /// Full message text.
    /// </summary>
    [DispId(6)]
    string DetailFull { get; }

    /// <summary>
    /// The time of EET message confirmation.
    /// </summary>
    [DispId(7)]
    DateTime ConfirmDate { get; }

    /// <summary>
    /// Specifies if <see cref="ConfirmDate"/> has been set. 
    /// </summary>
    [DispId(8)]
    bool IsConfirmDateSpecified { get; }

    /// <summary>
    /// The time of EET message rejection.
    /// </summary>
    [DispId(9)]
    DateTime RejectDate { get; }

    /// <summary>
    /// Specifies if <see cref="RejectDate"/> has been set. 
    /// </summary>
    [DispId(10)]
    bool IsRejectDateSpecified { get; }

    /// <summary>
    /// Copied from the EetService response. When Send or GeneratePkp catches an exception, this
    /// stays false, like every field except DetailShort and DetailFull. So false on its own does
    /// not mean the receipt was accepted, and callers must look at Fik and the detail texts as
    /// well.
    /// </summary>
    [DispId(11)]
    bool IsTimeoutTriggered { get; }

    /// <summary>
    /// Certificate's thumbprint
    /// </summary>
    [DispId(12)]
    string CertThumbprint { get; }

    /// <summary>
    /// Time of send attempt.
    /// </summary>
    [DispId(13)]
    DateTime SendDate { get; }
  }
}
