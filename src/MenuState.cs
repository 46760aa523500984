/*
 * Drives the menu scene. Entering loads scene index 1, and that load's callback shows the start
 * screen and may jump straight into a fixed level. Buttons switch UI screens through MenuUI, or
 * pick a level id on the LevelInController shared with GameState and then switch GameRoot to the
 * game state, which loads that level's scene. The showroom, upgrade purchases and rewarded video
 * ads change the player's money, stored in PlayerPrefsExt under totalPlayerScore.
 */
using UnityEngine;

public class MenuState : StateBase
{
    public MenuUI uiManager;
    public SpawnKeeper playerCollection;
    public LevelInController levelInController;
    public Transform playerPrefab;
    public Transform startCutscene;
    public Transform endCutscene;

    private ShowroomSelector _carSelector;

    public override void EnterState()
    {
        base.EnterState();

        Application.LoadLevel(1);
        Debug.Log("MenuState > enter");
    }

    void OnLevelWasLoaded(int level)
    {
        if (level == 1)
        {
            StartScreen();
            // A stored reward cost of 0, which is also the default when unset, is seeded to 1000,
            // the base GetReward grows from.
            if (PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.currentRewardCost, 0) == 0)
            {
                PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.currentRewardCost, 1000);
            }

            // These three checks are independent; when several hold, each one selects its level,
            // picks the player with SpawnType.Unknown and switches to the game state in turn.
            if (!PlayerPrefsExt.GetBool(PlayerPrefsExt.PrefKeys.firstStart, false))
            {
                SpawnType spawn = SpawnType.Unknown;
                levelInController.SetCurrentLevel(199);
                levelInController.GetCurrentLevel().spawnController.SelectPlayerByType(spawn);
                GameRoot.SetStateByType(StateEnum.GameState);

                // Money is set to 1200 only on this branch, after the state switch has been
                // requested.
                PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.totalPlayerScore, 1200);

            }

            // Level 299 is chosen once level 11 is complete and eveningLevelsComplete is unset;
            // below, level 399 is chosen once level 5 is complete and daytimeLevelsComplete is
            // unset.
            if (!PlayerPrefsExt.GetBool(PlayerPrefsExt.PrefKeys.eveningLevelsComplete, false) &&  SaveLoader.LoadLevelStatus(11) == CourseStatus.complete)
            {
                SpawnType spawn = SpawnType.Unknown;
                levelInController.SetCurrentLevel(299);
                levelInController.GetCurrentLevel().spawnController.SelectPlayerByType(spawn);
                GameRoot.SetStateByType(StateEnum.GameState);
            }

            if (!PlayerPrefsExt.GetBool(PlayerPrefsExt.PrefKeys.daytimeLevelsComplete, false) && SaveLoader.LoadLevelStatus(5) == CourseStatus.complete)
            {
                SpawnType spawn = SpawnType.Unknown;
                levelInController.SetCurrentLevel(399);
                levelInController.GetCurrentLevel().spawnController.SelectPlayerByType(spawn);
                GameRoot.SetStateByType(StateEnum.GameState);
            }
        }

        
    }
    
    private void EmptyState()
    {
        uiManager.ToggleScreen(ToggleUIObjectsEnum.Empty);
    }

    private void PlayerSelectState()
    {
        // Swings the main camera back to y 0 with an elastic ease over one second before clearing
        // the UI.
        iTween.RotateTo(Camera.main.gameObject, iTween.Hash("y", 0, "time", 1, "easeType", iTween.EaseType.easeOutElastic));
        uiManager.ToggleScreen(ToggleUIObjectsEnum.Empty);
    }

    private void SettingSelectState()
    {
        uiManager.ToggleScreen(ToggleUIObjectsEnum.Empty);
    }

    private void LoadGame()
    {
        Debug.Log("MenuState > LoadGame()");
        
        // Clears the UI before the switch; GameRoot then deactivates this state, and GameState
        // loads the selected level's scene.
        EmptyState();
        GameRoot.SetStateByType(StateEnum.GameState);


    }

    private void LocationSelect()
    {
        uiManager.ToggleScreen(ToggleUIObjectsEnum.LocationSelect);
    } 


    public void StartScreen()
    {
        uiManager.ToggleScreen(ToggleUIObjectsEnum.StartScreen);
        HideShowroom();
    }

    public void ShowLoading()
    {
        uiManager.ToggleScreen(ToggleUIObjectsEnum.Loading);
    }

    public void OnLocationSelect()
    {
        LocationSelect();
    }

    public void OnSelectPlayer()
    {
        SettingSelectState();
    }

    public void ShowShowroom()
    {
        uiManager.ToggleScreen(ToggleUIObjectsEnum.Showroom);

        // The selector is looked up in the loaded scene on each call and activated before Init.
        _carSelector = FindObjectOfType<ShowroomSelector>();
        _carSelector.gameObject.SetActive(true);
        _carSelector.Init();
    }
 
    public void HideShowroom()
    {
        // Also refreshes _carSelector, which PurchaseUpgrade uses.
        _carSelector = FindObjectOfType<ShowroomSelector>();
        _carSelector.Deactivate();
    }

    public void OnSummerSelect()
    {
        uiManager.ToggleScreen(ToggleUIObjectsEnum.Summer);
    }

    public void OnWinterSelect()
    {
        uiManager.ToggleScreen(ToggleUIObjectsEnum.Winter);
    }

    /// <summary>
    /// The level must be selected before LoadGame, because GameState reads the current level when
    /// it enters; the loading screen shown first is replaced by the empty screen inside LoadGame.
    /// </summary>
    public void OnSelectLevel(int levelId)
    {
        ShowLoading();
        levelInController.SetCurrentLevel(levelId);
        LoadGame();
    }

    public void OnLoadingLabelShown() 
    {
        Debug.Log("MenuState > game level loading");
        GameRoot.SetStateByType(StateEnum.GameState);
    }

    public void OnGoProPressed()
    {
        Debug.Log("MenuState > go pro pressed");
        // Opens a fixed store page address through the platform's URL handler.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.crash.master.pro");
    }

    public void OnHighscorePressed()
    {
        LeaderboardManager.instance.ShowLeaderboardUI();
    }

    public void OnPlayPressed()
    {
        LoadGame();
    }

    public void OnGamesStart()
    {
    }

    public void OnGoPro()
    {
        uiManager.ToggleScreen(ToggleUIObjectsEnum.GoProScreen);
    }

    /// <summary>
    /// Subtracts the stored upgrade cost from the stored money, applies the upgrade and returns to
    /// the showroom; with 1500 money and a 400 cost, 1100 is saved.
    /// </summary>
    public void PurchaseUpgrade()
    {
        int currentMoney = PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.totalPlayerScore, 0);
        int upgradeCost = PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.selectedCarUpgradeCost, 0);

        currentMoney -= upgradeCost;

        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.totalPlayerScore, currentMoney);
        _carSelector.Upgrade();
        uiManager.ToggleScreen(ToggleUIObjectsEnum.Showroom);
    }

    public void OnUpgradePress()
    {
        uiManager.ToggleScreen(ToggleUIObjectsEnum.PurchaseConfirmScreen);    
    }

    /// <summary>
    /// Both handlers are attached before the ad is requested, and whichever one fires detaches
    /// both. The showroom is shown right away without waiting for the result.
    /// </summary>
    public void OnWatchVideoPressed()
    {
        GameRoot.Ads.onAdsRequest += GetReward;
        GameRoot.Ads.onAdsRequestFail += DontGetReward;

        GameRoot.Ads.ShowVideoAds();

        ShowShowroom();
    }

    void DontGetReward()
    {
        GameRoot.Ads.onAdsRequest -= GetReward;
        GameRoot.Ads.onAdsRequestFail -= DontGetReward;

        Debug.Log("MenuState > DontGetReward > Skipped reward video");
    }

    void GetReward()
    {
         GameRoot.Ads.onAdsRequest -= GetReward;
         GameRoot.Ads.onAdsRequestFail -= DontGetReward;

         int currentMoney = PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.totalPlayerScore, 0);
         // Raises the stored cost by 0.1% and rounds up to the next multiple of 100: a cost of
         // 1000 gives ceil(10.01) × 100 = 1100, and 1100 gives 1200, so at these amounts each
         // video pays 100 more than the last.
         int reward = Mathf.CeilToInt(1.001f * PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.currentRewardCost, 0) / 100.0f) * 100;         
         currentMoney += reward;

         PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.totalPlayerScore, currentMoney);
         // The amount paid becomes the next base, which is how the reward grows.
         PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.currentRewardCost, reward);

        Debug.Log("MenuState > GetReward > " + reward.ToString("F0"));
    }

    public void ConfirmWatchVideo()
    {
        uiManager.ToggleScreen(ToggleUIObjectsEnum.ConfirmWatchVideoScreen);
    }

    public void TurnCameraBack()
    {
        // Turns the main camera to y 180 with a cubic ease; TurnCameraForward brings it back to y
        // 0.
        iTween.RotateTo(Camera.main.gameObject, iTween.Hash("y", 180, "easetype", iTween.EaseType.easeOutCubic));
    }

    public void TurnCameraForward()
    {
        iTween.RotateTo(Camera.main.gameObject, iTween.Hash("y", 0, "easetype", iTween.EaseType.easeOutCubic));
    }
}
