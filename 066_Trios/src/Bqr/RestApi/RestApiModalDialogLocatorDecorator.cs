/*
 * Exposes a modal-dialog result-provider locator that swaps in session-bound overrides for nine
 * provider interfaces and passes every other lookup to a wrapped locator. The constructor asks the
 * wrapped locator for each of the nine providers once and wraps each one, together with the shared
 * RestApiDialogSession, in its matching override object. Get then answers by exact type match, so
 * callers that resolve one of those nine interfaces through this decorator receive the override
 * rather than the original. The wrapped locator is consulted again only for types outside that
 * set.
 */
namespace Trios.Bqr.RestApi;

using System;
using CalroVex.CommonComponents.ApplicationSupport;

/// <summary>
///   Decorator around a
///   <see cref="CalroVex.Common.General.ModalDialogSentinel.IModalDialogDefaultResultProviderLocator"/>
///   that hands out dialog-session-aware overrides for the known instrument modal dialog result providers
///   and delegates every other request to the wrapped locator.
/// </summary>
internal sealed class RestApiModalDialogLocatorDecorator : CalroVex.Common.General.ModalDialogSentinel.IModalDialogDefaultResultProviderLocator
{
  /// <summary>
  /// Fallback locator for every type Get does not match; it also supplies the original providers
  /// that the overrides wrap.
  /// </summary>
  private readonly CalroVex.Common.General.ModalDialogSentinel.IModalDialogDefaultResultProviderLocator _inner;
  /// <summary>
  /// Each override field is built once in the constructor and reused for every later Get call, so
  /// all callers of one interface share a single instance bound to the same session.
  /// </summary>
  private readonly RestApiInstrumentArModalOverride _instrumentAr;
  private readonly RestApiInstrumentArUiModalOverride _instrumentArUi;
  private readonly RestApiRheologyGeneralModalOverride _rheologyGeneral;
  private readonly RestApiMercuryCommonContainerModalOverride _mercuryCommon;
  private readonly RestApiMercuryDscContainerModalOverride _mercuryDsc;
  private readonly RestApiMercuryTmaContainerModalOverride _mercuryTma;
  private readonly RestApiMercuryTgaContainerModalOverride _mercuryTga;
  private readonly RestApiMercurySdtContainerModalOverride _mercurySdt;
  private readonly RestApiMercuryValleTecModalOverride _mercuryRuboTga;

  /// <summary>
  /// Both arguments are required; a null inner locator is reported before a null session, and no
  /// override is created if either check fails.
  /// </summary>
  public RestApiModalDialogLocatorDecorator(
    CalroVex.Common.General.ModalDialogSentinel.IModalDialogDefaultResultProviderLocator inner,
    RestApiDialogSession session)
  {
    _inner = inner ?? throw new ArgumentNullException(nameof(inner));
    if (session == null) throw new ArgumentNullException(nameof(session));

    // The original providers are fetched here, at construction time, so the inner locator must
    // already be able to resolve them; a later change in what it returns is not seen by the
    // overrides.
    var innerInstrumentAr = inner.Get<global::CalroVex.Rheology.AR.InstrumentAR.IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>();
    var innerInstrumentArUi = inner.Get<global::CalroVex.Rheology.AR.InstrumentARUI.IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>();
    var innerRheologyGeneral = inner.Get<global::CalroVex.Rheology.Common.RheologyGeneral.IRheology_Common_RheologyGeneral_ModalDialogDefaultResultProvider>();

    _instrumentAr = new RestApiInstrumentArModalOverride(session, innerInstrumentAr);
    _instrumentArUi = new RestApiInstrumentArUiModalOverride(session, innerInstrumentArUi);
    _rheologyGeneral = new RestApiRheologyGeneralModalOverride(session, innerRheologyGeneral);

    // The remaining six follow the same pattern inline: fetch the original provider from the inner
    // locator and wrap it with the session.
    _mercuryCommon = new RestApiMercuryCommonContainerModalOverride(session, inner.Get<global::CalroVex.Mercury.General.IThermal_Mercury_MercuryCommonContainer_ModalDialogDefaultResultProvider>());
    _mercuryDsc = new RestApiMercuryDscContainerModalOverride(session, inner.Get<global::CalroVex.InstrumentTriosMercuryDSC.IThermal_Mercury_Dsc_Container_MercuryDscContainer_ModalDialogDefaultResultProvider>());
    _mercuryTma = new RestApiMercuryTmaContainerModalOverride(session, inner.Get<global::CalroVex.InstrumentTriosTma.IThermal_Mercury_Tma_Container_TmaContainer_ModalDialogDefaultResultProvider>());
    _mercuryTga = new RestApiMercuryTgaContainerModalOverride(session, inner.Get<global::CalroVex.InstrumentTriosMercuryTGA.IThermal_Mercury_Tga_Container_MercuryTgaContainer_ModalDialogDefaultResultProvider>());
    _mercurySdt = new RestApiMercurySdtContainerModalOverride(session, inner.Get<global::CalroVex.InstrumentTriosMercurySDT.IThermal_Mercury_Sdt_Container_MercurySdtContainer_ModalDialogDefaultResultProvider>());
    _mercuryRuboTga = new RestApiMercuryValleTecModalOverride(session, inner.Get<global::CalroVex.InstrumentTriosRuboTGA.IThermal_Mercury_RuboTga_Container_ValleTec_ModalDialogDefaultResultProvider>());
  }

