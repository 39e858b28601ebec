using System;

namespace A
{
	/// <summary>
	/// The argument of ValueChangedEventHandler.
	/// </summary>
	public class ValueChangedEventArgs : EventArgs
	{
	}
}
