/*
 * Handles item purchases and item use through RalrevikPacket with the same retry pattern: each
 * request is sent up to 6 times, tracked by Count, before the error or -1 for a null packet goes
 * to CallBackFunc. Buy sends one trade of a paid item for a bought item and stores the reply in
 * SaveLoad; UseItems sends one use request carrying a 0 or 1 flag for each of six items.
 */
using UnityEngine;
using Aunp;
using Aunp.Packet;
using JalreTia;

public class ItemMenu : Base
{
    /// <summary>
    /// Both sides of a trade are kept as ints so retries resend the same values.
    /// </summary>
    private int m_payItemType;
    private int m_payItemID;
    private int m_buyItemType;
    private int m_buyItemID;
    private int m_payValue;
    private int m_buyValue;

    /// <summary>
    /// Each holds only 0 or 1, a flag for whether that item is used.
    /// </summary>
    private int m_nHp;
    private int m_nInchworm;
    private int m_nAddexp;
    private int m_nFireball;
    private int m_nRevival;
    private int m_nAngryhunter;

    
    public ItemMenu()
    {
        
    }

    /// <summary>
    /// The enum arguments are cast to int here because the packet call takes plain ints.
    /// </summary>
    public void Buy(onCallBackBaseResult func, GameObject loadicon, Ralrevik_ItemType payItemType, Ralrevik_ItemID payItemID, int payValue, Ralrevik_ItemType buyItemType, Ralrevik_ItemID buyItemID, int buyValue)
    {
        Count = 0;
        Utils.Log.t("ItemMenu class Buy");
        Connect(func, loadicon);
        m_payItemType = (int)payItemType;
        m_payItemID = (int)payItemID;
        m_buyItemType = (int)buyItemType;
        m_buyItemID = (int)buyItemID;
        m_payValue = payValue;
        m_buyValue = buyValue;

        sendBuyItem();
    }

    private void sendBuyItem()
    {
        Count++;
        RalrevikPacket.Instance.sendBuyItemPacket(new RalrevikPacket.onGameRalrevikResultPacket(callBackBuyItem), m_payItemType, m_payItemID, m_payValue, m_buyItemType, m_buyItemID, m_buyValue);
    }

    private void callBackBuyItem(Aunp.Base.BasePacket packet)
    {
        int error = 0;
        Utils.Log.t("ItemMenu class callBackBuyItem");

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
                    sendBuyItem();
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
                sendBuyItem();
            }
            return;
        }

        // On success the caller's callback runs first, and the reply, cast to ItemsDataPacket, is
        // stored in SaveLoad afterwards.
        Count = 0;
        CallBackFunc(error);
        SaveLoad.instance.SetItem_packet((ItemsDataPacket)packet);
    }

    /// <summary>
    /// A count is turned into a single-use flag, so hp_value 3 and hp_value 1 both send 1, and zero
    /// or negative values send 0.
    /// </summary>
    public void UseItems(onCallBackBaseResult func, GameObject loadicon, int hp_value, int inchworm_value, int addexp_value, int fireball_value, int revival_value, int angryhunter_value)
    {
        Count = 0;

        Connect(func, loadicon);
        m_nHp = 0; if (hp_value > 0) { m_nHp = 1; }
        m_nInchworm = 0; if (inchworm_value > 0) { m_nInchworm = 1; }
        m_nAddexp = 0; if (addexp_value > 0) { m_nAddexp = 1; }
        m_nFireball = 0; if (fireball_value > 0) { m_nFireball = 1; }
        m_nRevival = 0; if (revival_value > 0) { m_nRevival = 1; }
        m_nAngryhunter = 0; if (angryhunter_value > 0) { m_nAngryhunter = 1; }

        Utils.Log.t("ItemMenu class Start m_nHp = " + m_nHp + " m_nInchworm = " + m_nInchworm + " m_nAddexp =  " + m_nAddexp + " m_nFireball = " + m_nFireball + " m_nRevival = " + m_nRevival + " m_nAngryhunter = " + m_nAngryhunter);
        sendUseItems();
    }

    private void sendUseItems()
    {
        Count++;
        // All six flags go in one request, so every item is used or rejected together.
        RalrevikPacket.Instance.sendUseItemPacket(new RalrevikPacket.onGameRalrevikResultPacket(callBackUseItems), m_nHp, m_nInchworm, m_nAddexp, m_nFireball, m_nRevival, m_nAngryhunter);
    }

    private void callBackUseItems(Aunp.Base.BasePacket packet)
    {
        int error = 0;

        Utils.Log.t("ItemMenu class callBackUseItems result = " + error);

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
                    sendUseItems();
                }
                return;
            }
        }
        else
        {
            // A null reply counts as a failed attempt and is reported as -1 once more than 5 sends
            // have been made.
            if (Count > 5)
            {
                CallBackFunc(-1);
            }
            else
            {
                sendUseItems();
            }
            return;
        }

        Count = 0;
        CallBackFunc(error);
    }
}
