/*
 * Extends a handler with operations to register and remove other handlers.
 */
namespace RequestCenter {
    
    public interface IRequestManager : IRequestHandler {
        void RegisterHandler(IRequestHandler a_handler) ;
        void RemoveHandler(IRequestHandler a_handler);
    }
}
