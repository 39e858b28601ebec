/*
 * Declares percent, cancel, byte buffer, sender done and bool query delegates.
 */
using System;

namespace A
{
public delegate void PercentHandler(object sender, int percent);
public delegate void CancelHandler(bool cancel);
public delegate void ByteBufferHandler(Byte[] buffer);
public delegate void SenderDoneHandler(object sender);
public delegate bool BoolQueryHandler();
}
