/*
 * Exposes one shared request manager, created once by the static constructor before the class is
 * first used.
 */
namespace RequestCenter {
    
    public class RequestCenter : IRequestCenter {
        private static IRequestManager _manager;
        static RequestCenter() {
           _manager = new RequestManager();
        }
        public static IRequestManager Manager {
            get { return _manager; }
        }
    }
}
