using Aya.Events;

/// <summary>
/// Splits left; each split spends one.
/// </summary>
public class ToastPower : MonoListener
{
    public int startPower = 3;
    public static int currentPower;

    void Awake()
    {
        base.Awake();
        currentPower = startPower;
    }

    [Listen(GameEvent.应用选择吐司)]
    void Spend()
    {
        currentPower--;
        UEvent.Dispatch(GameEvent.消耗吐司);
    }
}
