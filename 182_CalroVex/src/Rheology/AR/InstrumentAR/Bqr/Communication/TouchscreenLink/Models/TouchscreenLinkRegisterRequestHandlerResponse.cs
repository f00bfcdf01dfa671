/*
 * Response model with no members; an instance carries only its type.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Models{
    public sealed class TouchscreenLinkRegisterRequestHandlerResponse {

        public TouchscreenLinkRegisterRequestHandlerResponse() {}
        
    }
}
