/*
 * Builds popups from a prefab loaded from Resources, sets the message and OK callback, and tracks
 * them on a shared static stack. Close destroys the most recently shown popup first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class TestMessageBox : MonoBehaviour
{
    public Button okBtn;      //OK按钮
    public Text messageText;    //消息文本


    public static Stack<GameObject> uistack = new Stack<GameObject>();
    static Transform UIRoot;    //UI根节点

    /// <summary>
    /// 显示弹窗
    /// </summary>
    /// <param name="msg">显示消息</param>
    /// <param name="onOK">点击OK回调</param>
    public static void Show(string msg, UnityAction onOK = null )
    {
        if( UIRoot == null )
        {
            // The root is looked up once and cached for later calls.
            UIRoot = GameObject.Find("UIRoot").transform;   //获取UI根节点
        }

        var go = Instantiate(Resources.Load("UI/Prefabs/TestMessageBox")) as GameObject;
        if (go == null) return;
        go.transform.SetParent(UIRoot, false);    //将弹窗挂在UI根节点之下

        //获取弹窗脚本组件
        TestMessageBox prefabTMB = go.GetComponent<TestMessageBox>();
        prefabTMB.messageText.text = msg;    //赋值

        //注册事件
        prefabTMB.okBtn.onClick.AddListener(onOK);
        // Each Show needs one matching Close to remove its popup.
        uistack.Push(go);
    }

    /// <summary>
    /// 当前界面出栈 并销毁对象
    /// </summary>
    public static void Close()
    {
        // Calling Close with no popups open does nothing.
        if ( uistack.Count > 0)
            Destroy(uistack.Pop());    //出栈弹窗 并移除出游戏内存
    }
}
