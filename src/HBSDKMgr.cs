/*
 * Connects the game to three Android Java classes. One handles the device ID, restart and
 * real-name calls; one handles user registration, login and binding; one handles the stage
 * strategy with its withdrawal stages and missions. Init creates all three and loads or makes the
 * user ID. Every native call checks its class for null, so while a class is missing the calls do
 * nothing and the getters return empty strings. Flows that expect a reply store success and fail
 * callbacks, which the matching public methods such as LoginSuccess or RegisterFail invoke. Stage
 * data comes as JSON, and ReadJson copies it field by field onto StageItem objects through
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lorveza;

public class HBSDKMgr : Singleton<HBSDKMgr>
{
    #region RichOX
    const string jcRichOX_Key = "com.lorveza.modoorichox.RichOXActivity";
    /// <summary>
    /// Static, so the classes created by Init are shared by every instance.
    /// </summary>
    static AndroidJavaClass jcRichOX;
    public void RestartGame()
    {
        jcRichOX?.CallStatic("restartApplication", 1);
    }
    public string GetDeviceID()
    {
        string id = "";
        if (jcRichOX != null)
        {
            id = jcRichOX.CallStatic<String>("GetDeviceId");
        }
        return id;
    }

    //RN用户ID
    string RN_USERID_KEY = "RNUserID";
    /// <summary>
    /// Loaded in Init. The setter also saves the value under RN_USERID_KEY.
    /// </summary>
    private string m_userID;
    public string UserID
    {
        get
        {
            return m_userID;
        }

        set
        {
            m_userID = value;
            LocalSave.SetString(RN_USERID_KEY, value);
        }
    }

    /// <summary>
    /// Joins the text of 32 draws from ToolMgr.RangeWithMax(0, 9). Init uses the result after a
    /// timestamp when no device ID is available.
    /// </summary>
    string GetRandomCode()
    {
        string code = "";
        int randNum = 32;
        for (int i = 0; i < randNum; i++)
        {
            code += ToolMgr.RangeWithMax(0, 9);
        }
        return code;
    }

    public void OpenRealName()
    {
        jcRichOX?.CallStatic("openRealName");
    }

    public void LoginRealName()
    {
        Debug.Log("【RealName】UserID:" + UserID);
        jcRichOX?.CallStatic("loginRealName", this.UserID);
    }
    #endregion

    #region UserActivity
    const string jcUser_Key = "com.lorveza.modoorichox.UserActivity";
    static AndroidJavaClass jcUser;

    //登出
    public void Logout()
    {
        jcUser?.CallStatic("Logout");
    }

    //游客注册
    public void RegisterVisitor()
    {
        jcUser?.CallStatic("RegisterVisitor", UserID);
    }

    /// <summary>
    /// One pending pair per flow. A second RegisterWechat before a reply replaces the first pair.
    /// </summary>
    Action registerSuccess;
    Action registerFail;

    //微信用户注册
    public void RegisterWechat(string wxCode, Action success = null, Action fail = null)
    {
        this.registerSuccess = success;
        this.registerFail = fail;
        jcUser?.CallStatic("RegisterWechat", wxCode, UserID);
    }

    /// <summary>
    /// Invokes whatever RegisterWechat stored last. Nothing is cleared, so calling it twice runs
    /// the callback twice; the login and bind pairs below work the same way.
    /// </summary>
    public void RegisterSuccess()
    {
        if (registerSuccess != null)
        {
            registerSuccess();
        }
    }

    public void RegisterFail()
    {
        if (registerFail != null)
        {
            registerFail();
        }
    }

    Action loginSuccess;
    Action loginFail;

    /// <summary>
    /// 微信登录
    /// </summary>
    public void LoginWeChat(Action success = null, Action fail = null)
    {
        this.loginSuccess = success;
        this.loginFail = fail;
        jcUser?.CallStatic("LoginWeChat");
    }

    public void LoginSuccess()
    {
        if (loginSuccess != null)
        {
            loginSuccess();
        }
    }

    public void LoginFail()
    {
        if (loginFail != null)
        {
            loginFail();
        }
    }

    Action bindSuccess;
    Action bindFail;

    /// <summary>
    /// 绑定微信
    /// </summary>
    public void BindWeChat(Action success = null, Action fail = null)
    {
        this.bindSuccess = success;
        this.bindFail = fail;
        jcUser?.CallStatic("BindWeChat");
    }

    public void BindSuccess()
    {
        if (bindSuccess != null)
        {
            bindSuccess();
        }
    }

    public void BindFail()
    {
        if (bindFail != null)
        {
            bindFail();
        }
    }

    public string GetUserAvatar()
    {
        if (jcUser != null)
        {
            return jcUser.CallStatic<string>("GetUserAvatar");
        }
        return "";
    }

    public string GetUserName()
    {
        if (jcUser != null)
        {
            return jcUser.CallStatic<string>("GetUserName");
        }
        return "";
    }
    #endregion

    #region StageStrategy
    const string jcStageStrategy_Key = "com.lorveza.modoorichox.RichOXStageStrategy";
    static AndroidJavaClass jcStageStrategy;

    public void InitStageStrategy()
    {
        jcStageStrategy?.CallStatic("Init");
    }

    public void CleanData()
    {
        jcStageStrategy?.CallStatic("clearStageData");
    }

    //通知FPC赚取红包不刷新UI，需要主动调用Sync更新UIsendBroadcast
    public void Sync()
    {
        jcStageStrategy?.CallStatic("Sync");
    }

    /// <summary>
    /// 获取任务阶段列表
    /// </summary>
    public List<StageItem> GetStageItemList(string listJson)
    {
        List<StageItem> dataList = new List<StageItem>();
        // Expects a JSON array. Empty input deserializes to null and gives an empty list, so with
        // no native class and no json, RefreshStageItemList finds no stage.
        JArray jsonList = (JArray)JsonConvert.DeserializeObject(listJson);
        if (jsonList == null)
        {
            return dataList;
        }
        foreach (JToken jtoken in jsonList)
        {
            StageItem itemData = new StageItem();
            // Each array element is turned back into JSON text for ReadJson. One StageItem is
            // added per element, even when no keys match its fields.
            string strStageItem = jtoken.ToString();
            ReadJson(itemData, strStageItem);
            dataList.Add(itemData);
        }
        return dataList;
    }

    public string GetStageItemListJson()
    {
        string listJson = "";
        if (jcStageStrategy != null)
        {
            listJson = jcStageStrategy.CallStatic<string>("GetListJson");
        }
        return listJson;
    }

    /// <summary>
    /// 任务完成回调
    /// </summary>
    /// <param name="itemID"></param>
    /// <param name="missionID"></param>
    public void DoMission(string itemID, string missionID)
    {
        jcStageStrategy?.CallStatic("DoMission", itemID, missionID);
    }

    /// <summary>
    /// 提现
    /// </summary>
    public void Withdraw(string itemID, int grade)
    {
        // Visitors are stopped here with a tip, before any native call is made.
        if (SingletonMonoBehavior<HBMgr>.Instance.IsVisitor)
        {
            BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip("请先绑定微信");
            return;
        }

        jcStageStrategy?.CallStatic("Withdraw", itemID, grade);
    }

    public void ReadJson(object obj, string jsonStr)
    {
        if (string.IsNullOrEmpty(jsonStr))
        {
            return;
        }
        Debug.Log("【ReadJson】:" + jsonStr);
        // Each top-level property's name (kv.Path) selects a field, and the text of its value is
        // passed to SetData. Example: a property Percent with value 42.5 calls SetData with
        // Percent and 42.5 as text.
        var jsonObject = (JObject)JsonConvert.DeserializeObject(jsonStr);
        if (jsonObject != null)
        {
            foreach (JToken kv in jsonObject.Children())
            {
                SetData(obj, kv.Path, kv.First.ToString());
            }
        }
    }

    void SetData(object obj, string key, string value)
    {
        // GetField finds only public fields with this exact, case-sensitive name, so JSON keys
        // must match StageItem field names; properties are never set.
        FieldInfo field = obj.GetType().GetField(key);

        if (field == null)
        {
            Debug.LogWarning("Can't find key: " + key);
            return;
        }

        Type ft = field.FieldType;
        if (ft == typeof(float))
        {
            float temp;
            // A value that fails to parse leaves the field unchanged and logs nothing. Only types
            // outside the four handled here reach the error log.
            if (float.TryParse(value, out temp))
            {
                field.SetValue(obj, temp);
                return;
            }
        }
        else if (ft == typeof(bool))
        {
            bool temp;
            if (bool.TryParse(value, out temp))
            {
                field.SetValue(obj, temp);
                return;
            }
        }
        else if (ft == typeof(int))
        {
            int temp;
            if (int.TryParse(value, out temp))
            {
                field.SetValue(obj, temp);
                return;
            }
        }
        else if (ft == typeof(string))
        {
            // Strings take the token text as is, so a nested object or array arrives as its JSON
            // text.
            field.SetValue(obj, value);
            return;
        }
        else
        {
            Debug.LogErrorFormat("Cover fail key:{0}, type:{1}, value:{2}", key, ft, value);
        }
    }
    #endregion


    public void Init()
	{
        jcRichOX = new AndroidJavaClass(jcRichOX_Key);
        jcUser = new AndroidJavaClass(jcUser_Key);
        jcStageStrategy = new AndroidJavaClass(jcStageStrategy_Key);
        m_userID = LocalSave.GetString(RN_USERID_KEY, "");
        if (string.IsNullOrEmpty(m_userID))
        {
            string deviceID = GetDeviceID();
            Debug.Log("【DeviceID】:" + deviceID);
            // A saved ID is kept. Otherwise the device ID is used, or, when that is empty, a
            // timestamp followed by the random code. Assigning through UserID saves it, so later
            // launches reuse it.
            UserID = string.IsNullOrEmpty(deviceID) ? (TimeMgr.GetTimeStamp(true).ToString() + GetRandomCode()) : deviceID;
        }
        InitMsg();
	}

	public void Clear()
	{
		ClearMsg();
	}

	private void InitMsg()
	{ }

	private void ClearMsg()
	{}
}
