using System;

/// <summary>
/// Button events of the board; the handlers subscribe in OnEnable and the UI invokes the fields.
/// </summary>
public static class EventManager
{
    public static Action RandomButtonClickEvent;
    public static Action EraseAllButtonClickEvent;
    public static Action BetButtonClickEvent;
    public static Action GoButtonClickEvent;
    public static Action SpeedButtonClickEvent;
}
