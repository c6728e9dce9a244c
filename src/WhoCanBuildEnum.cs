/*
 * Which players may build: all, only human, only computer, or none.
 */
using UnityEngine;                		
    
public enum WhoCanBuildEnum{
	All,
	Human,
	Computer,
	None
}		
