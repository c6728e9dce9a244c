using UnityEngine;

public class WWWRequest
{
	public readonly Request request;
	public readonly WWW www;

	public WWWRequest (Request request, WWW www)
	{
		this.request = request;
		this.www = www;
	}
}
