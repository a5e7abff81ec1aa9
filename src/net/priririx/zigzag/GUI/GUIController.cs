using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Zigzag;
using net.priririx.ads;
using net.priririx.Lang;

namespace net.priririx.zigzag.GUI
{
    public class GUIController : MonoBehaviour
    {
        [Header("UI Panels")]
        [SerializeField]
        private GUILoginController guiLogin;
        [SerializeField]
        private GUIMainMenu guiMenu;
        [SerializeField]
        private GameObject guiPause;
        [SerializeField]
        private GUIGameOverManager guiGameOver;
        [SerializeField]
        private GUIVkPanel guiVkPanel;
        [SerializeField]
        private GUIPopupWindow guiPopupWindow;
        [SerializeField]
        private GUIFriends guiFriends;
        [SerializeField]
        private GameObject guiLoadingPanel;
        [SerializeField]
        private GameObject guiActiveGame;
        [SerializeField]
        private GUIInviteFriendsForRewarded guiInviteFriendsForRewarded;

        public GUIPopupWindow PopupWindow
        {
            get { return guiPopupWindow; }
        }
		
	    #region Unity functions
        private void Awake()
        {
            Application.targetFrameRate = 60;
        }

        private void Start()
        {
            GameResourcesManager.Instance.ChangeGameProcess(GameResourcesManager.Instance.Process);
        }

        private void OnEnable()
        {
            GameResourcesManager.Instance.OnChangeGameProcess += GameResourcesManager_OnChangeGameProcess;
        }

        private void OnDisable()
        {
            if (!GameResourcesManager.IsNull)
            {
                GameResourcesManager.Instance.OnChangeGameProcess -= GameResourcesManager_OnChangeGameProcess;
            }
        }

        private void GameResourcesManager_OnChangeGameProcess(GameProcess process)
        {
            switch (process)
            {
                case GameProcess.Active:
                    guiMenu.gameObject.SetActive(false);
                    guiGameOver.gameObject.SetActive(false);
                    guiLoadingPanel.SetActive(false);
                    guiPause.gameObject.SetActive(false);
                    guiActiveGame.gameObject.SetActive(true);
                    break;
                case GameProcess.Pause:
                    guiPause.gameObject.SetActive(true);
                    break;
                case GameProcess.VkLoginScreen:
                    guiMenu.gameObject.SetActive(false);
                    guiLogin.gameObject.SetActive(true);
                    break;
                case GameProcess.GameOver:
                    guiMenu.gameObject.SetActive(false);
                    guiActiveGame.gameObject.SetActive(false);
                    guiLoadingPanel.SetActive(false);
                    guiVkPanel.gameObject.SetActive(false);
                    guiInviteFriendsForRewarded.gameObject.SetActive(false);
                    guiGameOver.gameObject.SetActive(true);
                    break;
                case GameProcess.Menu:
                    guiMenu.gameObject.SetActive(true);
                    guiLogin.gameObject.SetActive(false);
                    guiPause.gameObject.SetActive(false);
                    guiActiveGame.gameObject.SetActive(false);
                    guiLoadingPanel.SetActive(false);
                    guiVkPanel.gameObject.SetActive(false);
                    guiGameOver.gameObject.SetActive(false);
                    guiInviteFriendsForRewarded.gameObject.SetActive(false);
                    break;
                case GameProcess.Loading:
                    guiLoadingPanel.SetActive(true);
                    break;
                case GameProcess.VkPanel:
                    guiGameOver.gameObject.SetActive(false);
                    guiLoadingPanel.SetActive(false);
                    guiMenu.gameObject.SetActive(false);
                    guiFriends.gameObject.SetActive(false);
                    guiVkPanel.gameObject.SetActive(true);
                    break;
                case GameProcess.VkFriends:
                    guiLoadingPanel.SetActive(false);
                    guiMenu.gameObject.SetActive(false);
                    guiVkPanel.gameObject.SetActive(false);
                    guiFriends.gameObject.SetActive(true);
                    break;
                case GameProcess.VkRateTable:
                    guiLoadingPanel.SetActive(false);
                    guiMenu.gameObject.SetActive(false);
                    guiGameOver.gameObject.SetActive(false);
                    break;
                case GameProcess.Shop:
                    break;
                case GameProcess.VkInviteFriendsForRewarded:
                    guiGameOver.gameObject.SetActive(false);
                    guiInviteFriendsForRewarded.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }
        }
		#endregion
		
		#region Game activity

        public void ClickStartGame()
        {
            GameResourcesManager.Instance.ChangeGameProcess(GameProcess.Active);
            SceneManager.LoadScene("Game");
        }
		
