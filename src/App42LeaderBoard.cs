/*
 * Links a Unity leaderboard panel to the App42 score board service. Scores are saved per level
 * under two game names: a friends board keyed by the Facebook user id and a global board keyed by
 * "name?id". Rankings come back into fixed arrays of row texts. Every request is asynchronous, and
 * the nested callback classes reach this component through the static instance set in Awake, often
 * firing the next request themselves, such as rank lookup then top N, or high score then friend
 * list. Start must run before any request because it builds the service and measures row spacing,
 * and resetText should precede each fetch so the row count and highlight start fresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp.game;
using com.shephertz.app42.paas.sdk.csharp.social;
public class App42LeaderBoard : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake; every nested callback goes through it, so only the most recently awakened
    /// component receives replies.
    /// </summary>
    public static App42LeaderBoard instance;
    /// <summary>
    /// Indexed by level number (levelNo or Global.levelID); entries on this board are stored under
    /// the bare Facebook user id.
    /// </summary>
    public string[] FbFriendsGameName;
    /// <summary>
    /// Indexed like FbFriendsGameName, but entries here are stored under "name?id", which
    /// GlobalList splits to show only the name.
    /// </summary>
    public string[] FbGlobalGameName;
    public int gameScore;

    private UserService userService;
    private ScoreBoardService scoreBoardService;

    /// <summary>
    /// Parallel row arrays indexed by the same row number; resetText loops over nameText.Length and
    /// indexes the other three with it, so they must be at least as long, and GlobalList can write
    /// up to row 12.
    /// </summary>
    public Text[] nameText;
    public Text[] scoreText;
    public Text[] rankText;
    public GameObject[] userHighLight;

    private bool userNameIsPresent;
    /// <summary>
    /// Rank of the user on the global board, taken from the last score entry returned by
    /// GetUserRankCallBack.
    /// </summary>
    private int userRank;
    /// <summary>
    /// Rank of the user on the friends board, set by GetFBUserRankCallBack and used to size the
    /// game over request.
    /// </summary>
    private int fbUserRank;
    private bool startExecuted;

    public GameObject leftToggle;
    public GameObject rightToggle;

    private string API_KEY = "YOUR_APP42_API_KEY";
    private string SECRET_KEY = "YOUR_APP42_SECRET_KEY";
	public string app42UserName;
    private string userLastScore;
    private string userHighScore;
    public static UserFriendData userFriendData = new UserFriendData();
    private string userName = "Nick";
    private int maxUser = 10;
    private bool isFBSelected = true;
    /// <summary>
    /// Rows filled since the last resetText; UpdateText increments it and it drives scroll enabling
    /// and the scroll limit.
    /// </summary>
    private int totalRow = 0;
    public ScrollRect scrollRect;

    public Image friendBtnImg;
    public Image globalBtnImg;
    public GameObject loadingImg;

    public string userNameForFB;
    public string userNameForGlobal;

    public Transform leaderbordGrid;
    Vector2 leaderbordPosition;
    public GameObject todayHighlighImage;
    public GameObject allTimeHighlightImage;
    public GameObject freindHighlightImage;
    public GameObject globalHighlighImage;
    public Text exceptionText;
    /// <summary>
    /// Row to highlight; resetText sets it to -1 so no row matches until a callback finds the user.
    /// </summary>
    int highLightIndex = 1;
    public List<String> gameOverUser = new List<String>();

    /// <summary>
    /// Rows visible before scrolling is needed; used in both scroll position formulas.
    /// </summary>
    public int recordDisplayingWithoutScroll = 5;

    /// <summary>
    /// Vertical spacing between rows, measured once in Start.
    /// </summary>
    float distanceBetweenTwoGrid;
    float margin = 10;
    float scrollLimit;


    /// <summary>
    /// Persisted through PlayerPrefsX under a fixed key, so the value survives restarts.
    /// </summary>
    public static bool isFbInviteFriendRewardGiven
    {
        get { return PlayerPrefsX.GetBool("isFbInviteFriendRewardGiven", false); }
        set { PlayerPrefsX.SetBool("isFbInviteFriendRewardGiven", value); }
    }

    public static string fbInviteRewardGivenTime
    {
        get { return PlayerPrefs.GetString("fbInviteRewardGivenTime"); }
        set { PlayerPrefs.SetString("fbInviteRewardGivenTime", value); }
    }
    int levelNo;
    public GameObject loadingScreen;
    public GameObject fbInviteButton;
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // The service must be initialized with the keys before the score board service is built
        // from it.
        App42API.Initialize(API_KEY, SECRET_KEY);
        scoreBoardService = App42API.BuildScoreBoardService();
        startExecuted = true;
        assignUserName();
        leaderbordPosition = leaderbordGrid.localPosition;
        // Spacing is read from the parents of the first two name texts, so nameText needs at least
        // two entries; the absolute value below makes the direction of stacking irrelevant.
        distanceBetweenTwoGrid = nameText[1].transform.parent.gameObject.transform.localPosition.y - nameText[0].transform.parent.gameObject.transform.localPosition.y;

        distanceBetweenTwoGrid = Mathf.Abs(distanceBetweenTwoGrid);
    }

    /// <summary>
    /// Fetches the user's top score on the friends board for levelNo; BestScoreCallBack advances
    /// levelNo and calls this again until Global.maxLevel is reached.
    /// </summary>
    public void GetBestScore()
    {
        assignUserName();
        scoreBoardService.GetHighestScoreByUser(FbFriendsGameName[levelNo], userNameForFB, new BestScoreCallBack());
    }
    /// <summary>
    /// Restarts the per-level chain at level 0; levels are fetched one after another, not in
    /// parallel.
    /// </summary>
    public void GetBestScoreOfLevels()
    {
        levelNo =0;
        instance.assignUserName(); 
        GetBestScore();
		print("GetBestScoreOfLevels GetBestScoreOfLevels");
    }

    /// <summary>
    /// Clamps the grid so it cannot scroll past the last filled row. Example: base y 0, spacing 60,
    /// margin 10, 5 rows without scroll; 8 rows gives limit 3*60+10 = 190, and 12 rows (more than
    /// maxUser) gives 7*60+60+10 = 490. With 5 rows or fewer neither branch runs and the previous
    /// limit is kept.
    /// </summary>
    public void updateApp42()
    {
        if (scrollRect.enabled)
        {
            if (totalRow > maxUser)
            {
                scrollLimit = leaderbordPosition.y + (totalRow - recordDisplayingWithoutScroll) * distanceBetweenTwoGrid + distanceBetweenTwoGrid + margin;
            }
            else if (totalRow > recordDisplayingWithoutScroll)
            {
                scrollLimit = leaderbordPosition.y + (totalRow - recordDisplayingWithoutScroll) * distanceBetweenTwoGrid + margin;
            }

            if (leaderbordGrid.localPosition.y > scrollLimit)
            {
                leaderbordGrid.localPosition = new Vector2(leaderbordGrid.localPosition.x, scrollLimit);
            }

        }
    }

    /// <summary>
    /// Looks up the user's friends-board rank for the current level; the callback then loads enough
    /// rankers to reach that rank.
    /// </summary>
    public void getGameOverUser()
    {
        assignUserName();
        scoreBoardService.GetUserRanking(FbFriendsGameName[Global.levelID], userNameForFB, new GetFBUserRankCallBack());

    }

    void OnEnable()
    {
    }
    /// <summary>
    /// Returns the panel to the friends and today tabs and scrolls the grid back to its starting
    /// position.
    /// </summary>
    void resetLeaderbordPosition()
    {
        freindHighlightImage.SetActive(true);
        todayHighlighImage.SetActive(true);
        allTimeHighlightImage.SetActive(false);
        globalHighlighImage.SetActive(false);
        leaderbordGrid.localPosition = leaderbordPosition;
    }
    /// <summary>
    /// The global name joins display name and id with '?', so two players with the same name stay
    /// distinct while GlobalList can still show only the name part.
    /// </summary>
    public void assignUserName()
    {
        userNameForFB = FacebookManger.instance.userId;
        userNameForGlobal = FacebookManger.instance.myName + "?" + FacebookManger.instance.userId;
        app42UserName = FacebookManger.instance.myName + "?" + FacebookManger.instance.userId;
    }

    public void showHideLoading(bool status)
    {
        loadingImg.SetActive(status);
    }

    /// <summary>
    /// Showing an error also hides the loading indicator, so the two never show together.
    /// </summary>
    public void showHideException(bool status)
    {
        if (status)
        {
            loadingImg.SetActive(false);

        }
        exceptionText.gameObject.SetActive(status);

    }

    /// <summary>
    /// Taps are ignored while loading is shown, which keeps a second request from overwriting rows
    /// still being filled; the friends or global source is chosen by whichever highlight is active.
    /// </summary>
    public void onClickTodayBtn()
    {
        if (loadingImg.activeSelf)
            return;
        SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
        todayHighlighImage.SetActive(true);
        allTimeHighlightImage.SetActive(false);
        if (freindHighlightImage.activeSelf)
        {
            getTodayFriendsFromFB();
        }
        else
        {
            getTodayGlobalLeaderbord();
        }
    }

    public void onClickAllTimeBtn()
    {
        if (loadingImg.activeSelf)
            return;
        SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
        todayHighlighImage.SetActive(false);
        allTimeHighlightImage.SetActive(true);
        if (freindHighlightImage.activeSelf)
        {
            getHighestScoreByUser();
        }
        else
        {
            getAllTimeGlobalLeaderbord();
        }
    }

    /// <summary>
    /// Hides the invite button, flags global mode and reloads using the currently selected time
    /// tab.
    /// </summary>
    public void onClickGlobalLeaderbord()
    {
        if (loadingImg.activeSelf)
            return;
        fbInviteButton.SetActive(false);
        SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
        globalHighlighImage.SetActive(true);
        freindHighlightImage.SetActive(false);
        isFBSelected = false;
        FlurryClass.SendGenericEvent(EventName.Game_End_Global_Leaderboard_Shown, Param1.UDID, Param2.SessionCount.ToString(),
            Param3.LifeTimeSessionTime.ToString(), Param4.CurrentSessionTime.ToString(), Param5.EMPTY, Param6.EMPTY,
            Param7.EMPTY, Param8.EMPTY, Param9.EMPTY, Param10.EMPTY);

        if (todayHighlighImage.activeSelf)
        {
            getTodayGlobalLeaderbord();
        }
        else
        {
            getAllTimeGlobalLeaderbord();
        }
    }


    /// <summary>
    /// Mirror of onClickGlobalLeaderbord for the friends source; the invite button is shown only
    /// here.
    /// </summary>
    public void onClickFBLeaderbord()
    {
        if (loadingImg.activeSelf)
            return;
        fbInviteButton.SetActive(true);
        SoundManager.instance.PlaySoundState(SoundState.UI_BTN);
        globalHighlighImage.SetActive(false);
        freindHighlightImage.SetActive(true);
        isFBSelected = true;
        if (todayHighlighImage.activeSelf)
        {
            getTodayFriendsFromFB();
        }
        else
        {
            getHighestScoreByUser();
        }
    }
    /// <summary>
    /// Fills row i with the given rank, name and score, and scrolling is enabled only from the
    /// sixth row. When i is the highlighted row and lies beyond the visible rows, the grid jumps so
    /// it shows, using the same formulas as updateApp42. Example: i = 7 with 8 rows, spacing 60,
    /// margin 10 moves the grid to base y + 190.
    /// </summary>
    public void UpdateText(int i, int rank, string name, string score)
    {
        totalRow++;

        nameText[i].transform.parent.gameObject.SetActive(true);
        nameText[i].text = name;
        scoreText[i].text = score;
        rankText[i].text = "" + rank;
        if (totalRow < 6)
        {
            scrollRect.enabled = false;
        }
        else
        {
            scrollRect.enabled = true;
        }

        if (i == highLightIndex)
        {
            userHighLight[i].SetActive(true);
            if (i > maxUser - 1)
            {
                leaderbordGrid.localPosition = new Vector2(leaderbordGrid.localPosition.x, leaderbordPosition.y + (totalRow - recordDisplayingWithoutScroll) * distanceBetweenTwoGrid + distanceBetweenTwoGrid + margin);
            }
            else if (i > recordDisplayingWithoutScroll - 1)
            {
                leaderbordGrid.localPosition = new Vector2(leaderbordGrid.localPosition.x, leaderbordPosition.y + (totalRow - recordDisplayingWithoutScroll) * distanceBetweenTwoGrid + margin);
            }
        }


        // Hides loading after every row, so it disappears as soon as the first row arrives.
        showHideLoading(false);
    }

    /// <summary>
    /// Shows loading, clears any error, scrolls back and hides and empties every row, leaving
    /// totalRow at 0 and no highlight.
    /// </summary>
    void resetText()
    {
        showHideLoading(true);
        showHideException(false);
        leaderbordGrid.localPosition = leaderbordPosition;
        totalRow = 0;
        highLightIndex = -1;
        for (int i = 0; i < nameText.Length; i++)
        {
            nameText[i].transform.parent.gameObject.SetActive(false);

            nameText[i].text = string.Empty;
            scoreText[i].text = string.Empty;
            rankText[i].text = string.Empty;
            userHighLight[i].SetActive(false);
        }
    }


    /// <summary>
    /// Posts one score to both boards for a level; used by BestScoreCallBack when the local best
    /// beats the server best.
    /// </summary>
    public void SaveUserScoreOnFirstLogin(int level,int score)
    {
        assignUserName();
        if (userNameForGlobal != string.Empty && userNameForFB != string.Empty)
        {
            scoreBoardService.SaveUserScore(FbGlobalGameName[level], userNameForGlobal, score, new SaveScoreCallBack());
            scoreBoardService.SaveUserScore(FbFriendsGameName[level], userNameForFB, score, new SaveScoreCallBack());
        }
    }



    /// <summary>
    /// Global.postScoreToLeaderboard works as a gate: it is cleared here and set back to true by
    /// both save callbacks on success or failure, so a second call before a reply posts nothing.
    /// Only the friends-board save chains into the game over ranking.
    /// </summary>
    public void SaveUserScore(int score)
    {
        assignUserName();
        if (userNameForGlobal != string.Empty && userNameForFB != string.Empty && Global.postScoreToLeaderboard)
        {
            Global.postScoreToLeaderboard = false;
            scoreBoardService.SaveUserScore(FbGlobalGameName[Global.levelID], userNameForGlobal, score, new SaveScoreCallBack());

            scoreBoardService.SaveUserScore(FbFriendsGameName[Global.levelID], userNameForFB, score, new SaveScoreFBCallBack());
        }
    }


    /// <summary>
    /// Requests fbUserRank + 1 rankers so the list reaches the user's own entry and the one after
    /// it.
    /// </summary>
    public void getAllTimeFbLeaderbordOnGameOver()
    {
        resetText();
        scoreBoardService.GetTopNRankersFromFacebook(FbFriendsGameName[Global.levelID], FacebookManger.acessToken, fbUserRank + 1, new FBlList());
    }
    public void getAllTimeFbLeaderbord()
    {
        resetText();
        scoreBoardService.GetTopNRankersFromFacebook(FbFriendsGameName[Global.levelID], FacebookManger.acessToken, maxUser, new FBFriendList());
    }

    /// <summary>
    /// The today window runs from local midnight to the current time.
    /// </summary>
    public void getTodayFriendsFromFB()
    {
        fbInviteButton.SetActive(true);
        resetText();
        resetLeaderbordPosition();
        assignUserName();

        DateTime dateNow = DateTime.Now;
        DateTime dateReset = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, 0, 0, 0);
        scoreBoardService.GetTopNRankersFromFacebook(FbFriendsGameName[Global.levelID], FacebookManger.acessToken, dateReset, dateNow, maxUser, new TodayFBFriendList());
    }

    /// <summary>
    /// The window starts at 23:59 of the previous day; a call at 14:30 asks for scores between
    /// 23:59 the day before and 14:30.
    /// </summary>
    public void getTodayGlobalLeaderbord()
    {
        resetText();
        DateTime dateNow = DateTime.Now;
        DateTime dateReset = dateNow.AddDays(-1);
        dateReset = new DateTime(dateReset.Year, dateReset.Month, dateReset.Day, 23, 59, 0);
        scoreBoardService.GetTopRankings(FbGlobalGameName[Global.levelID], dateReset, dateNow, new GlobalList());
    }

    /// <summary>
    /// All-time global needs two requests: the user's rank first, then a top N sized from it.
    /// </summary>
    public void getAllTimeGlobalLeaderbord()
    {
        resetText();
        getUserRank();
    }

    /// <summary>
    /// Requests 10 rankers when the user is in the top 10, otherwise rank + 1; a rank of 25 asks
    /// for 26 so GlobalList can show the top 10 plus rows around the user.
    /// </summary>
    public void getAllTimeTopRanker()
    {
        int userCount = 0;
        if (userRank <= maxUser)
        {
            userCount = maxUser;
        }
        else
        {
            userCount = userRank + 1;
        }
        scoreBoardService.GetTopNRankers(FbGlobalGameName[Global.levelID], userCount, new GlobalList());
    }

    /// <summary>
    /// Uses userNameForGlobal as last set by assignUserName; this path does not refresh it.
    /// </summary>
    void getUserRank()
    {
        scoreBoardService.GetUserRanking(FbGlobalGameName[Global.levelID], userNameForGlobal, new GetUserRankCallBack());
    }

    /// <summary>
    /// HighScoreCallBack stores the user's high score and then loads the friends list, which uses
    /// it when the user falls outside the top rows.
    /// </summary>
    void getHighestScoreByUser()
    {
        resetText();
        scoreBoardService.GetHighestScoreByUser(FbFriendsGameName[Global.levelID], userNameForFB, new HighScoreCallBack());
    }


    /// <summary>
    /// Asks for up to 10000 friend rankers only to count the entries returned.
    /// </summary>
    public void GetFbFriendCount()
    {
        scoreBoardService.GetTopNRankersFromFacebook(FbFriendsGameName[Global.levelID], FacebookManger.acessToken, 10000, new GetFbFriendCountCallback());
    }

    /// <summary>
    /// New invites are the entries returned, minus one, minus the count already rewarded. Example:
    /// 8 entries and a stored count of 4 give 3. A negative result resets both values to zero.
    /// Reaching the threshold raises the stored count to entries minus one, so the same friends are
    /// not rewarded again; otherwise the leaderboard popup opens with today's friends.
    /// </summary>
    public void CheckRewardForInvite(Game loGame)
    {
        FacebookManger.numberOfFriendsInvited = loGame.GetScoreList().Count - 1 - Global.fbFriendInviteCount;
        if (FacebookManger.numberOfFriendsInvited < 0)
        {
            FacebookManger.numberOfFriendsInvited = 0;
            Global.fbFriendInviteCount = 0;

        }

        if (FacebookManger.numberOfFriendsInvited >= EnergySystem.numberOfFriendInviteForReward)
        {
            Global.fbFriendInviteCount = loGame.GetScoreList().Count - 1;
            FlurryClass.SendGenericEvent(EventName.Fb_Invite_Accepted, Param1.UDID, Param2.SessionCount.ToString(),
                Param3.LifeTimeSessionTime.ToString(), Param4.CurrentSessionTime.ToString(), Param5.FbFriendCount,
                Param6.EMPTY, Param7.EMPTY, Param8.EMPTY, Param9.EMPTY, Param10.EMPTY);

            if (Global.isEnergyEnabled)
            {
                // Energy granted scales with the number of new invites, per-invite points times
                // the count.
                EnergySystem.instance.AddEnergyPoints((EnergySystem.fbInviteEP * FacebookManger.numberOfFriendsInvited));
                Global.loginEP = EnergySystem.fbInviteEP;
                // Picks singular or plural wording for the popup.
                if (FacebookManger.numberOfFriendsInvited < 2)
                    EnergySystem.instance.SetLogInPopup("CONGRATULATIONS!", "You got " + FacebookManger.numberOfFriendsInvited + " friend\ninto the game.");
                else
                    EnergySystem.instance.SetLogInPopup("CONGRATULATIONS!", "You got " + FacebookManger.numberOfFriendsInvited + " friends\ninto the game.");
            }
        }
        else {
            DeathMenuState.instance.leaderbordPOpup.SetActive(true);
            instance.getTodayFriendsFromFB();
        }
}

    #region ScoreHandler

    /// <summary>
    /// Handles one level of the best-score chain, reading levelNo when the reply arrives. Each
    /// returned value is saved in turn, so the last one wins. A higher local best is saved and
    /// posted back; otherwise the local best adopts the server value. Either way the chain moves
    /// on, and after the last level the best scores are shown and the loading screen hidden.
    /// </summary>
    public class BestScoreCallBack : App42CallBack
    {
        public void OnSuccess(object response)
        {
            Game game = (Game)response;

            int localLevelNo = instance.levelNo;
            for (int j = 0; j < game.GetScoreList().Count; j++)
            {
                Global.saveBestScoreFromApp42(localLevelNo ,"" + game.GetScoreList()[j].GetValue());
            }
           
			if (Global.levelHighestScore[localLevelNo] > int.Parse(Global.getBestScoreFromApp42(localLevelNo)))
			{
                Global.saveBestScoreFromApp42(localLevelNo, Global.levelHighestScore[localLevelNo].ToString());
				instance.SaveUserScoreOnFirstLogin(localLevelNo, Global.levelHighestScore[localLevelNo]);
			}
			else{
                Global.levelHighestScore[localLevelNo] = int.Parse(Global.getBestScoreFromApp42(localLevelNo));
			}
			
            instance.levelNo++;
            if (instance.levelNo < Global.maxLevel)
            {
                instance.GetBestScore();
            }
            else
            {
                MenuSystem.instance.GetComponent<LevelSelection>().ShowLevelBestScore();
                instance.loadingScreen.SetActive(false);

            }
        }

        /// <summary>
        /// Advances the chain even on failure, so one failed level does not stall the remaining
        /// levels or leave the loading screen up.
        /// </summary>
        public void OnException(System.Exception e)
        {
            instance.levelNo++;
            if (instance.levelNo < Global.maxLevel)
            {
                instance.GetBestScore();
            }
            else
            {
                MenuSystem.instance.GetComponent<LevelSelection>().ShowLevelBestScore();
                instance.loadingScreen.SetActive(false);
            }
            Debug.Log("In Exception");
        }
    }

    /// <summary>
    /// The rank from the last returned entry is kept; on failure the game over screen falls back to
    /// the locally stored best score.
    /// </summary>
    public class GetFBUserRankCallBack : App42CallBack
    {
        public void OnSuccess(object response)
        {
            Game game = (Game)response;
            for (int j = 0; j < game.GetScoreList().Count; j++)
            {
                instance.fbUserRank = int.Parse(game.GetScoreList()[j].GetRank());
            }


            instance.getAllTimeFbLeaderbordOnGameOver();
        }

        public void OnException(System.Exception e)
        {
            MenuSystem.instance.GetComponent<DeathMenuState>().showUserLocalBestScore();
        }
    }


    /// <summary>
    /// Stores the user's global rank and then requests a top list sized from it; a failure shows
    /// the error text.
    /// </summary>
    public class GetUserRankCallBack : App42CallBack
    {
        public void OnSuccess(object response)
        {
            Game game = (Game)response;
            for (int j = 0; j < game.GetScoreList().Count; j++)
            {
                instance.userRank = int.Parse(game.GetScoreList()[j].GetRank());
            }

            instance.getAllTimeTopRanker();
        }

        public void OnException(System.Exception e)
        {
            instance.showHideException(true);
        }
    }


    /// <summary>
    /// Reopens the save gate whatever the outcome, so the next score can be posted.
    /// </summary>
    public class SaveScoreCallBack : App42CallBack
    {
        public void OnSuccess(object response)
        {
            Global.postScoreToLeaderboard = true;
        }

        public void OnException(System.Exception e)
        {
            Global.postScoreToLeaderboard = true;
        }
    }


    /// <summary>
    /// Same gate reset as SaveScoreCallBack, but only a successful save goes on to the game over
    /// ranking.
    /// </summary>
    public class SaveScoreFBCallBack : App42CallBack
    {
        public void OnSuccess(object response)
        {
            Global.postScoreToLeaderboard = true;
            instance.getGameOverUser();
        }

        public void OnException(System.Exception e)
        {
            Global.postScoreToLeaderboard = true;
        }
    }


    /// <summary>
    /// Keeps the value of the last returned score as the user's high score before loading the
    /// friends list.
    /// </summary>
    public class HighScoreCallBack : App42CallBack
    {
        public void OnSuccess(object response)
        {
            Game game = (Game)response;
            for (int j = 0; j < game.GetScoreList().Count; j++)
            {
                instance.userHighScore = "" + game.GetScoreList()[j].GetValue();
            }
            instance.getAllTimeFbLeaderbord();
        }

        public void OnException(System.Exception e)
        {
            instance.showHideException(true);
        }
    }


    /// <summary>
    /// Fills rows at the response index j, skipping entries with an empty or "?" user name, so a
    /// skipped entry leaves an empty row. If the user is not among the rows shown and ten or more
    /// rows are filled, the user is added as row 10 with rank 11 and the stored high score.
    /// </summary>
    public class FBFriendList : App42CallBack
    {
        bool userinTop;
        public void OnSuccess(object response)
        {
            int count = 0;
            Game game = (Game)response;
            for (int j = 0; j < game.GetScoreList().Count; j++)
            {

                if (game.GetScoreList()[j].GetUserName() != string.Empty && game.GetScoreList()[j].GetUserName() != "?")
                {
                    if (FacebookManger.instance.userId == game.GetScoreList()[j].GetUserName())
                    {
                        userinTop = true;
                        instance.highLightIndex = j;
                    }
                    instance.UpdateText(j, j + 1, game.GetScoreList()[j].GetFacebookProfile().GetName(), "" + game.GetScoreList()[j].GetValue());
                    count++;
                    // The counter is checked after incrementing, so the loop stops after the
                    // eleventh shown entry.
                    if (count > 10)
                    {
                        break;
                    }
                }
            }

            if (!userinTop && instance.totalRow >= 10)
            {
                instance.highLightIndex = 10;
                instance.UpdateText(10, 11, FacebookManger.instance.myName, instance.userHighScore);
            }
        }

        public void OnException(System.Exception e)
        {
            instance.showHideException(true);
        }
    }


    /// <summary>
    /// Same layout as FBFriendList for today's scores; the extra user row uses TodayData.TTS and is
    /// skipped when it is zero.
    /// </summary>
    public class TodayFBFriendList : App42CallBack
    {
        bool userinTop;
        public void OnSuccess(object response)
        {
            int count = 0;
            Game game = (Game)response;
            for (int j = 0; j < game.GetScoreList().Count; j++)
            {
                if (game.GetScoreList()[j].GetUserName() != string.Empty && game.GetScoreList()[j].GetUserName() != "?")
                {
                    if (FacebookManger.instance.userId == game.GetScoreList()[j].GetUserName())
                    {
                        userinTop = true;
                        instance.highLightIndex = j;
                    }
                    instance.UpdateText(j, j + 1, game.GetScoreList()[j].GetFacebookProfile().GetName(), "" + game.GetScoreList()[j].GetValue());
                    count++;
                    if (count > 10)
                    {
                        break;
                    }
                }
            }


            if (!userinTop && TodayData.TTS != 0 && instance.totalRow >= 10)
            {
                instance.highLightIndex = 10;
                instance.UpdateText(10, 11, FacebookManger.instance.myName, "" + TodayData.TTS);
            }
        }

        public void OnException(System.Exception e)
        {
            instance.showHideException(true);
        }
    }



    /// <summary>
    /// Builds up to three "rank*name*score*picture" strings for the game over screen, starting one
    /// entry above the user. Example: the user at index 4 gives entries 3, 4 and 5 with ranks 4, 5
    /// and 6; if the user is not found the start is 0 and the top three are used. Entries whose
    /// profile name is empty or "?" are skipped.
    /// </summary>
    public class FBlList : App42CallBack
    {

        public void OnSuccess(object response)
        {


            Game game = (Game)response;

            int userGlobalInddex = 0;
            if (instance.gameOverUser != null)
            {
                instance.gameOverUser.Clear();
            }
            for (int j = 0; j < game.GetScoreList().Count; j++)
            {
                if (instance.userNameForFB == game.GetScoreList()[j].GetUserName())
                {
                    userGlobalInddex = j;
                    break;
                }
            }

            int index = userGlobalInddex - 1;

            if (index < 0)
            {
                index = 0;
            }

            int countRecord = 0;
            for (int j = index; j < game.GetScoreList().Count; j++)
            {
                string nameoffbuser = game.GetScoreList()[j].GetFacebookProfile().GetName();
                if (nameoffbuser != string.Empty && nameoffbuser != "?")
                {
                    string name = nameoffbuser;
                    string score = "" + game.GetScoreList()[j].GetValue();
                    string rank = "" + (j + 1);
                    string prfile = game.GetScoreList()[j].GetFacebookProfile().GetPicture();
                    string friends_pack = rank + "*" + name + "*" + score + "*" + prfile;
                    instance.gameOverUser.Add(friends_pack);

                    countRecord++;
                    if (countRecord >= 3)
                    {
                        break;
                    }


                }
            }

            MenuSystem.instance.GetComponent<DeathMenuState>().FbLeaderBord();
        }
        public void OnException(System.Exception e)
        {
            App42Log.Console("Exception : " + e);
            MenuSystem.instance.GetComponent<DeathMenuState>().showUserLocalBestScore();
        }
    }



    /// <summary>
    /// Removes duplicate users by looking for "|id|" markers in one growing string; the bars stop
    /// one id from matching inside another, and the first occurrence is kept. The first 10 unique
    /// entries fill rows 0 to 9. When the user sits at index 10 or later, rows 10 to 12 show from
    /// one entry above the user. Example: index 14 shows entries 13, 14 and 15 with ranks 14, 15
    /// and 16 and highlights row 11; index 10 starts at 10 because the start never drops below 10.
    /// </summary>
    public class GlobalList : App42CallBack
    {
        public void OnSuccess(object response)
        {
            Game game = (Game)response;
            int count = 0;

            int userGlobalInddex = 0;
            List<string> tempList = new List<string>();
            string idNames = "";
            string userName = "";
            for (int j = 0; j < game.GetScoreList().Count; j++)
            {
                if (game.GetScoreList()[j].GetUserName() != string.Empty && game.GetScoreList()[j].GetUserName() != "?")
                {
                    userName = "|" + game.GetScoreList()[j].GetUserName() + "|";
                    if (!idNames.Contains(userName))
                    {
                        idNames = idNames + userName;

                        if (instance.userNameForGlobal == game.GetScoreList()[j].GetUserName())
                        {
                            // Index counts unique entries only, so it lines up with tempList
                            // rather than the raw response.
                            userGlobalInddex = count;
                            instance.highLightIndex = userGlobalInddex;
                        }

                        count++;

                        string user_score_pack = game.GetScoreList()[j].GetUserName() + ":" + game.GetScoreList()[j].GetValue();
                        tempList.Add(user_score_pack);
                    }

                }
            }


            int countRecord = 0;
            for (int j = 0; j < tempList.Count; j++)
            {
                // Splitting on ':' gives the stored name in the first part and the score in the
                // second.
                string[] user_score = tempList[j].Split(':');
                string userrid = user_score[0];

                if (countRecord < 10)
                {



                    // Only the part before '?' is shown, which is the display name from
                    // assignUserName.
                    string[] name_id = userrid.Split('?');

                    instance.UpdateText(countRecord, countRecord + 1, name_id[0], user_score[1]);
                }

                countRecord++;
            }


            if (userGlobalInddex >= 10)
            {
                int index = userGlobalInddex - 1;

                if (index < 10)
                {
                    index = 10;
                }

                int countRecord1 = 10;
                for (int j = index; j < tempList.Count; j++)
                {
                    string[] user_score = tempList[j].Split(':');
                    string userrid = user_score[0];

                    string[] name_id = userrid.Split('?');
                    if (j == userGlobalInddex)
                    {
                        instance.highLightIndex = countRecord1;
                    }
                    instance.UpdateText(countRecord1, j + 1, name_id[0], user_score[1]);
                    countRecord1++;
                    if (countRecord1 >= 13)
                        break;
                }
            }
        }


        public void OnException(System.Exception e)
        {
            instance.showHideException(true);
        }

    }


    /// <summary>
    /// Records the current entry count minus one as the invite baseline only when none is stored
    /// yet, then checks for a reward against it.
    /// </summary>
    public class GetFbFriendCountCallback : App42CallBack
    {

        public void OnSuccess(object response)
        {
            Game game = (Game)response;
            if (Global.fbFriendInviteCount == 0)
            {
                Global.fbFriendInviteCount = game.GetScoreList().Count - 1;
                // Writes PlayerPrefs to disk right away.
                PlayerPrefs.Save();
            }

            App42LeaderBoard.instance.CheckRewardForInvite(game);
        }

        /// <summary>
        /// On failure the leaderboard popup still opens with today's friends, and the error text is
        /// shown.
        /// </summary>
        public void OnException(System.Exception e)
        {
            DeathMenuState.instance.leaderbordPOpup.SetActive(true);
            App42LeaderBoard.instance.getTodayFriendsFromFB();
            instance.showHideException(true);

        }
    }

    #endregion
}
