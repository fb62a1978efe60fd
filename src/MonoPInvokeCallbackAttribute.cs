/*
 * A sealed marker attribute; its constructor ignores the given type.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(Type type) {}
}
