/*
 * Pause freezes scaled time by setting timeScale to zero and shows the pause panel.
 */
using UnityEngine;

public class GamePause : MonoBehaviour
{
    [SerializeField] private RectTransform pausePanel;

    public void Pause()
    {
        Time.timeScale = 0;
        pausePanel.gameObject.SetActive(true);
    }
}
