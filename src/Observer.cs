using System;
using System.Collections.Generic;

public class Observer : IObserver
{
    private List<Action> actions = new List<Action>();

    public void Subscribe(Action action)
    {
        actions.Add(action);
    }

    public void Unsubscribe(Action action)
    {
        actions.Remove(action);
    }

    public void Invoke()
    {
        // A copy, so a handler may subscribe or unsubscribe while the others are called.
        foreach (Action action in actions.ToArray())
        {
            action();
        }
    }
}
