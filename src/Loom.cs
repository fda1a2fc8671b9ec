using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs work from socket and HTTP threads on the main thread: queued actions run in the next
/// Update of the Loom component on the start object.
/// </summary>
public class Loom : MonoBehaviour
{
    private static readonly Queue<Action> actions = new Queue<Action>();

    public static void QueueOnMainThread(Action action)
    {
        lock (actions)
        {
            actions.Enqueue(action);
        }
    }

    void Update()
    {
        while (true)
        {
            Action action;
            lock (actions)
            {
                if (actions.Count == 0)
                {
                    return;
                }
                action = actions.Dequeue();
            }
            action();
        }
    }
}