		#endregion
		
        #region Button functions

        // Return to the Game screen
        public void ClickRestart()
        {
            GameResourcesManager.Instance.ChangeGameProcess(GameProcess.Active);
            SceneManager.LoadScene("Game");
        }

        // Return to the Menu screen
        public void ClickMainMenu()
        {
            GameResourcesManager.Instance.ChangeGameProcess(GameProcess.Menu);
            if (!SceneManager.GetActiveScene().name.Equals("StartMenu"))
            {
                SceneManager.LoadScene("StartMenu");
            }
        }

        // Show to the Skin Shop
        public void ClickToShop()
        {
            SceneManager.LoadScene("Shop_PlayerTemplates");
        }

        // Show to the Game Shop
        public void ClickToGameShop()
        {
            SceneManager.LoadScene("Shop_GameTemplates");
        }

        // Buy NoADS pack
        public void ClickBuyNoAds()
        {
            Analytics.CustomEvent("clickNoAds", new Dictionary<string, object>());
            iap.InAppManager.Instance.BuyProductID(iap.InAppManager.pNoAds);
        }

        public void ClickToVkFriends()
        {
            GameResourcesManager.Instance.ChangeGameProcess(GameProcess.VkFriends);
        }

        public void ClickToVkPanel()
        {
            GameResourcesManager.Instance.ChangeGameProcess(GameProcess.VkPanel);
        }

        public void ClickToRateTable()
        {
            GameServicesIntegration.Instance.ShowRating();
        }

        public void ClickToGameOver()
        {
            GameResourcesManager.Instance.ChangeGameProcess(GameProcess.GameOver);
        }

        public void ClickToLoginVk()
        {
            VkController.Instance.Login();
        }

        public void ClickToLogoutVk()
        {
            VkController.Instance.LogOut();
        }
		
        // Continue the game after a completed rewarded video (Button function)
        public void ClickContinueGame()
        {
            ZIRGameController gameController = FindObjectOfType<ZIRGameController>();
            if (gameController != null)
            {
                GameResourcesManager.Instance.ContinueScore = GameResourcesManager.Instance.Score;
                GameResourcesManager.Instance.ContinueGameSpeed = gameController.gameSpeed;
                FyberIntegration.Instance.ShowRewardedVideoAd(isCompleted =>
                {
                    if (isCompleted)
                    {
                        GameResourcesManager.Instance.ChangeGameProcess(GameProcess.Active);
                        GameResourcesManager.Instance.IsAfterRewardedVideo = true;
                        SceneManager.LoadScene("Game");
                    }
                    else
                    {
                        GameResourcesManager.Instance.ChangeGameProcess(GameProcess.GameOver);
                    }
                    FyberIntegration.Instance.RequestRewardedVideo();
                });
            }
        }

        public void ClickRestorePurchases()
        {
#if UNITY_IPHONE
            iap.InAppManager.Instance.RestoreCompletedTransactions();
#endif
        }

        public void ClickShareButton()
        {
            StartCoroutine(ShareScreenshot());
        }

        public void ClickChangeSound()
        {
            GameResourcesManager.Instance.IsSoundEnable = !GameResourcesManager.Instance.IsSoundEnable;
        }

        public IEnumerator ShareScreenshot()
        {
            yield return new WaitForEndOfFrame();
            Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
            screenTexture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
            screenTexture.Apply();

            byte[] dataToSave = screenTexture.EncodeToPNG();
            Destroy(screenTexture);
            string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
            File.WriteAllBytes(destination, dataToSave);

            string shareText = string.Empty;
            if (LanguageManager.Instance.currentLang == Languagelist.RUS)
            {
                shareText = LanguageManager.Instance.Format("GameOverScreen", "ShareMessage", GameResourcesManager.Instance.Score.ToString(), Helpers.PluralForm(GameResourcesManager.Instance.Score,
                                        LanguageManager.Instance.GetText("GameOverScreen", "OnePoint"),
                                        LanguageManager.Instance.GetText("GameOverScreen", "TwoPoint"),
                                        LanguageManager.Instance.GetText("GameOverScreen", "MorePoint")));
            }
            else
            {
                shareText = LanguageManager.Instance.Format("GameOverScreen", "ShareMessage", GameResourcesManager.Instance.Score.ToString());
            }
            shareText += " https://play.google.com/store/apps/details?id=net.priririx.crankyroad";
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            currentActivity.Call("startActivity", intentObject);
        }

        private void ScreenshotSaved()
        {
        }
        #endregion
    }
}
