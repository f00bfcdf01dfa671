/*
 * A handler returns true when it has handled the given request.
 */
namespace RequestCenter {

    public interface IRequestHandler {
        bool HandleRequest(IRequest request);
    }
}
