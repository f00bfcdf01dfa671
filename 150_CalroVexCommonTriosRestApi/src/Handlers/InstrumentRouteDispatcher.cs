/*
 * Routes shared REST endpoints to the handler for the instrument family a request targets, or
 * returns a JSON error body when that family has no such endpoint. Every public dispatcher first
 * calls ResolveInstrumentKind, which reads the "InstrumentId" entry from the request context's
 * Properties and otherwise classifies the connected instrument's type string, taken from the
 * application object. The resulting InstrumentKind selects one handler method. Kinds outside a
 * path's set fall to shared error builders, which write ResponseStatusCode on a non-null context
 * before serializing an ErrorResponse. No state is kept between calls, so each request is resolved
 * afresh against the instrument connected at that moment.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.TriosRestApi.Middleware;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    /// <summary>
    /// Central TMA / DSC / TGA / SDT / HR / DMA routing: <see cref="ResolveInstrumentKind" /> prefers the
    /// "InstrumentId" request property taken from the REST API URL (e.g. <c>HR</c>, <c>DMA</c>)
    /// instead of relying on instrument-type alone, which can disagree.
    ///
    /// If the URL keyword gives no kind: no instrument type → TMA; otherwise DSC → TGA → SDT → TMA → DMA → HR
    /// (each via its own strings), else unknown.
    /// </summary>
    internal static class InstrumentRouteDispatcher
    {
        /// <summary>
        /// Shared-route JSON error code when instrument is not supported on the path (or not yet known).
        /// </summary>
        private const string UnsupportedInstrumentErrorCode = "INSTRUMENT_TYPE_NOT_SUPPORTED";

        /// <summary>
        /// Status written by UnsupportedSharedInstrumentJson and RheologySharedPathNotSupported
        /// together with the code above. Both fallbacks report 501 rather than 404, so clients see
        /// "not implemented for this instrument" instead of "no such route".
        /// </summary>
        private const int UnsupportedInstrumentStatusCode = 501;

        // Error code and status for endpoints that are not implemented.
        private const string HrDmaStubErrorCode = "OPERATION_NOT_SUPPORTED";
        /// <summary>
        /// Used with HrDmaStubErrorCode by HrInstrumentStubJson.
        /// TmaFurnaceServerWaitNotSupportedJson reuses the error code but writes its own literal
        /// 501, so changing this constant does not change the TMA furnace-wait status.
        /// </summary>
        private const int HrDmaStubStatusCode = 501;

        /// <summary>
        /// True when the host instrument platform is DSC (or DSC–family instrument type).
        /// </summary>
        public static bool IsDscInstrument()
        {
            // Looks only at the live instrument's type string and never at the URL InstrumentId,
            // so it can disagree with ResolveInstrumentKind for the same request. It returns false
            // when nothing is connected, because the type string is then empty.
            return IsDscInstrumentType(GetInstrumentTypeString());
        }

        /// <summary>
        /// Case-insensitive substring test, so any type name that contains DSC counts, for example
        /// both X3DSC and MercuryDSCMultiSample. Null or empty input is false.
        /// ResolveInstrumentKind tests this first, so a name holding DSC and another family keyword
        /// resolves to Dsc.
        /// </summary>
        private static bool IsDscInstrumentType(string instrumentType)
        {
            return !string.IsNullOrEmpty(instrumentType)
                && instrumentType.IndexOf("DSC", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Case-insensitive substring test, false for null or empty input. ResolveInstrumentKind
        /// calls it only after the DSC, TGA and SDT tests have failed, so a name that also contains
        /// one of those keywords never reaches it there.
        /// </summary>
        private static bool IsTmaInstrumentType(string instrumentType)
        {
            return !string.IsNullOrEmpty(instrumentType)
                && (instrumentType.IndexOf("TMA", StringComparison.OrdinalIgnoreCase) >= 0
                    || instrumentType.IndexOf("TMARH", StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// TGA substring, ignoring case. Inside ResolveInstrumentKind it runs after the DSC test,
        /// so a name holding both substrings resolves to Dsc, not Tga.
        /// </summary>
        private static bool IsTgaInstrumentType(string instrumentType)
        {
            return !string.IsNullOrEmpty(instrumentType)
                && instrumentType.IndexOf("TGA", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// SDT substring, ignoring case. ResolveInstrumentKind checks it after DSC and TGA, so this
        /// test decides only names that contain neither of those keywords.
        /// </summary>
        private static bool IsSdtInstrumentType(string instrumentType)
        {
            return !string.IsNullOrEmpty(instrumentType)
                && instrumentType.IndexOf("SDT", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Returns true for names containing ARES, Rheology, DCR or HR, but only after DMA has been
        /// ruled out. IsDmaInstrumentType is also true whenever the connected instrument is NGDMA,
        /// whatever string is passed in. While an NGDMA is connected, this method is therefore
        /// false for every non-empty input, including one such as "ARES-G2".
        /// </summary>
        internal static bool IsHrInstrumentType(string instrumentType)
        {
            // Null or empty input is rejected before the DMA test. That test also returns false
            // for empty input, but it would not otherwise stop the substring calls below from
            // running on a null string.
            if (string.IsNullOrEmpty(instrumentType))
            {
                return false;
            }
            // DMA must be evaluated before HR (NGDMA vs generic Rheology/HR).
            if (IsDmaInstrumentType(instrumentType))
            {
                return false;
            }

            // Treat ARES/DCR/HR-style instrument types as HR (rheology); guard ordering prevents DMA falsely matching HR.
            if (instrumentType.IndexOf("ARES", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }
            if (instrumentType.IndexOf("Rheology", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }
            if (instrumentType.IndexOf("DCR", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }

            // This is the last and broadest test. Once DMA and the three specific keywords have
            // not decided, any name containing HR in any letter case qualifies.
            return instrumentType.IndexOf("HR", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// There are two ways to get true. The first applies whenever the argument is non-empty:
        /// the connected instrument's InstrumentType equals NGDMA, whatever the argument says. The
        /// second is that the argument contains NGDMA, ignoring case. A plain "DMA" string matches
        /// neither, so only the URL token mapper turns the word DMA into InstrumentKind.Dma.
        /// </summary>
        internal static bool IsDmaInstrumentType(string instrumentType)
        {
            if (string.IsNullOrEmpty(instrumentType))
            {
                return false;
            }

            // The `is { } instr` pattern both null-checks the instrument and binds it. If the
            // application object does not implement IHasInstrument, the as-cast yields null and
            // this branch is skipped, leaving the decision to the string test.
            if ((CalroVex.Utils.MainApp.App as IHasInstrument)?.Instrument is { } instr
                && instr.InstrumentType == InstrumentType.NGDMA)
            {
                return true;
            }

            // NGDMA keyword in the type string is treated as DMA.
            return string.Equals(instrumentType, "NGDMA", StringComparison.OrdinalIgnoreCase)
                   || instrumentType.IndexOf("NGDMA", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Reads the family from the URL instrument id. It trims the id, keeps the text before the
        /// first slash, splits it on hyphens and underscores, and returns the kind of the first
        /// token that maps exactly. For "  tga-01/run " the text becomes "tga-01", the tokens are
        /// "tga" and "01", and "tga" yields Tga. It returns null for blank input, or when no token
        /// maps (e.g. "NGDMA-1"), so the caller falls back to the connected type.
        /// </summary>
        internal static InstrumentKind? TryResolveKindFromInstrumentId(string rawInstrumentId)
        {
            if (string.IsNullOrWhiteSpace(rawInstrumentId))
            {
                return null;
            }

            string s = rawInstrumentId.Trim();
            // Only the segment before the first slash is classified, so "DSC/TGA" resolves from
            // "DSC" alone. An id beginning with a slash leaves an empty string, which splits into
            // no tokens and returns null.
            int slash = s.IndexOf('/');
            if (slash >= 0)
            {
                s = s.Substring(0, slash);
            }

            // RemoveEmptyEntries drops the empty pieces left by doubled or edge separators, as in
            // "--HR_". Token order decides ties, so "DMA_HR" resolves to Dma because DMA comes
            // first.
            foreach (string t in s.Split(new[] { '-', '_' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (TryMapInstrumentTokenToKind(t, out InstrumentKind k))
                {
                    return k;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches whole tokens, ignoring case, never substrings. "TMARH" and "TMA" give Tma, "DSC"
        /// and "X3DSC" give Dsc, "TGA" gives Tga, "SDT" gives Sdt, "HR", "ARES" and "DCR" give Hr,
        /// and "DMA" gives Dma. Any other token, including "NGDMA" or "X3DSC2", returns false.
        /// </summary>
        private static bool TryMapInstrumentTokenToKind(string token, out InstrumentKind kind)
        {
            // Set before any check because an out parameter must be assigned on every path. The
            // caller uses kind only when the method returns true, so Unknown here never reaches
            // routing.
            kind = InstrumentKind.Unknown;
            if (string.IsNullOrEmpty(token))
            {
                return false;
            }
            if (string.Equals(token, "TMARH", StringComparison.OrdinalIgnoreCase))
            {
                kind = InstrumentKind.Tma;
                return true;
            }
            if (string.Equals(token, "TMA", StringComparison.OrdinalIgnoreCase))
            {
                kind = InstrumentKind.Tma;
                return true;
            }
            if (string.Equals(token, "DSC", StringComparison.OrdinalIgnoreCase))
            {
                kind = InstrumentKind.Dsc;
                return true;
            }
            if (string.Equals(token, "X3DSC", StringComparison.OrdinalIgnoreCase))
            {
                kind = InstrumentKind.Dsc;
                return true;
            }
            if (string.Equals(token, "TGA", StringComparison.OrdinalIgnoreCase))
            {
                kind = InstrumentKind.Tga;
                return true;
            }
            if (string.Equals(token, "SDT", StringComparison.OrdinalIgnoreCase))
            {
                kind = InstrumentKind.Sdt;
                return true;
            }
            if (string.Equals(token, "HR", StringComparison.OrdinalIgnoreCase))
            {
                kind = InstrumentKind.Hr;
                return true;
            }
            if (string.Equals(token, "ARES", StringComparison.OrdinalIgnoreCase))
            {
                kind = InstrumentKind.Hr;
                return true;
            }
            if (string.Equals(token, "DCR", StringComparison.OrdinalIgnoreCase))
            {
                kind = InstrumentKind.Hr;
                return true;
            }
            if (string.Equals(token, "DMA", StringComparison.OrdinalIgnoreCase))
            {
                kind = InstrumentKind.Dma;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the not-implemented body for HR ids from the HrDma stub code and status. The
        /// status is written only when a context is given, but the JSON is returned either way.
        /// </summary>
        private static string HrInstrumentStubJson(RequestContext context)
        {
            if (context != null)
            {
                context.ResponseStatusCode = HrDmaStubStatusCode;
            }
            return RestApiJsonSerializer.Serialize(new ErrorResponse
            {
                Success = false,
                Error = new ErrorDetail
                {
                    Code = HrDmaStubErrorCode,
                    Message = "Instrument id 'HR' matches the documented HR REST API surface, but these endpoints are not"
                        + " implemented in this TRIOS build. See the HR OpenAPI document for the planned contract."
                }
            });
        }

        /// <summary>
        /// Error for thermal-only path groups when the kind is Dma. The group is echoed in the
        /// message, so "furnace" gives "Path group 'furnace' does not apply to DMA instruments."
        /// followed by the fixed advice sentence. It writes 501, and only on a non-null context.
        /// </summary>
        private static string ThermalPathNotForDma(RequestContext context, string group)
        {
            if (context != null)
            {
                context.ResponseStatusCode = 501;
            }
            return RestApiJsonSerializer.Serialize(new ErrorResponse
            {
                Success = false,
                Error = new ErrorDetail
                {
                    Code = "FEATURE_NOT_SUPPORTED",
                    Message = "Path group '" + group + "' does not apply to DMA instruments. "
                                        + "Use DMA motor, temperature, cooling-gas, geometry, and experiment endpoints."
                }
            });
        }

        /// <summary>
        /// Shared reply for every queue dispatcher when the kind is Hr or Dma. Unlike the other
        /// local builders it writes 404, so clients see the route as absent rather than
        /// unimplemented. The message is fixed text and names no specific path.
        /// </summary>
        private static string ThermalQueuePathNotForRheology(RequestContext context)
        {
            if (context != null)
            {
                context.ResponseStatusCode = 404;
            }
            return RestApiJsonSerializer.Serialize(new ErrorResponse
            {
                Success = false,
                Error = new ErrorDetail
                {
                    Code = "FEATURE_NOT_SUPPORTED",
                    Message = "Queue APIs apply only to elsafen (TMA, DSC, TGA, SDT). "
                        + "HR and DMA do not use a queue; use experiment and procedure endpoints on those instruments."
                }
            });
        }

        /// <summary>
        /// Returned for TMA by both furnace-wait dispatchers instead of calling the TMA handler.
        /// The body carries the OPERATION_NOT_SUPPORTED code with status 501 and tells clients to
        /// poll the status endpoints themselves.
        /// </summary>
        private static string TmaFurnaceServerWaitNotSupportedJson(RequestContext context)
        {
            if (context != null)
            {
                context.ResponseStatusCode = 501;
            }
            return RestApiJsonSerializer.Serialize(new ErrorResponse
            {
                Success = false,
                Error = new ErrorDetail
                {
                    Code = HrDmaStubErrorCode,
                    Message = "TMA does not implement server-side furnace wait endpoints. "
                        + "Poll GET /status (instrumentIsBusy, furnaceStatus) or GET /furnace/status from your client until the "
                        + "furnace reaches the desired state."
                }
            });
        }

        /// <summary>
        /// Chooses the instrument family in two stages. The "InstrumentId" property wins when it is
        /// a non-blank string that TryResolveKindFromInstrumentId can map; otherwise the connected
        /// type string decides. An empty type, meaning no instrument, yields Tma rather than
        /// Unknown, so TMA handlers receive requests while nothing is connected. Non-empty types
        /// are tested by substring in the order DSC, TGA, SDT, TMA, DMA, HR, and the first match
        /// wins.
        /// </summary>
        private static InstrumentKind ResolveInstrumentKind(RequestContext context)
        {
            // A null context or a null Properties map skips the URL stage entirely, and routing
            // then depends only on the connected instrument.
            if (context?.Properties != null)
            {
                // A property holding a non-string value, or a string the mapper rejects, is
                // treated as absent and does not stop the fallback below.
                if (context.Properties.TryGetValue("InstrumentId", out object kw)
                    && kw is string kwStr
                    && !string.IsNullOrWhiteSpace(kwStr))
                {
                    InstrumentKind? fromUrl = TryResolveKindFromInstrumentId(kwStr);
                    if (fromUrl.HasValue)
                    {
                        return fromUrl.Value;
                    }
                }
            }

            // Reached when the URL id is missing or unmapped. For example, id "NGDMA-1" maps to
            // nothing, so with an NGDMA connected the kind comes from here, through
            // IsDmaInstrumentType.
            string type = GetInstrumentTypeString();
            if (string.IsNullOrEmpty(type))
            {
                // GetInstrumentTypeString returns empty when no instrument is attached. Choosing
                // Tma here means a dispatcher with a TMA case calls the TMA handler, while a
                // dispatcher without one sends the generic body with its "no instrument" wording.
                return InstrumentKind.Tma;
            }
            if (IsDscInstrumentType(type))
            {
                return InstrumentKind.Dsc;
            }
            if (IsTgaInstrumentType(type))
            {
                return InstrumentKind.Tga;
            }
            if (IsSdtInstrumentType(type))
            {
                return InstrumentKind.Sdt;
            }
            if (IsTmaInstrumentType(type))
            {
                return InstrumentKind.Tma;
            }
            // DMA is tested before HR, so HR-style names are decided only once DMA is excluded.
            // Because IsDmaInstrumentType also checks whether the live instrument is NGDMA, such
            // an instrument resolves here even when its type string matched nothing earlier.
            if (IsDmaInstrumentType(type))
            {
                return InstrumentKind.Dma;
            }
            if (IsHrInstrumentType(type))
            {
                return InstrumentKind.Hr;
            }
            // Reachable only with a non-empty type that matched none of the six families. Every
            // dispatcher sends this kind to its default branch.
            return InstrumentKind.Unknown;
        }

        /// <summary>
        /// Fallback body for instrument-scoped paths, with status 501 and
        /// INSTRUMENT_TYPE_NOT_SUPPORTED. The message reports the connected type string, not the
        /// URL id. A request whose id named TGA on a path without a TGA case therefore shows the
        /// live type, or the "no instrument" wording when the type is empty.
        /// </summary>
        private static string UnsupportedSharedInstrumentJson(RequestContext context)
        {
            if (context != null)
            {
                context.ResponseStatusCode = UnsupportedInstrumentStatusCode;
            }
            string type = GetInstrumentTypeString();
            // The empty-type branch is the one reached when no instrument is connected and the Tma
            // default lands on a path that has no TMA case, such as sample-mode.
            string msg = string.IsNullOrEmpty(type)
                ? "This instrument-scoped endpoint is only supported for TMA, DSC, TGA, and SDT. "
                    + "No instrument is connected or the type could not be determined."
                : "This instrument-scoped endpoint is only supported for TMA, DSC, TGA, and SDT. "
                    + "Connected instrument type '" + type + "' is not supported for this path.";
            return RestApiJsonSerializer.Serialize(new ErrorResponse
            {
                Success = false,
                Error = new ErrorDetail { Code = UnsupportedInstrumentErrorCode, Message = msg }
            });
        }

        /// <summary>
        /// Broad instrument group key for Python example scripts (X3DSC, DSC, TMA, TGA, SDT, HR, DMA). Null if unknown.
        /// </summary>
        public static string GetPythonExampleInstrumentKey()
        {
            // Reads only the connected type; the URL id plays no part in choosing the key for the
            // example scripts.
            string type = GetInstrumentTypeString();
            if (!string.IsNullOrEmpty(type))
            {
                // Exact names, not substrings, decide X3DSC. This check runs before the DSC
                // substring test, which would otherwise report both names as plain DSC.
                if (string.Equals(type, "X3DSC", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(type, "MercuryDSCMultiSample", StringComparison.OrdinalIgnoreCase))
                {
                    return "X3DSC";
                }
            }
            // Family order here is DSC, TMA, TGA, SDT, DMA, then HR, while ResolveInstrumentKind
            // tests TGA and SDT before TMA. A type containing both TMA and TGA would give "TMA"
            // here but Tga there.
            if (IsDscInstrumentType(type))
                return "DSC";
            if (IsTmaInstrumentType(type))
                return "TMA";
            if (IsTgaInstrumentType(type))
                return "TGA";
            if (IsSdtInstrumentType(type))
                return "SDT";
            // IsDmaInstrumentType can be true from the connected NGDMA instrument alone, even if
            // the type text holds no DMA keyword.
            if (IsDmaInstrumentType(type))
                return "DMA";
            // HR is matched directly by the HR, ARES or Rheology substrings, without the DCR
            // keyword that IsHrInstrumentType also accepts. An empty type fails every test above
            // and this one, so the method returns null.
            if (type.IndexOf("HR", StringComparison.OrdinalIgnoreCase) >= 0
                || type.IndexOf("ARES", StringComparison.OrdinalIgnoreCase) >= 0
                || type.IndexOf("Rheology", StringComparison.OrdinalIgnoreCase) >= 0)
                return "HR";
            return null;
        }

        /// <summary>
        /// Returns an empty string when the application object lacks IHasInstrument or has no
        /// instrument, and every caller treats empty as "nothing connected". Otherwise it returns
        /// the ToString text of the instrument's InstrumentType, and all the substring tests in
        /// this class run against that text.
        /// </summary>
        private static string GetInstrumentTypeString()
        {
            if ((CalroVex.Utils.MainApp.App as IHasInstrument)?.Instrument is null)
            {
                return "";
            }
            return ((IHasInstrument)CalroVex.Utils.MainApp.App).Instrument.InstrumentType.ToString();
        }

        /// <summary>
        /// Status for all six families, where HR goes to GetLightweightStatus rather than a
        /// GetStatus method. Each handler call runs synchronously and Task.FromResult wraps its
        /// string. The returned task is therefore already complete, and a handler exception is
        /// thrown straight to the caller rather than stored in the task.
        /// </summary>
        public static Task<string> DispatchStatus(
            RequestContext context,
            TmaOperationsHandler tma,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr,
            DmaOperationsHandler dma)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return Task.FromResult(dsc.GetStatus(context));
                case InstrumentKind.Tga:
                    return Task.FromResult(tga.GetStatus(context));
                case InstrumentKind.Sdt:
                    return Task.FromResult(sdt.GetStatus(context));
                case InstrumentKind.Tma:
                    return Task.FromResult(tma.GetStatus(context));
                case InstrumentKind.Hr:
                    // HR is the only family whose shared status route calls a differently named
                    // handler method. Renaming the HR handler's status method means changing this
                    // line as well.
                    return Task.FromResult(hr.GetLightweightStatus(context));
                case InstrumentKind.Dma:
                    return Task.FromResult(dma.GetStatus(context));
                default:
                    return Task.FromResult(UnsupportedSharedInstrumentJson(context));
            }
        }

        /// <summary>
        /// Same six-way routing for the idle wait. TMA's method is WaitForIdle, while the other
        /// five use WaitUntilIdle. The wait runs before Task.FromResult, so the calling thread is
        /// held for as long as the chosen handler waits.
        /// </summary>
        public static Task<string> DispatchWaitIdle(
            RequestContext context,
            TmaOperationsHandler tma,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr,
            DmaOperationsHandler dma)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return Task.FromResult(dsc.WaitUntilIdle(context));
                case InstrumentKind.Tga:
                    return Task.FromResult(tga.WaitUntilIdle(context));
                case InstrumentKind.Sdt:
                    return Task.FromResult(sdt.WaitUntilIdle(context));
                case InstrumentKind.Tma:
                    // TMA is the one family whose idle wait has a different method name. Routing
                    // is otherwise identical to DispatchStatus.
                    return Task.FromResult(tma.WaitForIdle(context));
                case InstrumentKind.Hr:
                    return Task.FromResult(hr.WaitUntilIdle(context));
                case InstrumentKind.Dma:
                    return Task.FromResult(dma.WaitUntilIdle(context));
                default:
                    return Task.FromResult(UnsupportedSharedInstrumentJson(context));
            }
        }

        /// <summary>
        /// Blocks in the selected handler until it reports a started test, then returns that
        /// handler's string in a completed task. All six families are served; only Unknown reaches
        /// the generic 501 body.
        /// </summary>
        public static Task<string> DispatchWaitTestStarted(
            RequestContext context,
            TmaOperationsHandler tma,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr,
            DmaOperationsHandler dma)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return Task.FromResult(dsc.WaitForTestStarted(context));
                case InstrumentKind.Tga:
                    return Task.FromResult(tga.WaitForTestStarted(context));
                case InstrumentKind.Sdt:
                    return Task.FromResult(sdt.WaitForTestStarted(context));
                case InstrumentKind.Tma:
                    return Task.FromResult(tma.WaitForTestStarted(context));
                case InstrumentKind.Hr:
                    return Task.FromResult(hr.WaitForTestStarted(context));
                case InstrumentKind.Dma:
                    return Task.FromResult(dma.WaitForTestStarted(context));
                default:
                    return Task.FromResult(UnsupportedSharedInstrumentJson(context));
            }
        }

        /// <summary>
        /// Error listing for all six families. HR uses GetInstrumentErrorsForSharedRoute, which is
        /// a separate method from whatever HR's own error route calls, so changes to HR's shared
        /// error output belong there.
        /// </summary>
        public static Task<string> DispatchErrors(
            RequestContext context,
            TmaOperationsHandler tma,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr,
            DmaOperationsHandler dma)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return Task.FromResult(dsc.GetInstrumentErrors(context));
                case InstrumentKind.Tga:
                    return Task.FromResult(tga.GetInstrumentErrors(context));
                case InstrumentKind.Sdt:
                    return Task.FromResult(sdt.GetInstrumentErrors(context));
                case InstrumentKind.Tma:
                    return Task.FromResult(tma.GetInstrumentErrors(context));
                case InstrumentKind.Hr:
                    return Task.FromResult(hr.GetInstrumentErrorsForSharedRoute(context));
                case InstrumentKind.Dma:
                    return Task.FromResult(dma.GetInstrumentErrors(context));
                default:
                    return Task.FromResult(UnsupportedSharedInstrumentJson(context));
            }
        }

        /// <summary>
        /// Control-panel signals are available on every family. Each handler's method shares one
        /// name, so the switch differs from DispatchStatus only in the method called.
        /// </summary>
        public static Task<string> DispatchControlPanelSignals(
            RequestContext context,
            TmaOperationsHandler tma,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr,
            DmaOperationsHandler dma)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return Task.FromResult(dsc.GetControlPanelSignals(context));
                case InstrumentKind.Tga:
                    return Task.FromResult(tga.GetControlPanelSignals(context));
                case InstrumentKind.Sdt:
                    return Task.FromResult(sdt.GetControlPanelSignals(context));
                case InstrumentKind.Tma:
                    return Task.FromResult(tma.GetControlPanelSignals(context));
                case InstrumentKind.Hr:
                    return Task.FromResult(hr.GetControlPanelSignals(context));
                case InstrumentKind.Dma:
                    return Task.FromResult(dma.GetControlPanelSignals(context));
                default:
                    return Task.FromResult(UnsupportedSharedInstrumentJson(context));
            }
        }

        /// <summary>
        /// Only SDT serves sample mode. HR gets a handler-built not-supported body naming
        /// "sample-mode". TMA, DSC, TGA, DMA and Unknown all fall to the generic 501 body,
        /// including the Tma chosen when no instrument is connected.
        /// </summary>
        public static string DispatchGetSampleMode(
            RequestContext context,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            if (k == InstrumentKind.Sdt)
            {
                return sdt.GetSampleMode(context);
            }
            if (k == InstrumentKind.Hr)
            {
                return hr.JsonNotSupportedOnThisPath(context, "sample-mode");
            }
            return UnsupportedSharedInstrumentJson(context);
        }

        /// <summary>
        /// Mirror of the GET. The body is passed unchanged to SDT and ignored on every other
        /// branch, so an invalid body sent to another family still gets the generic error rather
        /// than a validation error.
        /// </summary>
        public static string DispatchPutSampleMode(
            RequestContext context,
            string body,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            if (k == InstrumentKind.Sdt)
            {
                return sdt.PutSampleMode(context, body);
            }
            if (k == InstrumentKind.Hr)
            {
                return hr.JsonNotSupportedOnThisPath(context, "sample-mode");
            }
            return UnsupportedSharedInstrumentJson(context);
        }

        /// <summary>
        /// Reference pans exist for DSC and SDT only. HR receives the HR handler's thermal-path
        /// error with the group "reference-pans", and TMA, TGA, DMA and Unknown get the generic 501
        /// body.
        /// </summary>
        public static string DispatchGetReferencePans(
            RequestContext context,
            DscOperationsHandler dsc,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            if (k == InstrumentKind.Dsc)
            {
                return dsc.GetReferencePans(context);
            }
            if (k == InstrumentKind.Sdt)
            {
                return sdt.GetReferencePans(context);
            }
            if (k == InstrumentKind.Hr)
            {
                return hr.ThermalPathNotForHr(context, "reference-pans");
            }
            return UnsupportedSharedInstrumentJson(context);
        }

        /// <summary>
        /// Update counterpart of the GET. Both DSC and SDT use ModifyReferencePans, which takes the
        /// raw body, and the error branches are identical to the GET so clients see one error per
        /// family for the whole path.
        /// </summary>
        public static string DispatchPutReferencePans(
            RequestContext context,
            string body,
            DscOperationsHandler dsc,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            if (k == InstrumentKind.Dsc)
            {
                return dsc.ModifyReferencePans(context, body);
            }
            if (k == InstrumentKind.Sdt)
            {
                return sdt.ModifyReferencePans(context, body);
            }
            if (k == InstrumentKind.Hr)
            {
                return hr.ThermalPathNotForHr(context, "reference-pans");
            }
            return UnsupportedSharedInstrumentJson(context);
        }

        /// <summary>
        /// Delete takes no body, so the DSC and SDT handlers read whatever they need from the
        /// context. The error branches match the GET and PUT for the same path.
        /// </summary>
        public static string DispatchDeleteReferencePan(
            RequestContext context,
            DscOperationsHandler dsc,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            if (k == InstrumentKind.Dsc)
            {
                return dsc.RemoveReferencePan(context);
            }
            if (k == InstrumentKind.Sdt)
            {
                return sdt.RemoveReferencePan(context);
            }
            if (k == InstrumentKind.Hr)
            {
                return hr.ThermalPathNotForHr(context, "reference-pans");
            }
            return UnsupportedSharedInstrumentJson(context);
        }

        /// <summary>
        /// Fallback for paths that only HR and DMA serve. The pathSuffix is echoed, so
        /// "geometry/available" gives "Path 'geometry/available' is only supported for HR and DMA
        /// (NGDMA) instruments." and appends the connected type when one exists. Status is 501 with
        /// INSTRUMENT_TYPE_NOT_SUPPORTED, the same pair the thermal fallback uses.
        /// </summary>
        private static string RheologySharedPathNotSupported(RequestContext context, string pathSuffix)
        {
            if (context != null)
            {
                context.ResponseStatusCode = UnsupportedInstrumentStatusCode;
            }
            string type = GetInstrumentTypeString();
            string msg = string.IsNullOrEmpty(type)
                ? "Path '" + pathSuffix + "' is only supported for HR and DMA (NGDMA) instruments."
                : "Path '" + pathSuffix + "' is only supported for HR and DMA (NGDMA) instruments. Connected type: '" + type + "'.";
            return RestApiJsonSerializer.Serialize(new ErrorResponse
            {
                Success = false,
                Error = new ErrorDetail { Code = UnsupportedInstrumentErrorCode, Message = msg }
            });
        }

        /// <summary>
        /// DMA is tested before HR, but the two kinds are exclusive, so the order does not change
        /// the result. Every thermal kind, and the Tma default for a disconnected application, gets
        /// the rheology-only error naming "temperature".
        /// </summary>
        public static string DispatchGetTemperature(RequestContext context, HrOperationsHandler hr, DmaOperationsHandler dma)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            if (k == InstrumentKind.Dma)
            {
                return dma.GetTemperature(context);
            }
            if (k == InstrumentKind.Hr)
            {
                return hr.GetTemperature(context);
            }
            return RheologySharedPathNotSupported(context, "temperature");
        }

        /// <summary>
        /// HR answers with GetGeometrySummary rather than a GetGeometry method, so the two families
        /// may return differently shaped JSON on the same path.
        /// </summary>
        public static string DispatchGetGeometry(RequestContext context, HrOperationsHandler hr, DmaOperationsHandler dma)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            if (k == InstrumentKind.Dma)
            {
                return dma.GetGeometry(context);
            }
            if (k == InstrumentKind.Hr)
            {
                return hr.GetGeometrySummary(context);
            }
            return RheologySharedPathNotSupported(context, "geometry");
        }

        /// <summary>
        /// Lists geometries that can be selected. The two handler methods share one name, and every
        /// other kind gets the rheology-only error naming "geometry/available".
        /// </summary>
        public static string DispatchGetGeometryAvailable(RequestContext context, HrOperationsHandler hr, DmaOperationsHandler dma)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            if (k == InstrumentKind.Dma)
            {
                return dma.GetGeometryAvailable(context);
            }
            if (k == InstrumentKind.Hr)
            {
                return hr.GetGeometryAvailable(context);
            }
            return RheologySharedPathNotSupported(context, "geometry/available");
        }

        /// <summary>
        /// The request body is forwarded unchanged to whichever rheology handler is chosen. No
        /// parsing happens here, so body validation and its error codes come from that handler.
        /// </summary>
        public static string DispatchPostGeometryCreate(
            RequestContext context, string body, HrOperationsHandler hr, DmaOperationsHandler dma)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            if (k == InstrumentKind.Dma)
            {
                return dma.PostGeometryCreate(context, body);
            }
            if (k == InstrumentKind.Hr)
            {
                return hr.PostGeometryCreate(context, body);
            }
            return RheologySharedPathNotSupported(context, "geometry/create");
        }

        /// <summary>
        /// Deletion is a POST carrying a body, not a DELETE. Routing matches create, with
        /// "geometry/delete" as the suffix in the fallback message.
        /// </summary>
        public static string DispatchPostGeometryDelete(
            RequestContext context, string body, HrOperationsHandler hr, DmaOperationsHandler dma)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            if (k == InstrumentKind.Dma)
            {
                return dma.PostGeometryDelete(context, body);
            }
            if (k == InstrumentKind.Hr)
            {
                return hr.PostGeometryDelete(context, body);
            }
            return RheologySharedPathNotSupported(context, "geometry/delete");
        }

        /// <summary>
        /// Reads the current experiment from the DMA or HR handler. Thermal families have no entry
        /// here and receive the "experiment" rheology-only error.
        /// </summary>
        public static string DispatchGetExperiment(RequestContext context, HrOperationsHandler hr, DmaOperationsHandler dma)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            if (k == InstrumentKind.Dma)
            {
                return dma.GetExperiment(context);
            }
            if (k == InstrumentKind.Hr)
            {
                return hr.GetExperiment(context);
            }
            return RheologySharedPathNotSupported(context, "experiment");
        }

        /// <summary>
        /// Only DMA loads procedures through this path. No HR handler is passed in, so HR is
        /// answered by the local HrProcedureLoadNotSupportedJson with a 404 pointing to the
        /// experiment-then-PUT /procedure sequence. Thermal kinds get the 501 rheology-only body.
        /// </summary>
        public static string DispatchPostProcedureLoad(
            RequestContext context, string body, DmaOperationsHandler dma)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            if (k == InstrumentKind.Dma)
            {
                return dma.PostProcedureLoad(context, body);
            }
            if (k == InstrumentKind.Hr)
            {
                return HrProcedureLoadNotSupportedJson(context);
            }
            return RheologySharedPathNotSupported(context, "procedure/load");
        }

        /// <summary>
        /// HR-specific 404 with FEATURE_NOT_SUPPORTED. The message is fixed text naming the HR
        /// endpoints to use instead, and the status is written only when a context exists.
        /// </summary>
        private static string HrProcedureLoadNotSupportedJson(RequestContext context)
        {
            if (context != null)
            {
                context.ResponseStatusCode = 404;
            }
            return RestApiJsonSerializer.Serialize(new ErrorResponse
            {
                Success = false,
                Error = new ErrorDetail
                {
                    Code = "FEATURE_NOT_SUPPORTED",
                    Message = "POST /procedure/load is not part of the HR REST API. Create an experiment with POST "
                        + "/experiment, then load a .tprc procedure with PUT /procedure and body "
                        + "{ \"path\": \"C:/Data/method.tprc\" } (not a .tri results file)."
                }
            });
        }

        /// <summary>
        /// HR returns GetProcedureDocument while DMA returns GetProcedure. Both sit behind the
        /// "procedure" suffix, which is shared with the PATCH dispatcher's fallback.
        /// </summary>
        public static string DispatchGetProcedure(RequestContext context, HrOperationsHandler hr, DmaOperationsHandler dma)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            if (k == InstrumentKind.Dma)
            {
                return dma.GetProcedure(context);
            }
            if (k == InstrumentKind.Hr)
            {
                return hr.GetProcedureDocument(context);
            }
            return RheologySharedPathNotSupported(context, "procedure");
        }

        /// <summary>
        /// Partial update of the loaded procedure. HR routes to PatchProcedureOverride, and the
        /// body is passed unchanged to whichever handler is chosen.
        /// </summary>
        public static string DispatchPatchProcedure(
            RequestContext context, string body, HrOperationsHandler hr, DmaOperationsHandler dma)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            if (k == InstrumentKind.Dma)
            {
                return dma.PatchProcedure(context, body);
            }
            if (k == InstrumentKind.Hr)
            {
                return hr.PatchProcedureOverride(context, body);
            }
            return RheologySharedPathNotSupported(context, "procedure");
        }

        /// <summary>
        /// Sample metadata read for the rheology families, with the usual DMA-then-HR routing and a
        /// "sample/info" fallback.
        /// </summary>
        public static string DispatchGetSampleInfo(RequestContext context, HrOperationsHandler hr, DmaOperationsHandler dma)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            if (k == InstrumentKind.Dma)
            {
                return dma.GetSampleInfo(context);
            }
            if (k == InstrumentKind.Hr)
            {
                return hr.GetSampleInfo(context);
            }
            return RheologySharedPathNotSupported(context, "sample/info");
        }

        /// <summary>
        /// Writes sample metadata from the body through the matching rheology handler. Thermal
        /// kinds are refused with the same message as the GET.
        /// </summary>
        public static string DispatchPutSampleInfo(
            RequestContext context, string body, HrOperationsHandler hr, DmaOperationsHandler dma)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            if (k == InstrumentKind.Dma)
            {
                return dma.PutSampleInfo(context, body);
            }
            if (k == InstrumentKind.Hr)
            {
                return hr.PutSampleInfo(context, body);
            }
            return RheologySharedPathNotSupported(context, "sample/info");
        }

        /// <summary>
        /// Geometric sample dimensions for DMA and HR, with "sample/dimensions" echoed in the
        /// fallback.
        /// </summary>
        public static string DispatchGetSampleDimensions(
            RequestContext context, HrOperationsHandler hr, DmaOperationsHandler dma)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            if (k == InstrumentKind.Dma)
            {
                return dma.GetSampleDimensions(context);
            }
            if (k == InstrumentKind.Hr)
            {
                return hr.GetSampleDimensions(context);
            }
            return RheologySharedPathNotSupported(context, "sample/dimensions");
        }

        /// <summary>
        /// Body-carrying counterpart of the dimensions GET, routed the same way.
        /// </summary>
        public static string DispatchPutSampleDimensions(
            RequestContext context, string body, HrOperationsHandler hr, DmaOperationsHandler dma)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            if (k == InstrumentKind.Dma)
            {
                return dma.PutSampleDimensions(context, body);
            }
            if (k == InstrumentKind.Hr)
            {
                return hr.PutSampleDimensions(context, body);
            }
            return RheologySharedPathNotSupported(context, "sample/dimensions");
        }

        /// <summary>
        /// All queue dispatchers share one shape. The four thermal families each call their
        /// handler's method of the same name, Hr and Dma share the 404 queue reply, and Unknown
        /// gets the 501 fallback. These return plain strings rather than tasks, unlike the first
        /// five dispatchers.
        /// </summary>
        public static string DispatchListQueueExperiments(
            RequestContext context,
            TmaOperationsHandler tma,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.ListQueueExperiments(context);
                case InstrumentKind.Tga:
                    return tga.ListQueueExperiments(context);
                case InstrumentKind.Sdt:
                    return sdt.ListQueueExperiments(context);
                case InstrumentKind.Tma:
                    return tma.ListQueueExperiments(context);
                // Stacked case labels give HR and DMA the identical 404 body. Adding a rheology
                // queue later means splitting these labels.
                case InstrumentKind.Hr:
                case InstrumentKind.Dma:
                    return ThermalQueuePathNotForRheology(context);
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Reorders an entry using the body, which is passed unchanged to the thermal handler. HR
        /// and DMA get the 404 queue reply whatever the body contains.
        /// </summary>
        public static string DispatchMoveExperimentInQueue(
            RequestContext context,
            string body,
            TmaOperationsHandler tma,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.MoveExperimentInQueue(context, body);
                case InstrumentKind.Tga:
                    return tga.MoveExperimentInQueue(context, body);
                case InstrumentKind.Sdt:
                    return sdt.MoveExperimentInQueue(context, body);
                case InstrumentKind.Tma:
                    return tma.MoveExperimentInQueue(context, body);
                case InstrumentKind.Hr:
                case InstrumentKind.Dma:
                    return ThermalQueuePathNotForRheology(context);
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Removes a queue entry with no body, so the identity of the entry must come from the
        /// context the handler reads.
        /// </summary>
        public static string DispatchRemoveExperimentFromQueue(
            RequestContext context,
            TmaOperationsHandler tma,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.RemoveExperimentFromQueue(context);
                case InstrumentKind.Tga:
                    return tga.RemoveExperimentFromQueue(context);
                case InstrumentKind.Sdt:
                    return sdt.RemoveExperimentFromQueue(context);
                case InstrumentKind.Tma:
                    return tma.RemoveExperimentFromQueue(context);
                case InstrumentKind.Hr:
                case InstrumentKind.Dma:
                    return ThermalQueuePathNotForRheology(context);
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Queue state for the four thermal families, with the shared Hr/Dma 404 and the Unknown
        /// 501.
        /// </summary>
        public static string DispatchGetQueueStatus(
            RequestContext context,
            TmaOperationsHandler tma,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.GetQueueStatus(context);
                case InstrumentKind.Tga:
                    return tga.GetQueueStatus(context);
                case InstrumentKind.Sdt:
                    return sdt.GetQueueStatus(context);
                case InstrumentKind.Tma:
                    return tma.GetQueueStatus(context);
                case InstrumentKind.Hr:
                case InstrumentKind.Dma:
                    return ThermalQueuePathNotForRheology(context);
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Validates the whole queue by delegating to the thermal handler's ValidateQueue; there is
        /// no validation in this class.
        /// </summary>
        public static string DispatchValidateQueue(
            RequestContext context,
            TmaOperationsHandler tma,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.ValidateQueue(context);
                case InstrumentKind.Tga:
                    return tga.ValidateQueue(context);
                case InstrumentKind.Sdt:
                    return sdt.ValidateQueue(context);
                case InstrumentKind.Tma:
                    return tma.ValidateQueue(context);
                case InstrumentKind.Hr:
                case InstrumentKind.Dma:
                    return ThermalQueuePathNotForRheology(context);
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Validates a single queued experiment, identified through the context, with the same
        /// family routing as the other queue calls.
        /// </summary>
        public static string DispatchValidateQueuedExperiment(
            RequestContext context,
            TmaOperationsHandler tma,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.ValidateQueuedExperiment(context);
                case InstrumentKind.Tga:
                    return tga.ValidateQueuedExperiment(context);
                case InstrumentKind.Sdt:
                    return sdt.ValidateQueuedExperiment(context);
                case InstrumentKind.Tma:
                    return tma.ValidateQueuedExperiment(context);
                case InstrumentKind.Hr:
                case InstrumentKind.Dma:
                    return ThermalQueuePathNotForRheology(context);
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Validates an experiment definition supplied in the body before it is queued. HR and DMA
        /// get the queue 404 rather than a validation result, even though no queue entry is
        /// involved.
        /// </summary>
        public static string DispatchValidateExperimentDefinition(
            RequestContext context,
            string body,
            TmaOperationsHandler tma,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.ValidateExperimentDefinition(context, body);
                case InstrumentKind.Tga:
                    return tga.ValidateExperimentDefinition(context, body);
                case InstrumentKind.Sdt:
                    return sdt.ValidateExperimentDefinition(context, body);
                case InstrumentKind.Tma:
                    return tma.ValidateExperimentDefinition(context, body);
                case InstrumentKind.Hr:
                case InstrumentKind.Dma:
                    return ThermalQueuePathNotForRheology(context);
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Adds experiments described in the body to the queue. Handling of batch size and partial
        /// failure is left to each thermal handler.
        /// </summary>
        public static string DispatchAddNewExperimentsToQueue(
            RequestContext context,
            string body,
            TmaOperationsHandler tma,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.AddNewExperimentsToQueue(context, body);
                case InstrumentKind.Tga:
                    return tga.AddNewExperimentsToQueue(context, body);
                case InstrumentKind.Sdt:
                    return sdt.AddNewExperimentsToQueue(context, body);
                case InstrumentKind.Tma:
                    return tma.AddNewExperimentsToQueue(context, body);
                case InstrumentKind.Hr:
                case InstrumentKind.Dma:
                    return ThermalQueuePathNotForRheology(context);
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Copies an experiment into the queue from the body. Routing is identical to the add call.
        /// </summary>
        public static string DispatchCopyExperimentToQueue(
            RequestContext context,
            string body,
            TmaOperationsHandler tma,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.CopyExperimentToQueue(context, body);
                case InstrumentKind.Tga:
                    return tga.CopyExperimentToQueue(context, body);
                case InstrumentKind.Sdt:
                    return sdt.CopyExperimentToQueue(context, body);
                case InstrumentKind.Tma:
                    return tma.CopyExperimentToQueue(context, body);
                case InstrumentKind.Hr:
                case InstrumentKind.Dma:
                    return ThermalQueuePathNotForRheology(context);
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Reads one experiment's details from the queue. This is grouped with the queue calls, so
        /// HR and DMA get the 404 queue reply rather than a rheology-specific error.
        /// </summary>
        public static string DispatchGetExperimentDetails(
            RequestContext context,
            TmaOperationsHandler tma,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.GetExperimentDetails(context);
                case InstrumentKind.Tga:
                    return tga.GetExperimentDetails(context);
                case InstrumentKind.Sdt:
                    return sdt.GetExperimentDetails(context);
                case InstrumentKind.Tma:
                    return tma.GetExperimentDetails(context);
                case InstrumentKind.Hr:
                case InstrumentKind.Dma:
                    return ThermalQueuePathNotForRheology(context);
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Edits an existing queued experiment from the body, using the same thermal-only routing
        /// as the other queue calls.
        /// </summary>
        public static string DispatchModifyExperimentInQueue(
            RequestContext context,
            string body,
            TmaOperationsHandler tma,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.ModifyExperimentInQueue(context, body);
                case InstrumentKind.Tga:
                    return tga.ModifyExperimentInQueue(context, body);
                case InstrumentKind.Sdt:
                    return sdt.ModifyExperimentInQueue(context, body);
                case InstrumentKind.Tma:
                    return tma.ModifyExperimentInQueue(context, body);
                case InstrumentKind.Hr:
                case InstrumentKind.Dma:
                    return ThermalQueuePathNotForRheology(context);
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Furnace paths exist for TGA, SDT and TMA. DSC has no case and falls to the generic 501
        /// body. HR gets its handler's thermal error with the group "furnace", and DMA gets the
        /// local 501 with the same group.
        /// </summary>
        public static string DispatchFurnaceStatus(
            RequestContext context,
            TmaOperationsHandler tma,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Tga:
                    return tga.GetFurnaceStatus(context);
                case InstrumentKind.Sdt:
                    return sdt.GetFurnaceStatus(context);
                case InstrumentKind.Tma:
                    return tma.GetFurnaceStatus(context);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "furnace");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "furnace");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Opens the furnace through the selected handler, with error routing identical to the
        /// furnace status call.
        /// </summary>
        public static string DispatchFurnaceOpen(
            RequestContext context,
            TmaOperationsHandler tma,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Tga:
                    return tga.OpenFurnace(context);
                case InstrumentKind.Sdt:
                    return sdt.OpenFurnace(context);
                case InstrumentKind.Tma:
                    return tma.OpenFurnace(context);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "furnace");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "furnace");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Closes the furnace; the same three families are served and the same errors come back for
        /// the rest.
        /// </summary>
        public static string DispatchFurnaceClose(
            RequestContext context,
            TmaOperationsHandler tma,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Tga:
                    return tga.CloseFurnace(context);
                case InstrumentKind.Sdt:
                    return sdt.CloseFurnace(context);
                case InstrumentKind.Tma:
                    return tma.CloseFurnace(context);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "furnace");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "furnace");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Server-side wait for an open furnace exists only for TGA and SDT. TMA is answered
        /// locally with the polling advice rather than calling the TMA handler, which is why the
        /// tma parameter is not used in this method.
        /// </summary>
        public static string DispatchFurnaceWaitOpen(
            RequestContext context,
            TmaOperationsHandler tma,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Tga:
                    return tga.WaitForFurnaceOpen(context);
                case InstrumentKind.Sdt:
                    return sdt.WaitForFurnaceOpen(context);
                case InstrumentKind.Tma:
                    // TMA receives 501 OPERATION_NOT_SUPPORTED instead of a generic instrument
                    // error, so clients can tell "poll instead" apart from "wrong instrument".
                    return TmaFurnaceServerWaitNotSupportedJson(context);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "furnace");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "furnace");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Wait for a closed furnace, routed exactly like the open-wait above, including the local
        /// TMA reply.
        /// </summary>
        public static string DispatchFurnaceWaitClosed(
            RequestContext context,
            TmaOperationsHandler tma,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Tga:
                    return tga.WaitForFurnaceClosed(context);
                case InstrumentKind.Sdt:
                    return sdt.WaitForFurnaceClosed(context);
                case InstrumentKind.Tma:
                    return TmaFurnaceServerWaitNotSupportedJson(context);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "furnace");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "furnace");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Autosampler status is served for DSC, TGA and SDT. TMA has no case and gets the generic
        /// 501, while HR and DMA get family-specific errors with the group "autosampler".
        /// </summary>
        public static string DispatchAutosamplerStatus(
            RequestContext context,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.GetAutosamplerStatus(context);
                case InstrumentKind.Tga:
                    return tga.GetAutosamplerStatus(context);
                case InstrumentKind.Sdt:
                    return sdt.GetAutosamplerStatus(context);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "autosampler");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "autosampler");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Settings exist only for DSC and SDT. HR gets the thermal error with
        /// "autosampler/settings". TGA and DMA are listed explicitly yet produce the same generic
        /// 501 body as the default, so DMA here does not receive the DMA-specific thermal message
        /// used on other autosampler paths.
        /// </summary>
        public static string DispatchAutosamplerGetSettings(
            RequestContext context,
            DscOperationsHandler dsc,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.GetAutosamplerSettings(context);
                case InstrumentKind.Sdt:
                    return sdt.GetAutosamplerSettings(context);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "autosampler/settings");
                case InstrumentKind.Tga:
                case InstrumentKind.Dma:
                    return UnsupportedSharedInstrumentJson(context);
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Update counterpart of the settings GET. The body is forwarded only to the DSC or SDT
        /// handler, and the error branches match the GET.
        /// </summary>
        public static string DispatchAutosamplerUpdateSettings(
            RequestContext context,
            string body,
            DscOperationsHandler dsc,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.UpdateAutosamplerSettings(context, body);
                case InstrumentKind.Sdt:
                    return sdt.UpdateAutosamplerSettings(context, body);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "autosampler/settings");
                case InstrumentKind.Tga:
                case InstrumentKind.Dma:
                    return UnsupportedSharedInstrumentJson(context);
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Loads a sample from the body through the autosampler. DSC calls LoadSample while TGA and
        /// SDT call LoadSamplePan, and TMA falls to the generic body.
        /// </summary>
        public static string DispatchAutosamplerLoadSample(
            RequestContext context,
            string body,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.LoadSample(context, body);
                case InstrumentKind.Tga:
                    return tga.LoadSamplePan(context, body);
                case InstrumentKind.Sdt:
                    return sdt.LoadSamplePan(context, body);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "autosampler");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "autosampler");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Unload mirror of the load call. DSC uses UnloadSample and TGA and SDT use
        /// UnloadSamplePan.
        /// </summary>
        public static string DispatchAutosamplerUnloadSample(
            RequestContext context,
            string body,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.UnloadSample(context, body);
                case InstrumentKind.Tga:
                    return tga.UnloadSamplePan(context, body);
                case InstrumentKind.Sdt:
                    return sdt.UnloadSamplePan(context, body);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "autosampler");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "autosampler");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Reference loading is offered for DSC and SDT only. TGA and TMA have no case and get the
        /// generic 501, while HR and DMA get their thermal errors with the group "autosampler".
        /// </summary>
        public static string DispatchAutosamplerLoadReference(
            RequestContext context,
            string body,
            DscOperationsHandler dsc,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.LoadReference(context, body);
                case InstrumentKind.Sdt:
                    return sdt.LoadReferencePan(context, body);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "autosampler");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "autosampler");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Reference unload, routed like the reference load, with DSC's UnloadReference and SDT's
        /// UnloadReferencePan.
        /// </summary>
        public static string DispatchAutosamplerUnloadReference(
            RequestContext context,
            string body,
            DscOperationsHandler dsc,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.UnloadReference(context, body);
                case InstrumentKind.Sdt:
                    return sdt.UnloadReferencePan(context, body);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "autosampler");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "autosampler");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Tare information is served for TGA and SDT. DSC and TMA fall to the generic body, and HR
        /// and DMA get "tare" thermal errors.
        /// </summary>
        public static string DispatchGetTarePans(
            RequestContext context,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Tga:
                    return tga.GetTarePans(context);
                case InstrumentKind.Sdt:
                    return sdt.GetTarePans(context);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "tare");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "tare");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Starts a tare run from the body. Routing and errors are the same as the tare GET.
        /// </summary>
        public static string DispatchStartTarePans(
            RequestContext context,
            string body,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Tga:
                    return tga.StartTarePans(context, body);
                case InstrumentKind.Sdt:
                    return sdt.StartTarePans(context, body);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "tare");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "tare");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Pre-weigh data for TGA and SDT, with "pre-weigh" in the HR and DMA errors and the
        /// generic body for DSC and TMA.
        /// </summary>
        public static string DispatchGetPreWeighPans(
            RequestContext context,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Tga:
                    return tga.GetPreWeighPans(context);
                case InstrumentKind.Sdt:
                    return sdt.GetPreWeighPans(context);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "pre-weigh");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "pre-weigh");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Starts pre-weighing with the body; the routing is identical to the GET.
        /// </summary>
        public static string DispatchStartPreWeighPans(
            RequestContext context,
            string body,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Tga:
                    return tga.StartPreWeighPans(context, body);
                case InstrumentKind.Sdt:
                    return sdt.StartPreWeighPans(context, body);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "pre-weigh");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "pre-weigh");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Autosampler reset is routed for TGA and SDT only. DSC has no case here, although DSC is
        /// served on other autosampler paths, so a DSC reset gets the generic 501.
        /// </summary>
        public static string DispatchAutosamplerReset(
            RequestContext context,
            string body,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Tga:
                    return tga.ResetAutosampler(context, body);
                case InstrumentKind.Sdt:
                    return sdt.ResetAutosampler(context, body);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "autosampler");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "autosampler");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Park is routed for DSC and SDT. TGA and TMA have no case and get the generic 501, while
        /// HR and DMA get the "autosampler" thermal errors.
        /// </summary>
        public static string DispatchAutosamplerPark(
            RequestContext context,
            string body,
            DscOperationsHandler dsc,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.ParkAutosampler(context, body);
                case InstrumentKind.Sdt:
                    return sdt.ParkAutosampler(context, body);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "autosampler");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "autosampler");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Purge-gas status for TGA and SDT. DSC and TMA reach the generic body, and HR and DMA get
        /// errors with the group "gas".
        /// </summary>
        public static string DispatchGasStatus(
            RequestContext context,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Tga:
                    return tga.GetGasStatus(context);
                case InstrumentKind.Sdt:
                    return sdt.GetGasStatus(context);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "gas");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "gas");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Selects a gas from the body through the TGA or SDT handler, with the same error routing
        /// as the gas status.
        /// </summary>
        public static string DispatchGasSelect(
            RequestContext context,
            string body,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Tga:
                    return tga.SelectGas(context, body);
                case InstrumentKind.Sdt:
                    return sdt.SelectGas(context, body);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "gas");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "gas");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Sets the gas flow rate from the body. Parsing and range checks are left to the TGA or
        /// SDT handler.
        /// </summary>
        public static string DispatchGasFlowRate(
            RequestContext context,
            string body,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt,
            HrOperationsHandler hr)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Tga:
                    return tga.SetGasFlowRate(context, body);
                case InstrumentKind.Sdt:
                    return sdt.SetGasFlowRate(context, body);
                case InstrumentKind.Hr:
                    return hr.ThermalPathNotForHr(context, "gas");
                case InstrumentKind.Dma:
                    return ThermalPathNotForDma(context, "gas");
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Queue entry from a sequence is served for DSC, TGA and SDT. Unlike the other queue
        /// paths, TMA has no case, so TMA requests get the generic 501 body. HR and DMA still
        /// receive the 404 queue reply.
        /// </summary>
        public static string DispatchAddFromSequenceToQueue(
            RequestContext context,
            string body,
            DscOperationsHandler dsc,
            TgaOperationsHandler tga,
            SdtOperationsHandler sdt)
        {
            InstrumentKind k = ResolveInstrumentKind(context);
            switch (k)
            {
                case InstrumentKind.Dsc:
                    return dsc.AddFromSequenceToQueue(context, body);
                case InstrumentKind.Tga:
                    return tga.AddFromSequenceToQueue(context, body);
                case InstrumentKind.Sdt:
                    return sdt.AddFromSequenceToQueue(context, body);
                case InstrumentKind.Hr:
                case InstrumentKind.Dma:
                    return ThermalQueuePathNotForRheology(context);
                default:
                    return UnsupportedSharedInstrumentJson(context);
            }
        }

        /// <summary>
        /// Explicit values fix the numbering. Since Tma is 0, default(InstrumentKind) is Tma, and
        /// Unknown is 6. TryResolveKindFromInstrumentId signals "no answer" with a null
        /// InstrumentKind? rather than Unknown.
        /// </summary>
        internal enum InstrumentKind
        {
            Tma = 0,
            Dsc = 1,
            Tga = 2,
            Sdt = 3,
            Hr = 4,
            Dma = 5,
            Unknown = 6
        }
    }
}
