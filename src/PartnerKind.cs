/*
 * Platform partners the build can integrate with, numbered explicitly from None at zero up to 12.
 */
using UnityEngine;

public enum PartnerKind
{
    None   	= 0,
    Cheats 	= 1,
    Dalderio	= 2,
    Inbox      = 3,
    Facebook	= 4,
    Soomla	   = 5,
    Ok        = 6,
    Vk = 7,
    Kongregate = 8,
    Moimir = 9,
    Samsung = 10,
    Nopay = 11,
    Fog = 12
}
