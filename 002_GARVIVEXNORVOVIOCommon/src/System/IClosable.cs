/*
 * Declared in the System namespace. Implementers raise RequestClose to signal that they want to be
 * closed.
 */
using System;

namespace System
{
    public interface IClosable
    {
        event EventHandler<EventArgs> RequestClose;
    }
}
