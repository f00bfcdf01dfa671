/*
 * Produces the HTML strings for the API documentation: a Redoc page and a Swagger UI page that
 * fetch the OpenAPI document from a URL, a Swagger UI page with the spec embedded inline, and a
 * help page built from a fixed template. The inline variant escapes the spec JSON so a closing
 * script tag inside it cannot end its embedding block. It can also emit a small JSON block plus a
 * script that rewrites the spec's servers entries in the browser before Swagger UI renders. The
 * help page reads the spec through OpenApiSpecProvider twice, once to choose the endpoints section
 * and once for info.version, and falls back to fixed text when the spec is empty or unparsable.
 * BuildHelpHtml splices generated sections in at two HTML comment markers and only then replaces
 * the text placeholders, so marker and placeholder strings must match the template exactly.
 */
using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using CalroVex.Common.TriosRestApi.Infrastructure;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// Builds the HTML pages served for Swagger UI, Redoc and the help page.
    /// All markup and script templates live here so <see cref="RestApiHandlers"/> stays focused on routing and file I/O.
    /// </summary>
    internal static class OpenApiSpecHtmlBuilder
    {
        /// <summary>
        /// Standalone Redoc HTML with the OpenAPI JSON loaded over HTTP from <paramref name="specUrl"/>.
        /// </summary>
        public static string BuildRedocHtml(string specUrl)
        {
            // Single quotes are backslash-escaped because the URL is spliced into a single-quoted
            // JavaScript string literal passed to Redoc.init; for example /api/o'spec.json becomes
            // /api/o\'spec.json. No other character is changed.
            string specUrlEscaped = specUrl.Replace("'", "\\'");
            // Verbatim string, so each doubled quote emits one quote. Redoc 2.1.3 is loaded from
            // jsDelivr, and the version appears three times: in the stylesheet link, the script
            // tag and the error text. The inline script checks for the global Redoc. If the script
            // did not load, it reveals the hidden error div, which links to /api/swagger-ui.
            // Otherwise it initialises Redoc into redoc-container.
            return @"<!DOCTYPE html>
<html lang=""en"">
<head>
    <meta charset=""UTF-8"">
    <meta http-equiv=""X-UA-Compatible"" content=""IE=edge"">
    <meta name=""viewport"" content=""width=device-width, initial-scale=1.0"">
    <meta name=""color-scheme"" content=""light"">
    <title>TRIOS REST API - Documentation</title>
    <link rel=""stylesheet"" href=""https://cdn.jsdelivr.net/npm/redoc@2.1.3/bundles/redoc.standalone.css"">
    <style>
        html { color-scheme: light; }
        body { margin: 0; padding: 0; background: #fafafa; color: #263238; }
        #redoc-load-error {
            background: #f8d7da;
            color: #721c24;
            border: 1px solid #f5c6cb;
            padding: 16px 20px;
            margin: 20px;
            border-radius: 6px;
            font-family: 'Segoe UI', Tahoma, Geneva, Verdana, sans-serif;
            font-size: 14px;
            display: none;
        }
        #redoc-load-error h3 { margin: 0 0 8px 0; }
        #redoc-load-error code { background: #fff; padding: 2px 6px; border-radius: 3px; font-size: 12px; }
    </style>
</head>
<body>
    <div id=""redoc-load-error""></div>
    <div id=""redoc-container""></div>
    <script src=""https://cdn.jsdelivr.net/npm/redoc@2.1.3/bundles/redoc.standalone.js""></script>
    <script>
        if (typeof Redoc === 'undefined') {
            var el = document.getElementById('redoc-load-error');
            el.style.display = 'block';
            el.innerHTML = '<h3>Redoc scripts failed to load</h3>' +
                '<p>The browser blocked or could not fetch <code>https://cdn.jsdelivr.net/npm/redoc@2.1.3/bundles/redoc.standalone.js</code>.</p>' +
                '<p><strong>Microsoft Edge</strong> tracking prevention can block CDN resources. ' +
                'Try <a href=""/api/swagger-ui"">Swagger UI</a> instead, open in Chrome, ' +
                'or disable tracking prevention for this site (shield icon in address bar).</p>';
        } else {
            Redoc.init('" + specUrlEscaped + @"', {}, document.getElementById('redoc-container'));
        }
    </script>
</body>
</html>";
        }

        /// <summary>
        /// Swagger UI HTML that loads the OpenAPI document from <paramref name="specUrl"/> (same-origin relative path recommended).
        /// </summary>
        public static string BuildSwaggerUiHtml(string specUrl, string pageTitle = null, string cssUrl = null, string bundleJsUrl = null, string standaloneJsUrl = null)
        {
            // An empty title is treated like null here, while the three URL parameters below use
            // ?? and so keep an empty string exactly as passed.
            if (string.IsNullOrEmpty(pageTitle)) { pageTitle = "TRIOS REST API - Swagger UI"; }
            // Missing asset URLs fall back to the RestApiConstants values; the same three defaults
            // are applied again in BuildSwaggerUiHtmlWithInlineSpec.
            cssUrl = cssUrl ?? RestApiConstants.SwaggerUiCssUrl;
            bundleJsUrl = bundleJsUrl ?? RestApiConstants.SwaggerUiBundleJsUrl;
            standaloneJsUrl = standaloneJsUrl ?? RestApiConstants.SwaggerUiStandalonePresetJsUrl;

            // Same single-quote escaping as the Redoc page, here for the url option handed to
            // SwaggerUIBundle, which then fetches the spec itself.
            string specUrlEscaped = specUrl.Replace("'", "\\'");
            // A separate HTML-encoded copy is needed because this value goes into the href
            // attribute of the download link rather than into JavaScript; for example a & in the
            // URL becomes &amp;. A null URL yields an empty href here.
            string specUrlDisplay = WebUtility.HtmlEncode(specUrl ?? "");
            // Built by concatenation rather than string.Format, so the CSS and script braces stay
            // single. A MutationObserver removes any dark-mode class added to the html element,
            // which keeps Swagger UI light. On load, a missing SwaggerUIBundle shows the error
            // panel, which names bundleJsUrl, and stops there. Otherwise Swagger UI loads the spec
            // from the escaped URL with Try it out enabled for seven HTTP methods and validatorUrl
            // set to null. The download bar links to the same spec URL, suggesting openapi.json as
            // the file name.
            return @"<!DOCTYPE html>
<html lang=""en"">
<head>
    <meta charset=""UTF-8"">
    <meta http-equiv=""X-UA-Compatible"" content=""IE=edge"">
    <meta name=""viewport"" content=""width=device-width, initial-scale=1.0"">
    <meta name=""color-scheme"" content=""light"">
    <title>" + pageTitle + @"</title>
    <link rel=""stylesheet"" type=""text/css"" href=""" + cssUrl + @""" />
    <style>
        html {
            color-scheme: light;
            box-sizing: border-box;
            overflow: -moz-scrollbars-vertical;
            overflow-y: scroll;
        }
        *, *:before, *:after {
            box-sizing: inherit;
        }
        body {
            margin: 0;
            background: #fafafa;
        }
        .swagger-ui .topbar {
            background-color: #667eea;
        }
        .trios-openapi-download-bar {
            background: #5a67d8;
            color: #fff;
            padding: 10px 20px;
            font-family: 'Segoe UI', Tahoma, Geneva, Verdana, sans-serif;
            font-size: 14px;
            display: flex;
            align-items: center;
            gap: 16px;
            flex-wrap: wrap;
        }
        .trios-openapi-download-bar a {
            color: #fff;
            font-weight: 600;
            text-decoration: underline;
        }
        .trios-openapi-download-bar .hint {
            opacity: 0.9;
            font-size: 12px;
        }
        #swagger-load-error {
            background: #f8d7da;
            color: #721c24;
            border: 1px solid #f5c6cb;
            padding: 16px 20px;
            margin: 12px 20px;
            border-radius: 6px;
            font-family: 'Segoe UI', Tahoma, Geneva, Verdana, sans-serif;
            font-size: 14px;
            display: none;
        }
        #swagger-load-error h3 { margin: 0 0 8px 0; }
        #swagger-load-error code { background: #fff; padding: 2px 6px; border-radius: 3px; font-size: 12px; }
    </style>
</head>
<body>
    <div id=""swagger-load-error""></div>
    <div class=""trios-openapi-download-bar"">
        <a id=""trios-openapi-download-link"" href=""" + specUrlDisplay + @""" download=""openapi.json"">Download OpenAPI JSON</a>
        <span class=""hint"">Uses the same URL Swagger UI loads for this page (save from browser if download does not start). Instrument endpoints use base <code>/api/v1/instruments/{instrumentId}</code> — see <strong>Servers</strong> in the spec.</span>
    </div>
    <div id=""swagger-ui""></div>
    <script src=""" + bundleJsUrl + @"""></script>
    <script src=""" + standaloneJsUrl + @"""></script>
    <script>
        (function () {
            var root = document.documentElement;
            function forceLightSwagger() {
                root.classList.remove('dark-mode');
            }
            forceLightSwagger();
            new MutationObserver(function () {
                if (root.classList.contains('dark-mode')) forceLightSwagger();
            }).observe(root, { attributes: true, attributeFilter: ['class'] });
        })();
        window.onload = function() {
            if (typeof SwaggerUIBundle === 'undefined') {
                var el = document.getElementById('swagger-load-error');
                el.style.display = 'block';
                el.innerHTML = '<h3>Swagger UI scripts failed to load</h3>' +
                    '<p>The browser blocked or could not fetch the Swagger UI JavaScript from <code>" + bundleJsUrl + @"</code>.</p>' +
                    '<p><strong>Microsoft Edge</strong> tracking prevention (Settings &rarr; Privacy &rarr; Tracking prevention) can block CDN resources like <code>unpkg.com</code>. ' +
                    'Try one of:</p>' +
                    '<ul>' +
                    '<li>Open this page in <strong>Chrome</strong> or <strong>Firefox</strong></li>' +
                    '<li>In Edge, click the shield icon in the address bar and disable tracking prevention for this site</li>' +
                    '<li>Deploy vendored Swagger UI assets (run <code>Helpers\\Vendor-SwaggerUi.ps1</code> and rebuild)</li>' +
                    '</ul>';
                return;
            }
            SwaggerUIBundle({
                url: '" + specUrlEscaped + @"',
                dom_id: '#swagger-ui',
                deepLinking: true,
                presets: [
                    SwaggerUIBundle.presets.apis,
                    SwaggerUIStandalonePreset
                ],
                plugins: [
                    SwaggerUIBundle.plugins.DownloadUrl
                ],
                layout: ""StandaloneLayout"",
                tryItOutEnabled: true,
                supportedSubmitMethods: ['get', 'post', 'put', 'delete', 'patch', 'head', 'options'],
                validatorUrl: null,
                syntaxHighlight: { activated: true, theme: 'idea' },
                defaultModelRendering: 'model',
                defaultModelExpandDepth: 2,
                onComplete: function() {
                    document.documentElement.classList.remove('dark-mode');
                    console.log('Swagger UI loaded successfully');
                },
                onFailure: function(data) {
                    console.error('Failed to load Swagger UI:', data);
                }
            });
        };
    </script>
</body>
</html>";
        }

        /// <summary>
        /// Escapes spec text for embedding inside &lt;script type=&quot;application/json&quot;&gt;.
        /// Without this, substrings like &lt;/script&gt; in the spec JSON terminate the script block so the browser sees the raw JSON as HTML → H1 &quot;3.1.1&quot; and broken layout.
        /// </summary>
        public static string EscapeOpenApiJsonForHtmlEmbedding(string raw)
        {
            // Null or empty input becomes "{}" so the script block still holds JSON that
            // JSON.parse accepts.
            if (string.IsNullOrEmpty(raw)) return "{}";
            // A leading byte order mark U+FEFF is removed because JSON.parse does not count it as
            // whitespace and would fail on the embedded text.
            if (raw.Length > 0 && raw[0] == '\uFEFF')
                raw = raw.Substring(1);
            // The match ignores case and inserts the escaped form in lowercase. Inside a JSON
            // string, \/ decodes to /, so the parsed value keeps the tag text, only lowercased.
            // Example: {"a":"</script>"} (17 chars) becomes {"a":"<\/script>"} (18 chars).
            return Regex.Replace(raw, @"</script>", @"<\/script>", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Returns the JavaScript source of applyTriosResolvedApiBaseToSpec, which is placed at {7}
        /// inside window.onload of the inline-spec page. Because it is passed as a string.Format
        /// argument rather than being part of the format string, its single braces are not read as
        /// placeholders.
        /// </summary>
        private static string GetTriosSwaggerServerPatchInlineScript()
        {
            return @"
            function applyTriosResolvedApiBaseToSpec(spec) {
                var cfgEl = document.getElementById('trios-swagger-resolved-api-base');
                if (!cfgEl || !cfgEl.textContent) return;
                var resolved;
                try { resolved = JSON.parse(cfgEl.textContent); } catch (e0) { return; }
                if (!resolved || typeof resolved !== 'string') return;
                var apiBase = resolved.replace(/\/$/, '');
                var u;
                try { u = new URL(apiBase); } catch (e1) { return; }
                var hostPort = u.host;
                var portStr = u.port || (u.protocol === 'https:' ? '443' : '80');
                if (!spec.servers || !Array.isArray(spec.servers)) return;
                for (var i = 0; i < spec.servers.length; i++) {
                    var srv = spec.servers[i];
                    if (!srv || typeof srv.url !== 'string') continue;
                    if (srv.url.indexOf('{') < 0 && /^https?:\/\//i.test(srv.url) && /\/api\/?$/i.test(srv.url))
                        srv.url = apiBase;
                    var v = srv.variables;
                    if (!v) continue;
                    if (v['trios-api-base'])
                        v['trios-api-base'].default = hostPort;
                    if (v.host)
                        v.host.default = u.hostname;
                    if (v.port)
                        v.port.default = portStr;
                }
            }
";
        }

        /// <summary>
        /// Swagger UI HTML with the OpenAPI JSON embedded inline.
        /// </summary>
        /// <param name="resolvedApiBaseUrlForSwaggerServers">
        /// When set, each OpenAPI <c>servers</c> entry whose URL is still a concrete <c>http(s).../api</c> origin (e.g. from an older file or cached HTML) is rewritten in the browser to this value. Pass <c>GetApiEndpoints().ApiBase</c> from the running instance.
        /// </param>
        public static string BuildSwaggerUiHtmlWithInlineSpec(string openApiJson, string pageTitle = null, string cssUrl = null, string bundleJsUrl = null, string standaloneJsUrl = null, string openApiDownloadFileName = "openapi.json", string resolvedApiBaseUrlForSwaggerServers = null)
        {
            // Same title defaulting as BuildSwaggerUiHtml: null or empty becomes the fixed title.
            if (string.IsNullOrEmpty(pageTitle)) { pageTitle = "TRIOS REST API - Swagger UI"; }
            // Null asset URLs take the RestApiConstants defaults; empty strings are kept.
            cssUrl = cssUrl ?? RestApiConstants.SwaggerUiCssUrl;
            bundleJsUrl = bundleJsUrl ?? RestApiConstants.SwaggerUiBundleJsUrl;
            standaloneJsUrl = standaloneJsUrl ?? RestApiConstants.SwaggerUiStandalonePresetJsUrl;
            // The spec text is escaped for the script block; null becomes "{}".
            string specForScript = EscapeOpenApiJsonForHtmlEmbedding(openApiJson ?? "{}");
            // This counts the original text, before BOM removal and escaping. It is shown in both
            // diagnostic panels next to the textContent length seen by the browser, so the two can
            // differ; each </script> adds one character, and a BOM removes one.
            int embeddedSpecCharCount = (openApiJson ?? "").Length;
            // The name is placed in a single-quoted JavaScript literal. Backslashes are doubled
            // before quotes are escaped: the other order would double the backslash just added for
            // a quote. Example: x'y.json becomes x\'y.json. Null falls back to openapi.json; an
            // empty string stays empty.
            string safeDownloadName = (openApiDownloadFileName ?? "openapi.json")
                .Replace("\\", "\\\\")
                .Replace("'", "\\'");
            string swaggerServerPatchScript = string.IsNullOrWhiteSpace(resolvedApiBaseUrlForSwaggerServers)
                ? string.Empty
                : "    <script type=\"application/json\" id=\"trios-swagger-resolved-api-base\">" +
                  EscapeOpenApiJsonForHtmlEmbedding(Newtonsoft.Json.JsonConvert.SerializeObject(resolvedApiBaseUrlForSwaggerServers.TrimEnd('/'))) +
                  "</script>\r\n";
            // Format template: every literal brace is doubled, including {{instrumentId}} in the
            // hint, which prints {instrumentId}. A single brace added to this CSS or script would
            // make string.Format throw FormatException. The script runs in this order: check that
            // Swagger UI loaded, define the patch function, wire the download button, parse the
            // embedded JSON, patch servers, count paths, then render.
            string html = @"<!DOCTYPE html>
<html lang=""en"">
<head>
    <meta charset=""UTF-8"">
    <meta http-equiv=""X-UA-Compatible"" content=""IE=edge"">
    <meta name=""viewport"" content=""width=device-width, initial-scale=1.0"">
    <meta name=""color-scheme"" content=""light"">
    <title>{0}</title>
    <link rel=""stylesheet"" type=""text/css"" href=""{1}"" />
    <style>
        html {{
            color-scheme: light;
            box-sizing: border-box;
            overflow: -moz-scrollbars-vertical;
            overflow-y: scroll;
        }}
        *, *:before, *:after {{
            box-sizing: inherit;
        }}
        body {{
            margin: 0;
            background: #fafafa;
        }}
        .swagger-ui .topbar {{
            background-color: #667eea;
        }}
        .trios-openapi-download-bar {{
            background: #5a67d8;
            color: #fff;
            padding: 10px 20px;
            font-family: 'Segoe UI', Tahoma, Geneva, Verdana, sans-serif;
            font-size: 14px;
            display: flex;
            align-items: center;
            gap: 16px;
            flex-wrap: wrap;
        }}
        .trios-openapi-download-bar button {{
            cursor: pointer;
            padding: 8px 16px;
            border-radius: 4px;
            border: none;
            background: #fff;
            color: #333;
            font-weight: 600;
            font-size: 14px;
        }}
        .trios-openapi-download-bar .hint {{
            opacity: 0.9;
            font-size: 12px;
        }}
        #spec-diag {{
            background: #f8d7da;
            color: #721c24;
            border: 1px solid #f5c6cb;
            padding: 16px 20px;
            margin: 12px 20px;
            border-radius: 6px;
            font-family: 'Segoe UI', Tahoma, Geneva, Verdana, sans-serif;
            font-size: 14px;
            display: none;
        }}
        #spec-diag h3 {{ margin: 0 0 8px 0; }}
        #spec-diag pre {{ background: #fff; padding: 10px; border-radius: 4px; overflow-x: auto; font-size: 12px; max-height: 400px; }}
    </style>
</head>
<body>
    <div id=""spec-diag""></div>
    <div class=""trios-openapi-download-bar"">
        <button type=""button"" id=""trios-openapi-download-btn"">Download OpenAPI JSON</button>
        <span class=""hint"">Exports the exact JSON embedded in this page for tools (Postman, codegen, etc.). Instrument endpoints use base <code>/api/v1/instruments/{{instrumentId}}</code> — see <strong>Servers</strong> in the spec.</span>
    </div>
    <div id=""swagger-ui""></div>
    <script type=""application/json"" id=""openapi-spec"">{2}</script>
{3}    <script src=""{4}""></script>
    <script src=""{5}""></script>
    <script>
        (function () {{
            var root = document.documentElement;
            function forceLightSwagger() {{
                root.classList.remove('dark-mode');
            }}
            forceLightSwagger();
            new MutationObserver(function () {{
                if (root.classList.contains('dark-mode')) forceLightSwagger();
            }}).observe(root, {{ attributes: true, attributeFilter: ['class'] }});
        }})();
        window.onload = function() {{
            if (typeof SwaggerUIBundle === 'undefined') {{
                var diag = document.getElementById('spec-diag');
                diag.style.display = 'block';
                diag.innerHTML = '<h3>Swagger UI scripts failed to load</h3>' +
                    '<p>The browser blocked or could not fetch the Swagger UI JavaScript from <code>{6}</code>.</p>' +
                    '<p><strong>Microsoft Edge</strong> tracking prevention (Settings &rarr; Privacy &rarr; Tracking prevention) can block CDN resources like <code>unpkg.com</code>. ' +
                    'Try one of:</p>' +
                    '<ul>' +
                    '<li>Open this page in <strong>Chrome</strong> or <strong>Firefox</strong></li>' +
                    '<li>In Edge, click the shield icon in the address bar and disable tracking prevention for this site</li>' +
                    '<li>Deploy vendored Swagger UI assets (run <code>Helpers\\Vendor-SwaggerUi.ps1</code> and rebuild)</li>' +
                    '</ul>';
                return;
            }}
{7}
            var downloadFileName = '{8}';
            var dlBtn = document.getElementById('trios-openapi-download-btn');
            if (dlBtn) {{
                dlBtn.addEventListener('click', function () {{
                    var el = document.getElementById('openapi-spec');
                    if (!el) return;
                    var blob = new Blob([el.textContent], {{ type: 'application/json;charset=utf-8' }});
                    var a = document.createElement('a');
                    a.href = URL.createObjectURL(blob);
                    a.download = downloadFileName;
                    a.rel = 'noopener';
                    document.body.appendChild(a);
                    a.click();
                    document.body.removeChild(a);
                    URL.revokeObjectURL(a.href);
                }});
            }}
            var specEl = document.getElementById('openapi-spec');
            var spec;
            try {{
                spec = JSON.parse(specEl.textContent);
            }} catch (e) {{
                document.getElementById('spec-diag').style.display = 'block';
                document.getElementById('spec-diag').innerHTML =
                    '<h3>OpenAPI spec JSON parse error</h3><p>' + e.message + '</p>' +
                    '<p>Embedded spec length (C#): {9} chars</p>' +
                    '<p>specEl.textContent length: ' + (specEl ? specEl.textContent.length : 'null') + '</p>';
                return;
            }}
            applyTriosResolvedApiBaseToSpec(spec);
            var pathCount = spec.paths ? Object.keys(spec.paths).length : 0;
            if (pathCount === 0) {{
                var diag = document.getElementById('spec-diag');
                diag.style.display = 'block';
                diag.innerHTML =
                    '<h3>Spec has no operations (paths is empty or missing)</h3>' +
                    '<p>The OpenAPI spec embedded in this page has <strong>0 paths</strong>. ' +
                    'The spec file was not found on disk or as an embedded resource in TriosRestApi.dll.</p>' +
                    '<p>Embedded spec length (C#): <strong>{10}</strong> chars | ' +
                    'JS parsed spec version: <strong>' + (spec.info ? spec.info.version : '?') + '</strong></p>' +
                    '<p>Hit <a href=""/api/openapi-diag"">/api/openapi-diag</a> for full diagnostic (search dirs, file locations, embedded resources).</p>' +
                    '<div id=""diag-detail"">Loading diagnostics...</div>';
                fetch('/api/openapi-diag').then(function(r) {{ return r.text(); }}).then(function(t) {{
                    document.getElementById('diag-detail').innerHTML = '<pre>' + t + '</pre>';
                }}).catch(function(e) {{
                    document.getElementById('diag-detail').innerHTML = '<p>Could not fetch /api/openapi-diag: ' + e.message + '</p>';
                }});
            }}
            SwaggerUIBundle({{
                spec: spec,
                dom_id: '#swagger-ui',
                deepLinking: true,
                presets: [
                    SwaggerUIBundle.presets.apis,
                    SwaggerUIStandalonePreset
                ],
                plugins: [
                    SwaggerUIBundle.plugins.DownloadUrl
                ],
                layout: ""StandaloneLayout"",
                tryItOutEnabled: true,
                supportedSubmitMethods: ['get', 'post', 'put', 'delete', 'patch', 'head', 'options'],
                validatorUrl: null,
                syntaxHighlight: {{ activated: true, theme: 'idea' }},
                defaultModelRendering: 'model',
                defaultModelExpandDepth: 2,
                onComplete: function() {{
                    document.documentElement.classList.remove('dark-mode');
                    console.log('Swagger UI loaded successfully with ' + pathCount + ' paths');
                }},
                onFailure: function(data) {{
                    console.error('Failed to load Swagger UI:', data);
                }}
            }});
        }};
    </script>
</body>
</html>";

            // Argument order must match the indices: {4} and {6} both receive bundleJsUrl (script
            // tag and error text), and {9} and {10} both receive the character count. The spec,
            // the patch script and the download name go in as arguments, so their braces are
            // copied verbatim. The download button saves the element's textContent, which is the
            // escaped form; it still parses to the same value. A parse error shows the diagnostic
            // panel and stops. Zero paths shows a panel, fetches /api/openapi-diag into it, and
            // still renders Swagger UI.
            return string.Format(
                html,
                pageTitle,
                cssUrl,
                specForScript,
                swaggerServerPatchScript,
                bundleJsUrl,
                standaloneJsUrl,
                bundleJsUrl,
                GetTriosSwaggerServerPatchInlineScript(),
                safeDownloadName,
                embeddedSpecCharCount,
                embeddedSpecCharCount);
        }

        /// <summary>
        /// Endpoints section: links to Swagger UI for the full spec and the single-instrument specs.
        /// Falls back to a short link section when the spec is missing or has no paths.
        /// </summary>
        public static string BuildEndpointsSection()
        {
            // Any exception from the provider or from parsing leads to the fallback section
            // through the empty catch.
            try
            {
                Newtonsoft.Json.Linq.JObject paths;
                // The spec only decides which section to show; the links below are fixed and are
                // not generated from the spec's paths.
                string specJson = OpenApiSpecProvider.GetOpenApiSpec();
                if (string.IsNullOrWhiteSpace(specJson))
                    return GetEndpointsFallbackHtml();
                // JObject.Parse throws on malformed JSON or a non-object root, which also ends in
                // the fallback.
                var jo = Newtonsoft.Json.Linq.JObject.Parse(specJson);
                // paths must be a JSON object. An array or scalar under "paths" makes the as cast
                // yield null, and Count is the number of path properties.
                paths = jo["paths"] != null ? jo["paths"] as Newtonsoft.Json.Linq.JObject : null;
                if ((paths == null) || (paths.Count == 0))
                    return GetEndpointsFallbackHtml();
                var html = new StringBuilder();
                html.Append("    <div class=\"section\">");
                html.Append("        <h2>API Endpoints</h2>");
                html.Append("        <p>OpenAPI specification and interactive docs for automation engineers (LIMS, robotics, scripts) and material scientists mirroring TRIOS control-panel actions. Use the links below to open Swagger UI (Try it out) for the full spec or a single instrument spec.</p>");
                html.Append("        <p><strong>Base URLs:</strong> Common API at <code>/api</code> (discovery, auth, start/stop). Instrument API at <code>/api/v1/instruments/{instrumentId}/</code> (queue, geometry, autosampler, etc.).</p>");
                // Inline styles repeat the help template's .toc-list rules, so the list looks the
                // same wherever this fragment is placed.
                html.Append("        <ul class=\"toc-list\" style=\"list-style: none; padding-left: 0; margin: 1em 0;\">");
                // Each link below pairs a Swagger UI route with the spec file named in its text.
                html.Append("            <li style=\"margin: 0.5em 0;\"><a href=\"/api/swagger-ui\" style=\"font-weight: bold;\">Full spec (Swagger UI)</a>: all endpoints (combined spec)</li>");
                html.Append("            <li style=\"margin: 0.5em 0;\"><a href=\"/api/swagger-ui-tma\">TMA spec only</a>: Queue, Furnace Control, Probe Control, Length Operations, Results export (tma-api-spec.json only)</li>");
                html.Append("            <li style=\"margin: 0.5em 0;\"><a href=\"/api/swagger-ui-dsc\">DSC spec only</a>: Running Queue, Tray Configuration, Autosampler, Results export (dsc-api-spec.json only)</li>");
                html.Append("            <li style=\"margin: 0.5em 0;\"><a href=\"/api/swagger-ui-dma\">DMA spec only</a>: Status, Motor, Temperature, Cooling gas, Geometry, Experiment, Results export (dma-api-spec.json only)</li>");
                html.Append("            <li style=\"margin: 0.5em 0;\"><a href=\"/api/swagger-ui-hr\">HR spec only</a>: HR / AR / DCR rheology instrument REST surface, Results export (hr-api-spec.json only)</li>");
                html.Append("            <li style=\"margin: 0.5em 0;\"><a href=\"/api/swagger-ui-tga\">TGA spec only</a>: Queue, Furnace, Autosampler, Gas Control, Results export (tga-api-spec.json only)</li>");
                html.Append("            <li style=\"margin: 0.5em 0;\"><a href=\"/api/swagger-ui-sdt\">SDT spec only</a>: Queue, Furnace, Autosampler, Gas Control, reference pans, Results export (sdt-api-spec.json only)</li>");
                html.Append("            <li style=\"margin: 0.5em 0;\"><a href=\"/api/swagger-ui-x3dsc\">X3 DSC spec only</a>: Multi-sensor Queue, Tray Configuration, Autosampler, Sensors, Results export (x3dsc-api-spec.json only)</li>");
                html.Append("        </ul>");
                html.Append("    </div>");
                return html.ToString();
            }
            catch { }
            // Reached only when the try block threw.
            return GetEndpointsFallbackHtml();
        }

        /// <summary>
        /// Emits a Python snippet as HTML, with the base URL inserted into the BASE assignment as
        /// given after trimming.
        /// </summary>
        public static string BuildPythonClientExampleSection(string apiBaseUrl = null)
        {
            // Null, empty or whitespace input uses the local default base.
            if (string.IsNullOrWhiteSpace(apiBaseUrl)) apiBaseUrl = "http://localhost:8080/api";
            apiBaseUrl = apiBaseUrl.TrimEnd('/');
            var html = new StringBuilder();
            html.Append("    <div class=\"section\">");
            html.Append("        <h2>Python Client Example</h2>");
            html.Append("        <p>Example using endpoints from the OpenAPI spec (health, discovery, instrument info, application control, auth). Uses <code>trios_http</code> from the shipped PythonClient (stdlib only; no pip packages required):</p>");
            // Code lines are separated by CRLF appends inside the code element rather than by
            // separate elements.
            html.Append("        <div class=\"code-block\"><code>from trios_http import get, post, request");
            html.Append("\r\n");
            html.Append("BASE = \"" + apiBaseUrl + "\"");
            html.Append("\r\n");
            html.Append("# Health check and discovery (no auth)");
            html.Append("\r\n");
            html.Append("r = get(BASE + \"/health\")");
            html.Append("\r\n");
            // The escaped quotes produce a literal JSON sample inside the Python comment; the text
            // is not HTML-encoded.
            html.Append("print(r.json())  # {\"success\": true, \"data\": {\"status\": \"running\", ...}}");
            html.Append("\r\n");
            html.Append("r = get(BASE + \"/instances\")");
            html.Append("\r\n");
            html.Append("print(r.json())  # List of running TRIOS instances");
            html.Append("\r\n");
            html.Append("# Instrument info (may require JWT if enabled)");
            html.Append("\r\n");
            html.Append("r = get(BASE + \"/info\")  # alias: /instrument/info");
            html.Append("\r\n");
            html.Append("print(r.json())  # {\"success\": true, \"data\": {\"instrumentType\", \"serialNumber\", ...}}");
            html.Append("\r\n");
            html.Append("# Login (if JWT is enabled)");
            html.Append("\r\n");
            html.Append("r = post(BASE + \"/auth/login\", json={\"username\": \"myuser\", \"password\": \"mypassword\"})");
            html.Append("\r\n");
            html.Append("token = r.json().get(\"data\", {}).get(\"token\") if r.ok else None");
            html.Append("\r\n");
            // Python f-string braces are literal here because no string.Format is applied to this
            // builder.
            html.Append("headers = {\"Authorization\": f\"Bearer {token}\"} if token else {}");
            html.Append("\r\n");
            html.Append("# Start a test (after preparing instrument via instrument-scoped API)");
            html.Append("\r\n");
            html.Append("r = post(BASE + \"/v1/control/start\", headers=headers)");
            html.Append("\r\n");
            html.Append("# Application control");
            html.Append("\r\n");
            html.Append("r = get(BASE + \"/app/ui-enabled\", headers=headers)");
            html.Append("\r\n");
            html.Append("r = request(\"PUT\", BASE + \"/app/ui-enabled\", json={\"enabled\": True}, headers=headers)");
            html.Append("\r\n");
            html.Append("r = post(BASE + \"/app/show\", headers=headers)");
            html.Append("\r\n");
            html.Append("# Show message dialog");
            html.Append("\r\n");
            // The dialog example spans three appended lines so the JSON body reads like a Python
            // dict literal.
            html.Append("r = post(BASE + \"/dialog/show-message\", headers=headers, json={");
            html.Append("\r\n");
            html.Append("    \"title\": \"Confirmation\", \"message\": \"Continue?\", \"buttons\": \"YesNo\", \"icon\": \"Question\"");
            html.Append("\r\n");
            html.Append("})</code></div>");
            html.Append("    </div>");
            return html.ToString();
        }

        /// <summary>
        /// Builds the cURL section. Every example uses the token {{TRIOS_LIVE_API_BASE}}, which is
        /// swapped for the base URL at the end. Its braces are plain characters, not format
        /// escapes.
        /// </summary>
        public static string BuildCurlExamplesSection(string apiBaseUrl = null)
        {
            // Same defaulting and trailing-slash trimming as the Python section, so both show the
            // same base.
            if (string.IsNullOrWhiteSpace(apiBaseUrl)) apiBaseUrl = "http://localhost:8080/api";
            // Without trimming, a base ending in / would render as .../api//health after the token
            // replacement.
            apiBaseUrl = apiBaseUrl.TrimEnd('/');
            var html = new StringBuilder();
            html.Append("    <div class=\"section\">");
            html.Append("        <h2>cURL Examples</h2>");
            html.Append("        <p>Examples use endpoints from the current OpenAPI spec.</p>");
            html.Append("        <div class=\"endpoint\">");
            html.Append("            <h3>Health Check</h3>");
            html.Append("            <div class=\"code-block\"><code>curl {{TRIOS_LIVE_API_BASE}}/health</code></div>");
            html.Append("        </div>");
            html.Append("        <div class=\"endpoint\">");
            html.Append("            <h3>Discover Instances</h3>");
            html.Append("            <div class=\"code-block\"><code>curl {{TRIOS_LIVE_API_BASE}}/instances</code></div>");
            html.Append("        </div>");
            html.Append("        <div class=\"endpoint\">");
            html.Append("            <h3>Get Instrument Info</h3>");
            html.Append("            <div class=\"code-block\"><code>curl {{TRIOS_LIVE_API_BASE}}/info</code></div>");
            html.Append("            <p>Legacy alias: <code>/api/instrument/info</code></p>");
            html.Append("        </div>");
            html.Append("        <div class=\"endpoint\">");
            html.Append("            <h3>Login (JWT Authentication)</h3>");
            html.Append("            <div class=\"code-block\"><code>curl -X POST {{TRIOS_LIVE_API_BASE}}/auth/login \\");
            html.Append("\r\n");
            html.Append("  -H \"Content-Type: application/json\" \\");
            html.Append("\r\n");
            // Each \\\" emits \" into the HTML, so the shell example keeps escaped quotes inside
            // the double-quoted -d body.
            html.Append("  -d \"{\\\"username\\\": \\\"myuser\\\", \\\"password\\\": \\\"mypassword\\\"}\"</code></div>");
            html.Append("            <p>Response contains a JWT token. Use it in the <code>Authorization: Bearer &lt;token&gt;</code> header for protected endpoints.</p>");
            html.Append("        </div>");
            html.Append("        <div class=\"endpoint\">");
            html.Append("            <h3>Get / Set UI Enabled</h3>");
            html.Append("            <div class=\"code-block\"><code>curl {{TRIOS_LIVE_API_BASE}}/app/ui-enabled</code></div>");
            html.Append("            <div class=\"code-block\"><code>curl -X PUT {{TRIOS_LIVE_API_BASE}}/app/ui-enabled \\");
            html.Append("\r\n");
            html.Append("  -H \"Content-Type: application/json\" \\");
            html.Append("\r\n");
            html.Append("  -d \"{\\\"enabled\\\": true}\"</code></div>");
            html.Append("        </div>");
            html.Append("        <div class=\"endpoint\">");
            html.Append("            <h3>Show Application Window</h3>");
            html.Append("            <div class=\"code-block\"><code>curl -X POST {{TRIOS_LIVE_API_BASE}}/app/show</code></div>");
            html.Append("        </div>");
            html.Append("        <div class=\"endpoint\">");
            html.Append("            <h3>Show Message Dialog</h3>");
            html.Append("            <div class=\"code-block\"><code>curl -X POST {{TRIOS_LIVE_API_BASE}}/dialog/show-message \\");
            html.Append("\r\n");
            html.Append("  -H \"Content-Type: application/json\" \\");
            html.Append("\r\n");
            html.Append("  -d \"{\\\"title\\\": \\\"Confirmation\\\", \\\"message\\\": \\\"Do you want to continue?\\\", \\\"buttons\\\": \\\"YesNo\\\", \\\"icon\\\": \\\"Question\\\"}\"</code></div>");
            // The note is fixed text shown to readers.
            html.Append("            <p><strong>Note:</strong> This endpoint blocks until the user clicks a button — avoid in unattended automation.</p>");
            html.Append("        </div>");
            html.Append("        <div class=\"endpoint\">");
            html.Append("            <h3>Start Test (all instruments)</h3>");
            html.Append("            <div class=\"code-block\"><code>curl -X POST {{TRIOS_LIVE_API_BASE}}/v1/control/start \\");
            html.Append("\r\n");
            html.Append("  -H \"Authorization: Bearer YOUR_TOKEN_HERE\"</code></div>");
            html.Append("        </div>");
            html.Append("        <div class=\"endpoint\">");
            html.Append("            <h3>Stop Test</h3>");
            html.Append("            <div class=\"code-block\"><code>curl -X POST {{TRIOS_LIVE_API_BASE}}/v1/control/stop \\");
            html.Append("\r\n");
            html.Append("  -H \"Authorization: Bearer YOUR_TOKEN_HERE\"</code></div>");
            html.Append("        </div>");
            html.Append("        <div class=\"endpoint\">");
            html.Append("            <h3>Instrument status (example: DSC)</h3>");
            html.Append("            <div class=\"code-block\"><code>curl {{TRIOS_LIVE_API_BASE}}/v1/instruments/DSC/status \\");
            html.Append("\r\n");
            html.Append("  -H \"Authorization: Bearer YOUR_TOKEN_HERE\"</code></div>");
            html.Append("        </div>");
            html.Append("        <div class=\"endpoint\">");
            html.Append("            <h3>Authenticated Request (Instrument Info)</h3>");
            html.Append("            <div class=\"code-block\"><code>curl {{TRIOS_LIVE_API_BASE}}/info \\");
            html.Append("\r\n");
            html.Append("  -H \"Authorization: Bearer YOUR_TOKEN_HERE\"</code></div>");
            html.Append("        </div>");
            html.Append("    </div>");
            return html.ToString().Replace("{{TRIOS_LIVE_API_BASE}}", apiBaseUrl);
        }

        /// <summary>
        /// Assembles the help page: build the three sections, splice them in at the markers, then
        /// fill the text placeholders.
        /// </summary>
        public static string BuildHelpHtml(string baseUrl)
        {
            string baseUrlClean = (baseUrl ?? "http://localhost:8080").TrimEnd('/');
            string apiBase = baseUrlClean + "/api";
            // This call reads and parses the spec once; GetOpenApiSpecVersion reads it again
            // below.
            string endpointsSection = BuildEndpointsSection();
            string pythonSection = BuildPythonClientExampleSection(apiBase);
            string curlSection = BuildCurlExamplesSection(apiBase);
            string tpl = GetHelpPageTemplate();
            // Both markers include their four leading spaces and must match the template text
            // exactly, or the splice below is skipped.
            string endpointsMarker = "    <!-- API_ENDPOINTS -->";
            string pythonCurlMarker = "    <!-- PYTHON_AND_CURL -->";
            int idxEndpoints = tpl.IndexOf(endpointsMarker, StringComparison.Ordinal);
            int idxPython = tpl.IndexOf(pythonCurlMarker, StringComparison.Ordinal);
            // The splice needs both markers, with the endpoints marker first. If that fails, the
            // endpoints and Python sections are left out, and only the cURL replacement below can
            // still apply.
            if (idxEndpoints >= 0 && idxPython > idxEndpoints)
            {
                // Everything from the endpoints marker up to the Python marker is dropped. The
                // Python marker itself stays in after, so the next Replace can turn it into the
                // cURL section.
                string before = tpl.Substring(0, idxEndpoints);
                string after = tpl.Substring(idxPython);
                // The resulting order is endpoints, then Python, then the Python marker that
                // becomes cURL, with blank lines between them.
                tpl = before + endpointsSection + "\r\n\r\n" + pythonSection + "\r\n\r\n    " + after;
            }
            // Replace swaps every occurrence; the template holds the marker once.
            tpl = tpl.Replace(pythonCurlMarker, curlSection);
            // The footer's OpenAPI Spec link points at this fixed path.
            string helpSwaggerSpecPath = "/api/openapi.json";
            // Placeholders are replaced after the sections are inserted, so the same text inside a
            // generated section would be replaced too. VERSION_PLACEHOLDER occurs twice in the
            // template, in the header and the footer.
            tpl = tpl.Replace("BASE_URL_PLACEHOLDER", baseUrlClean)
                    .Replace("SPEC_PATH_PLACEHOLDER", helpSwaggerSpecPath)
                    .Replace("VERSION_PLACEHOLDER", GetOpenApiSpecVersion());
            return tpl;
        }
        
        /// <summary>
        /// Gets the OpenAPI spec version from the spec file.
        /// </summary>
        private static string GetOpenApiSpecVersion()
        {
            // Any failure, such as unreadable or malformed JSON, returns the default "1.0.0"
            // through the empty catch.
            try
            {
                string specJson = OpenApiSpecProvider.GetOpenApiSpec();
                // An empty or whitespace spec gives the default without attempting a parse.
                if (string.IsNullOrWhiteSpace(specJson)) return "1.0.0";
                var spec = Newtonsoft.Json.Linq.JObject.Parse(specJson);
                // The null-conditionals cover a missing info or version. An info value that is not
                // an object makes the indexer throw, which the catch absorbs; a numeric version is
                // returned as its text.
                return spec["info"]?["version"]?.ToString() ?? "1.0.0";
            }
            catch { }
            return "1.0.0";
        }


        /// <summary>
        /// HTML template for the help page. Placeholders: BASE_URL_PLACEHOLDER, SPEC_PATH_PLACEHOLDER, VERSION_PLACEHOLDER.
        /// The endpoints and Python sections are inserted at <c>&lt;!-- API_ENDPOINTS --&gt;</c>; the <c>&lt;!-- PYTHON_AND_CURL --&gt;</c> marker is replaced by the cURL section.
        /// </summary>
        private static string GetHelpPageTemplate()
        {
            // Part 1 must come first: it ends with the two markers, which BuildHelpHtml expects
            // before the notes and footer in Part 2.
            return GetHelpPageTemplatePart1() + GetHelpPageTemplatePart2();
        }

        /// <summary>
        /// Holds the head, styles, header, introduction and getting-started sections, then the two
        /// markers.
        /// </summary>
        private static string GetHelpPageTemplatePart1()
        {
            // The header carries VERSION_PLACEHOLDER and BASE_URL_PLACEHOLDER. The .code-block,
            // .endpoint and .toc-list classes defined here style the generated sections.
            return @"<!DOCTYPE html>
<html lang=""en"">
<head>
    <meta charset=""UTF-8"">
    <meta name=""viewport"" content=""width=device-width, initial-scale=1.0"">
    <title>TRIOS REST API Documentation</title>
    <style>
        body {
            font-family: 'Segoe UI', Tahoma, Geneva, Verdana, sans-serif;
            line-height: 1.6;
            color: #333;
            max-width: 1200px;
            margin: 0 auto;
            padding: 20px;
            background-color: #f5f5f5;
        }
        .header {
            background: linear-gradient(135deg, #667eea 0%, #764ba2 100%);
            color: white;
            padding: 30px;
            border-radius: 8px;
            margin-bottom: 30px;
            box-shadow: 0 4px 6px rgba(0,0,0,0.1);
        }
        .header h1 { margin: 0 0 10px 0; font-size: 2.5em; }
        .header p { margin: 0; opacity: 0.9; font-size: 1.1em; }
        .section {
            background: white;
            padding: 25px;
            margin-bottom: 20px;
            border-radius: 8px;
            box-shadow: 0 2px 4px rgba(0,0,0,0.1);
        }
        .section h2 {
            color: #667eea;
            border-bottom: 2px solid #667eea;
            padding-bottom: 10px;
            margin-top: 0;
        }
        .endpoint {
            background: #f8f9fa;
            padding: 15px;
            margin: 15px 0;
            border-left: 4px solid #667eea;
            border-radius: 4px;
        }
        .endpoint h3 { margin-top: 0; color: #764ba2; }
        .method {
            display: inline-block;
            padding: 3px 10px;
            border-radius: 4px;
            font-weight: bold;
            font-size: 0.85em;
            margin-right: 10px;
        }
        .method.get { background-color: #61affe; color: white; }
        .method.post { background-color: #49cc90; color: white; }
        .method.put { background-color: #fca130; color: white; }
        .code-block {
            background: #2d2d2d;
            color: #f8f8f2;
            padding: 15px;
            border-radius: 4px;
            overflow-x: auto;
            font-family: 'Consolas', 'Monaco', monospace;
            font-size: 0.9em;
            margin: 10px 0;
        }
        .code-block code { color: #f8f8f2; }
        .note {
            background: #fff3cd;
            border-left: 4px solid #ffc107;
            padding: 15px;
            margin: 15px 0;
            border-radius: 4px;
        }
        .warning {
            background: #f8d7da;
            border-left: 4px solid #dc3545;
            padding: 15px;
            margin: 15px 0;
            border-radius: 4px;
        }
        a { color: #667eea; text-decoration: none; }
        a:hover { text-decoration: underline; }
        .toc-list { list-style: none; padding-left: 0; margin: 1em 0; }
        .toc-list li { margin: 0.5em 0; }
    </style>
</head>
<body>
    <div class=""header"">
        <h1>TRIOS REST API Documentation</h1>
        <p>Version VERSION_PLACEHOLDER | Base URL: BASE_URL_PLACEHOLDER</p>
        <p style=""margin-top: 10px;"">
            <a href=""/api/swagger-ui"" style=""color: white; text-decoration: underline; font-weight: bold;"">Swagger UI (Try it out)</a>
        </p>
    </div>

    <div class=""section"">
        <h2>Introduction</h2>
        <p>The TRIOS REST API provides HTTP endpoints to control TRIOS and connected instruments from external applications, LIMS, robotics, and scripts — the same actions available from the TRIOS control panel and experiment views.</p>
        <p><strong>Audience:</strong> Automation engineers integrate via HTTP clients; material scientists can use the API to prepare samples, load procedures, and start runs without manual clicking.</p>
        <div class=""note"">
            <strong>Interactive documentation:</strong> Use <a href=""/api/swagger-ui"">Swagger UI</a> for the full spec, or open a single-instrument view (DSC, TMA, HR, etc.) from the links below.
        </div>
        <div class=""note"">
            <strong>Response format (camelCase JSON):</strong>
            <div class=""code-block""><code>{""success"": true, ""data"": {...}, ""error"": null}</code></div>
            Errors use a structured object:
            <div class=""code-block""><code>{""success"": false, ""data"": null, ""error"": {""code"": ""INSTRUMENT_BUSY"", ""message"": ""..."", ""canForce"": true}}</code></div>
        </div>
    </div>

    <div class=""section"">
        <h2>Getting Started</h2>
        <ol>
            <li><strong>Common API</strong> (<code>/api</code>): <code>GET /health</code>, <code>GET /instances</code>, optional <code>POST /auth/login</code>, <code>GET /info</code></li>
            <li><strong>Instrument API</strong> (<code>/api/v1/instruments/{instrumentId}/</code>): configure queue, geometry, autosampler, etc. (see per-instrument Swagger UI)</li>
            <li><strong>Start / stop:</strong> <code>POST /api/v1/control/start</code> and <code>POST /api/v1/control/stop</code> (same as Start/Stop in TRIOS)</li>
        </ol>
        <p>Some operations return immediately while hardware motion continues — poll <code>GET …/status</code> or use <code>POST …/status/wait-idle</code>. If TRIOS would show a safety confirmation, retry with query <code>force=true</code> (see OpenAPI for details).</p>
    </div>

    <!-- API_ENDPOINTS -->

    <!-- PYTHON_AND_CURL -->";
        }

        /// <summary>
        /// Holds the notes, the footer and the closing body and html tags.
        /// </summary>
        private static string GetHelpPageTemplatePart2()
        {
            // The footer repeats VERSION_PLACEHOLDER after a literal v and uses
            // SPEC_PATH_PLACEHOLDER as the spec link target.
            return @"

    <div class=""section"">
        <h2>Notes</h2>
        <ul>
            <li>All POST requests should include <code>Content-Type: application/json</code> header</li>
            <li>Some operations may take time to complete; the API returns immediately</li>
            <li>UI-related operations (dialogs, file dialogs) will block until user interaction</li>
            <li>The API supports CORS for cross-origin requests</li>
            <li>Check the <code>/api/health</code> endpoint to verify the service is running</li>
        </ul>
        <div class=""warning"">
            <strong>Security Note:</strong> By default, the API only accepts connections from localhost.
            Remote connections require configuration in TRIOS Options dialog and URL reservation.
        </div>
    </div>

    <div class=""section"">
        <p style=""text-align: center; color: #666; margin-top: 30px;"">
            TRIOS REST API vVERSION_PLACEHOLDER |
            <a href=""/api/health"">Health Check</a> |
            <a href=""/api/swagger-ui"">Swagger UI (Try it out)</a> |
            <a href=""SPEC_PATH_PLACEHOLDER"">OpenAPI Spec</a>
        </p>
    </div>
</body>
</html>";
        }

        /// <summary>
        /// Used when the spec is empty, has no paths object or fails to parse. It links to the same
        /// Swagger UI route and the /api/openapi.json path.
        /// </summary>
        private static string GetEndpointsFallbackHtml()
        {
            // Unlike the full section, which is appended without line breaks, these lines end in
            // CRLF.
            return "    <div class=\"section\">\r\n"
                + "        <h2>API Endpoints</h2>\r\n"
                + "        <p>See <a href=\"/api/swagger-ui\">Swagger UI</a> or <a href=\"/api/openapi.json\">OpenAPI Spec</a> for the full list of endpoints.</p>\r\n"
                + "    </div>";
        }
    }
}
