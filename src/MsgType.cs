/*
 * Message types numbered from 1, so zero matches no member.
 */
using UnityEngine;

public enum MsgType{
	Msg = 1,
	Join = 2
}
