/*
 * Describes a request as a facility and a command, plus string-valued and object-valued extra
 * data.
 */
namespace RequestCenter {
    using System.Collections.Generic;
    
    public interface IRequest {

        string Facility { get; set; }
        string Command { get; set; }
        Dictionary<string, string> Info { get; set; }
        Dictionary<string, object> InfoEx { get; set; }
    }
}
