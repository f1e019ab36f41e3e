using System;

/// <summary>
/// Base for plain containers that are released with Dispose; holds nothing to free by itself.
/// </summary>
public class Disposable : IDisposable
{
    public virtual void Dispose()
    {
    }
}
