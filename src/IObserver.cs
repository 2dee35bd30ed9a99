/*
 * Contract for subscribing, unsubscribing and invoking callbacks that take no arguments.
 */
using System;

public interface IObserver
{
    void Subscribe(Action action);
    void Unsubscribe(Action action);
    void Invoke();
}
