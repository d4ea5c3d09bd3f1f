/*
 * Wraps Google Play Games on Android and Game Center on iOS behind one static API, choosing the
 * backend from Application.platform on every call. Each action first checks that the platform
 * service is connected or initialized, and otherwise does nothing. GetCode maps game enums to the
 * ID strings each backend expects. Leaderboard loading is asynchronous: GetScores saves the
 * requested time span and collection type in static fields, subscribes a one-shot handler and
 * starts the load. The handler reads the cached board with those same fields, rebuilds
 * leaderboardScores and myScore, and raises UpdateScoresDisaplay so the UI can read results
 * through GetScore and GetMyScore.
 */
using System.Collections.Generic;
using UnityEngine;

public class CGameCenter
{
	/// <summary>
	/// Starts sign-in for the current platform; on other platforms, such as the editor, nothing
	/// happens, and every later call sees an offline state.
	/// </summary>
	public	static	void Init()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			SA_Singleton<GooglePlayConnection>.instance.connect();
		}
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			GameCenterManager.init();
		}
	}
	
	/// <summary>
	/// True only when the current platform's service is ready; any other platform returns false.
	/// </summary>
	public	static	bool isOnline()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
				return true;
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(GameCenterManager.IsInitialized)
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns an empty string, never null, when the service is offline, the platform is neither
	/// Android nor iOS, or the lookup returns no player.
	/// </summary>
	public	static	string GetPlayerNameByID(string playerID)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
			{
				GooglePlayerTemplate player = SA_Singleton<GooglePlayManager>.instance.GetPlayerById(playerID);
				if(player != null) return player.name;
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(GameCenterManager.IsInitialized)
			{
				GK_Player player = GameCenterManager.GetPlayerById(playerID);
				if(player != null) return player.Alias;
			}
		}

		return string.Empty;
	}
	



    /// <summary>
    /// Scores from the most recent completed load, replaced wholesale by each request and searched
    /// by GetScore.
    /// </summary>
    private   static  List<CGameCenterScore> leaderboardScores = new List<CGameCenterScore>();
    /// <summary>
    /// Raised after each successful score load; the empty default delegate lets it be invoked with
    /// no subscriber.
    /// </summary>
    public static System.Action UpdateScoresDisaplay = delegate ()
    {

    };

    /// <summary>
    /// Last board fetched from each backend, kept after the score handlers return.
    /// </summary>
    private static GPLeaderBoard loadedLeaderBoard = null;
    private static GK_Leaderboard loadedGCLeaderBoard = null;

    /// <summary>
    /// The same achievement maps to different ID strings on Android and iOS. An achievement without
    /// a case, or any other platform, yields an empty string.
    /// </summary>
    public static string GetCode(enumAchievement am)
	{
		string res = string.Empty;
		
		if(Application.platform == RuntimePlatform.Android)
		{
			switch(am)
			{
				case enumAchievement.Clear1World: 		res = "ACHIEVEMENT_CLEAR_1_WORLD_ID"; break;
				case enumAchievement.Clear2World: 		res = "ACHIEVEMENT_CLEAR_2_WORLD_ID"; break;
				case enumAchievement.Clear3World: 		res = "ACHIEVEMENT_CLEAR_3_WORLD_ID"; break;
				case enumAchievement.Clear4World: 		res = "ACHIEVEMENT_CLEAR_4_WORLD_ID"; break;
				case enumAchievement.Clear5World: 		res = "ACHIEVEMENT_CLEAR_5_WORLD_ID"; break;
				case enumAchievement.Clear6World: 		res = "ACHIEVEMENT_CLEAR_6_WORLD_ID"; break;
				case enumAchievement.Clear7World: 		res = "ACHIEVEMENT_CLEAR_7_WORLD_ID"; break;
				case enumAchievement.Clear8World: 		res = "ACHIEVEMENT_CLEAR_8_WORLD_ID"; break;
				case enumAchievement.Clear9World: 		res = "ACHIEVEMENT_CLEAR_9_WORLD_ID"; break;
				case enumAchievement.Clear10World: 		res = "ACHIEVEMENT_CLEAR_10_WORLD_ID"; break;
				case enumAchievement.Clear11World: 		res = "ACHIEVEMENT_CLEAR_11_WORLD_ID"; break;
				case enumAchievement.Clear12World: 		res = "ACHIEVEMENT_CLEAR_12_WORLD_ID"; break;
                case enumAchievement.HireKnight10000: 	res = "ACHIEVEMENT_HIRE_KNIGHT_ID"; break;
				case enumAchievement.HireArcher10000: 	res = "ACHIEVEMENT_HIRE_ARCHER_ID"; break;
				case enumAchievement.HireDefender10000: res = "ACHIEVEMENT_HIRE_DEFENDER_ID"; break;
				case enumAchievement.HireDealer10000: 	res = "ACHIEVEMENT_HIRE_DEALER_ID"; break;
				case enumAchievement.HireHealer10000: 	res = "ACHIEVEMENT_HIRE_HEALER_ID"; break;
				case enumAchievement.HireSpearman10000:	res = "ACHIEVEMENT_HIRE_SPEARMAN_ID"; break;
				case enumAchievement.HireCannon10000: 	res = "ACHIEVEMENT_HIRE_CANNON_ID"; break;
				case enumAchievement.HireMage10000: 	res = "ACHIEVEMENT_HIRE_MAGE_ID"; break;
				case enumAchievement.KillMonster10000: 	res = "ACHIEVEMENT_KILL_MONSTER_ID"; break;
				case enumAchievement.KillBoss2000:		res = "ACHIEVEMENT_KILL_BOSS_ID"; break;
				case enumAchievement.GetStar108: 		res = "ACHIEVEMENT_GET_STAR_ID"; break;
			}
		}
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			switch(am)
			{
				case enumAchievement.Clear1World: 		res = "stage10"; break;
				case enumAchievement.Clear2World: 		res = "stage20"; break;
				case enumAchievement.Clear3World: 		res = "stage30"; break;
				case enumAchievement.Clear4World: 		res = "stage40"; break;
				case enumAchievement.Clear5World: 		res = "stage50"; break;
				case enumAchievement.Clear6World: 		res = "stage60"; break;
				case enumAchievement.Clear7World: 		res = "stage70"; break;
				case enumAchievement.Clear8World: 		res = "stage80"; break;
				case enumAchievement.Clear9World: 		res = "stage90"; break;
				case enumAchievement.Clear10World: 		res = "stage100"; break;
				case enumAchievement.Clear11World: 		res = "stage110"; break;
				case enumAchievement.Clear12World: 		res = "stage120"; break;
                case enumAchievement.HireKnight10000: 	res = "moreknight"; break;
				case enumAchievement.HireArcher10000: 	res = "morearcher"; break;
				case enumAchievement.HireDefender10000: res = "moredefender"; break;
				case enumAchievement.HireDealer10000: 	res = "moreassassin"; break;
				case enumAchievement.HireHealer10000: 	res = "morehealer"; break;
				case enumAchievement.HireSpearman10000:	res = "morespearman"; break;
				case enumAchievement.HireCannon10000: 	res = "morecannon"; break;
				case enumAchievement.HireMage10000: 	res = "moremage"; break;
				case enumAchievement.KillMonster10000: 	res = "monsterslayer"; break;
				case enumAchievement.KillBoss2000:		res = "bossslayer"; break;
				case enumAchievement.GetStar108: 		res = "starcollector"; break;
			}
		}
		
		return res;
	}
	
	/// <summary>
	/// The int overload acts only on Android, incrementing the achievement by value steps; on iOS
	/// it does nothing, so callers must pick the overload that matches the platform.
	/// </summary>
	public	static	void IncreaseAchievement(enumAchievement am, int value)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
				SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById(GetCode(am), value);
		}
	}

	/// <summary>
	/// The float overload acts only on iOS: it reads the current percent progress, adds value and
	/// resubmits, so 40 plus 5 submits 45. On Android it does nothing.
	/// </summary>
	public	static	void IncreaseAchievement(enumAchievement am, float value)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(GameCenterManager.IsInitialized)
				GameCenterManager.SubmitAchievement(GameCenterManager.GetAchievementProgress(GetCode(am))+value, GetCode(am));
		}
	}
	
	
	/// <summary>
	/// Unlocks outright: Android unlocks by ID, while iOS submits 100 percent progress.
	/// </summary>
	public	static	void UnlockAchievement(enumAchievement am)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
				SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById(GetCode(am));
		}
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(GameCenterManager.IsInitialized)
				GameCenterManager.SubmitAchievement(100, GetCode(am));
		}
	}
	
	public	static	void ShowAchievement()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
				SA_Singleton<GooglePlayManager>.instance.ShowAchievementsUI();
		}
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(GameCenterManager.IsInitialized)
				GameCenterManager.ShowAchievements();
		}
	}
	

	/// <summary>
	/// Only highscores has a case; Android and iOS get different board IDs, and other platforms get
	/// an empty string.
	/// </summary>
	public	static string GetCode(enumLeaderboard lb)
	{
		string res = string.Empty;
		
		switch(lb)
		{
			case enumLeaderboard.highscores:
				if(Application.platform == RuntimePlatform.Android)
					res = "LEADERBOARD_HIGHSCORES_ID";
			
				if(Application.platform == RuntimePlatform.IPhonePlayer)
					res = "ranking";
				break;
		}
			
		return res;
	}


    /// <summary>
    /// Opens the native board UI, always for the highscores board.
    /// </summary>
    public static void ShowLeaderboard()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
				SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardById(GetCode(enumLeaderboard.highscores));
		}
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(GameCenterManager.IsInitialized)
				GameCenterManager.ShowLeaderboard(GetCode(enumLeaderboard.highscores));
        }
    }
	
	/// <summary>
	/// Submits to the highscores board; nothing is queued while offline, so a score sent then is
	/// not sent later.
	/// </summary>
	public static void SummitScore(int score)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
				SA_Singleton<GooglePlayManager>.instance.SubmitScoreById(GetCode(enumLeaderboard.highscores), score);
		}
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(GameCenterManager.IsInitialized)
				GameCenterManager.ReportScore(score, GetCode(enumLeaderboard.highscores));
        }
    }

    private static CGameCenterScore myScore;
    public static CGameCenterScore GetMyScore()
    {
        return myScore;
    }

    /// <summary>
    /// Searches by the backend-supplied rank field rather than by list index, and returns null when
    /// no loaded score has that rank, including before any load.
    /// </summary>
    public static CGameCenterScore GetScore(int rank)
    {
        for(int i = 0; i < leaderboardScores.Count; i++)
        {
            if( leaderboardScores[i].rank == rank )
            {
                return leaderboardScores[i];
            }
        }
        return null;
    }

    /// <summary>
    /// count limits how many top scores are requested. The time span and collection type are kept
    /// in static fields because the completion handlers need the same pair to read scores from the
    /// cached board.
    /// </summary>
    public static void GetScores(int count, enumGameCenterLeaderboardTimeSpan timeSpan, enumGameCenterLeaderboardCollectionType collectionType)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
            {
                // The direct cast covers enum values without a case below; the switch overrides it
                // for the known values.
                gpTimeSpan = (GPBoardTimeSpan)timeSpan;
                switch (timeSpan)
                {
                    case enumGameCenterLeaderboardTimeSpan.allTime:		gpTimeSpan = GPBoardTimeSpan.ALL_TIME; break;
                    case enumGameCenterLeaderboardTimeSpan.week:		gpTimeSpan = GPBoardTimeSpan.WEEK; break;
                    case enumGameCenterLeaderboardTimeSpan.today:		gpTimeSpan = GPBoardTimeSpan.TODAY; break;
                }

                gpCollectionType = (GPCollectionType)collectionType;
                switch (collectionType)
                {
                    case enumGameCenterLeaderboardCollectionType.friend:	gpCollectionType = GPCollectionType.FRIENDS; break;
                    case enumGameCenterLeaderboardCollectionType.global:	gpCollectionType = GPCollectionType.GLOBAL; break;
                }


                // Subscribing before LoadTopScores ensures the handler is attached when the result
                // arrives; the handler unsubscribes itself.
                GooglePlayManager.ActionScoreRequestReceived += ActionScoreRequestReceived;
                SA_Singleton<GooglePlayManager>.instance.LoadTopScores(GetCode(enumLeaderboard.highscores), gpTimeSpan, gpCollectionType, count);
            }
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            
			if(GameCenterManager.IsInitialized)
			{
                gcTimeSpan = (GK_TimeSpan)timeSpan;
                switch (timeSpan)
                {
                    case enumGameCenterLeaderboardTimeSpan.allTime:		gcTimeSpan = GK_TimeSpan.ALL_TIME; break;
                    case enumGameCenterLeaderboardTimeSpan.week:		gcTimeSpan = GK_TimeSpan.WEEK; break;
                    case enumGameCenterLeaderboardTimeSpan.today:		gcTimeSpan = GK_TimeSpan.TODAY; break;
                }

                gcCollectionType = (GK_CollectionType)collectionType;
                switch (collectionType)
                {
                    case enumGameCenterLeaderboardCollectionType.friend: gcCollectionType = GK_CollectionType.FRIENDS; break;
                    case enumGameCenterLeaderboardCollectionType.global: gcCollectionType = GK_CollectionType.GLOBAL; break;
                }


                GameCenterManager.OnScoresListLoaded += OnScoresListLoaded;
                // 1 and count are passed as the range from the top of the board.
                GameCenterManager.LoadScore(GetCode(enumLeaderboard.highscores), 1, count, gcTimeSpan, gcCollectionType);

            }
        }
    }


    private static void OnScoresListLoaded(ISN_Result res)
    {
        // Unsubscribes first so the handler runs once per request, whether the load succeeded or
        // failed.
        GameCenterManager.OnScoresListLoaded -= OnScoresListLoaded;





        if (res.IsSucceeded)
        {
			loadedGCLeaderBoard = GameCenterManager.GetLeaderboard(GetCode(enumLeaderboard.highscores));
			// Returning here keeps leaderboardScores and myScore from the previous load and does
			// not raise UpdateScoresDisaplay.
			if(loadedGCLeaderBoard == null) return;
       


            leaderboardScores.Clear();

            // Reads ranks 1 to 100 in order and stops at the first missing one, so the list holds
            // at most 100 entries in an unbroken run from the top. For example, if ranks 1 to 7
            // are cached, 7 entries are kept.
            for (int i = 0; i < 100; i++)
            {
                GK_Score score = loadedGCLeaderBoard.GetScore(i + 1, gcTimeSpan, gcCollectionType);

				if (score == null) break;

                CGameCenterScore cgcScore = new CGameCenterScore();
                cgcScore.rank = score.rank;
                cgcScore.score = System.Convert.ToInt32(score.score);
                cgcScore.playerId = score.playerId;
                cgcScore.leaderboardId = score.leaderboardId;

                leaderboardScores.Add(cgcScore);
            }

            GK_Score mScore = loadedGCLeaderBoard.GetCurrentPlayerScore(gcTimeSpan, gcCollectionType);
            // Reset before reading so a player with no entry yields null rather than a score from
            // an earlier load.
            myScore = null;
            if (mScore != null)
            {
                myScore = new CGameCenterScore();
                myScore.rank = mScore.rank;
                myScore.score = mScore.GetLongScore();
                myScore.playerId = mScore.playerId;
                myScore.leaderboardId = mScore.leaderboardId;
            }



            UpdateScoresDisaplay();
        }
        else
        {
           
        }

    }


    private static void ActionScoreRequestReceived(GooglePlayResult obj)
    {
        GooglePlayManager.ActionScoreRequestReceived -= ActionScoreRequestReceived;
        SA_StatusBar.text = "Scores Load Finished";

        // On a null board the handler returns before clearing, so the previous scores stay and
        // UpdateScoresDisaplay is not raised.
        loadedLeaderBoard = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(GetCode(enumLeaderboard.highscores));

        if (loadedLeaderBoard == null)
        {
            Debug.Log("No Leaderboard found");
           
            return;
        }

        // Reads the cached list for the same time span and collection type that GetScores saved
        // for this request.
        List<GPScore> scores = loadedLeaderBoard.GetScoresList(gpTimeSpan, gpCollectionType);



        leaderboardScores.Clear();
        // Unlike the iOS path, every returned score is copied, with no 100-entry cap and no stop
        // at a rank gap.
        for (int i = 0; i < scores.Count; i++)
        {
            CGameCenterScore cgcScore = new CGameCenterScore();
            cgcScore.rank = scores[i].rank;
            cgcScore.score = scores[i].score;
            cgcScore.playerId = scores[i].playerId;
            cgcScore.leaderboardId = scores[i].leaderboardId;

            leaderboardScores.Add(cgcScore);
        }

        // The player's own entry comes from the same time span and collection type; null means the
        // player has no score in that view.
        GPScore mScore = loadedLeaderBoard.GetCurrentPlayerScore(gpTimeSpan, gpCollectionType);
        myScore = null;
        if (mScore != null)
        {
            myScore = new CGameCenterScore();
            myScore.rank = mScore.rank;
            myScore.score = mScore.score;
            myScore.playerId = mScore.playerId;
            myScore.leaderboardId = mScore.leaderboardId;
        }


        UpdateScoresDisaplay();
    }

    /// <summary>
    /// Written by GetScores and read by the completion handlers; a second request started before
    /// the first completes overwrites them.
    /// </summary>
    private static GPBoardTimeSpan gpTimeSpan;
    private static GPCollectionType gpCollectionType;
    private static GK_TimeSpan gcTimeSpan;
    private static GK_CollectionType gcCollectionType;
    private   static  System.Action  bs;
}
