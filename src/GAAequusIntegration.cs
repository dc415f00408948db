/*
 * Empty impression hook: ListenForImpressions accepts a callback and never invokes it.
 */
using System;

public class GAAequusIntegration
{
    public static void ListenForImpressions(Action<string, string> callback)
    {
    }
}
