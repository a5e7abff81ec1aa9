/*
 * Fills the game-over screen each time it is enabled: the money texts, which of the invite and
 * rewarded-video buttons appear, and whether a timed continue panel or the normal background
 * panels show. These choices depend on GameResourcesManager.CountGameOver, login state from
 * VkController and ad readiness from FyberIntegration. On the normal path it also asks Fyber to
 * load ads and shows an interstitial once enough game overs have been counted. While enabled it
 * follows total-money changes, and a completed rewarded video adds 500 money.
 */
using DG.Tweening;
using net.priririx.ads;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace net.priririx.zigzag.GUI
{
    public class GUIGameOverManager : MonoBehaviour
    {
        const string LAST_SHOW_INVITE_BUTTON = "LAST_SHOW_INVITE_BUTTON";

        [SerializeField]
        Text scoreText;
        [SerializeField]
        Text bestScoreText;
        [SerializeField]
        Text totalMoneyText;

        [SerializeField]
        RectTransform bgTopRect;
        [SerializeField]
        RectTransform bgCenterRect;
        [SerializeField]
        RectTransform continueRect;

        [SerializeField]
        Button restartButton;
        [SerializeField]
        Button shareButton;
        [SerializeField]
        Button showRewardedButton;
        [SerializeField]
        Button inviteFriendsButton;

        [SerializeField]
        Image continueRadiusImage;
        /// <summary>
        /// Handle to the running countdown tween, so a new enable can stop the previous one before
        /// starting again.
        /// </summary>
        Tweener continueRadiusImageTweener;

        /// <summary>
        /// Minimum value of CountForShowInterstitial before an interstitial is shown; the counter
        /// is reset to 0 when one is shown.
        /// </summary>
        const int INTERSTITIAL_DELAY = 5;

        void Start()
        {
            
        }

        void OnEnable()
        {
            scoreText.text = "$" + GameResourcesManager.Instance.Score.ToString();
            bestScoreText.text = "$" + GameResourcesManager.Instance.BestScore.ToString();
            totalMoneyText.text = "$" + GameResourcesManager.Instance.TotalMoney.ToString();

            // Logged-in players get the invite button on odd game-over counts, e.g. 3 or 5. On
            // even counts, and for logged-out players, the rewarded button follows whether a
            // rewarded video is loaded. On odd counts the rewarded button keeps whatever state it
            // already had.
            if (VkController.Instance.IsLogged)
            {
                if (GameResourcesManager.Instance.CountGameOver % 2 != 0)
                {
                    inviteFriendsButton.gameObject.SetActive(true);
                }
                else
                {
                    inviteFriendsButton.gameObject.SetActive(false);
                    if (FyberIntegration.Instance != null)
                    {
                        showRewardedButton.gameObject.SetActive(FyberIntegration.Instance.IsLoadedRewardedVideoAd);
                    }
                }
            }
            else
            {
                inviteFriendsButton.gameObject.SetActive(false);
                if (FyberIntegration.Instance != null)
                {
                    showRewardedButton.gameObject.SetActive(FyberIntegration.Instance.IsLoadedRewardedVideoAd);
                }
            }

            // Every third game over (count 3, 6, 9 and so on) with a loaded rewarded video swaps
            // the backgrounds for the continue panel; count 6 shows it, count 4 does not.
            if (GameResourcesManager.Instance.CountGameOver % 3 == 0 && FyberIntegration.Instance != null && FyberIntegration.Instance.IsLoadedRewardedVideoAd)
            {
                bgTopRect.gameObject.SetActive(false);
                bgCenterRect.gameObject.SetActive(false);
                continueRect.gameObject.SetActive(true);
                // Killing the old tween keeps its completion callback from restoring the
                // backgrounds partway through the new countdown.
                if (continueRadiusImageTweener != null)
                {
                    continueRadiusImageTweener.Kill();
                }
                continueRadiusImage.fillAmount = 1.0f;
                // The ring drains from full to empty at a steady rate over 1.5 seconds, then the
                // continue panel is replaced by the normal backgrounds.
                continueRadiusImageTweener = continueRadiusImage.DOFillAmount(0.0f, 1.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    bgTopRect.gameObject.SetActive(true);
                    bgCenterRect.gameObject.SetActive(true);
                    continueRect.gameObject.SetActive(false);
                });
            }
            else
            {
                bgTopRect.gameObject.SetActive(true);
                bgCenterRect.gameObject.SetActive(true);
                continueRect.gameObject.SetActive(false);

                // Interstitials are requested or shown only when IsNoAds is false, and the load
                // request is sent only if none is loaded yet.
                if(!GameResourcesManager.Instance.IsNoAds && FyberIntegration.Instance != null && !FyberIntegration.Instance.IsLoadedInterstitial)
                {
                    Debug.Log("Request load intersititial");
                    FyberIntegration.Instance.RequestInterstitial();
                }
                if (GameResourcesManager.Instance.CountForShowInterstitial >= INTERSTITIAL_DELAY && !GameResourcesManager.Instance.IsNoAds && FyberIntegration.Instance != null)
                {
                    FyberIntegration.Instance.ShowInterstitial();
                    GameResourcesManager.Instance.CountForShowInterstitial = 0;
                    Debug.Log("Show interstitial");
                }
                if (FyberIntegration.Instance != null && !FyberIntegration.Instance.IsLoadedRewardedVideoAd)
                {
                    Debug.Log("RequestRewardedVideo");
                    FyberIntegration.Instance.RequestRewardedVideo();
                }
            }
            // Subscribed on every enable and removed in OnDisable, so the money text stays current
            // while the screen is visible.
            GameResourcesManager.Instance.OnChangeTotalMoney += GameResourcesManager_OnChangeTotalMoney;
            
        }
        void OnDisable()
        {
            if (!GameResourcesManager.IsNull)
            {
                GameResourcesManager.Instance.OnChangeTotalMoney -= GameResourcesManager_OnChangeTotalMoney;
            }
        }
        /// <summary>
        /// Waits the given number of seconds, shows an interstitial, then asks for the next one to
        /// load.
        /// </summary>
        IEnumerator ShowInterstitialWithDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            FyberIntegration.Instance.ShowInterstitial();
            FyberIntegration.Instance.RequestInterstitial();
        }
        double GetCurrentUnixTimestamp()
        {
            return (DateTime.UtcNow - new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
        public void ClickShowRewardedVideo()
        {
            Debug.Log("Click Rewared Video 1");
            if (FyberIntegration.Instance.IsLoadedRewardedVideoAd)
            {
                Debug.Log("Click Rewared Video 2");
                // The callback adds 500 only when the video reports completion and requests a new
                // rewarded video either way; the button is hidden straight after the show call so
                // it cannot be pressed again.
                FyberIntegration.Instance.ShowRewardedVideoAd((isCompleted) =>
                {
                    if (isCompleted)
                    {
                        GameResourcesManager.Instance.TotalMoney += 500;
                    }
                    FyberIntegration.Instance.RequestRewardedVideo();
                });
                showRewardedButton.gameObject.SetActive(false);
            }
        }

        public void ClickInviteFriends()
        {
            GameResourcesManager.Instance.ChangeGameProcess(GameProcess.VkInviteFriendsForRewarded);
        }

        void GameResourcesManager_OnChangeTotalMoney(int value)
        {
            totalMoneyText.text = "$" + GameResourcesManager.Instance.TotalMoney.ToString();
        }
    }
}
