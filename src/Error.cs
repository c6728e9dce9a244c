using System;

/// <summary>
/// An error answer of the game's web server: {"error": "...", "code": n}.
/// </summary>
public class Error : Exception
{
	public string error;
	public int code;

	public Error (int code, string error) : base (error)
	{
		this.code = code;
		this.error = error;
	}

	public override string ToString ()
	{
		return error + " (" + code + ")";
	}
}
