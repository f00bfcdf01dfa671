/*
 * Lets REST clients show a message box or a notification in the host application through AppProxy.
 * ShowMessage deserializes the request, then inside App.InvokeForUI parses the button and icon
 * names, validates the message and title, and shows the dialog. The dialog result's name is
 * returned as the response data. ShowNotification validates the request on the calling thread,
 * hands the display to a background task, and returns success at once. Failures inside that task
 * are only logged.
 */
using System;
using System.Threading.Tasks;
using CalroVex.Common.TriosRestApi.Middleware;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    /// <summary>
    /// Handler for dialog and notification operations.
    /// </summary>
    internal class DialogOperationsHandler : BaseApiHandler
    {
        /// <summary>
        /// Shows a message dialog to the user.
        /// </summary>
        /// <param name="context">Request context.</param>
        /// <param name="requestBody">JSON request body.</param>
        /// <returns>Result of the message dialog.</returns>
        public string ShowMessage(RequestContext context, string requestBody)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(requestBody))
                {
                    return CreateErrorResponse(context, new ArgumentException("Request body is required."));
                }

                ShowMessageRequest request;
                try
                {
                    request = RestApiJsonSerializer.Deserialize<ShowMessageRequest>(requestBody);
                }
                catch (Newtonsoft.Json.JsonException ex)
                {
                    return CreateErrorResponse(context, new ArgumentException("Invalid JSON format in request body.", ex));
                }

                // result is assigned inside the UI delegate and read after InvokeForUI returns. It
                // stays null if the delegate does not reach the assignment.
                string result = null;
                Utils.MainApp.App.InvokeForUI(new Action(delegate
                {
                    var appProxy = GetAppProxy();
                    var buttons = PyThunk.MessageBoxButtonType.OK;
                    if (!string.IsNullOrEmpty(request.Buttons))
                    {
                        // Parsing ignores case, so "okcancel" matches OkCancel. If the name is not
                        // recognized, Enum.TryParse sets buttons to the enum's default value,
                        // which is not necessarily OK.
                        Enum.TryParse(request.Buttons, true, out buttons);
                    }

                    var icon = PyThunk.MessageBoxIconType.Information;
                    if (!string.IsNullOrEmpty(request.Icon))
                    {
                        // The same applies to the icon: an unrecognized name leaves the enum's
                        // default value, not Information.
                        Enum.TryParse(request.Icon, true, out icon);
                    }

                    if (!InputValidator.ValidateMessage(request.Message, "Message", out string messageValidationError))
                    {
                        throw new ArgumentException(messageValidationError);
                    }
                    // The title is validated only when it is non-blank. Whitespace titles skip
                    // validation and are shown as given.
                    if (!string.IsNullOrWhiteSpace(request.Title) && !InputValidator.ValidateTitle(request.Title, out string titleValidationError))
                    {
                        throw new ArgumentException(titleValidationError);
                    }
                    // The "Message" fallback applies only to a null title. An empty string "" is
                    // passed through as the title unchanged.
                    var dialogResult = appProxy.ShowMessage(request.Title ?? "Message", request.Message, buttons, icon, false);
                    // ToString gives the dialog result's enum member name, and that string becomes
                    // the response data.
                    result = dialogResult.ToString();
                }));

                return CreateSuccessResponse(result);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// Shows a notification to the user.
        /// </summary>
        /// <param name="context">Request context.</param>
        /// <param name="requestBody">JSON request body.</param>
        /// <returns>Success response.</returns>
        public string ShowNotification(RequestContext context, string requestBody)
        {
            // request is declared before the try block and is captured by the background task
            // lambda further down.
            ShowNotificationRequest request;
            try
            {
                if (string.IsNullOrWhiteSpace(requestBody))
                {
                    return CreateErrorResponse(context, new ArgumentException("Request body is required."));
                }

                try
                {
                    request = RestApiJsonSerializer.Deserialize<ShowNotificationRequest>(requestBody);
                }
                catch (Newtonsoft.Json.JsonException ex)
                {
                    return CreateErrorResponse(context, new ArgumentException("Invalid JSON format in request body.", ex));
                }

                // A body consisting of the JSON literal null deserializes to null, and that case
                // is answered with 400 here.
                if (request == null)
                {
                    return CreateErrorResponse(context, new ArgumentException("Request body is required."));
                }
                if (!InputValidator.ValidateMessage(request.Message, "Message", out string requestMessageError))
                {
                    return CreateErrorResponse(context, new ArgumentException(requestMessageError));
                }
                // Both message and code are validated before any background work starts, so
                // invalid input is reported synchronously with 400.
                if (!InputValidator.ValidateNotificationCode(request.Code, out string requestCodeError))
                {
                    return CreateErrorResponse(context, new ArgumentException(requestCodeError));
                }

                // Handle notification in background task to avoid blocking
                _ = Task.Run(delegate
                    {
                        // The task is started and not awaited. The HTTP response reports success
                        // even if showing the notification later throws, because that exception is
                        // only logged.
                        try
                        {
                            var appProxy = GetAppProxy();
                            var level = PyThunk.NotifyType.Info;
                            // A null level stays Info. An unrecognized level name becomes the
                            // enum's default value through Enum.TryParse.
                            if (request.Level != null)
                            {
                                Enum.TryParse(request.Level, true, out level);
                            }

                            // An absent ShowDialog flag is treated as false.
                            appProxy.ShowNotification(level, request.Code, request.Message, request.ShowDialog ?? false);
                        }
                        catch (Exception ex)
                        {
                            RestApiLogger.LogError("Unhandled exception in background notification task", ex);
                        }
                    }
                );

                // This returns true as soon as the task is queued, before the notification has
                // been shown.
                return CreateSuccessResponse(true);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }
    }
}
