/*
 * Serializable record of one gift bag's level, kept in PlayerInfo.giftBagList.
 */
using UnityEngine;


[System.Serializable]
public class GiftBagInfo  {

    public int level;
}
