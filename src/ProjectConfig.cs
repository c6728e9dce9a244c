using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Build information and the languages shipped, kept on the ProjectConfig resource.
/// </summary>
public class ProjectConfig : MonoBehaviour
{
	public string Version = "1.0";
	public int LastBuildVersion = 1;
	public string BuildDate = "";
	public string LastBuildMachine = "";
	public string LastBuildUser = "";
	public List<Language> Languages = new List<Language> { Language.English, Language.Russian };
}
