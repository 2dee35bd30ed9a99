/*
 * Contract for subscribing, unsubscribing and invoking callbacks that take three arguments.
 */
using System;

public interface IObserver<T1, T2, T3>
{
    void Subscribe(Action<T1, T2, T3> action);
    void Unsubscribe(Action<T1, T2, T3> action);
    void Invoke(T1 arg1, T2 arg2, T3 arg3);
}
