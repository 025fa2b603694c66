/*
 * Runs each hero operation as a chain of server requests through RalrevikPacket: buying a hero,
 * refreshing hero info, switching the active hero, upgrading a hero's level and upgrading a hero
 * skill. Each public entry point resets Count, passes the caller's callback and loading icon to
 * Connect, stores its arguments in fields and sends the first request. Every response handler
 * either retries its own request or moves to the next step, and only the last step, or a step that
 * runs out of retries, reports through CallBackFunc. All operations share Count and the m_ fields,
 * so starting a new operation on the same instance overwrites the state of one still in flight.
 */
using UnityEngine;
using Aunp;
using Aunp.Packet;
using JalreTia;

public class HeroData : Base
{
    /// <summary>
    /// Shop id for the hero purchase, kept so that each retry of sendBuyHero resends the same id.
    /// </summary>
    private int m_buyShopID;

    /// <summary>
    /// Hero object id that the edit requests target; Buy fills it from the shop result, Change and
    /// HeroSkillUpdateSend take it from the caller, and HeroUpgrade builds it from the index.
    /// </summary>
    private string m_strHero;

    /// <summary>
    /// Target level of an upgrade, one above the level passed in; it feeds both the shop id and the
    /// hero_lv value written afterwards.
    /// </summary>
    private int m_nUpLevel;
    private int m_nHeroIndex;

    /// <summary>
    /// Coin cost and new field value for a skill upgrade; m_nData is zeroed once the skill edit
    /// succeeds.
    /// </summary>
    private int m_nPay, m_nData;
    private string m_strDataKey;

    public HeroData()
    {
    }

    /// <summary>
    /// Buys a hero from the point shop, then marks the bought hero object with "_get" = 1; the
    /// callback fires once, after the edit or after a step gives up.
    /// </summary>
    public void Buy(onCallBackBaseResult func, GameObject loadicon, int shopid)
    {
        Count = 0;
        Utils.Log.t("HeroData class Buy");
        Connect(func, loadicon);
        m_buyShopID = shopid;
        sendBuyHero();
    }

    private void sendBuyHero()
    {
        // Count goes up on every send, including retries, and each handler gives up once Count
        // passes 5, so a step gets at most 6 attempts before the error is reported.
        Count++;
        RalrevikPacket.Instance.sendPointShopBuy(new RalrevikPacket.onGameRalrevikResultPacket(BuyHero), m_buyShopID);
    }

    /// <summary>
    /// Handles the point shop reply; on success it takes the hero object id from the result and
    /// continues with the "_get" edit instead of reporting.
    /// </summary>
    private void BuyHero(Aunp.Base.BasePacket packet)
    {
        int error = 0;
        Utils.Log.t("HeroData class BuyHero");

        if (packet != null)
        {
            error = packet.getError();

            if (error != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR)
            {
                // Trace: first send makes Count 1, so failures at Counts 1 through 5 resend, and a
                // failure at Count 6 reports the server's error code.
                if (Count > 5)
                {
                    CallBackFunc(error);
                }
                else
                {
                    sendBuyHero();
                }
                return;
            }
        }
        else
        {
            // A null packet counts as a failed attempt like an error reply, but is reported as -1
            // because there is no server error code.
            if (Count > 5)
            {
                CallBackFunc(-1);
            }
            else
            {
                sendBuyHero();
            }
            return;
        }

        // Resetting Count here gives the next step its own full budget of 6 attempts instead of
        // sharing this step's.
        Count = 0;

        PointShopResultPacket p = (PointShopResultPacket)packet;
        int nAuthSeq = p.getToAuthSeq();

        // Results with an empty object id are skipped and a later non-empty id replaces an earlier
        // one; if none has an id, m_strHero keeps its previous value.
        for (int i = 0; i < p.getItemCount(); i++)
        {
            PointShopResult result = p.getResult(i);
            if (string.IsNullOrEmpty(result.getObjectid()) == false)
            {
                m_strHero = result.getObjectid();
            }
        }

        sendHeroBuyEdit();
    }

    private void sendHeroBuyEdit()
    {
        Count++;
        // Writes 1 into the "_get" field of the hero object whose id the shop returned.
        RalrevikPacket.Instance.sendObjectEdit(new RalrevikPacket.onGameRalrevikResultPacket(callbackHeroBuyEdit), (int)Ralrevik_ObjectType._2_HERO, m_strHero, "_get", 1);
    }

    private void callbackHeroBuyEdit(Aunp.Base.BasePacket packet)
    {
        int error = 0;
        Utils.Log.t("HeroData class callbackHeroBuyEdit");

        if (packet != null)
        {
            error = packet.getError();

            if (error != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR)
            {
                if (Count > 5)
                {
                    CallBackFunc(error);
                }
                else
                {
                    sendHeroBuyEdit();
                }
                return;
            }
        }
        else
        {
            if (Count > 5)
            {
                CallBackFunc(-1);
            }
            else
            {
                sendHeroBuyEdit();
            }
            return;
        }

        // Here error still holds the success code, so the caller receives E_SUCCESS_NON_ERROR.
        Count = 0;
        CallBackFunc(error);
    }

