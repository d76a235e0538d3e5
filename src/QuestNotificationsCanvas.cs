using UnityEngine;

/// <summary>
/// The quest marks over a townsperson (NPC.qnc). All of them hide while a talk runs and come back
/// when it ends, through EventManager's Hide/ShowQuestNotifications.
/// </summary>
public class QuestNotificationsCanvas : MonoBehaviour
{
    public CanvasGroup cg;

    private void OnEnable()
    {
        EventManager.OnHideQuestNotifications += OnHideQuestNotifications;
        EventManager.OnShowQuestNotifications += OnShowQuestNotifications;
    }

    private void OnDisable()
    {
        EventManager.OnHideQuestNotifications -= OnHideQuestNotifications;
        EventManager.OnShowQuestNotifications -= OnShowQuestNotifications;
    }

    private void OnHideQuestNotifications()
    {
        SetCGAlpha(0f);
    }

    private void OnShowQuestNotifications()
    {
        SetCGAlpha(1f);
    }

    public void SetCGAlpha(float alpha)
    {
        cg.alpha = alpha;
    }
}
