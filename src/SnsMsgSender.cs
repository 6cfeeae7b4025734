/*
 * Sends social link messages one at a time through a static FIFO queue. Each public method builds
 * metadata and enqueues it, and SendNext sends the head only when nothing is in flight.
 * OnSnsCallback then dequeues that head, reports to its caller and moves on. A send counts as
 * stale after three seconds of real time, but this is checked only when SendNext runs again. A
 * numbered send id makes any late reply from a timed-out send be ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class SnsMsgSender
{
    public delegate void Callback(bool isSuccess, string pId);			// true: sns 메세지를 보냈음, false: sns 메시지를 보지 못함

    public enum Type
    {
        None = 0,
        INVITE,
        OVERTAKE_STAGE,
        OVERTAKE_SCORE,
        SEND_HEART,
        REQUEST_HEART,
    }

    /// <summary>
    /// Suffixes for template names; ToString gives the lowercase enum name.
    /// </summary>
    public enum LanguageType
    {
        en,
        ja,
        zh,
        th
    }

    public class MsgSendData
    {
        public Callback callback = null;
        public Type msgType = Type.None;
        public string providerKeys = null;
        public Dictionary<string, string> metaInfo = null;
    }

    private const string TEMPLATE_Language = "{Language}";
    private const string META_INFO_SENDER_NAME = "sendername";
    private const string META_INFO_RECEIVER_NAME = "receivername";
    private const string META_INFO_SCORE = "score";
    private const string META_INFO_STAGE = "stage";
    private const string META_INFO_TITLE = "title";

    /// <summary>
    /// Templates per Type. None has no entry, and every public sender passes a type that is present
    /// here.
    /// </summary>
    private static readonly Dictionary<Type, string> msg_template = new Dictionary<Type, string>()
    {
        {
            Type.INVITE, "M_Invite_{Language}"
        },
        {
           Type.OVERTAKE_STAGE, "M_StagePassBoast_{Language}"
        },
        {
            Type.OVERTAKE_SCORE, "M_ScorePassBoast_{Language}"
        },
        {
            Type.SEND_HEART, "M_SendHeart_{Language}"
        },
        {
            Type.REQUEST_HEART, "M_RequestHeart_{Language}"
        }
    };

    /// <summary>
    /// The head item is the message in flight; it stays queued until its reply or timeout.
    /// </summary>
    private static Queue<MsgSendData> s_sendQueue = new Queue<MsgSendData>();
    /// <summary>
    /// True from a send until its reply or timeout, and it blocks new sends.
    /// </summary>
    private static bool isWaiting = false;
    private static float _prvTryTime = 0;
    /// <summary>
    /// Bumped on each send and each timeout; a reply acts only while its captured id still matches.
    /// </summary>
    private static int s_sendId = 0;

    /// <summary>
    /// Built lazily from config on the first CheckWhiteList call.
    /// </summary>
    private static List<string> sendWhiteList = null;

    #region Public Static Methods
    /// <summary>
    /// TouchMonchy 친구 초대
    /// </summary>
    /// <param name="providerKeys"></param>
    public static void Invite(Callback callback, string providerKeys)
    {
        SendLinkMessage(callback, Type.INVITE, providerKeys, new Dictionary<string, string>
            { { META_INFO_TITLE, GetTitle() } });
    }

    /// <summary>
    /// 하트 보내기
    /// </summary>
    /// <param name="providerKeys"></param>
    public static void SendHeart(Callback callback, string providerKeys)
    {
        SendLinkMessage(callback, Type.SEND_HEART, providerKeys, new Dictionary<string, string>
            { { META_INFO_TITLE, GetTitle() },{ META_INFO_SENDER_NAME, GameUserData.it.MyName() } });
    }

    /// <summary>
    /// 하트 요청
    /// </summary>
    /// <param name="providerKeys"></param>
    public static void RequestHeart(Callback callback, string providerKeys)
    {
        SendLinkMessage(callback, Type.REQUEST_HEART, providerKeys, new Dictionary<string, string>
            { { META_INFO_TITLE, GetTitle() },{ META_INFO_SENDER_NAME, GameUserData.it.MyName() } });
    }

    /// <summary>
    /// 스테이지 추월 알림
    /// </summary>
    /// <param name="providerKeys"></param>
    public static void OvertakeStage(Callback callback, string providerKeys, string stage, string receiverName)
    {
        SendLinkMessage(callback, Type.OVERTAKE_STAGE, providerKeys, new Dictionary<string, string>
            { { META_INFO_TITLE, GetTitle() } ,{ META_INFO_RECEIVER_NAME, receiverName } });
    }

    /// <summary>
    /// 점수 추월 알림
    /// </summary>
    /// <param name="providerKeys"></param>
    public static void OvertakeScore(Callback callback, string providerKeys, string stage)
    {
        SendLinkMessage(callback, Type.OVERTAKE_SCORE, providerKeys, new Dictionary<string, string>
            { { META_INFO_TITLE, GetTitle() } ,{ META_INFO_STAGE, stage } });
    }
    #endregion

    #region Private Static Methods
    private static void SendLinkMessage(Callback inCallback, Type inMsgType, string providerKeys, Dictionary<string, string> inMetaInfo = null)
    {
        MsgSendData data = new MsgSendData();
        data.callback = inCallback;
        data.msgType = inMsgType;
        data.providerKeys = providerKeys;
        data.metaInfo = inMetaInfo;

        s_sendQueue.Enqueue(data);

        SendNext();
    }

    private static void SendNext()
    {
        // A send older than 3 s is failed as if its reply were false, which dequeues it, reports
        // it and starts the next through the nested SendNext. The check below then returns because
        // that nested call already set isWaiting. Incrementing s_sendId first turns the real
        // reply, should it come, into a no-op.
        if (isWaiting && Time.realtimeSinceStartup - _prvTryTime > 3)
        {
            isWaiting = false;
            s_sendId++;
            if (s_sendQueue.Count > 0)
            {
                OnSnsCallback(false);
            }
        }

        if (isWaiting || s_sendQueue.Count == 0)
        {
            return;
        }

        MsgSendData data = s_sendQueue.Peek();

        isWaiting = true;
        _prvTryTime = Time.realtimeSinceStartup;
        // Example: id 4 is sent and times out, making s_sendId 5, so the late reply compares 4
        // with 5 and is dropped.
        int sendId = ++s_sendId;
        // The template name is resolved at send time, e.g. SEND_HEART for a Japanese user gives
        // "M_SendHeart_ja".
        Sns.Instance.SendLinkMessage(isSuccess => { if (sendId == s_sendId) OnSnsCallback(isSuccess); }, msg_template[data.msgType].Replace(TEMPLATE_Language, GetSendMessageLanguage()), data.providerKeys, string.Empty, string.Empty, data.metaInfo);
    }

    private static string GetSendMessageLanguage()
    {
        // Only three codes get their own template; "zh-Hant" becomes zh, and every other code,
        // other Chinese variants included, falls back to en.
        switch (PopupLanguage.GetUserLanguage())
        {
            case "ja":
                //Japanese
                return LanguageType.ja.ToString();
            case "th":
                //Thai
                return LanguageType.th.ToString();
            case "zh-Hant":
                //Traditional Chinese
                return LanguageType.zh.ToString();
            default:
                return LanguageType.en.ToString();
        }
    }

    private static string GetTitle()
    {
        switch (PopupLanguage.GetUserLanguage())
        {
            case "ja":
                //Japanese
                if (Statics.Instance.systems.ContainsKey("game_title_jp"))
                    return Statics.Instance.systems["game_title_jp"].value;
                else
                    return "タッチモンチー";
            default:
                return "Touch Monchy";
        }
    }

    private static void OnSnsCallback(bool isScucess)
    {
        isWaiting = false;

        // Guards against a reply arriving with nothing queued.
        if (s_sendQueue.Count == 0)
            return;

        MsgSendData dataPrev = s_sendQueue.Dequeue();

        if (dataPrev.callback != null)
        {
            dataPrev.callback.Invoke(isScucess, dataPrev.providerKeys);
        }

        // Chains the next queued message, so one reply drives the whole queue forward.
        SendNext();
    }

    private static bool CheckWhiteList(string pId)
    {
        if (sendWhiteList == null)
        {
            // Split once and cached, so later changes to the config string are not seen.
            sendWhiteList = new List<string>(Config.Instance.white_list.Split(','));
        }
        // Fewer than two entries disables the filter. A single entry "a" lets every id pass, while
        // "a,b" allows only a and b.
        if (sendWhiteList.Count < 2)
        {
            return true;
        }
        return sendWhiteList.Contains(pId);
    }
    #endregion
}
