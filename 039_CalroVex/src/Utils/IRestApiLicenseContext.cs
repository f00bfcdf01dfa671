/*
 * Declares one yes-or-no check on whether the REST HTTP listener is permitted.
 */
namespace CalroVex.Utils
{
  public interface IRestApiLicenseContext
  {
    bool IsRestApiHttpListenerPermitted();
  }
}
