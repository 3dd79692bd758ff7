/*
 * Builds every board as a new root object named NotiBoard. Its child Texts are NotiTitle, NotiText
 * and one per labelled button, named Ok, Cancel or Later, and Program finds and prints boards by
 * these names. Boards stack: each open call adds another board, and only a button click removes
 * one.
 */
using System;
using MellaTor.NgonNgu;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens boards with a title, a text and buttons. Each button closes its board and runs its
/// action. FadeText shows a text that goes away by itself.
/// </summary>
public static class NotiBoard
{
    const float ThoiGianFadeText = 2f;

    public static void OpenNoti(string text, string title, Action action = null)
    {
        // "Ok" is a fixed label in every language, while the Cancel label comes from
        // NgonNguFactory.
        OpenNotiChoosen(text, "Ok", null, null, title, action, null, null);
    }

    public static void OpenNoti(string text, Action action)
    {
        OpenNoti(text, NgonNguFactory.Instance.Notification, action);
    }

    public static void OpenNotiChoosen(string text, Action action)
    {
        OpenNotiChoosen(text, "Ok", NgonNguFactory.Instance.Cancel, null, NgonNguFactory.Instance.Notification, action, null, null);
    }

    /// <summary>
    /// A null label leaves its button out.
    /// </summary>
    public static void OpenNotiChoosen(string text, string ok, string cancel, string later, string title, Action okAction, Action cancelAction, Action laterAction)
    {
        // If every label is null, no button is made and the board never closes.
        GameObject board = new GameObject("NotiBoard");
        TaoText(board, "NotiTitle", title);
        TaoText(board, "NotiText", text);
        TaoNut(board, "Ok", ok, okAction);
        TaoNut(board, "Cancel", cancel, cancelAction);
        TaoNut(board, "Later", later, laterAction);
    }

    public static void FadeText(string text)
    {
        GameObject fade = new GameObject("FadeText");
        fade.AddComponent<Text>().text = text;
        // Unity's delayed Destroy removes the object after ThoiGianFadeText, 2 seconds of game
        // time.
        UnityEngine.Object.Destroy(fade, ThoiGianFadeText);
    }

    static void TaoNut(GameObject board, string ten, string nhan, Action action)
    {
        if (nhan == null)
        {
            return;
        }
        GameObject nut = TaoText(board, ten, nhan);
        nut.AddComponent<Button>().onClick.AddListener(() =>
        {
            // Destroy takes effect only after the current frame, so while action runs, the old
            // board still exists beside any board the action opens.
            UnityEngine.Object.Destroy(board);
            if (action != null)
            {
                action();
            }
        });
    }

    static GameObject TaoText(GameObject board, string ten, string text)
    {
        GameObject obj = new GameObject(ten);
        obj.transform.SetParent(board.transform, false);
        obj.AddComponent<Text>().text = text;
        return obj;
    }
}
