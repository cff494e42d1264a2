/*
 * Internal actions with explicit numbers from 0 to 15. NoAction is 0, so an unset field of this
 * type reads as NoAction.
 */
using UnityEngine;

public enum InternalActionType
{
    NoAction = 0,
    OpenMarketCoin = 1,
    OpenMarketDiamond = 2,
    OpenUserBag = 3,
    OpenPVENewbee = 4,
    OpenPVEMiddle = 5,
    OpenPVEPro = 6,
    OpenPVPFast = 7,
    OpenPVPMaster = 8,
    OpenBatteryUpgrade = 9,
    OpenSetting = 10,
    OpenMail = 11,
    OpenTopboard = 12,
    OpenPVETop = 13,
    OpenPromoEvents = 14,
    OpenPromoEventsNotice = 15,
}
