/*
 * Exception for a rejected save that also keeps its message in the error field.
 */
using System;

public class InvalidSaveException : Exception
{
	public string error;

	public InvalidSaveException (string error) : base (error)
	{
		this.error = error;
	}
}
