/*
 * Empty impression hook: ListenForImpressions takes a callback and never invokes it.
 */
using System;
using UnityEngine;

public class GAMopubIntegration
{
    public static void ListenForImpressions(Action<string> callback)
    {

    }
}
