/*
 * MoiXemVideo opens a choice board only when a video is ready, and returns whether it did. Ok
 * subscribes a one-shot reward handler before showing the ad, and that handler applies the offer's
 * action to the scene's RealPlay. Cancel, or the reward, sets the done flags.
 */
using System;
using MellaTor.NgonNgu;
using UnityEngine;

/// <summary>
/// Offers a rewarded video at the end of a match: it doubles a win or waives a loss. With no video
/// ready it offers nothing.
/// </summary>
public class VideoPromoteManager : MonoBehaviour
{
    public bool isDone;
    public bool isFillingDone;
    public bool IsRewarded;

    public bool ShowEndGamePromoteWin()
    {
        return MoiXemVideo(NgonNguFactory.Instance.Thang + " x2 ?", realPlay => realPlay.NhanDoiXu());
    }

    public bool ShowEndGamePromoteLose()
    {
        return MoiXemVideo(NgonNguFactory.Instance.Thua + " x0 ?", realPlay => realPlay.MienThuaXu());
    }

    bool MoiXemVideo(string text, Action<RealPlay> thuong)
    {
        AdVideoManager video = Singleton<AdVideoManager>.Instance;
        if (!video.IsReady())
        {
            return false;
        }
        // Cleared on each offer, so code polling them reads false until the player cancels or is
        // rewarded.
        isDone = isFillingDone = IsRewarded = false;
        EventHandler nhanThuong = null;
        nhanThuong = (sender, e) =>
        {
            // Unsubscribes itself, so a later ad never repeats this reward.
            video.OnAdRewarded -= nhanThuong;
            IsRewarded = true;
            thuong(FindObjectOfType<RealPlay>());
            isDone = isFillingDone = true;
        };
        NotiBoard.OpenNotiChoosen(text, "Ok", NgonNguFactory.Instance.Cancel, null, NgonNguFactory.Instance.Notification, () =>
        {
            video.OnAdRewarded += nhanThuong;
            video.ShowAd();
        }, () =>
        {
            isDone = isFillingDone = true;
        }, null);
        return true;
    }
}
