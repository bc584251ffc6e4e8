/// <summary>
/// A process TimerScaleManager starts and then calls once a second.
/// </summary>
public interface ITimerProcess
{
    void OnStart();
    void OnSecond();
}
