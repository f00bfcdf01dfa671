/*
 * Flattens the errors of every node of an instrument into one list of row dictionaries under
 * infoEx["Errors"], and adds an infoEx["HasErrors"] flag. PopulateInfoEx walks the nodes one at a
 * time. For each node it either converts the node's bound Errors collection or, when that
 * collection is empty and the node flags active errors, sends a get command and converts the
 * reply. Every row comes from one of the three Make* helpers, so each row has the same four keys:
 * Code, Message, Severity and Source.
 */
using System;
using System.Collections.Generic;
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

namespace CalroVex.InstrumentMercury
{
    /// <summary>
    /// Gathers the errors reported by the instrument nodes:
    ///  - IMercuryNode.Errors[]   (instrument bind-driven error items)
    ///  - MercurySyslogNotificationStatus (active errors retrieved on request)
    /// into a single dictionary for REST.
    /// </summary>
    public static class MercuryRestInstrumentErrorsCollector
    {
        /// <summary>
        /// Only infoEx is required: a null instrument or null Nodes gives an empty list and
        /// HasErrors false. Any existing values under the two keys are overwritten. Example: one
        /// node with two bound errors, plus another node flagged active with _activeErrorsId 0,
        /// gives three rows, and the last one is a placeholder.
        /// </summary>
        public static void PopulateInfoEx(IMercuryInstrument instrument, IDictionary<string, object> infoEx)
        {
            if (infoEx == null) throw new ArgumentNullException(nameof(infoEx));

            var items = new List<Dictionary<string, object>>();

            if (instrument?.Nodes != null)
            {
                foreach (var n in instrument.Nodes)
                {
                    // Nodes that do not implement IMercuryNode are skipped and add no row.
                    var node = n as IMercuryNode;
                    if (node  == null)
                        continue;

                    // Source is the node's Role name, so a consumer can tell which node each row
                    // came from.
                    var source = n.Role.ToString();

                    // 1) If instrument-bound errors exist, use those items
                    if ((node.Errors != null) && (node.Errors.Count > 0))
                    {
                        foreach (IInstrumentItem err in node.Errors)
                        {
                            items.Add(MakeRow(source, err));
                        }
                        // Bound errors take precedence: the instrument is not queried for this
                        // node even if HasActiveErrors is also set.
                        continue; // done with this node
                    }

                    // 2) Otherwise, if node reports HasActiveErrors, request the active errors from the instrument
                    if (node.HasActiveErrors)
                    {
                        var mn = n as MercuryNode;
                        // With a zero id no query is sent, so the node falls through to the
                        // placeholder row.
                        if ((mn != null) && (mn._activeErrorsId != 0))
                        {
                            var cmd = instrument.SendCommand(new MercuryGenericGet(mn._activeErrorsId, "REST get active errors"));
                            if (cmd.Result == InstrumentCommandResult.Success)
                            {
                                var resp = cmd.Response as MercuryGetActiveErrorsResponse;
                                if ((resp != null) && (resp.Errors != null) && (resp.Errors.Count > 0))
                                {
                                    foreach (var e in resp.Errors)
                                    {
                                        items.Add(MakeRowFromSyslog(source, e));
                                    }
                                    // The placeholder is skipped only when the reply held at least
                                    // one error. A failed command, a different response type or an
                                    // empty list all end in the placeholder.
                                    continue;
                                }
                            }
                        }

                        // fallback if command didn’t return items
                        items.Add(MakePlaceholderRow(source));
                    }
                }
            }

            // Nodes with neither bound errors nor HasActiveErrors add nothing, so HasErrors is
            // true only if some row was added, placeholders included.
            infoEx["HasErrors"] = items.Count > 0;
            infoEx["Errors"] = items;
        }

        /// <summary>
        /// Syslog statuses in the bound list get the fuller syslog mapping, with a Severity. Any
        /// other item keeps Severity null.
        /// </summary>
        private static Dictionary<string, object> MakeRow(string source, IInstrumentItem item)
        {
            var syslog = item as MercurySyslogNotificationStatus;
            if (syslog != null)
            {
                return MakeRowFromSyslog(source, syslog);
            }

            // Default: Name for "Code" and ToString() for "Message"
          
            var dict = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["Code"] = item?.Name ?? "",
                ["Message"] = item?.ToString() ?? "",
                ["Severity"] = null,                  // IInstrumentItem has no severity
                ["Source"] = source
            };
            return dict;
        }

        private static Dictionary<string, object> MakeRowFromSyslog(string source, MercurySyslogNotificationStatus s)
        {
            // Code falls back to UniqueId when MessageIdName is null or empty, and Message
            // likewise falls back to the unformatted text. A null result in either becomes an
            // empty string.
            var code = !string.IsNullOrEmpty(s.MessageIdName) ? s.MessageIdName : s.UniqueId;
            var message = !string.IsNullOrEmpty(s.FormattedMessage) ? s.FormattedMessage : s.UnFormattedMessage;

            // Case-insensitive keys let consumers read "code" or "Code" alike.
            return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["Code"] = code ?? "",
                ["Message"] = message ?? "",
                ["Severity"] = s.Level.ToString(),
                ["Source"] = source
            };
        }

        private static Dictionary<string, object> MakePlaceholderRow(string source)
        {
            return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["Code"] = "ACTIVE_ERRORS",
                ["Message"] = "The node reports active errors; details could not be retrieved.",
                ["Severity"] = null,
                ["Source"] = source
            };
        }
    }
}
