/*
 * Contract for subscribing, unsubscribing and invoking callbacks that take one argument.
 */
using System;

public interface IObserver<T1>
{
    void Subscribe(Action<T1> action);
    void Unsubscribe(Action<T1> action);
    void Invoke(T1 arg1);
}
