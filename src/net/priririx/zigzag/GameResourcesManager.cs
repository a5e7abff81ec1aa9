/*
 * Holds the game's persistent state in one Unity component that survives scene loads: best score,
 * money, sound and no-ads flags, game-over count, and which player and game templates are bought
 * and selected. Init reads these from PlayerPrefs, and quitting the application writes them back.
 * Each property setter raises a matching event so listeners can react. ChangeGameProcess moves
 * between screens, starts or stops the background audio and keeps a back stack that
 * BackProcessFromStack unwinds, while Loading keeps its own return point. Other code reaches it
 * through the static Instance, which finds or creates the object.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;
using net.priririx.ads;

namespace net.priririx.zigzag{
	public class GameResourcesManager : MonoBehaviour {

		public delegate void _ChangeBoolDelegate(bool value);
		public delegate void _ChangeIntDelegate(int value);
		public delegate void _ChangeGameProcess(GameProcess process);

		/// <summary>
		/// PlayerPrefs key names; SaveToPlayerPrefs and LoadFromPlayerPrefs use all of them except
		/// GAME_SCORE and GAME_SPEED.
		/// </summary>
		public const string BEST_SCORE = "BEST_SCORE";
		public const string NO_ADS = "NO_ADS";
		public const string SOUND_ON = "SOUND_ON";
		public const string TOTAL_MONEY = "TOTAL_MONEY";
		public const string COUNT_GAME_OVER = "COUNT_GAME_OVER";
		public const string BUY_PLAYER_TEMPLATES = "BUY_PLAYER_TEMPLATES";
		public const string BUY_GAME_TEMPLATES = "BUY_GAME_TEMPLATES";
		public const string CURRENT_PLAYER_TEMPLATE_ID = "CURRENT_PLAYER_TEMPLATE_ID";
		public const string CURRENT_GAME_TEMPLATE_ID = "CURRENT_GAME_TEMPLATE_ID";
		public const string GAME_SCORE = "GAME_SCORE";
		public const string GAME_SPEED = "GAME_SPEED";
		
		/// <summary>
		/// Each event is raised by its setter or buy method after the backing value has changed,
		/// and it is passed the new value or the template id.
		/// </summary>
		public event _ChangeIntDelegate OnChangeBestScore;
		public event _ChangeBoolDelegate OnNoAdsChangeState;
		public event _ChangeGameProcess OnChangeGameProcess;
		public event _ChangeBoolDelegate OnChangeSoundState;
		public event _ChangeIntDelegate OnChangeScore;
		public event _ChangeIntDelegate OnChangeTotalMoney;
		public event _ChangeIntDelegate OnBuyPlayerTemplate;
		public event _ChangeIntDelegate OnChangeCurrentPlayerTemplate;
		public event _ChangeIntDelegate OnChangeCurrentGameTemplate;
		public event _ChangeIntDelegate OnBuyGameTemplate;
		public event _ChangeIntDelegate OnChangeGameOverCount;
		
		private GameProcess gameProcess = GameProcess.Menu;
		public GameProcess Process{
			get{
				return gameProcess;
			}
		}
		private int bestScore;
		public int BestScore{
			get{
				return bestScore;
			}
			set{
				// The setter only ever raises the best score, so assigning a lower or equal value
				// is ignored and raises no event; with 120 stored, setting 90 leaves 120.
				if(this.bestScore < value){
					this.bestScore = value;
					if(OnChangeBestScore != null){
						OnChangeBestScore(this.bestScore);
					}
				}
			}
		}
		private int score;
		public int Score{
			get{
				return score;
			}
			set{
				score = value;
				if(OnChangeScore != null){
					OnChangeScore(score);
				}
			}
		}
		private int totalMoney;
		public int TotalMoney{
			get{
				return totalMoney;
			}
			set{
				totalMoney = value;
				if(OnChangeTotalMoney != null){
					OnChangeTotalMoney(totalMoney);
				}
			}
		}
		
		private bool isNoAds;
		public bool IsNoAds{
			get{
				return isNoAds;
			}
			set{
				isNoAds = value;
				// Turning no-ads on hides the bottom banner when FyberIntegration.Instance exists;
				// turning it off does not show the banner again.
				if(isNoAds)
				{
					if(FyberIntegration.Instance != null)
					{
						FyberIntegration.Instance.HideBottomBanner();
					}
				}
				if(OnNoAdsChangeState != null){
					OnNoAdsChangeState(this.isNoAds);
				}
			}
		}
		private bool isSoundEnable;
		public bool IsSoundEnable{
			get{
				return isSoundEnable;
			}
			set{
				isSoundEnable = value;
				if(_backgroundAudio != null){
					// Sound state is applied by muting the background AudioSource rather than
					// stopping it, so playback position is kept.
					_backgroundAudio.mute = !isSoundEnable;
				}	
				if(OnChangeSoundState != null){
					OnChangeSoundState(isSoundEnable);
				}
			}
		}
		
		/// <summary>
		/// Back-navigation history that ChangeGameProcess pushes to for most screens and that Menu
		/// resets; BackProcessFromStack reads it.
		/// </summary>
		private Stack<GameProcess> processStack;
		
		private int currentPlayerTemplateId;
		
		private int currentGameTemplateId;
		
		private int countGameOver;
		public int CountGameOver{
			get{
				return countGameOver;
			}
			set{
				countGameOver = value;
				if(OnChangeGameOverCount != null){
					OnChangeGameOverCount(countGameOver);	
				}
			}
		}		
		
		
		/*
		
		Set templates
		
		*/
		
		public PlayerTemplate[] PlayerTemplates;

		public int CurrentPlayerTemplateId{
			get{
				return currentPlayerTemplateId;
			}
			set{
				currentPlayerTemplateId = value;
				if(OnChangeCurrentPlayerTemplate != null){
					OnChangeCurrentPlayerTemplate(currentPlayerTemplateId);
				}
			}
		}

		public PlayerTemplate CurrentPlayerTemplate{
			get{
				// Indexes the array directly, and the id setter does no range check, so an id
				// loaded from prefs that is out of range throws here.
				return PlayerTemplates[CurrentPlayerTemplateId];
			}
		}
		
		
		public GameTemplate[] GameTemplates;
		
		public int CurrentGameTemplateId{
			get{
				return currentGameTemplateId;
			}
			set{
				currentGameTemplateId = value;
				if(OnChangeCurrentGameTemplate != null){
					OnChangeCurrentGameTemplate(currentGameTemplateId);
				}
			}
		}
	
		public GameTemplate CurrentGameTemplate{
			get{
				return GameTemplates[CurrentGameTemplateId];
			}
		}
		
		/*
		
		End set templates
		
		*/
		

		private static GameResourcesManager instance;
		
		void Awake(){
			instance = this;
			// The manager persists across scene loads, and Init runs here, so state is loaded
			// before any Start method can read it.
			DontDestroyOnLoad(this.gameObject);
			Init();
		}
		
		void Start () {
		
		}
		
		private void Init(){
			processStack = new Stack<GameProcess>();
			
			// Read before the sound state is loaded and before ChangeGameProcess, which both use it.
			_backgroundAudio = GetComponent<AudioSource>();
			
			// Loading goes through the public setters, so listeners already subscribed receive the
			// loaded values as events.
			LoadFromPlayerPrefs();
			
			// Russian system language opens on VkLoginScreen, which pushes nothing, so the back
			// stack stays empty until Menu is entered.
			switch(Application.systemLanguage)
			{
				case SystemLanguage.Russian:
				{
					ChangeGameProcess(GameProcess.VkLoginScreen);
					break;
				}
				default:
				{
					ChangeGameProcess(GameProcess.Menu);
					break;
				}
			}
		}
		
		void OnApplicationQuit(){
			// Progress is only written on quit or on an explicit SaveToPlayerPrefs call; changes
			// since the last save are lost if the process ends another way.
			SaveToPlayerPrefs();
		}

        public float ContinueGameSpeed = 1f;
		
		[SerializeField]
		private AudioSource _backgroundAudio;
		
		/*
		
		Save in player prefs
		
		*/
		public void SaveToPlayerPrefs(){
			PlayerPrefs.SetInt(BEST_SCORE, this.bestScore);
			// Booleans are stored as 1 or 0, and purchases are stored as comma-separated index
			// lists such as "0,2".
			PlayerPrefs.SetInt(NO_ADS, IsNoAds ? 1 : 0);
			PlayerPrefs.SetInt(SOUND_ON, IsSoundEnable ? 1 : 0);
			PlayerPrefs.SetInt(TOTAL_MONEY, TotalMoney);			
			PlayerPrefs.SetString(BUY_PLAYER_TEMPLATES, GetBuyPlayerTemplates());
			PlayerPrefs.SetString(BUY_GAME_TEMPLATES, GetBuyGameTemplates());
			PlayerPrefs.SetInt (CURRENT_PLAYER_TEMPLATE_ID, CurrentPlayerTemplateId);
			PlayerPrefs.SetInt (CURRENT_GAME_TEMPLATE_ID, CurrentGameTemplateId);
			PlayerPrefs.SetInt(COUNT_GAME_OVER,CountGameOver);
			
			// Flushes the PlayerPrefs values to disk immediately instead of waiting for Unity to
			// do it.
			PlayerPrefs.Save();
		}

		public int ContinueScore = 0;

		public bool IsAfterRewardedVideo;

		public int CountForShowInterstitial;
		
		/*
		
		Load from player prefs
		
		*/
		public void LoadFromPlayerPrefs(){
			this.BestScore = PlayerPrefs.GetInt(BEST_SCORE, 0);
			IsNoAds = PlayerPrefs.GetInt(NO_ADS, 0) == 1;
			// Sound defaults to on (1) when no value has been saved.
			IsSoundEnable = PlayerPrefs.GetInt(SOUND_ON, 1) == 1;
			TotalMoney = PlayerPrefs.GetInt(TOTAL_MONEY, 0);
			CurrentPlayerTemplateId = PlayerPrefs.GetInt(CURRENT_PLAYER_TEMPLATE_ID, 0);
			CurrentGameTemplateId = PlayerPrefs.GetInt(CURRENT_GAME_TEMPLATE_ID, 0);
			CountGameOver = PlayerPrefs.GetInt(COUNT_GAME_OVER, 0);
			/*
			
			Player and game templates
			
			*/
			
			string playerTemplates = PlayerPrefs.GetString(BUY_PLAYER_TEMPLATES, "0");
			// Only marks the listed templates as bought and never clears a flag, so purchases
			// already set on the template arrays are kept.
			SaveBuyPlayerTemplates(playerTemplates);
			string gameTemplates = PlayerPrefs.GetString(BUY_GAME_TEMPLATES, "0");
			SaveBuyGameTemplates(gameTemplates);
			
			/*
			
			End player and game templates
			
			*/
		}
		/*
		
		Change game state
		
		*/
		public void ChangeGameProcess(GameProcess process){
			switch(process){
				// VkLoginScreen pushes nothing, so a back press from it has no earlier entry to
				// return to.
				case GameProcess.VkLoginScreen:
					if(!_backgroundAudio.isPlaying)
					{
						_backgroundAudio.Play();
					}
					break;
					
				case GameProcess.Menu:
					// Entering Menu drops all earlier history, so the stack is always [Menu] here
					// and back navigation cannot go past the menu.
					processStack.Clear();
					processStack.Push(process);
					if(!_backgroundAudio.isPlaying)
					{
						_backgroundAudio.Play();
					}
					break;
					
				case GameProcess.Active:
					_backgroundAudio.Stop();
					break;
					
				case GameProcess.Loading:
					// Repeated Loading calls keep the first recorded process: Menu then Loading
					// then Loading still returns to Menu through BackProcessLoader.
					if(this.gameProcess != GameProcess.Loading){
						this.prevLoadingGameProcess = gameProcess;
					}
					break;
					
				case GameProcess.GameOver:
					processStack.Push(process);
					break;
					
				case GameProcess.VkPanel:
					// Pushes VkPanel only onto a non-empty stack whose top is not already VkPanel,
					// which prevents a duplicate entry when it is reopened.
					if(processStack.Count > 0 && processStack.Peek() != GameProcess.VkPanel){
						processStack.Push(process);
					}
					break;
				
				case GameProcess.VkRateTable:
					processStack.Push(process);
					break;
					
				case GameProcess.VkFriends:
					processStack.Push(process);
					break;
				
				case GameProcess.Settings:
					processStack.Push(process);
					break;

			}
			// Process values without a case, and every case above, still update the current
			// process and raise OnChangeGameProcess.
			this.gameProcess = process;
			if(OnChangeGameProcess != null){
				OnChangeGameProcess(this.gameProcess);
			}
		}
		
		/// <summary>
		/// Sets the process and pushes it without audio changes or the OnChangeGameProcess event,
		/// so listeners are not told about the switch.
		/// </summary>
		public void ImmediateChangeProcess(GameProcess gProcess){
			this.gameProcess = gProcess;
			processStack.Push(gProcess);
		}
		
		/*
		
		End change game state
		
		*/
		
		/*
		
		Load by back loader
		
		*/
		private GameProcess prevLoadingGameProcess = GameProcess.Menu;
		/// <summary>
		/// Returns to the process recorded when Loading was entered, or Menu if Loading was never
		/// entered.
		/// </summary>
		public void BackProcessLoader(){
			ChangeGameProcess(prevLoadingGameProcess);
		}
		
		/*
		
		End back
		
		*/
		
		public void BackProcessFromStack(){
			// The top entry is the current screen, so at least two entries are needed to have
			// somewhere to go back to.
			if(processStack.Count > 1){
				GameProcess process = processStack.Pop();
				// The entry below is also popped because ChangeGameProcess pushes it again; with
				// [Menu, VkPanel, VkFriends], VkPanel is popped and re-pushed, leaving [Menu,
				// VkPanel]. A popped value whose case pushes nothing, such as one added by
				// ImmediateChangeProcess, is not put back.
				process = processStack.Pop();
				
				ChangeGameProcess(process);
			}
		}
		
		/*
		
		Buy player template
		
		*/
		public bool BuyPlayerTemplate(int id){
			bool flg = false;
			int tempTotalMoney = this.TotalMoney - PlayerTemplates[id].cost;
			// With 150 money and a cost of 150 the result is 0 and the purchase succeeds; with a
			// cost of 200 it is -50 and nothing changes. The id must be a valid index into
			// PlayerTemplates.
			if(tempTotalMoney >= 0){
				PlayerTemplates[id].isBuy = true;
				// The TotalMoney setter raises OnChangeTotalMoney before OnBuyPlayerTemplate is
				// raised.
				this.TotalMoney -= PlayerTemplates[id].cost;
				if(this.OnBuyPlayerTemplate != null){
					this.OnBuyPlayerTemplate(id);
				}
				
				flg = true;
			}
			return flg;
		}
		
		/*
		
		Buy game template
		
		*/
		public bool BuyGameTemplate(int id){
			bool flg = false;
			int tempTotalMoney = this.TotalMoney - GameTemplates[id].cost;
			if(tempTotalMoney >= 0){
				GameTemplates[id].isBuy = true;
				this.TotalMoney -= GameTemplates[id].cost;
				if(this.OnBuyGameTemplate != null){
					this.OnBuyGameTemplate(id);
				}
				
				flg = true;
			}
			return flg;
		}
		
		/*
		
		Player template save
		
		*/
		public string GetBuyPlayerTemplates(){
			List<int> tempList = new List<int>();
			for(int i = 0; i < PlayerTemplates.Length;i++){
				if(PlayerTemplates[i].isBuy){
					tempList.Add(i);
				}
			}
			
			StringBuilder result = new StringBuilder();
			for(int i = 0; i < tempList.Count; i++){
				result.Append(tempList[i].ToString());
				// A comma goes only between entries: bought indices 0 and 2 give "0,2", and no
				// purchases give an empty string.
				if(i < tempList.Count - 1){
					result.Append(",");
				}
			}
			return result.ToString();
		}
		
		public void SaveBuyPlayerTemplates(string plTemplates){
			if(plTemplates == null){
				return;
			}
			List<int> tempList = new List<int>();
			string[] templates = plTemplates.Split(new char[]{','});
			for(int i = 0; i < templates.Length; i++){
				// Empty pieces are skipped, so an empty string marks nothing as bought. Text that
				// is not a number makes Convert.ToInt32 throw, and an index outside the array
				// throws when it is used.
				if(!templates[i].Equals(string.Empty)){
					tempList.Add(Convert.ToInt32(templates[i]));
				}
			}
			
			for(int i = 0; i < tempList.Count; i++){
				PlayerTemplates[tempList[i]].isBuy = true;
			}
		}
		
		/*
		
		Game template save
		
		*/
		public string GetBuyGameTemplates(){
			List<int> tempList = new List<int>();
			for(int i = 0; i < GameTemplates.Length;i++){
				if(GameTemplates[i].isBuy){
					tempList.Add(i);
				}
			}
			
			StringBuilder result = new StringBuilder();
			for(int i = 0; i < tempList.Count; i++){
				result.Append(tempList[i].ToString());
				if(i < tempList.Count - 1){
					result.Append(",");
				}
			}
			return result.ToString();
		}
		
		/// <summary>
		/// Mirrors SaveBuyPlayerTemplates for GameTemplates: it parses comma-separated indices and
		/// only sets isBuy to true.
		/// </summary>
		public void SaveBuyGameTemplates(string gameTemplates){
			if(gameTemplates == null){
				return;
			}
			List<int> tempList = new List<int>();
			string[] templates = gameTemplates.Split(new char[]{','});
			for(int i = 0; i < templates.Length; i++){
				if(!templates[i].Equals(string.Empty)){
					tempList.Add(Convert.ToInt32(templates[i]));
				}
			}
			
			for(int i = 0; i < tempList.Count; i++){
				GameTemplates[tempList[i]].isBuy = true;
			}
		}

		/// <summary>
		/// Checks for an instance without creating one, unlike Instance.
		/// </summary>
		public static bool IsNull{
			get{
				return instance == null;
			}
		}
		
		public static GameResourcesManager Instance{
			get{
				if(instance == null){
					// Uses a manager already placed in a scene before creating one, so a scene
					// object keeps its configured templates and audio.
					instance = FindObjectOfType(typeof(GameResourcesManager)) as GameResourcesManager;
					
					if(instance == null){
						// The fallback object is created at runtime, so it has no template arrays
						// or AudioSource assigned.
						GameObject obj = new GameObject("_GameResourcesManager");
						DontDestroyOnLoad(obj);
						
						instance = obj.AddComponent<GameResourcesManager>();
						instance.Init();
					}
				}
				return instance;		
			}
		}
		
		
	}
}