    /// <summary>
    /// Requests the hero object info for the current AUTHSEQ and reports only success or failure;
    /// the packet content is not read here.
    /// </summary>
    public void UpDateHero(onCallBackBaseResult func, GameObject loadicon)
    {
        Count = 0;
        Utils.Log.t("HeroData class UpDateHero");
        Connect(func, loadicon);
        sendUpDateHeroObject();
    }

    private void sendUpDateHeroObject()
    {
        Count++;
        RalrevikPacket.Instance.sendHeroObjectInfo(new RalrevikPacket.onGameRalrevikResultPacket(callBackUpDateHeroObject), RalrevikPacket.Instance.AUTHSEQ);
    }

    private void callBackUpDateHeroObject(Aunp.Base.BasePacket packet)
    {
        int error = 0;
        Debug.Log("HeroData class callBackUpDateHeroObject");

        if (packet != null)
        {
            error = packet.getError();

            if (error != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR)
            {
                if (Count > 5)
                {
                    CallBackFunc(error);
                }
                else
                {
                    sendUpDateHeroObject();
                }
                return;
            }
        }
        else
        {
            if (Count > 5)
            {
                CallBackFunc(-1);
            }
            else
            {
                sendUpDateHeroObject();
            }
            return;
        }

        Count = 0;
        CallBackFunc(error);
    }

    /// <summary>
    /// Unlike the public overload it skips Connect and only resets Count, stores the hero and sends
    /// the change.
    /// </summary>
    private void Change(string hero)
    {
        Count = 0;
        Utils.Log.t("HeroData class Change1 hero = " + hero);
        m_strHero = hero;
        sendChangeHero();
    }

    /// <summary>
    /// Makes the given hero the user's selected one by writing it into the "_hero" field of the
    /// "UserSaveData" user object.
    /// </summary>
    public void Change(onCallBackBaseResult func, GameObject loadicon, string hero)
    {
        Count = 0;
        Utils.Log.t("HeroData class Change2 hero = " + hero);
        
        Connect(func, loadicon);
        m_strHero = hero;
        sendChangeHero();
    }

    private void sendChangeHero()
    {
        Count++;
        RalrevikPacket.Instance.sendObjectEdit(new RalrevikPacket.onGameRalrevikResultPacket(ChangeHero) ,(int)Ralrevik_ObjectType._1_USER, "UserSaveData", "_hero", m_strHero);
    }

    private void ChangeHero(Aunp.Base.BasePacket packet)
    {
        int error = 0;
        Utils.Log.t("HeroData class ChangeHero");

        if (packet != null)
        {
            error = packet.getError();

            if (error != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR)
            {
                if (Count > 5)
                {
                    CallBackFunc(error);
                }
                else
                {
                    sendChangeHero();
                }
                return;
            }
        }
        else
        {
            if (Count > 5)
            {
                CallBackFunc(-1);
            }
            else
            {
                sendChangeHero();
            }
            return;
        }

        Count = 0;

        CallBackFunc(error);
    }

    /// <summary>
    /// Upgrades a hero by one level: point shop purchase, item info refresh into SaveLoad, then
    /// writing hero_lv on the hero object, in that order.
    /// </summary>
    public void HeroUpgrade(onCallBackBaseResult func, GameObject loadicon, int hero_index, int level)
    {
        Count = 0;

        Utils.Log.t("HeroData class   level = " + level);

        Connect(func, loadicon);
        m_nHeroIndex = hero_index;
        // The zero-based index becomes a one-based three-digit id, so index 0 gives "Hero_001" and
        // index 11 gives "Hero_012".
        m_strHero = string.Format("Hero_{0:000}", m_nHeroIndex + 1);
        m_nUpLevel = level + 1;

        sendHeroUpgrade();
    }

    private void sendHeroUpgrade()
    {
        Count++;
        // Each hero has its own band of 10 shop ids starting at 110; hero_index 2 upgrading from
        // level 3 gives m_nUpLevel 4 and shopID 20 + 110 + 4 - 1 = 133.
        int shopID = m_nHeroIndex * 10 + 110 + m_nUpLevel - 1;

        Utils.Log.t("HeroData class sendPetUpgrade shopID = " + shopID);

        RalrevikPacket.Instance.sendPointShopBuy(new RalrevikPacket.onGameRalrevikResultPacket(callbackHeroUpgrade), shopID);
    }

    private void callbackHeroUpgrade(Aunp.Base.BasePacket packet)
    {
        int error = 0;
        Utils.Log.t("HeroData class callbackHeroUpgrade");

        if (packet != null)
        {
            error = packet.getError();

            if (error != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR)
            {
                if (Count > 5)
                {
                    CallBackFunc(error);
                }
                else
                {
                    sendHeroUpgrade();
                }
                return;
            }
        }
        else
        {
            if (Count > 5)
            {
                CallBackFunc(-1);
            }
            else
            {
                sendHeroUpgrade();
            }
            return;
        }

        Count = 0;
        // After a successful purchase the item totals are refetched before the level is written,
        // so SaveLoad holds the post-purchase items.
        sendItemInfo();
    }