  /// <summary>
  /// Matching uses typeof equality, so only a request for exactly one of the nine interface types
  /// is intercepted; a request for any other type, including the override classes themselves, goes
  /// to the inner locator.
  /// </summary>
  public T Get<T>()
  {
    // The cast through object is needed because an unconstrained T cannot be converted directly
    // from a concrete class; it succeeds at run time because the override is returned only when T
    // is the interface it implements.
    if (typeof(T) == typeof(global::CalroVex.Rheology.AR.InstrumentAR.IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider)) return (T)(object)_instrumentAr;
    if (typeof(T) == typeof(global::CalroVex.Rheology.AR.InstrumentARUI.IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider)) return (T)(object)_instrumentArUi;
    if (typeof(T) == typeof(global::CalroVex.Rheology.Common.RheologyGeneral.IRheology_Common_RheologyGeneral_ModalDialogDefaultResultProvider)) return (T)(object)_rheologyGeneral;
    if (typeof(T) == typeof(global::CalroVex.Mercury.General.IThermal_Mercury_MercuryCommonContainer_ModalDialogDefaultResultProvider)) return (T)(object)_mercuryCommon;
    if (typeof(T) == typeof(global::CalroVex.InstrumentTriosMercuryDSC.IThermal_Mercury_Dsc_Container_MercuryDscContainer_ModalDialogDefaultResultProvider)) return (T)(object)_mercuryDsc;
    if (typeof(T) == typeof(global::CalroVex.InstrumentTriosTma.IThermal_Mercury_Tma_Container_TmaContainer_ModalDialogDefaultResultProvider)) return (T)(object)_mercuryTma;
    if (typeof(T) == typeof(global::CalroVex.InstrumentTriosMercuryTGA.IThermal_Mercury_Tga_Container_MercuryTgaContainer_ModalDialogDefaultResultProvider)) return (T)(object)_mercuryTga;
    if (typeof(T) == typeof(global::CalroVex.InstrumentTriosMercurySDT.IThermal_Mercury_Sdt_Container_MercurySdtContainer_ModalDialogDefaultResultProvider)) return (T)(object)_mercurySdt;
    if (typeof(T) == typeof(global::CalroVex.InstrumentTriosRuboTGA.IThermal_Mercury_RuboTga_Container_ValleTec_ModalDialogDefaultResultProvider)) return (T)(object)_mercuryRuboTga;
    // Reached for every type not matched above, so the decorator behaves like the inner locator
    // for all other lookups.
    return _inner.Get<T>();
  }
}
