using System;

/// <summary>
/// Actions a screen runs when it is shown and hidden.
/// </summary>
public struct UIEvent
{
    public Action OnShowForm;
    public Action OnHideForm;
}