    private void sendItemInfo()
    {
        Count++;
        RalrevikPacket.Instance.sendItemInfoPacket(new RalrevikPacket.onGameRalrevikResultPacket(ItemInfo));
    }

    private void ItemInfo(Aunp.Base.BasePacket packet)
    {
        int error = 0;
        Utils.Log.t("UserLogin class ItemInfo");

        if (packet != null)
        {
            error = packet.getError();

            if (error != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR)
            {
                if (Count > 5)
                {
                    CallBackFunc(error);
                }
                else
                {
                    sendItemInfo();
                }
                return;
            }
        }
        else
        {
            if (Count > 5)
            {
                CallBackFunc(-1);
            }
            else
            {
                sendItemInfo();
            }
            return;
        }

        Count = 0;

        // The reply is stored in SaveLoad as an ItemsInfoPacket before the hero level edit is
        // sent.
        SaveLoad.instance.SetItem_packet((ItemsInfoPacket)packet);

        sendHeroUpgradeEdit();
    }

    private void sendHeroUpgradeEdit()
    {
        Count++;
        // Writes the new level into the "hero_lv" field of the hero built in HeroUpgrade.
        RalrevikPacket.Instance.sendObjectEdit(new RalrevikPacket.onGameRalrevikResultPacket(callbackHeroUpgradeEdit), (int)Ralrevik_ObjectType._2_HERO, m_strHero, "hero_lv", m_nUpLevel);
    }

    private void callbackHeroUpgradeEdit(Aunp.Base.BasePacket packet)
    {
        int error = 0;
        Utils.Log.t("HeroData class callbackHeroUpgrade");

        if (packet != null)
        {
            error = packet.getError();

            if (error != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR)
            {
                if (Count > 5)
                {
                    CallBackFunc(error);
                }
                else
                {
                    sendHeroUpgradeEdit();
                }
                return;
            }
        }
        else
        {
            if (Count > 5)
            {
                CallBackFunc(-1);
            }
            else
            {
                sendHeroUpgradeEdit();
            }
            return;
        }

        Count = 0;
        CallBackFunc(error);
    }

    // 용사 스킬 업그레이드
    public void HeroSkillUpdateSend(onCallBackBaseResult func, GameObject loadicon, int payValue, string hero, string DataKey, int data)
    {
        // Spends m_nPay coins first and only on success writes data into the DataKey field of the
        // hero, so the edit is never sent after a failed payment.
        Count = 0;
        Connect(func, loadicon);
        m_nPay = payValue;
        m_strHero = hero;
        m_strDataKey = DataKey;
        m_nData = data;

        sendPayCheck();
        Utils.Log.t("HeroData class UserSkillUpdateSend(Updated all Level of User.) m_nPay = " + m_nPay + " m_strHero = " + m_strHero + " m_strDataKey = " + m_strDataKey + " m_nData = " + m_nData);
    }

    //Item을 채품한다.
    private void sendPayCheck()
    {
        Count++;
        // Uses coin item type and id with m_nPay as the amount; retries resend the same amount.
        RalrevikPacket.Instance.sendUseItemPacket(new RalrevikPacket.onGameRalrevikResultPacket(callBackPayCheck), (int)Ralrevik_ItemType._1_COIN, (int)Ralrevik_ItemID._1_COIN, m_nPay);
    }

    private void callBackPayCheck(Aunp.Base.BasePacket packet)
    {
        int error = 0;
        Utils.Log.t("HeroData class callBackPayCheck");

        if (packet != null)
        {
            error = packet.getError();

            if (error != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR)
            {
                if (Count > 5)
                {
                    CallBackFunc(error);
                }
                else
                {
                    sendPayCheck();
                }
                return;
            }
        }
        else
        {
            if (Count > 5)
            {
                CallBackFunc(-1);
            }
            else
            {
                sendPayCheck();
            }
            return;
        }

        Count = 0;

        // Count was reset above, so the skill edit gets its own 6 attempts independent of the
        // payment.
        sendHeroSkillUpdate();
    }

   protected void sendHeroSkillUpdate()
    {
        Count++;
        // The field name and value come straight from the caller, letting one method update any
        // skill field of the hero.
        RalrevikPacket.Instance.sendObjectEdit(new RalrevikPacket.onGameRalrevikResultPacket(callBackHeroSkillUpdate), (int)Ralrevik_ObjectType._2_HERO, m_strHero, m_strDataKey, m_nData);
    }

    private void callBackHeroSkillUpdate(Aunp.Base.BasePacket packet)
    {
        int error = 0;
        Utils.Log.t("HeroData class callBackUserSkillUpdate");

        if (packet != null)
        {
            error = packet.getError();

            if (error != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR)
            {
                if (Count > 5)
                {
                    CallBackFunc(error);
                }
                else
                {
                    sendHeroSkillUpdate();
                }
                return;
            }
        }
        else
        {
            if (Count > 5)
            {
                CallBackFunc(-1);
            }
            else
            {
                sendHeroSkillUpdate();
            }
            return;
        }
        // m_nData is cleared only on success; on failure it keeps the last value.
        m_nData = 0;
        Count = 0;

        CallBackFunc(error);
    }
}
