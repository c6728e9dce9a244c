/// <summary>
/// An object placed at a graph position that reacts when a GraphTraveler walks onto it and answers
/// with a WalkResult.
/// </summary>
public interface IGraphObject
{
	WalkResult OnWalked(GraphTraveler walker);
	GraphPosition GraphPosition {get;set;}
}
