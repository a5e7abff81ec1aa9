/*
 * Keeps the score label in step with GameResourcesManager by writing it on enable and on each
 * score-change event, and unsubscribes on disable. When the panel opens after a rewarded video, a
 * coroutine shows a 3-2-1 countdown and then a localized "Go".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using net.priririx.Lang;

namespace net.priririx.zigzag.GUI
{
    public class GUIActiveGamePanel : MonoBehaviour
    {
        [SerializeField]
        private Text scoreText;
        [SerializeField]
        private Text timeText;

        private void OnEnable()
        {
            scoreText.text = "$" + GameResourcesManager.Instance.Score.ToString();
            GameResourcesManager.Instance.OnChangeScore += GameResourcesManager_OnChangeScore;
            if (GameResourcesManager.Instance.IsAfterRewardedVideo)
            {
                StartCoroutine(AnimText());
            }
        }

        private void OnDisable()
        {
            // Unsubscribing goes through Instance only when the manager does not report itself
            // null.
            if (!GameResourcesManager.IsNull)
            {
                GameResourcesManager.Instance.OnChangeScore -= GameResourcesManager_OnChangeScore;
            }
        }

        /// <summary>
        /// The event argument is ignored; the label re-reads Score instead.
        /// </summary>
        private void GameResourcesManager_OnChangeScore(int value)
        {
            scoreText.text = "$" + GameResourcesManager.Instance.Score.ToString();
        }

        private IEnumerator AnimText()
        {
            timeText.gameObject.SetActive(true);
            timeText.text = "3";
            // Each step waits one second, so the label stays visible about four seconds before it
            // is hidden.
            yield return new WaitForSeconds(1);
            timeText.text = "2";
            yield return new WaitForSeconds(1);
            timeText.text = "1";
            yield return new WaitForSeconds(1);
            timeText.text = LanguageManager.Instance.GetText("Global", "Go");
            yield return new WaitForSeconds(1);
            timeText.gameObject.SetActive(false);
        }
    }
}
