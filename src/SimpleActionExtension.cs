/*
 * Extension methods that let BaseState and MonoBehaviour objects build and drive action sequences.
 * Sequence creates a QSequence disposed along with its owner. Play and Continue forward to the
 * Director singleton, and Invoke forwards to the Schedule singleton. In these three the receiver
 * is unused; it only limits which objects can call them.
 */
using UnityEngine;

public static class BaseStateExtension
{
    public static QSequence Sequence<T>(this T state) where T : BaseState
    {
        var retSeq = new QSequence();

        // Ties the sequence's disposal to the state's destruction.
        retSeq.DisposeWhenStateDestroyed(state);

        return retSeq;
    }

    public static void Play<T>(this T state, IAction sequence) where T : BaseState
    {
        Director.Instance.PlaySequence(sequence);
    }

    public static void Continue<T>(this T state, int ID = -1) where T : BaseState
    {
        // The default ID -1 is passed unchanged to ContinueSequence.
        Director.Instance.ContinueSequence(ID);
    }

    public static void Invoke<T>(this T state, action action, float pDelay)
        where T : BaseState
    {
        Schedule.Instance.Invoke(action, pDelay);
    }
}

public static class MonoExtension
{
    public static QSequence Sequence<T>(this T state) where T : MonoBehaviour
    {
        var retSeq = new QSequence();

        // Ties the sequence's disposal to the MonoBehaviour's destruction.
        retSeq.DisposeWhenMonoDestroyed(state);

        return retSeq;
    }

    public static void Play<T>(this T state, IAction sequence) where T : MonoBehaviour
    {
        Director.Instance.PlaySequence(sequence);
    }

    public static void Continue<T>(this T monoBehaviour, int ID = -1) where T : MonoBehaviour
    {
        Director.Instance.ContinueSequence(ID);
    }

    public static void Invoke<T>(this T monoBehaviour, action action, float pDelay)
        where T : MonoBehaviour
    {
        Schedule.Instance.Invoke(action, pDelay);
    }
}
