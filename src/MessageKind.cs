/// <summary>
/// Display styles for on-screen messages: centred, sub-centred or tool.
/// </summary>
public enum MessageKind
{ 
	Centred,
	SubCentred,
	Tool,
}
