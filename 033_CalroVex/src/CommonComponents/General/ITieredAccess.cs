/*
 * Answers whether access at the given AccessLevel is authorized.
 */
namespace CalroVex.CommonComponents.General;

public interface ITieredAccess
{
    bool IsAuthorized(AccessLevel requiredAccessLevel);
}
