/*
 * Reports a store purchase, given by SKU and order id, to the game server and then refetches the
 * item totals into SaveLoad. Both requests retry up to 6 times, tracked by Count, and the caller's
 * callback fires once, after the item refresh or when a step gives up with its error or -1.
 */
using UnityEngine;
using Aunp;
using Aunp.Packet;
using JalreTia;
using OnePF;

public class MarketPurchase : Base
{
    private Purchase _purchase;
    /// <summary>
    /// Start empty rather than null; MarketPurchaseSend overwrites them before any request.
    /// </summary>
    private string sku = string.Empty;
    private string orderId = string.Empty;
    
    public MarketPurchase()
    {
    
    }

    /// <summary>
    /// Count must be reset before the first send so the shop request gets a full retry budget.
    /// </summary>
    public void MarketPurchaseSend(onCallBackBaseResult func, GameObject loadicon, string SKU, string orderid)
    {
        Count = 0;
        Utils.Log.t("MarketPurchase class GameResultSend");
        Connect(func, loadicon);
        sku = SKU;
        orderId = orderid;
        
        sendMarketPurchase();
    }

    protected void sendMarketPurchase()
    {
        Count++;
        // Retries send the same sku and orderId again.
        RalrevikPacket.Instance.sendShopBuy(new RalrevikPacket.onGameRalrevikResultPacket(callBackMarketPurchase), sku, orderId);
    }

    private void callBackMarketPurchase(Aunp.Base.BasePacket packet)
    {
        int error = 0;
        Utils.Log.t("MarketPurchase class GameResult");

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
                    sendMarketPurchase();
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
                sendMarketPurchase();
            }
            return;
        }

        Count = 0;

        // Item info is fetched only after the server accepts the purchase, with Count reset so it
        // gets its own 6 attempts.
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
        Utils.Log.t("MarketPurchase class ItemInfo");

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

        // SaveLoad is updated before the callback so the caller sees the new items.
        SaveLoad.instance.SetItem_packet((ItemsInfoPacket)packet);
        CallBackFunc(error);
    }
}
