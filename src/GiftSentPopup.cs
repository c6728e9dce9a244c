/*
 * Gift-sent popup with no behaviour beyond what IngamePopup provides.
 */
using UnityEngine;

public class GiftSentPopup : IngamePopup {

}
