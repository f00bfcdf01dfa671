/*
 * Declares a timer started with an integer duration and a parameterless expiry callback, which can
 * also be reset or aborted.
 */
namespace CalroVex.Utils
{
  public delegate void OnTimeExpired();

  public interface ITimerDisplayController
  {
    void StartManualTimer(int duration, OnTimeExpired notifyTimeExpired);

    void ResetDuration(int newDuration);

    void AbortTimer();
  }
}
