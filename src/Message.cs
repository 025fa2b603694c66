/*
 * Fetches the player's messages, accepts a message and sends a message to another player, each
 * through RalrevikPacket with the shared retry pattern: Count rises per send and a step gives up
 * after more than 5, reporting the error or -1. Accepting chains three steps, the accept request,
 * an item info refresh stored in SaveLoad and a full message refetch, so its callback fires only
 * after MymessageDataList is rebuilt. A static Instance is created on first use.
 */
using System.Collections;
using Aunp;
using Aunp.Packet;
using JalreTia;
using UnityEngine;

public class Message : Base
{
    /// <summary>
    /// Message key kept for retries of the accept request.
    /// </summary>
    private string msgKey;

    private string m_strMessage;
    private string m_AuthSeq;
    
    protected static Message _instance = null;
    /// <summary>
    /// Rebuilt from scratch on every successful fetch; failed fetches leave the previous contents
    /// in place.
    /// </summary>
    public ArrayList MymessageDataList = new ArrayList();

    public Message()
    {
    }

    /// <summary>
    /// Creates the shared instance on first access; the public constructor still allows other
    /// instances with their own lists.
    /// </summary>
    public static Message Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Message();
                if (_instance == null)
                    Utils.Log.t("Message is null.");
            }

            return _instance;
        }
    }
    /// <summary>
    /// Fills MymessageDataList from the server and then reports success through the callback.
    /// </summary>
    public void GetAllMyMessage(onCallBackBaseResult func, GameObject loadicon)
    {
        Count = 0;
        Connect(func, loadicon);
        sendAllMyMessage();
    }

    private void sendAllMyMessage()
    {
        Count++;
        RalrevikPacket.Instance.sendMyMessageInfo(new RalrevikPacket.onGameRalrevikResultPacket(AllMyMessage));
    }

    private void AllMyMessage(Aunp.Base.BasePacket packet)
    {
        int error = 0;
        Utils.Log.t("Message class AllMyMessage11 ");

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
                    sendAllMyMessage();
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
                sendAllMyMessage();
            }
            return;
        }
        Utils.Log.t("Message class AllMyMessage22 ");
        MessageInfosPacket p = (MessageInfosPacket)packet;

        // Cleared only after a successful reply, so an empty reply leaves the list empty rather
        // than stale.
        MymessageDataList.Clear();
        if (p != null)
        {
            for (int i = 0; i < p.getItemCount(); i++)
            {
                MymessageDataList.Add(p.getResult(i));
            }
        }

        Count = 0;
        CallBackFunc(error);
        Utils.Log.t("Message class AllMyMessage33 ");
    }

    /// <summary>
    /// Accepts one message by key and ends by refreshing both items and the message list before the
    /// callback runs.
    /// </summary>
    public void GetAcceptMessage(onCallBackBaseResult func, GameObject loadicon, string msgauthKey)
    {
        Count = 0;
        msgKey = msgauthKey;
        Connect(func, loadicon);
        sendAcceptMessage();
    }

    private void sendAcceptMessage()
    {
        Count++;
        // The key and the fixed argument 3 are resent unchanged on each retry.
        RalrevikPacket.Instance.sendReceiveMessage(new RalrevikPacket.onGameRalrevikResultPacket(AcceptMessage), msgKey, 3);
    }

    private void AcceptMessage(Aunp.Base.BasePacket packet)
    {
        int error = 0;
        Utils.Log.t("Message class AcceptMessage");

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
                    sendAcceptMessage();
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
                sendAcceptMessage();
            }
            return;
        }

        Count = 0;

       // Accepting a message may change item totals, so items are refetched before the list.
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
        Utils.Log.t("Message class ItemInfo");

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

        SaveLoad.instance.SetItem_packet((ItemsInfoPacket)packet);

        // Count is already 0 here, so the refetch has its own 6 attempts and its handler makes the
        // final CallBackFunc call.
        sendAllMyMessage();
    }

    /// <summary>
    /// Sends a text message to the player given by receiveAuthseq; the fields are stored before
    /// sending so retries reuse them.
    /// </summary>
    public void sendPaddle(onCallBackBaseResult func, GameObject loadicon, string message, string receiveAuthseq)
    {
        Count = 0;

        m_strMessage = message;
        m_AuthSeq = receiveAuthseq;

        Connect(func, loadicon);
        sendPaddleMessage();
    }

    private void sendPaddleMessage()
    {
        Count++;
        // Receiver id comes first and text second, the reverse of the order in sendPaddle's
        // parameters.
        RalrevikPacket.Instance.sendItemPaddle(new RalrevikPacket.onGameRalrevikResultPacket(PaddleMessage), m_AuthSeq, m_strMessage);
    }

    private void PaddleMessage(Aunp.Base.BasePacket packet)
    {
        int error = 0;
        Utils.Log.t("Message class PaddleMessage");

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
                    sendPaddleMessage();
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
                sendPaddleMessage();
            }
            return;
        }

        Count = 0;
        CallBackFunc(error);
    }   
}
