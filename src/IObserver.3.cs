/*
 * Contract for subscribing, unsubscribing and invoking callbacks that take two arguments.
 */
using System;

public interface IObserver<T1, T2>
{
    void Subscribe(Action<T1, T2> action);
    void Unsubscribe(Action<T1, T2> action);
    void Invoke(T1 arg1, T2 arg2);
}
