/*
 * Offers a request to registered handlers in registration order and stops at the first that
 * accepts it; the overload builds a Request from loose values and takes the same path.
 */
namespace RequestCenter {
    using System.Collections.Generic;

    public class RequestManager : IRequestManager {
        private List<IRequestHandler> _handler_list = new List<IRequestHandler>();

        public bool HandleRequest(IRequest request) {
            bool res = false;
            foreach (var r in _handler_list) {
                // Later handlers never see an accepted request; with no handlers, or none
                // accepting, the result is false.
                if (r.HandleRequest(request)) {
                    res = true;
                    break;
                }
            }
            return res;
        }
        public bool HandleRequest(string facility, string command, Dictionary<string, string> info = null) {
            // InfoEx is left null here.
            Request req = new Request() { Facility = facility, Command = command, Info = info };
            return HandleRequest(req);
        }
        public void RegisterHandler(IRequestHandler a_handler) {
            _handler_list.Add(a_handler);
        }
        public void RemoveHandler(IRequestHandler a_handler) {
            _handler_list.Remove(a_handler);
        }
    }
}
