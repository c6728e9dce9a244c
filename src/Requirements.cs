/*
 * A list of requirements checked against a save. Fits needs all of them, so an empty list fits.
 * FitsAtLeastOne needs any one, so an empty list never fits.
 */
using System.Collections.Generic;
using System.Linq;

public class Requirements : List<IRequirement>
{
	public bool Fits(SessionPlayer player)
	{
		return this.All(r => r.Fits(player));
	}

	public bool FitsAtLeastOne(SessionPlayer player)
	{
		return this.Any(r => r.Fits(player));
	}

	public string ToString(SessionPlayer player)
	{
		// Joins every requirement's text with commas and wraps the unmet ones in red color markup.
		return string.Join(", ", this.Select(r => r.Fits(player) ? r.GetText() : "[ff0000]" + r.GetText() + "[-]").ToArray());
	}

	public Requirements Clone()
	{
		var result = new Requirements();
		// Each requirement is copied through its own Clone rather than shared.
		result.AddRange(this.Select(r => r.Clone()));
		return result;
	}
}
